/*
 * Runs the in-game pause menu: a panel slides between two anchored positions while the pause
 * button fades out or back in. isHidden starts true and flips only when a slide finishes, and
 * Pause, which is also bound to Escape, picks show or hide from that flag. Restart reloads the
 * active scene, and CaptureScreenshot hides the menu before sharing.
 */
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenuManager : MonoBehaviour
{
    public static GameMenuManager instance;
    [SerializeField] GameObject pauseButton;
    [SerializeField] RectTransform menuPanel;
    [SerializeField] Vector2 menuPanelHidePosition;
    [SerializeField] Vector2 menuPanelShowPosition;

    bool isHidden;

    void Awake()
    {
        instance = this;
        isHidden = true;
    }

    public void Pause()
    {
        if (isHidden)
        {
            // Pulse on the button's first child: it scales to 1.5 and fades out over 0.5 s, then
            // resets to full alpha and scale 1 and is hidden.
            pauseButton.transform.GetChild(0).GetComponent<Image>().enabled = true;
            pauseButton.transform.GetChild(0).DOScale(new Vector3(1.5f,1.5f,1f), 0.5f);
            pauseButton.transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.5f).OnComplete(() => 
            {
                pauseButton.transform.GetChild(0).GetComponent<Image>().DOFade(1, 0);
                pauseButton.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
                pauseButton.transform.GetChild(0).GetComponent<Image>().enabled = false;
            });
            ShowMenu();
        }
        else
        {
            HideMenu();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }

        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            if (!isHidden)
            {
                // A press below the panel's height from the top closes the menu: on a 1920-high
                // screen with a 400-high panel, that means presses under y 1520.
                if (Input.mousePosition.y < Screen.height - menuPanel.rect.height)
                {
                    HideMenu();
                }
            }
        }
    }

    void ShowMenu()
    {
        pauseButton.GetComponent<Image>().DOFade(0, 0.5f).OnComplete(()=> 
        {
            pauseButton.SetActive(false);
        });
        menuPanel.DOAnchorPos(menuPanelShowPosition, 0.5f).OnComplete(()=> 
        {
            isHidden = false;
        });
    }

    void HideMenu()
    {
        pauseButton.GetComponent<Image>().DOFade(1, 0.5f).OnComplete(() =>
        {
            pauseButton.SetActive(true);
        });
        // Reactivated at once so the fade-in is visible, since ShowMenu deactivated it.
        pauseButton.SetActive(true);
        menuPanel.DOAnchorPos(menuPanelHidePosition, 0.5f).OnComplete(() =>
        {
            isHidden = true;
        });
    }

    public void Restart()
    {
        SceneMaster.instance.LoadScene(SceneMaster.GetActiveScene().buildIndex);
    }

    public void CaptureScreenshot()
    {
        HideMenu();

        NativeShare.instance.ShareScreenshot("Download #iotasjourney\nhttp://studio.example/iota" + Application.productName);
    }
}
