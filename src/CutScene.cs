/*
 * Plays the chapter-complete animation as a timed chain. The panel fades in over a second, one
 * circle grows, and a second circle follows 0.2 seconds later. A random message then fades to
 * black, and two seconds after that the chapter selection scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class CutScene : MonoBehaviour
{
    public static CutScene instance;

    [SerializeField] Image panel;
    [SerializeField] RectTransform imageCircle1;
    [SerializeField] RectTransform imageCircle2;
    [SerializeField] TextMeshProUGUI text;

    string[] lastText = new string[] { "YOU ARE AWESOME!", "CHAPTER COMPLETE", "INTELLIGENT", "GENIUS", "LET'S PLAY MORE" };

    void Awake()
    {
        instance = this;
    }

    public void ChapterComplete()
    {
        Debug.Log("ChapterComplete");
        panel.gameObject.SetActive(true);

        panel.DOFade(1, 1).OnComplete(() =>
        {
            imageCircle1.gameObject.SetActive(true);
            imageCircle1.DOSizeDelta(new Vector2(900, 900), 1);

            // Invoke finds methods by name, so renaming ScaleCircle or ChangeScene breaks the
            // chain without a compile error.
            Invoke("ScaleCircle", 0.2f);
        });
    }

    void ScaleCircle()
    {
        imageCircle2.gameObject.SetActive(true);
        imageCircle2.DOSizeDelta(new Vector2(800, 800), 1).OnComplete(() =>
        {
            text.gameObject.SetActive(true);
            text.text = lastText[Random.Range(0, lastText.Length)];
            text.DOColor(Color.black, 1.5f).OnComplete(() =>
            {
                Invoke("ChangeScene", 2);
            });
        });
    }

    void ChangeScene()
    {
        SceneMaster.instance.LoadScene("SelectChapter");
    }
}
