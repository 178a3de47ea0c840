/*
 * Drives the Chapter 3 scenes, where each puzzle is a set of layers and Switch toggles which
 * layer's PuzzleGrid is shown. The tests cover saved progress, the switch pulse, hidden enemies
 * crossing layers, the cut scene, the tutorial and the level tools. Start seeds PlayerPrefs and
 * launches gameplay, and Do splits a comma-separated command string so that routes such as Route
 * can be joined by concatenation. Layer and Shown read the instantiated "(Clone)" copy of a puzzle
 * by child index, not its template.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Chapter03Tests
    {
        /// <summary>
        /// Two ups and two rights, with a longer final wait so the arrival is reported before the
        /// next check.
        /// </summary>
        const string Route = "swipe up,wait 0.5,swipe up,wait 0.5,swipe right,wait 0.5,swipe right,wait 1.5";

        static void Start(int index = 0, string done = null)
        {
            Play.Fresh();
            PlayerPrefs.SetInt(Chapter03.K.PuzzleIndex, index);
            // When done is null no done-list is written, so the game uses whatever it has after
            // Play.Fresh.
            if (done != null)
            {
                PlayerPrefs.SetString(Chapter03.K.PuzzlesDone, "{\"puzzleIndices\":[" + done + "]}");
            }
            Play.Start("Chapter03GamePlay", false);
        }

        static void Do(string commands) => Play.Do(commands.Split(','));

        /// <summary>
        /// Layers are the cloned puzzle's children in order; Shown reports whether that layer's
        /// PuzzleGrid is active.
        /// </summary>
        static Transform Layer(int i, string puzzle = "Puzzle1") => GameObject.Find(puzzle + "(Clone)").transform.GetChild(i);

        static bool Shown(int i, string puzzle = "Puzzle1") => Layer(i, puzzle).Find("PuzzleGrid").gameObject.activeSelf;

        /// <summary>
        /// FindGameObjectWithTag returns null while no knob exists, so reading Knob then throws.
        /// </summary>
        static Vector3 Knob => GameObject.FindGameObjectWithTag("Player").transform.position;

        [Fact]
        public void SavedIndexShowsACopyWithItsVisibleLayerAndTheKnobLater()
        {
            // At index 1 the Puzzle2 template is inactive and its clone shows only layer 0. The
            // knob does not exist right after start; it appears later, standing at (0,-1) after
            // one swipe. Puzzle 1 has no tutorial.
            Start(1);
            Assert.False(Play.Find("Puzzle2").activeSelf);
            Assert.True(Shown(0, "Puzzle2"));
            Assert.False(Shown(1, "Puzzle2"));
            Assert.Null(GameObject.FindGameObjectWithTag("Player"));
            Do("wait 0.2,swipe right,wait 0.5");
            Assert.Equal(new Vector3(0, -1), Knob);
            Assert.Null(GameObject.Find("Tutorial"));
        }

        [Fact]
        public void SwitchFlipsEachLayerOncePerPulse()
        {
            Start();
            // Two clicks with no wait between them flip the layers only once, so layer 1 and its
            // Destination end up shown; a later click flips them back.
            Do("wait 0.2,click Switch,click Switch");
            Assert.False(Shown(0));
            Assert.True(Shown(1));
            Assert.True(Layer(1).Find("Destination").gameObject.activeSelf);
            Do("swipe up,wait 0.5");
            Assert.Equal(new Vector3(0, 1), Knob);
            Do("click Switch");
            Assert.True(Shown(0));
            Assert.False(Shown(1));
        }

        [Fact]
        public void SwitchPuzzleIsDonePastTheHiddenEnemyAndNotWithoutTheSwitch()
        {
            Play.Start("Chapter03SelectPuzzle");
            // Pressing Switch before the route passes the hidden enemy. The destination message is
            // printed, no death warning appears, the index advances to 1 and the done-list becomes
            // [true,false].
            Do("wait 0.1,click Button1,wait 1,click Switch," + Route);
            Assert.True(Play.Printed("You have reached the destination"));
            Assert.DoesNotContain(Play.Output, l => l.StartsWith("You'll die"));
            Assert.Equal(1, PlayerPrefs.GetInt(Chapter03.K.PuzzleIndex));
            Assert.Contains("[true,false]", PlayerPrefs.GetString(Chapter03.K.PuzzlesDone));

            // The same route without Switch, plus one more second, ends in a death and a second
            // load of the gameplay scene.
            Start();
            Do("wait 0.2," + Route + ",wait 1");
            Assert.False(Play.Printed("You have reached the destination"));
            Assert.True(Play.Printed("Take a death"));
            Assert.Equal(2, Play.Output.Count(l => l == "scene: Chapter03GamePlay"));
        }

        [Fact]
        public void HiddenEnemyOnAShownDirectorCrossesIntoThatLayer()
        {
            Start();
            // When the third Switch click lands, the enemy is still under layer 0. One 0.1-second
            // step later it is under layer 1 and visible, and a right swipe into it kills the
            // knob.
            Do("wait 0.2,click Switch,swipe up,wait 0.5,swipe up,wait 0.5,click Switch,wait 0.5,click Switch");
            Transform enemy = GameObject.FindGameObjectWithTag("Enemy").transform;
            Assert.Equal(Layer(0), enemy.parent.parent);
            Do("wait 0.1");
            Assert.Equal(Layer(1), enemy.parent.parent);
            Assert.True(enemy.GetComponent<SpriteRenderer>().enabled);
            Do("swipe right,wait 1");
            Assert.True(Play.Printed("Take a death"));
        }

        [Fact]
        public void LastPuzzlePlaysTheCutSceneOnlyWhenAllAreDone()
        {
            // With no puzzle done, finishing the last one returns to the list; with the first
            // done, it plays ChapterComplete.
            Start(1, "false,false");
            Do("wait 0.2,swipe right,wait 0.5,swipe right,wait 1.5");
            Assert.True(Play.Printed("scene: Chapter03SelectPuzzle"));
            Start(1, "true,false");
            Do("wait 0.2,swipe right,wait 0.5,swipe right,wait 1.5");
            Assert.True(Play.Printed("ChapterComplete"));
        }

        [Fact]
        public void TutorialBlinksUntilATap()
        {
            Start();
            TMPro.TextMeshPro text = Play.Find("TutorialSwipe").GetComponent<TMPro.TextMeshPro>();
            // 1.45 seconds in, the blinking text is at alpha 0.
            Do("wait 1.45");
            Assert.Equal(0f, text.color.a);
            Do("tap 10 10");
            Assert.Null(GameObject.Find("Tutorial"));
        }

        [Fact]
        public void SelectPuzzleReplacesPuzzleAndKnobThenBack()
        {
            Start();
            Do("wait 0.2");
            // SelectPuzzle(1) destroys Puzzle1's clone and leaves exactly one knob, at puzzle 2's
            // start (-1,-1). Back then loads the list, so only two scene loads are printed.
            Chapter03.GameManager.instance.SelectPuzzle(1);
            Do("wait 0.2");
            Assert.Null(GameObject.Find("Puzzle1(Clone)"));
            Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
            Assert.Equal(new Vector3(-1, -1), Knob);
            Do("click Back,wait 0.4");
            Assert.Equal(new[] { "scene: Chapter03GamePlay", "scene: Chapter03SelectPuzzle" },
                Play.Output.Where(l => l.StartsWith("scene")));
        }

        [Fact]
        public void LevelToolsKeepPuzzlesAndStartPositionsAligned()
        {
            Start();
            Do("wait 0.2");
            var gm = Chapter03.GameManager.instance;
            // After SwapPositions, index 0 shows Puzzle2. RecordKnobPosition(1) stores the moved
            // knob in slot 1, and InsertInPosition(1,0) moves the puzzle in slot 1 back to the
            // front together with its start position. Index 1 then shows Puzzle2 with the knob at
            // (-1,-1), and ResetKnobPosition returns the knob there after a swipe.
            gm.SwapPositions(0, 1);
            gm.SelectPuzzle(0);
            Do("wait 0.2,swipe right,wait 0.5");
            Assert.True(Shown(0, "Puzzle2"));
            gm.RecordKnobPosition(1);
            gm.InsertInPosition(1, 0);
            gm.SelectPuzzle(1);
            Do("wait 0.2");
            Assert.True(Shown(0, "Puzzle2"));
            Assert.Equal(new Vector3(-1, -1), Knob);
            Do("swipe right,wait 0.5");
            gm.ResetKnobPosition();
            Assert.Equal(new Vector3(-1, -1), Knob);

            Color red = new Color(1, 0, 0, 1);
            // ChangeColor reaches every layer's grid; the check reads a tile in the second
            // puzzle's second layer.
            gm.ChangeColor("PuzzleGrid", red);
            Transform puzzles = Play.Find("Puzzle").transform;
            Assert.Equal(red, puzzles.GetChild(1).GetChild(1).Find("PuzzleGrid").GetChild(1).GetComponent<SpriteRenderer>().color);
        }
    }
}
