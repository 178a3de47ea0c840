/*
 * Builds the puzzle-selection grid for one chapter and starts the chosen puzzle. SetChapter
 * supplies the scene to load and the PlayerPrefs key for the index, and it must run before any
 * button is pressed. Load activates the FB app, clones the sample button into two columns, tints
 * thumbnails from donePuzzle, destroys the sample and sizes the scroll content. Each button calls
 * SelectPuzzle with its 0-based index.
 */
using DG.Tweening;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PuzzleGrid : MonoBehaviour
{
    [SerializeField] public int puzzleCount;
    [SerializeField] RectTransform parentPanel;
    [SerializeField] RectTransform buttonSample;
    [SerializeField] RectTransform contentPanel;
    [SerializeField] Color tileColor;
    [SerializeField] Color numberColor;
    [SerializeField] Color puzzleDoneColor;
    [SerializeField] Sprite[] thumbs;

    string loadScene;
    string puzzleIndexKey;

    public void Load(DonePuzzle donePuzzle)
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() => {
                FB.ActivateApp();
            });
        }

        // Of the panel width, 20% is padding split into three equal gaps (left, middle, right),
        // and the rest makes two tiles. Width 1000 gives padding 200, tile 400 and gap 66.7, with
        // columns at x ±233.3, the first row at y -266.7, and rows 466.7 apart.
        float padding = 0.2f * parentPanel.rect.width;
        float size = (parentPanel.rect.width - padding) / 2;
        float space = padding / 3;
        buttonSample.sizeDelta = new Vector2(size, size);
        float posY = -(size / 2 + space);
        int index = 0;

        // Integer division: a puzzleCount of 7 gives 3 rows and 6 buttons.
        for (int i = 0; i < puzzleCount / 2; i++)
        {
            float posX = -(size / 2 + space / 2);
            for (int j = 0; j < 2; j++)
            {
                GameObject obj = Instantiate(buttonSample.gameObject);
                obj.transform.SetParent(buttonSample.parent);
                obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);
                obj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, Random.Range(-5f, 5f));
                // Copied so each listener keeps its own 0-based index; after the increment, index
                // is the 1-based label and the thumb position.
                int _index = index++;
                obj.GetComponent<Button>().onClick.AddListener(() => { SelectPuzzle(_index); });
                obj.GetComponent<Image>().color = tileColor;
                obj.transform.GetChild(1).GetComponent<Image>().color = numberColor;
                obj.transform.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>().color = tileColor;
                obj.transform.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>().text = string.Empty + index;
                obj.transform.GetChild(0).GetComponent<Image>().sprite = thumbs[index - 1];
                obj.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                if(!donePuzzle.puzzleIndices[index - 1])
                {
                    obj.transform.GetChild(0).GetComponent<Image>().color = puzzleDoneColor;
                }
                
                obj.name = "Button" + index;
                posX = -posX;
            }
            posY -= (size + space);
        }

        Destroy(buttonSample.gameObject);

        // Rows times tile, plus one more gap than rows: 3 rows at width 1000 give 3×400 + 4×66.7 ≈
        // 1466.7.
        contentPanel.sizeDelta = new Vector2(contentPanel.sizeDelta.x, size * (puzzleCount / 2) + space * (puzzleCount / 2 + 1));
    }

    public void SetChapter(string _loadScene, string _puzzleIndexKey)
    {
        this.loadScene = _loadScene;
        this.puzzleIndexKey = _puzzleIndexKey;
    }

    void SelectPuzzle(int index)
    {
        Dictionary<string, object> paramFB = new Dictionary<string, object>();
        paramFB["Chapter"] = puzzleIndexKey;
        FB.LogAppEvent(
            "Puzzle Index: ",
            index,
            paramFB
        );
        PlayerPrefs.SetInt(puzzleIndexKey, index);
        SceneMaster.instance.LoadScene(loadScene);
    }

    public void Back()
    {
        SceneMaster.instance.LoadScene("SelectChapter");
    }
}
