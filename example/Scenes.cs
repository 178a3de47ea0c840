// Every scene of the game in build order, each built in code by the builder of the same name.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.ClearScenes();
            Engine.AddScene("Splash", Splash);
            Engine.AddScene("SelectChapter", SelectChapter);
            Engine.AddScene("ChapterList", ChapterList);
            Engine.AddScene("Invitation", Invitation);
            Engine.AddScene("Chapter01SelectPuzzle", () => PuzzleList<Chapter01.PuzzleSelector>(Chapter01PuzzleCount));
            Engine.AddScene("Chapter01GamePlay", Chapter01GamePlay);
            Engine.AddScene("Chapter02SelectPuzzle", () => PuzzleList<Chapter02.PuzzleSelector>(Chapter02PuzzleCount));
            Engine.AddScene("Chapter02GamePlay", Chapter02GamePlay);
            Engine.AddScene("Chapter03SelectPuzzle", () => PuzzleList<Chapter03.PuzzleSelector>(Chapter03PuzzleCount));
            Engine.AddScene("Chapter03GamePlay", Chapter03GamePlay);
            Engine.AddScene("Chapter04SelectPuzzle", () => PuzzleList<Chapter04.PuzzleSelector>(Chapter04PuzzleCount));
            Engine.AddScene("Chapter04GamePlay", Chapter04GamePlay);
        }
    }
}
