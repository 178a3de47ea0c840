/*
 * Drives the horizontal chapter menu. Awake reads the saved progress records of four chapters, and
 * Start locks or unlocks chapters from them and moves the panel to the saved chapter. Two sliders
 * act as cranks, each panning the panel one screen width per full turn. When a slider reaches its
 * maximum, the chapter index is recomputed from the panel position and the background colour
 * tweens to match; Play then loads that chapter if it is unlocked. Knob press and release
 * callbacks, registered in Start, feed the latch that stops the panel following a slider as it
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;

public class ChaptersManager : MonoBehaviour
{
    float initialChapterPanelPosition;

    bool knobReleased;
    float sliderValue;
    int chapterIndex;


    [SerializeField] string[] chapterScenes;
    [SerializeField] Slider sliderNext;
    [SerializeField] Slider sliderPrevious;
    [SerializeField] RectTransform gear01;
    [SerializeField] RectTransform gear02;
    [SerializeField] RectTransform chaptersPanel;
    [SerializeField] bool[] chaptersLocked;
    [SerializeField] int[] numDonePuzzles;
    [SerializeField] int[] numTotalPuzzles;
    [SerializeField] GameObject[] locked;
    [SerializeField] Color[] bgColors;
    // Use this for initialization
    void Awake()
    {
        Application.targetFrameRate = 60;

        // A null record counts as 0 done out of 0 total in the arrays below.
        DonePuzzle chapter01p = JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(Chapter01.K.PuzzlesDone, string.Empty));
        DonePuzzle chapter02p = JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(Chapter02.K.PuzzlesDone, string.Empty));
        DonePuzzle chapter03p = JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(Chapter03.K.PuzzlesDone, string.Empty));
        DonePuzzle chapter04p = JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(Chapter04.K.PuzzlesDone, string.Empty));

        // Both arrays take chaptersLocked's length but are filled for four chapters, so
        // chaptersLocked needs at least four entries.
        numDonePuzzles = new int[chaptersLocked.Length];
        numDonePuzzles[0] = (chapter01p == null) ? 0 : chapter01p.numDonePuzzles;
        numDonePuzzles[1] = (chapter02p == null) ? 0 : chapter02p.numDonePuzzles;
        numDonePuzzles[2] = (chapter03p == null) ? 0 : chapter03p.numDonePuzzles;
        numDonePuzzles[3] = (chapter04p == null) ? 0 : chapter04p.numDonePuzzles;

        numTotalPuzzles = new int[chaptersLocked.Length];
        numTotalPuzzles[0] = (chapter01p == null) ? 0 : chapter01p.puzzleIndices.Length;
        numTotalPuzzles[1] = (chapter02p == null) ? 0 : chapter02p.puzzleIndices.Length;
        numTotalPuzzles[2] = (chapter03p == null) ? 0 : chapter03p.puzzleIndices.Length;
        numTotalPuzzles[3] = (chapter04p == null) ? 0 : chapter04p.puzzleIndices.Length;
    }

    void Start()
    {
        knobReleased = true;

        for (int p = 0; p < chaptersLocked.Length; p++)
        {
            // Chapter p+1 unlocks once chapter p is at least half done: 3 of 8 (0.375) keeps it
            // locked, while 4 of 8 unlocks it, and a chapter with no record keeps the next one
            // locked. The last chapter's flag is only ever cleared here, and lock overlays are
            // only hidden, never shown.
            if (numTotalPuzzles[p] == 0 || (float)numDonePuzzles[p] / numTotalPuzzles[p] < 0.5f)
            {
                if (p + 1 < chaptersLocked.Length - 1)
                {
                    chaptersLocked[p + 1] = true;
                }
            }
            else
            {
                if (p + 1 <= chaptersLocked.Length - 1)
                {
                    chaptersLocked[p + 1] = false;
                    locked[p + 1].SetActive(false);
                }
            }
        }

        chapterIndex = PlayerPrefs.GetInt(K.CurrentChapter, 0);
        Camera.main.backgroundColor = bgColors[chapterIndex];

        // Each chapter page is one reference width W wide, so chapter 2 puts the panel at -2W.
        chaptersPanel.anchoredPosition = new Vector2(-chapterIndex * Utils.screenRefWidth, chaptersPanel.anchoredPosition.y);
        initialChapterPanelPosition = chaptersPanel.anchoredPosition.x;

        sliderNext.GetComponent<SliderPressed>().SetOnKnobPressed(OnKnobPressed);
        sliderPrevious.GetComponent<SliderPressed>().SetOnKnobPressed(OnKnobPressed);

        sliderNext.GetComponent<SliderPressed>().SetOnKnobReleased(OnKnobReleased);
        sliderPrevious.GetComponent<SliderPressed>().SetOnKnobReleased(OnKnobReleased);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    void OnKnobPressed()
    {
        knobReleased = false;
    }

    void OnKnobReleased()
    {
        knobReleased = true;
    }

    public void ValueChanged(Slider slider)
    {
        Sound.instance.PlayCrank();

        // Latches the maximum; while the knob is released and the latch holds, the panel stops
        // following the slider, so it stays on the new page as the slider returns.
        if (slider.value == slider.maxValue)
        {
            sliderValue = slider.value;
        }

        float g = -slider.value;

        if (slider == sliderNext)
        {
            g = -slider.value;

            if (!(knobReleased == true && sliderValue == slider.maxValue))
            {
                // Pans only while the panel is not yet on its last page; a full slider range moves
                // exactly one reference width, so value 50 of 100 moves W/2 left of the start.
                if (-chaptersPanel.anchoredPosition.x < chaptersPanel.rect.width - Utils.screenRefWidth)
                {
                    Mathf.Clamp(chaptersPanel.anchoredPosition.x, initialChapterPanelPosition, initialChapterPanelPosition - Utils.screenRefWidth);

                    float movedPosition = (Utils.screenRefWidth / slider.maxValue) * slider.value;

                    chaptersPanel.anchoredPosition = new Vector2(initialChapterPanelPosition - movedPosition, chaptersPanel.anchoredPosition.y);
                }
            }
        }

        if (slider == sliderPrevious)
        {
            g = slider.value;

            if (!(knobReleased == true && sliderValue == slider.maxValue))
            {
                // Pans right only while the panel is left of 0, that is, not on the first page.
                if (chaptersPanel.anchoredPosition.x < 0)
                {
                    Mathf.Clamp(chaptersPanel.anchoredPosition.x, initialChapterPanelPosition, initialChapterPanelPosition + Utils.screenRefWidth);

                    float movedPosition = (Utils.screenRefWidth / slider.maxValue) * slider.value;

                    chaptersPanel.anchoredPosition = new Vector2(initialChapterPanelPosition + movedPosition, chaptersPanel.anchoredPosition.y);
                }
            }
        }

        if (slider.value == slider.maxValue)
        {
            SetChapterIndex();
        }

        // Reaching the minimum clears the latch and makes the current panel position the base for
        // the next crank.
        if (slider.value == slider.minValue)
        {
            sliderValue = slider.value;
            initialChapterPanelPosition = chaptersPanel.anchoredPosition.x;
        }

        gear01.rotation = Quaternion.Euler(0, 0, g);
        gear02.rotation = Quaternion.Euler(0, 0, g);
    }

    public int GetChapterIndex()
    {
        return chapterIndex;
    }

    void SetChapterIndex()
    {
        // x is cast to int before dividing, so the quotient truncates toward zero: -2W gives 2,
        // and a panel stopped at -1.5W gives 1.
        chapterIndex = (int)chaptersPanel.anchoredPosition.x / (int)Utils.screenRefWidth;
        chapterIndex = Mathf.Abs(chapterIndex);

        Camera.main.DOColor(bgColors[chapterIndex], 0.5f);
    }

    /// <summary>
    /// Locked chapters ignore the call; otherwise the choice is logged as a Facebook app event,
    /// saved, and its scene loaded.
    /// </summary>
    public void Play()
    {
        if (chaptersLocked[chapterIndex] == false)
        {
            FB.LogAppEvent("Playing Chapter: " + (chapterIndex + 1));
            PlayerPrefs.SetInt(K.CurrentChapter, chapterIndex);
            SceneMaster.instance.LoadScene(chapterScenes[chapterIndex]);
        }
    }

    public void Feedback()
    {
        string email = "support@puzzlestudio.example";
        string subject = MyEscapeURL("Feedback for " + Application.productName + " v" + Application.version);
        string body = MyEscapeURL("<br/>---------------<br/>Engine Version: " + Application.unityVersion);
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
