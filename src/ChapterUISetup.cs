/*
 * Lays out the chapter panels under scrollPanel one reference screen height apart going downward
 * and scales the panel by the screen's width ratio. On selection it saves the chapter index, then
 * loads that chapter's scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterUISetup : MonoBehaviour
{
    [SerializeField] ChapterScroller chapterScroller;
    [SerializeField] RectTransform scrollPanel;
    [SerializeField] string[] chapterScenes;

    List<RectTransform> chapters = new List<RectTransform>();
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < scrollPanel.childCount; i++)
        {
            chapters.Add(scrollPanel.GetChild(i).GetComponent<RectTransform>());
        }

        scrollPanel.localScale = new Vector2(Screen.width / Utils.screenRefWidth, Screen.width / Utils.screenRefWidth);

        for (int i = 0; i < chapters.Count; i++)
        {
            chapters[i].localPosition = new Vector2(chapters[i].localPosition.x, -Utils.screenRefHeight * i);
        }
    }

    public void SelectChapter(int index)
    {
        PlayerPrefs.SetInt(K.CurrentChapter, index);
        SceneMaster.instance.LoadScene(chapterScenes[index]);
    }

    public void ClearAll()
    {

        // Wipes every PlayerPrefs key, including all chapters' puzzle progress.
        PlayerPrefs.DeleteAll();
    }
}
