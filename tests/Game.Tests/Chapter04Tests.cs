/*
 * Drives the Chapter 4 scenes, where one swipe moves two knobs at once, and checks goals, saved
 * progress, the switch gate, enemy deaths, the end scene and the level tools. Open enters a puzzle
 * from the select list through one of its buttons, and Swipes waits 0.6 seconds after each move.
 * Field reads private instance fields by reflection, so tests can inspect the GameManager's puzzle
 * and start-position arrays directly. SolveLast seeds saved data and solves the last puzzle, and
 * two tests share it to compare the endings.
 */
using System.Linq;
using System.Reflection;
using Chapter04;
using Medvedya.SpriteDeformerTools;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class Chapter04Tests
    {
        const string Reached = "You have reached the destination";

        static void Open(string button)
        {
            Play.Start("Chapter04SelectPuzzle");
            Play.Do("wait 0.5", "click " + button, "wait 1");
        }

        static void Swipes(params string[] dirs)
        {
            foreach (string d in dirs)
            {
                Play.Do("swipe " + d, "wait 0.6");
            }
        }

        static Vector3 At(string name) => GameObject.Find(name).transform.position;

        /// <summary>
        /// GetField returns null for an unknown name, so a renamed field makes this throw rather
        /// than return a default.
        /// </summary>
        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        [Fact]
        public void SavedIndexPicksTheCopyAndOneSwipeMovesBothKnobs()
        {
            // GameObject.Find skips inactive objects, so a null for "Puzzle2" shows the template
            // is hidden while its clone plays.
            Open("Button2");
            Assert.True(GameObject.Find("Puzzle2(Clone)").activeInHierarchy);
            Assert.Null(GameObject.Find("Puzzle2"));
            Assert.Equal(new Vector3(0, 2), At("Knob1"));
            Assert.Equal(new Vector3(1, -1), At("Knob2"));
            // A single right key moves both knobs one unit: Knob1 goes from (0,2) to (1,2) and
            // Knob2 from (1,-1) to (2,-1).
            Play.Do("key right", "wait 0.6");
            Assert.Equal(new Vector3(1, 2), At("Knob1"));
            Assert.Equal(new Vector3(2, -1), At("Knob2"));
        }

        [Fact]
        public void BothKnobsHomeSaveThePuzzleAndALeavingKnobTakesItsCountBack()
        {
            Open("Button1");
            // Knob1 home, out and home again while Knob2 is still on its way.
            Swipes("right", "right", "left", "right");
            // Knob2 steps onto Knob1's goal, which counts one knob, and off again.
            GameObject.Find("Knob2").transform.position = new Vector3(2, 1);
            Play.Do("wait 0.1");
            GameObject.Find("Knob2").transform.position = new Vector3(1, -1);
            Play.Do("wait 1");
            // Two arrival messages have been printed, yet the index is still 0, because each knob
            // leaving a goal takes back its count.
            Assert.Equal(2, Play.Output.Count(l => l == Reached));
            Assert.Equal(0, PlayerPrefs.GetInt(Chapter04.K.PuzzleIndex));
            // This final swipe brings Knob2 home while Knob1 is still there. The index becomes 1,
            // the done-list [true,false], and Puzzle2's clone is created.
            Swipes("right");
            Play.Do("wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt(Chapter04.K.PuzzleIndex));
            Assert.Contains("[true,false]", PlayerPrefs.GetString(Chapter04.K.PuzzlesDone));
            Assert.NotNull(GameObject.Find("Puzzle2(Clone)"));
        }

        /// <summary>
        /// Seeds index 1 with the first puzzle's done flag, then four right swipes solve the
        /// second, last puzzle.
        /// </summary>
        static void SolveLast(bool firstDone)
        {
            Play.Fresh();
            PlayerPrefs.SetInt(Chapter04.K.PuzzleIndex, 1);
            PlayerPrefs.SetString(Chapter04.K.PuzzlesDone, "{\"puzzleIndices\":[" + (firstDone ? "true" : "false") + ",false],\"numDonePuzzles\":0}");
            Play.Start("Chapter04GamePlay", false);
            Play.Do("wait 0.5");
            Swipes("right", "right", "right", "right");
        }

        [Fact]
        public void TheLastPuzzleWithAnotherNotDoneOpensTheList()
        {
            SolveLast(false);
            // With the first puzzle unsolved, the list scene is active after seven seconds.
            Play.Do("wait 7");
            Assert.Equal("Chapter04SelectPuzzle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void WithAllDoneTheEndSceneFadesInMovesItsKnobUpTwiceAndEndsTheChapter()
        {
            // With every puzzle done, the enemy is gone within a second and EndKnob draws on the
            // EndScene sorting layer. Five seconds later Home and EndText are fully faded in and
            // the knob has reached (0,-4); one second after that, SelectChapter loads.
            SolveLast(true);
            Play.Do("wait 1");
            Assert.Null(GameObject.Find("Enemy"));
            var knob = GameObject.Find("EndKnob");
            Assert.Equal("EndScene", knob.GetComponent<SpriteDeformerAnimation>().meshRender.sortingLayerName);
            Play.Do("wait 5");
            Assert.Equal(1, GameObject.Find("Home").GetComponent<SpriteRenderer>().color.a);
            Assert.Equal(1, GameObject.Find("EndText").GetComponent<TMPro.TextMeshPro>().color.a);
            Assert.Equal(new Vector3(0, -4), knob.transform.position);
            Play.Do("wait 1");
            Assert.Equal("SelectChapter", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SwitchOpensTheGate()
        {
            Open("Button2");
            // Two swipes reach the switch. Gate and GateWall are removed, a GateOpen clone appears
            // at (1.5,2) tinted (1,0.5,0), and the switch particles stop; a third swipe carries
            // Knob1 through to (2,2).
            Swipes("right", "right");
            Assert.True(GameObject.Find("Switcher").activeSelf);
            Assert.Null(GameObject.Find("Gate"));
            Assert.Null(GameObject.Find("GateWall"));
            var open = GameObject.Find("GateOpen(Clone)");
            Assert.Equal(new Vector3(1.5f, 2), open.transform.position);
            Assert.Equal(new Color(1, 0.5f, 0), open.GetComponent<SpriteRenderer>().color);
            Assert.False(GameObject.Find("Switch").GetComponentInChildren<ParticleSystem>().isPlaying);
            Swipes("right");
            Assert.Equal(new Vector3(2, 2), At("Knob1"));
        }

        [Fact]
        public void SteppingIntoTheEnemyReloadsThePuzzle()
        {
            Open("Button2");
            // Right, left, right walks a knob into the enemy. The puzzle reloads a second time,
            // with Knob2 back at (1,-1).
            Swipes("right", "left", "right");
            Play.Do("wait 2");
            Assert.Contains("Take a death", Play.Output);
            Assert.Equal(2, Play.Output.Count(l => l == "scene: Chapter04GamePlay"));
            Assert.Equal(new Vector3(1, -1), At("Knob2"));
        }

        [Fact]
        public void BackOpensTheList()
        {
            Open("Button1");
            Play.Do("click Back", "wait 0.5");
            Assert.Equal("Chapter04SelectPuzzle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LevelToolsKeepTemplatesAndBothPositionsTogether()
        {
            Open("Button1");
            var gm = GameManager.instance;
            Swipes("right");
            // RecordKnobPosition(0) stores both knobs after one swipe. p1 and p2 are read only
            // once, yet later checks see new values, so the manager edits these arrays in place.
            gm.RecordKnobPosition(0);
            var p1 = Field<Vector3[]>(gm, "player1Positions");
            var p2 = Field<Vector3[]>(gm, "player2Positions");
            Assert.Equal(new Vector3(0, -1), p2[0]);
            // ResetKnobPosition(1) switches to puzzle 2, activating its template and deactivating
            // Puzzle1, and puts Knob1 at (0,2).
            gm.ResetKnobPosition(1);
            Assert.Equal(new Vector3(0, 2), At("Knob1"));
            Assert.True(Play.Find("Puzzle2").activeSelf);
            Assert.False(Play.Find("Puzzle1").activeSelf);
            // The swap carries each puzzle's start positions along, so slot 0 now holds Puzzle2
            // with Knob2 starting at (1,-1). Inserting slot 1 at 0 brings back Puzzle1 with its
            // recorded Knob1 position (1,1).
            gm.SwapPositions(0, 1);
            Assert.Equal("Puzzle2", Field<Transform[]>(gm, "puzzles")[0].name);
            Assert.Equal(new Vector3(1, -1), p2[0]);
            gm.InsertInPosition(1, 0);
            Assert.Equal("Puzzle1", Field<Transform[]>(gm, "puzzles")[0].name);
            Assert.Equal(new Vector3(1, 1), p1[0]);
            // ChangeColor also recolours the templates, as Puzzle2's tile shows.
            gm.ChangeColor("PuzzleGrid", new Color(1, 0, 0));
            Assert.Equal(new Color(1, 0, 0), Play.Find("Puzzle2").transform.Find("Elements/PuzzleGrid/Tile").GetComponent<SpriteRenderer>().color);
        }
    }
}
