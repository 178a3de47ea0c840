// The Chapter04GamePlay scene.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int Chapter04PuzzleCount = 2;

        static void Chapter04GamePlay()
        {
        }
    }
}
