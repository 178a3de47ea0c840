// The Splash and SelectChapter scenes.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Background colours of chapters 1 to 4 in order. Index 0 is also the opening camera
        /// colour of the chapter scenes. SelectChapter passes the whole array to ChaptersManager as
        /// bgColors.
        /// </summary>
        public static readonly Color[] ChapterColors =
        {
            new Color(0.2f, 0.6f, 0.8f), new Color(0.8f, 0.4f, 0.2f), new Color(0.4f, 0.7f, 0.3f), new Color(0.6f, 0.3f, 0.7f)
        };

        static void Splash()
        {
            MainCamera(Color.black);
            Obj("Splash").AddComponent<Splash>();
            SceneMaster();
            Sound();
            Splash splash = GameObject.Find("Splash").GetComponent<Splash>();
            // The ClearData button calls the Splash component fetched just above.
            Button("ClearData", UI("Canvas"), splash.ClearData);
        }

        static void SelectChapter()
        {
            MainCamera(ChapterColors[0]);
            RectTransform canvas = UI("Canvas", null, default, new Vector2(Screen.width, Screen.height));
            // The panel is four reference screens wide, one per chapter. Chapter i sits at x = i ×
            // screenRefWidth, so with a width of 1080, chapter 3 (i = 2) starts at 2160.
            RectTransform panel = UI("ChaptersPanel", canvas, default, new Vector2(4 * Utils.screenRefWidth, Utils.screenRefHeight));
            var locks = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                RectTransform chapter = UI("Chapter" + (i + 1), panel, new Vector2(i * Utils.screenRefWidth, 0), new Vector2(Utils.screenRefWidth, Utils.screenRefHeight));
                locks[i] = Image("Lock" + (i + 1), chapter).gameObject;
                // Only chapter 1 starts with its lock image hidden. This matches chaptersLocked
                // below, where only index 0 is false.
                locks[i].SetActive(i > 0);
            }
            GameObject manager = Obj("ChaptersManager");
            ChaptersManager chapters = manager.AddComponent<ChaptersManager>();
            Slider next = Crank("SliderNext", canvas, chapters);
            Slider previous = Crank("SliderPrevious", canvas, chapters);
            // The scene names, bgColors, locks and chaptersLocked all use the same order, with
            // index 0 as chapter 1.
            chapters.Set("chapterScenes", new[] { "Chapter01SelectPuzzle", "Chapter02SelectPuzzle", "Chapter03SelectPuzzle", "Chapter04SelectPuzzle" })
                .Set("sliderNext", next).Set("sliderPrevious", previous)
                .Set("gear01", UI("Gear01", canvas)).Set("gear02", UI("Gear02", canvas))
                .Set("chaptersPanel", panel)
                .Set("chaptersLocked", new[] { false, true, true, true })
                .Set("locked", locks)
                .Set("bgColors", ChapterColors);
            // Both buttons get a ButtonPress, but only Play's has setEase switched on.
            Button("Play", canvas, chapters.Play).gameObject.AddComponent<ButtonPress>().Set("setEase", true);
            Button("Feedback", canvas, chapters.Feedback).gameObject.AddComponent<ButtonPress>();

            GameObject flares = Obj("Flares");
            // Four bars around the origin. The two named H are 1 × 16 at x = ±4.5. The two named V
            // are 10 × 1 at y = ±7.5.
            foreach (var (name, position, size) in new[]
            {
                ("FlareBoundariesH", new Vector3(-4.5f, 0), new Vector2(1, 16)), ("FlareBoundariesH", new Vector3(4.5f, 0), new Vector2(1, 16)),
                ("FlareBoundariesV", new Vector3(0, -7.5f), new Vector2(10, 1)), ("FlareBoundariesV", new Vector3(0, 7.5f), new Vector2(10, 1))
            })
            {
                // This size assignment replaces whatever size Box gave the collider.
                Box(Obj(name, flares.transform, position), 1, false).size = size;
            }
            SpriteRenderer flare = Sprite("BGFlare", flares.transform, default, new Color(1, 1, 1, 0.5f));
            // The half-transparent flare starts at the origin, inside the four bars. It gets a
            // physics body and a circle collider.
            flare.gameObject.AddComponent<Rigidbody2D>();
            flare.gameObject.AddComponent<CircleCollider2D>();
            flare.gameObject.AddComponent<BGFlare>();

            Text("FPS", canvas).gameObject.AddComponent<FPS>();
            // Same three clips and the same 0.1 and 0.6 volumes as the Music of the play scenes.
            Obj("Music").AddComponent<Music>()
                .Set("musicClips", new[] { new AudioClip("music1"), new AudioClip("music2"), new AudioClip("music3") })
                .Set("lowVolume", 0.1f).Set("highVolume", 0.6f);
            SceneMaster();
            Sound();
        }

        static Slider Crank(string name, Transform canvas, ChaptersManager chapters)
        {
            // Each crank is a 300 × 60 slider that runs from 0 to 100.
            RectTransform r = UI(name, canvas, default, new Vector2(300, 60));
            Slider slider = r.gameObject.AddComponent<Slider>();
            slider.minValue = 0;
            slider.maxValue = 100;
            r.gameObject.AddComponent<SliderPressed>();
            // The listener ignores the new value v and passes the slider itself, so on every
            // change ChaptersManager learns which of the two cranks moved.
            slider.onValueChanged.AddListener(v => chapters.ValueChanged(slider));
            return slider;
        }
    }
}
