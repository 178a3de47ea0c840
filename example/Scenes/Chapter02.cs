// The Chapter02GamePlay scene: PuzzleGenerator cuts the puzzles out of the maps in
// Resources/Chapter02, and a hook made after it joins what the maps cannot: each puzzle position
// to its generated puzzle, each Destination to its gate and the tutorial to puzzle 1's gate.
using System;
using Chapter02;
using TMPro;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int Chapter02PuzzleCount = 4;

        /// <summary>Puzzles are 5 x 4 cells in one row; each starts at (0, 1) with its gate at (4, 1).</summary>
        public const int Chapter02Width = 5;

        public static readonly Color Chapter02Gate = new Color(1, 0, 1, 1);
        public static readonly Color Chapter02Destination = new Color(0, 0, 1, 1);
        public static readonly Color Chapter02Enemy = new Color(1, 0, 0, 1);

        static void Chapter02GamePlay()
        {
            PlayServices(() => GameManager.instance.Back(), Color.white);
            Transform cam = Camera.main.transform;

            var colors = new System.Collections.Generic.List<ColorToPrefab>();
            for (int open = 1; open < 16; open++)
            {
                colors.Add(new ColorToPrefab { color = PathColor(open), prefab = Engine.MakePrefab(PathTile(open)) });
            }
            // The gate's wall stands in the cell before it, blocking the step right into the gate.
            SpriteRenderer gate = Sprite("Gate", null);
            Box(gate.gameObject, 0.5f);
            gate.gameObject.AddComponent<Gate>().Set("correspondingBound", Wall(Bound.PositiveX, gate.transform, new Vector3(-1, 0)).transform);
            colors.Add(new ColorToPrefab { color = Chapter02Gate, prefab = Engine.MakePrefab(gate.gameObject) });
            // The Ripple sits on the destination itself: GameManager takes it from the first child of
            // the puzzle's "Destination"; the small box keeps the rippling trigger inside its cell.
            SpriteRenderer destination = Sprite("Destination", null);
            Box(destination.gameObject, 0.3f);
            destination.gameObject.AddComponent<Ripple>();
            destination.gameObject.AddComponent<Destination>();
            colors.Add(new ColorToPrefab { color = Chapter02Destination, prefab = Engine.MakePrefab(destination.gameObject) });
            colors.Add(new ColorToPrefab { color = Chapter02Enemy, prefab = Engine.MakePrefab(Enemy(EnemyMoveAxis.y, MoveDir.Down).gameObject) });

            GameObject elements = Obj("Elements");
            Obj("Path", elements.transform);
            Obj("Enemies", elements.transform);
            Obj("Destination", elements.transform);
            PuzzleGenerator generator = Obj("Puzzle").AddComponent<PuzzleGenerator>()
                .Set("xPixels", Chapter02Width).Set("yPixels", 4)
                .Set("elementsPrefab", Engine.MakePrefab(elements)).Set("switcherPrefab", Engine.MakePrefab(Obj("Switcher")))
                .Set("gridPoint", Obj("GridPoint").transform)
                .Set("elementsPath", new[] { "Chapter02/Elements" }).Set("switcherPath", new[] { "Chapter02/Switcher" })
                .Set("maps", new[] { Chapter02Map("Path"), Chapter02Map("Destination"), Chapter02Map("Enemies") })
                .Set("colorMaps", colors.ToArray());

            PuzzleKnob knob = Knob();
            var positions = new PuzzlePositions[Chapter02PuzzleCount];
            for (int i = 0; i < positions.Length; i++)
            {
                int x = i * Chapter02Width;
                positions[i] = new PuzzlePositions { cameraPosition = new Vector3(x + 2, 1.5f, -10), playerPosition = new Vector3(x, 1) };
            }
            Tutorial tutorial = Chapter02Tutorial();
            Obj("GameManager").AddComponent<GameManager>().Set("cam", cam).Set("puzzlePositions", positions)
                .Set("player", knob).Set("tutorial", tutorial);

            Obj("Links").AddComponent<Chapter02Links>().run = () =>
            {
                for (int i = 0; i < positions.Length; i++)
                {
                    Transform puzzle = generator.transform.GetChild(i);
                    positions[i].element = puzzle;
                    puzzle.GetComponentInChildren<Destination>().Set("gateToOpen", puzzle.GetComponentInChildren<Gate>());
                }
                tutorial.Set("tutGate", positions[0].element.GetComponentInChildren<Gate>());
            };
        }

        static TextureMapping Chapter02Map(string name)
        {
            return new TextureMapping { mapName = name, parentName = name };
        }

        /// <summary>The walkthrough of puzzle 1: the knob at (0, 1), its destination at (3, 1), its gate at (4, 1).</summary>
        static Tutorial Chapter02Tutorial()
        {
            Transform t = Obj("Tutorial").transform;
            TextMeshPro text = Obj("SwipeText", t, new Vector3(2, 4)).AddComponent<TextMeshPro>();
            text.color = new Color(0, 0, 0, 0);
            GameObject particles = Obj("Particles", Obj("Friend", text.transform).transform);
            particles.AddComponent<ParticleSystem>();
            particles.SetActive(false);
            GameObject direction = Obj("Direction", t, new Vector3(0, 1));
            direction.AddComponent<TrailRenderer>();
            direction.SetActive(false);
            return t.gameObject.AddComponent<Tutorial>().Set("swipeText", text).Set("direction", direction.transform)
                .Set("playerRipple", Sprite("PlayerRipple", t, new Vector3(0, 1)).transform)
                .Set("destinationRipple", Sprite("DestinationRipple", t, new Vector3(3, 1)).transform)
                .Set("directionWayPoints", new[] { new Vector3(3, 1) })
                .Set("directionWayPoints2", new[] { new Vector3(3, 1), new Vector3(4, 1) });
        }

        /// <summary>Runs an action in its Awake, after the Awake of every object made before it.</summary>
        public class Chapter02Links : MonoBehaviour
        {
            public Action run;

            void Awake()
            {
                run();
            }
        }
    }
}
