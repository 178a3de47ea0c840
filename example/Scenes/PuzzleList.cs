// The four chapters' puzzle list scenes, Chapter01SelectPuzzle .. Chapter04SelectPuzzle.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds one chapter's puzzle list. T picks the PuzzleGrid type that drives the list, and
        /// puzzleCount sets how many puzzles it shows.
        /// </summary>
        static void PuzzleList<T>(int puzzleCount) where T : PuzzleGrid
        {
            MainCamera(Color.white);
            RectTransform canvas = UI("Canvas", null, default, new Vector2(Screen.width, Screen.height));
            RectTransform content = UI("Content", canvas, default, new Vector2(Screen.width, 0));
            // A single template button with Thumb, Number and Text children, handed to the grid as
            // buttonSample.
            RectTransform sample = UI("ButtonSample", content);
            sample.gameObject.AddComponent<Image>();
            sample.gameObject.AddComponent<Button>();
            Image("Thumb", sample);
            Image("Number", sample);
            Text("Text", sample);
            T grid = Obj("PuzzleSelector").AddComponent<T>();
            // puzzleCount also sizes the thumbs array below, with one sprite per puzzle starting
            // at thumb1. For example, 12 puzzles give thumb1 to thumb12.
            grid.puzzleCount = puzzleCount;
            grid.Set("parentPanel", canvas).Set("buttonSample", sample).Set("contentPanel", content)
                .Set("tileColor", new Color(0.9f, 0.9f, 0.9f)).Set("numberColor", new Color(0.2f, 0.2f, 0.2f))
                .Set("puzzleDoneColor", new Color(0.5f, 0.5f, 0.5f))
                .Set("thumbs", Enumerable.Range(0, puzzleCount).Select(i => new Sprite { name = "thumb" + (i + 1) }).ToArray());
            // Back is wired to the grid component created above.
            Button("Back", canvas, grid.Back);
            SceneMaster();
            Sound();
        }
    }
}
