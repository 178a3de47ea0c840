// The Chapter02GamePlay scene.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int Chapter02PuzzleCount = 4;

        static void Chapter02GamePlay()
        {
        }
    }
}
