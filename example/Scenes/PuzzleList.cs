// The four chapters' puzzle list scenes, Chapter01SelectPuzzle .. Chapter04SelectPuzzle.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static void PuzzleList<T>(int puzzleCount) where T : PuzzleGrid
        {
        }
    }
}
