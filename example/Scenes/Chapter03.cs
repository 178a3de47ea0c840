// The Chapter03GamePlay scene: two puzzle templates, each with a visible layer (child 0) and a
// hidden layer (child 1), the knob, the Switch and the tutorial.
using TMPro;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int Chapter03PuzzleCount = 2;

        static void Chapter03GamePlay()
        {
            PlayServices(() => Chapter03.GameManager.instance.Back(), Color.white);
            PuzzleKnob knob = Engine.MakePrefab(Knob());
            Transform puzzle = Obj("Puzzle").transform;

            // Puzzle 1 needs the switch: the way up to the goal is in the hidden layer. Its enemy
            // walks column 1 of the visible layer and crosses into the hidden layer when the
            // switch is clicked while it stands on (1, 2).
            Transform p1 = Obj("Puzzle1", puzzle).transform;
            Layer(p1, "Visible", new[] { (0, 0, true, false), (1, 0, true, false), (2, 0, true, false) },
                new[] { (0, 0, Bound.NegativeX), (2, 0, Bound.PositiveX), (1, 0, Bound.NegativeY), (1, 2, Bound.PositiveY) },
                new[] { (1, 0, EnemyMoveAxis.y, MoveDir.Up) }, null);
            Layer(p1, "Hidden", new[] { (0, 0, false, true), (0, 1, false, true), (0, 2, true, true), (1, 2, true, false), (2, 2, true, false) },
                new[] { (0, 0, Bound.NegativeY), (0, 2, Bound.NegativeX), (0, 2, Bound.PositiveY), (1, 2, Bound.PositiveY), (1, 2, Bound.NegativeY) },
                new (int, int, EnemyMoveAxis, MoveDir)[0], new Vector3(2, 2));

            // Puzzle 2: straight to the goal in the visible layer.
            Transform p2 = Obj("Puzzle2", puzzle).transform;
            Layer(p2, "Visible", new[] { (-1, -1, true, false), (0, -1, true, false), (1, -1, true, false) },
                new[] { (-1, -1, Bound.NegativeX) }, new (int, int, EnemyMoveAxis, MoveDir)[0], new Vector3(1, -1));
            Layer(p2, "Hidden", new[] { (-1, -1, false, true), (-1, 0, false, true) },
                new[] { (-1, -1, Bound.NegativeY), (-1, 0, Bound.PositiveY) }, new (int, int, EnemyMoveAxis, MoveDir)[0], null);

            Obj("GameManager").AddComponent<Chapter03.GameManager>()
                .Set("puzzles", new[] { p1, p2 }).Set("playerPrefab", knob.gameObject).Set("player", knob)
                .Set("playerPositions", new[] { new Vector3(0, 0), new Vector3(-1, -1) });

            GameObject button = Obj("Switch", null, new Vector3(0, -4));
            Box(button, 1, false);
            button.AddComponent<ButtonSwitcher>();
            Sprite("Pulse", button.transform).enabled = false;

            GameObject tutorial = Obj("Tutorial", null, new Vector3(0, 4));
            TextMeshPro swipe = Obj("TutorialSwipe", tutorial.transform).AddComponent<TextMeshPro>();
            swipe.text = "Swipe to move";
            TextMeshPro tap = Obj("TutorialSwitch", tutorial.transform, new Vector3(0, -1)).AddComponent<TextMeshPro>();
            tap.text = "Tap the switch to see the hidden path";
            tutorial.AddComponent<Chapter03.Tutorial>().Set("textMesh", new[] { swipe, tap });
        }

        /// <summary>A layer: grid sprites and directors on the given cells, walls, enemies and an
        /// optional destination, each group under its named child.</summary>
        static void Layer(Transform template, string name, (int x, int y, bool moveX, bool moveY)[] cells,
            (int x, int y, Bound side)[] walls, (int x, int y, EnemyMoveAxis axis, MoveDir dir)[] enemies, Vector3? destination)
        {
            Transform layer = Obj(name, template).transform;
            Transform grid = Obj("PuzzleGrid", layer).transform, bounds = Obj("Bounds", layer).transform;
            Transform directors = Obj("Directors", layer).transform, enemyParent = Obj("Enemies", layer).transform;
            foreach (var c in cells)
            {
                Sprite("Cell", grid, new Vector3(c.x, c.y));
                DirectorAt(c.moveX, c.moveY, directors, new Vector3(c.x, c.y));
            }
            foreach (var w in walls)
            {
                Wall(w.side, bounds, new Vector3(w.x, w.y));
            }
            foreach (var e in enemies)
            {
                Transform enemy = Enemy(e.axis, e.dir).transform;
                enemy.SetParent(enemyParent, false);
                enemy.localPosition = new Vector3(e.x, e.y);
            }
            if (destination != null)
            {
                DestinationObject<Chapter03.Destination>(layer, destination.Value);
            }
        }
    }
}
