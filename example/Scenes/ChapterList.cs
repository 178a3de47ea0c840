// The ChapterList scene: the vertical swipe list of the four chapters.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the chapter list scene, with one full-screen button per chapter inside a scroll
        /// panel.
        /// </summary>
        static void ChapterList()
        {
            // Opens on the first chapter's colour from ChapterColors.
            MainCamera(ChapterColors[0]);
            RectTransform canvas = UI("Canvas", null, default, new Vector2(Screen.width, Screen.height));
            RectTransform panel = UI("ScrollPanel", canvas, default, new Vector2(Utils.screenRefWidth, Utils.screenRefHeight));
            ChapterScroller scroller = panel.gameObject.AddComponent<ChapterScroller>();
            // The four scene names are listed in chapter order, the same order as the button
            // indices 0 to 3 given to SelectChapter below.
            ChapterUISetup setup = Obj("ChapterUISetup").AddComponent<ChapterUISetup>()
                .Set("chapterScroller", scroller).Set("scrollPanel", panel)
                .Set("chapterScenes", new[] { "Chapter01SelectPuzzle", "Chapter02SelectPuzzle", "Chapter03SelectPuzzle", "Chapter04SelectPuzzle" });
            for (int i = 0; i < 4; i++)
            {
                // A for loop shares one i across all iterations, so capturing i directly would
                // make every button call SelectChapter(4).
                int index = i;
                // Each chapter button fills one reference screen inside the scroll panel.
                Button(i.ToString(), panel, () => setup.SelectChapter(index)).GetComponent<RectTransform>().sizeDelta =
                    new Vector2(Utils.screenRefWidth, Utils.screenRefHeight);
            }
            Button("ClearAll", canvas, setup.ClearAll);
            SceneMaster();
        }
    }
}
