// The Chapter04GamePlay scene: two puzzle templates under "Puzzle", each with two knob rows (one
// cell a step, right to go home), and the end scene.
//   Puzzle1: Knob1 (0,1) to (2,1), Knob2 (-1,-1) to (2,-1): three swipes right.
//   Puzzle2: Knob2 (1,-1) crosses the enemy's column x 2 (y -1..1) and lands on the switch at
//   (3,-1), which opens the gate east of (1,2) for Knob1 (0,2); home at (3,2) and (4,-1): four
//   swipes right.
using TMPro;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int Chapter04PuzzleCount = 2;

        static void Chapter04GamePlay()
        {
            GameObject puzzle = Obj("Puzzle");
            Transform e1 = Chapter04Template(puzzle.transform, "Puzzle1");
            Chapter04Row(e1, 1, 0, 2);
            Chapter04Row(e1, -1, -1, 2);
            Chapter04Destination(e1, new Vector3(2, 1), true);
            Chapter04Destination(e1, new Vector3(2, -1), false);

            Transform e2 = Chapter04Template(puzzle.transform, "Puzzle2");
            Transform bounds = e2.Find("Bounds");
            Chapter04Row(e2, 2, 0, 3);
            Chapter04Row(e2, -1, 1, 4, 2);
            Chapter04Destination(e2, new Vector3(3, 2), true);
            Chapter04Destination(e2, new Vector3(4, -1), false);
            Sprite("Track", e2.Find("PuzzleGrid"), new Vector3(2, 0));
            Sprite("Track", e2.Find("PuzzleGrid"), new Vector3(2, 1));
            Wall(Bound.PositiveY, bounds, new Vector3(2, 1));
            Enemy enemy = Enemy(EnemyMoveAxis.y, MoveDir.Up);
            enemy.transform.SetParent(Obj("Enemies", e2).transform, false);
            enemy.transform.localPosition = new Vector3(2, 0);
            PositionBound gateWall = Wall(Bound.PositiveX, bounds, new Vector3(1, 2));
            gateWall.name = "GateWall";
            SpriteRenderer gate = Sprite("Gate", e2, new Vector3(1.5f, 2));
            GameObject switcher = Sprite("Switcher", e2, new Vector3(3, -1)).gameObject;
            switcher.SetActive(false);
            GameObject open = Engine.MakePrefab(Sprite("GateOpen", null).gameObject);
            GameObject opener = Obj("Switch", e2, new Vector3(3, -1));
            Box(opener, 0.5f);
            Obj("Particles", opener.transform).AddComponent<ParticleSystem>().isPlaying = true;
            opener.AddComponent<SwitchOpener>().Set("switcher", switcher).Set("objectColor", new Color(1, 0.5f, 0))
                .Set("objectChangers", new[] { new ObjectChanger { objectToChange = gate.gameObject, changedObject = open } })
                .Set("objectRemovers", new[] { new ObjectRemover { objectToRemove = gateWall.gameObject } });

            PuzzleKnob knob = Knob();
            knob.gameObject.SetActive(false);
            var manager = Obj("GameManager").AddComponent<Chapter04.GameManager>()
                .Set("puzzles", new[] { e1.parent, e2.parent })
                .Set("playerPrefab", knob.gameObject)
                .Set("player1Positions", new[] { new Vector3(0, 1), new Vector3(0, 2) })
                .Set("player2Positions", new[] { new Vector3(-1, -1), new Vector3(1, -1) });
            PlayServices(manager.Back, Color.white);

            GameObject end = Obj("EndScene");
            SpriteRenderer background = Sprite("Background", end.transform, default, new Color(1, 1, 1, 0));
            SpriteRenderer home = Sprite("Home", end.transform, new Vector3(0, -3), new Color(1, 1, 1, 0));
            PuzzleKnob endKnob = Knob("EndKnob");
            endKnob.transform.SetParent(end.transform, false);
            endKnob.transform.localPosition = new Vector3(0, -6);
            GameObject text = Obj("EndText", end.transform, new Vector3(0, 4));
            text.AddComponent<MeshRenderer>();
            TextMeshPro label = text.AddComponent<TextMeshPro>();
            label.text = "CHAPTER COMPLETE";
            label.color = new Color(0, 0, 0, 0);
            end.AddComponent<EndScene>().Set("gameBG", background).Set("home", home).Set("player", endKnob).Set("text", label);
        }

        /// <summary>A template with its Elements (child 0) and their groups.</summary>
        static Transform Chapter04Template(Transform parent, string name)
        {
            Transform e = Obj("Elements", Obj(name, parent).transform).transform;
            foreach (string group in new[] { "PuzzleGrid", "Bounds", "Directors", "Destinations" })
            {
                Obj(group, e);
            }
            return e;
        }

        /// <summary>A row of cells x0..x1 at y for a knob going along x; no wall above column gap.</summary>
        static void Chapter04Row(Transform e, int y, int x0, int x1, int gap = int.MinValue)
        {
            Transform bounds = e.Find("Bounds");
            for (int x = x0; x <= x1; x++)
            {
                var cell = new Vector3(x, y);
                Sprite("Tile", e.Find("PuzzleGrid"), cell);
                DirectorAt(true, false, e.Find("Directors"), cell);
                Wall(Bound.NegativeY, bounds, cell);
                if (x != gap)
                {
                    Wall(Bound.PositiveY, bounds, cell);
                }
            }
            Wall(Bound.NegativeX, bounds, new Vector3(x0, y));
            Wall(Bound.PositiveX, bounds, new Vector3(x1, y));
        }

        static void Chapter04Destination(Transform e, Vector3 cell, bool multi)
        {
            DestinationObject<Chapter04.Destination>(e.Find("Destinations"), cell).Set("multiDestinations", multi);
        }
    }
}
