// What the four play scenes share: the knob, enemy, path tile and destination prefabs, the game
// menu, the cut scene and the scene services.
using System;
using Medvedya.SpriteDeformerTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const float KnobMoveLength = 0.4f;

        /// <summary>The knob: tag Player, child 0 BoundDetector, the ChangePosition clip.</summary>
        public static PuzzleKnob Knob(string name = "Knob")
        {
            GameObject g = Obj(name, null, default, "Player");
            Box(g, 0.5f, false);
            g.AddComponent<Animator>().AddClip("ChangePosition", KnobMoveLength, (0.05f, "DoneMove"), (KnobMoveLength, "AnimationDone"));
            Box(Obj("BoundDetector", g.transform, default, "BoundDetector"), 0.5f);
            ParticleSystem particles = Obj("Particles", g.transform).AddComponent<ParticleSystem>();
            g.AddComponent<SpriteDeformerAnimation>().meshRender = g.AddComponent<MeshRenderer>();
            GameObject fake = Engine.MakePrefab(Sprite("FakeKnob", null).gameObject);
            return g.AddComponent<PuzzleKnob>()
                .Set("referenceMaterial", new Material { name = "Knob" })
                .Set("fakeKnobPrefab", fake)
                .Set("particles", particles);
        }

        /// <summary>An enemy stepping along one axis, with its PlayerDetector child.</summary>
        public static Enemy Enemy(EnemyMoveAxis axis, MoveDir direction)
        {
            GameObject g = Obj("Enemy", null, default, "Enemy");
            g.AddComponent<SpriteRenderer>().sprite = Blank;
            Box(g, 0.5f);
            GameObject detector = Obj("PlayerDetector", g.transform);
            Box(detector, 0.5f);
            detector.AddComponent<PlayerDetector>();
            detector.AddComponent<EnemyBoundDetector>();
            return g.AddComponent<Enemy>().Set("moveAxis", axis).Set("moveDir", direction);
        }

        /// <summary>A wall on one side of a cell, inside the cell, as a child of parent.</summary>
        public static PositionBound Wall(Bound side, Transform parent, Vector3 cell = default)
        {
            var offset = side switch
            {
                Bound.NegativeX => new Vector3(-0.3f, 0),
                Bound.PositiveX => new Vector3(0.3f, 0),
                Bound.NegativeY => new Vector3(0, -0.3f),
                _ => new Vector3(0, 0.3f)
            };
            GameObject g = Obj("Bound" + side, parent, cell + offset, "Bound");
            g.AddComponent<SpriteRenderer>().sprite = Blank;
            Box(g, 0.2f);
            return g.AddComponent<PositionBound>().Set("bound", side);
        }

        /// <summary>A Director that allows the given axes, as a child of parent.</summary>
        public static Director DirectorAt(bool moveX, bool moveY, Transform parent, Vector3 cell = default)
        {
            GameObject g = Obj("Director", parent, cell, "Director");
            g.AddComponent<SpriteRenderer>().sprite = Blank;
            Box(g, 0.5f);
            return g.AddComponent<Director>().Set("moveX", moveX).Set("moveY", moveY);
        }

        /// <summary>
        /// A path tile whose open sides are given by a mask (left 1, right 2, up 4, down 8): its
        /// Director allows an axis with a side open on it, and each closed side has a wall.
        /// </summary>
        public static GameObject PathTile(int open)
        {
            SpriteRenderer tile = Sprite("Path" + open, null);
            DirectorAt((open & 3) != 0, (open & 12) != 0, tile.transform);
            Bound[] sides = { Bound.NegativeX, Bound.PositiveX, Bound.PositiveY, Bound.NegativeY };
            for (int i = 0; i < 4; i++)
            {
                if ((open & (1 << i)) == 0)
                {
                    Wall(sides[i], tile.transform);
                }
            }
            return tile.gameObject;
        }

        /// <summary>The colour of a path tile in the maps: red 17 x open mask, green 255, blue 0.</summary>
        public static Color PathColor(int open)
        {
            return new Color(17 * open / 255f, 1, 0, 1);
        }

        /// <summary>A destination with its Ripple child.</summary>
        public static T DestinationObject<T>(Transform parent = null, Vector3 position = default) where T : Component
        {
            SpriteRenderer d = Sprite("Destination", parent, position);
            Sprite("Ripple", d.transform).gameObject.AddComponent<Ripple>();
            Box(d.gameObject, 0.5f);
            return d.gameObject.AddComponent<T>();
        }

        /// <summary>Camera, SceneMaster, Sound, Music, NativeShare, the game menu with Pause,
        /// Restart, Share and Back, and the cut scene.</summary>
        public static void PlayServices(Action back, Color background)
        {
            MainCamera(background);
            SceneMaster();
            Sound();
            Obj("Music").AddComponent<Music>()
                .Set("musicClips", new[] { new AudioClip("music1"), new AudioClip("music2"), new AudioClip("music3") })
                .Set("lowVolume", 0.1f).Set("highVolume", 0.6f);
            Obj("NativeShare").AddComponent<NativeShare>();
            RectTransform canvas = UI("Canvas", null, default, new Vector2(Screen.width, Screen.height));
            GameMenuManager menu = Obj("GameMenuManager").AddComponent<GameMenuManager>();
            Button pause = Button("Pause", canvas, menu.Pause);
            Image("Pulse", pause.transform).enabled = false;
            RectTransform panel = UI("MenuPanel", canvas, new Vector2(0, 1160), new Vector2(Screen.width, 400));
            Button("Restart", panel, menu.Restart);
            Button("Share", panel, menu.CaptureScreenshot);
            Button("Back", canvas, back);
            menu.Set("pauseButton", pause.gameObject).Set("menuPanel", panel)
                .Set("menuPanelHidePosition", new Vector2(0, 1160)).Set("menuPanelShowPosition", new Vector2(0, 760));

            RectTransform scene = UI("CutScene", canvas);
            Image cutPanel = Image("Panel", scene, new Color(1, 1, 1, 0));
            RectTransform circle1 = UI("Circle1", scene), circle2 = UI("Circle2", scene);
            TextMeshProUGUI text = Text("Text", scene);
            text.color = new Color(0, 0, 0, 0);
            foreach (Component c in new Component[] { cutPanel, circle1, circle2, text })
            {
                c.gameObject.SetActive(false);
            }
            scene.gameObject.AddComponent<CutScene>().Set("panel", cutPanel).Set("imageCircle1", circle1).Set("imageCircle2", circle2).Set("text", text);
        }
    }
}
