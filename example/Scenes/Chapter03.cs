// The Chapter03GamePlay scene.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int Chapter03PuzzleCount = 2;

        static void Chapter03GamePlay()
        {
        }
    }
}
