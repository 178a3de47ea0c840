// The Chapter01GamePlay scene.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int Chapter01PuzzleCount = 16;

        static void Chapter01GamePlay()
        {
        }
    }
}
