// The Chapter01GamePlay scene: puzzles generated from the maps in Resources/Chapter01/PuzzleNN
// (Path.png: path tiles by PathColor; Items.png: knob, destination and enemies: the README lists
// the colours).
using System.Collections.Generic;
using Chapter01;
using TMPro;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int Chapter01PuzzleCount = 16;

        /// <summary>Where every puzzle's map pixel (0, 0), the knob's start, ends up.</summary>
        public static readonly Vector3 Chapter01Start = new Vector3(-2, -2);

        public static readonly Color Chapter01KnobColor = new Color(0, 0, 1);
        public static readonly Color Chapter01DestinationColor = new Color(1, 0, 0);
        public static readonly Color Chapter01EnemyColor = new Color(0, 1, 1);
        public static readonly Color Chapter01GuardColor = new Color(1, 1, 0);

        static void Chapter01GamePlay()
        {
            GameManager manager = Obj("GameManager").AddComponent<GameManager>();
            PlayServices(manager.Back, ChapterColors[0]);

            var colors = new List<ColorToPrefab>();
            for (int open = 1; open < 16; open++)
            {
                colors.Add(new ColorToPrefab { color = PathColor(open), prefab = Engine.MakePrefab(PathTile(open)) });
            }
            colors.Add(new ColorToPrefab { color = Chapter01KnobColor, prefab = Engine.MakePrefab(Knob().gameObject) });
            colors.Add(new ColorToPrefab { color = Chapter01DestinationColor, prefab = Engine.MakePrefab(DestinationObject<Destination>().gameObject) });
            colors.Add(new ColorToPrefab { color = Chapter01EnemyColor, prefab = Engine.MakePrefab(Enemy(EnemyMoveAxis.y, MoveDir.Down).gameObject) });
            colors.Add(new ColorToPrefab { color = Chapter01GuardColor, prefab = Engine.MakePrefab(Enemy(EnemyMoveAxis.x, MoveDir.Right).gameObject) });
            GameObject generator = Obj("PuzzleGenerator");
            generator.AddComponent<PuzzleGenerator>()
                .Set("gridPoint", Obj("GridPoint", null, Chapter01Start).transform)
                .Set("path", "Chapter01")
                .Set("maps", new[]
                {
                    new TextureMapping { mapName = "Path", parent = Obj("Paths", generator.transform).transform },
                    new TextureMapping { mapName = "Items", parent = Obj("Items", generator.transform).transform }
                })
                .Set("colorMaps", colors.ToArray());

            // The tutorial's marks sit on Puzzle01: knob at the start, destination two right and one up.
            GameObject tutorial = Obj("Tutorial");
            Transform direction = Obj("Direction", tutorial.transform, Chapter01Start).transform;
            direction.gameObject.AddComponent<TrailRenderer>();
            direction.gameObject.SetActive(false);
            TextMeshPro swipe = Obj("SwipeText", tutorial.transform, new Vector3(0, 3)).AddComponent<TextMeshPro>();
            swipe.color = new Color(0, 0, 0, 0);
            tutorial.AddComponent<Tutorial>()
                .Set("playerRipple", Sprite("PlayerRipple", tutorial.transform, Chapter01Start).transform)
                .Set("destinationRipple", Sprite("DestinationRipple", tutorial.transform, Chapter01Start + new Vector3(2, 1)).transform)
                .Set("direction", direction)
                .Set("directionWayPoints", new[] { Chapter01Start + new Vector3(1, 0), Chapter01Start + new Vector3(1, 1), Chapter01Start + new Vector3(2, 1) })
                .Set("swipeText", swipe)
                .Set("dodgeEnemy", Blank);

            GameObject trail = Obj("KnobTrail", null, Chapter01Start);
            trail.AddComponent<Follower>();
            trail.AddComponent<KnobTrail>().Set("rend", trail.AddComponent<LineRenderer>());
        }
    }
}
