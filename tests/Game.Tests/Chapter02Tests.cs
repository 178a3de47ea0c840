/*
 * Drives the Chapter 2 scenes through the Play harness and checks camera pans, knob placement,
 * gates, destinations, saved progress, death reloads, the tutorial and the level tools. Most tests
 * begin with At, which wipes saved state with Play.Fresh, writes a puzzle index and a done-list
 * into PlayerPrefs, and then starts the gameplay scene, so the scene reads that data as it loads.
 * Tests read the same PlayerPrefs keys back to check what the game saved. Go, Pos, Knob and Puzzle
 * look objects up again on each call, because a reload replaces them.
 */
using System.Linq;
using Chapter02;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class Chapter02Tests
    {
        /// <summary>
        /// The done string holds four booleans, one per puzzle, and the default marks every puzzle
        /// unsolved; both values must be written before Play.Start, because the scene reads them
        /// when it loads.
        /// </summary>
        static void At(int index, string done = "false,false,false,false")
        {
            Play.Fresh();
            PlayerPrefs.SetInt(Chapter02.K.PuzzleIndex, index);
            // The done-list is written as raw JSON with numDonePuzzles fixed at 0, so tests
            // control which puzzles count as solved only through puzzleIndices.
            PlayerPrefs.SetString(Chapter02.K.PuzzlesDone, "{\"puzzleIndices\":[" + done + "],\"numDonePuzzles\":0}");
            Play.Start("Chapter02GamePlay", false);
        }

        static void Go(params string[] moves)
        {
            foreach (string m in moves)
            {
                // Each swipe is followed by half a second so the knob's move can finish before the
                // next swipe or assertion.
                Play.Do("swipe " + m, "wait 0.5");
            }
        }

        static Vector3 Pos(string name) => Play.Find(name).transform.position;
        static PuzzleKnob Knob => Play.Find("Knob").GetComponent<PuzzleKnob>();
        /// <summary>
        /// Puzzle i is the object named Elements_i, the same index the game stores under
        /// K.PuzzleIndex.
        /// </summary>
        static Transform Puzzle(int i) => Play.Find("Elements_" + i).transform;

        [Fact]
        public void SolvingPuzzle1PansToPuzzle2WhoseClosedGateBlocks()
        {
            // This test starts from the puzzle list rather than At, so the saved index comes from
            // pressing Button1.
            Play.Start("Chapter02SelectPuzzle");
            Play.Do("wait 0.1", "click Button1", "wait 1");
            Go("right", "right", "right");
            // The fourth swipe reaches the destination; 0.6 seconds later the camera is mid-pan
            // between x 2 and x 7, and control is switched off.
            Play.Do("swipe right", "wait 0.6");
            Assert.InRange(Pos("Main Camera").x, 2.5f, 6.5f);
            Assert.False(Knob.canControl);
            // After 1.3 seconds more the pan has ended: the camera sits at x 7, which is 2 + 5 ×
            // 1, and the knob is at puzzle 1's start (5,1), reparented under Elements_1.
            Play.Do("wait 1.3");
            Assert.Equal(new Vector3(7, 1.5f, -10), Pos("Main Camera"));
            Assert.Equal(new Vector3(5, 1), Pos("Knob"));
            Assert.Same(Puzzle(1), Knob.transform.parent);
            Assert.True(Knob.canControl);
            Assert.Equal(1, PlayerPrefs.GetInt(Chapter02.K.PuzzleIndex));
            Assert.StartsWith("{\"puzzleIndices\":[true,false", PlayerPrefs.GetString(Chapter02.K.PuzzlesDone));
            // Four right swipes stop the knob at x 8, because puzzle 1's closed gate stands at 5 ×
            // 1 + 4 = 9; the saved index stays 1.
            Go("right", "right", "right", "right");
            Assert.Equal(new Vector3(8, 1), Pos("Knob"));
            Assert.Equal(1, PlayerPrefs.GetInt(Chapter02.K.PuzzleIndex));
        }

        [Fact]
        public void MapIsCutIntoOnePuzzleWithGateAndDestinationPerListEntry()
        {
            At(0);
            // Each puzzle has two children under Puzzle; the loop expects the gate at x = 5i + 4,
            // so puzzle 2's gate is at (14,1).
            Assert.Equal(Scenes.Chapter02PuzzleCount * 2, Play.Find("Puzzle").transform.childCount);
            for (int i = 0; i < Scenes.Chapter02PuzzleCount; i++)
            {
                Assert.Equal(new Vector3(5 * i + 4, 1), Puzzle(i).GetComponentInChildren<Gate>().transform.position);
                Assert.NotNull(Puzzle(i).Find("Destination").GetChild(0).GetComponent<Destination>());
            }
        }

        [Fact]
        public void ResumesAtSavedPuzzleAndOnlyItsEnemiesMove()
        {
            At(0);
            Go("right");
            // While puzzle 0 is played, a swipe leaves puzzle 2's enemy at (12,3); after resuming
            // at puzzle 2, the same swipe moves it down to (12,2).
            Assert.Equal(new Vector3(12, 3), Pos("Enemy(Clone)"));
            At(2);
            Play.Do("wait 0.1");
            // Resuming at index 2 puts the camera straight at x 12 (2 + 5 × 2) and the knob at
            // (10,1) under Elements_2, with no pan.
            Assert.Equal(new Vector3(12, 1.5f, -10), Pos("Main Camera"));
            Assert.Equal(new Vector3(10, 1), Pos("Knob"));
            Assert.Same(Puzzle(2), Knob.transform.parent);
            Go("right");
            Assert.Equal(new Vector3(12, 2), Pos("Enemy(Clone)"));
        }

        [Fact]
        public void DestinationOpensItsGateAndAGateOpenFromTheStartLetsThrough()
        {
            At(1);
            // This route visits puzzle 1's destination, which fades that puzzle's gate to alpha 0.
            Go("right", "right", "up", "down");
            Assert.Equal(0, Puzzle(1).GetComponentInChildren<Gate>().GetComponent<SpriteRenderer>().color.a);
            // Leaving the puzzle in the middle of a ripple stops it at its resting look.
            Transform ripple = Puzzle(1).Find("Destination").GetChild(0);
            // The swipe and the 0.9-second wait catch the ripple mid-pulse, while its scale is
            // above 1.
            Go("right");
            Play.Do("wait 0.9");
            Assert.True(ripple.localScale.x > 1);
            Go("right");
            Assert.Equal(2, PlayerPrefs.GetInt(Chapter02.K.PuzzleIndex));
            // For three seconds after leaving for puzzle 2, every frame checked shows the ripple
            // held at scale one, and its alpha ends at 1.
            for (int i = 0; i < 30; i++)
            {
                Play.Do("wait 0.1");
                Assert.Equal(Vector3.one, ripple.localScale);
            }
            Assert.Equal(1, ripple.GetComponent<SpriteRenderer>().color.a);
            At(1);
            // Forcing isOpen before moving shows that an already open gate lets the knob walk
            // straight through to puzzle 2 without visiting the destination.
            Puzzle(1).GetComponentInChildren<Gate>().Set("isOpen", true);
            Go("right", "right", "right", "right");
            Assert.Equal(2, PlayerPrefs.GetInt(Chapter02.K.PuzzleIndex));
        }

        [Fact]
        public void DeathReloadsAtTheSavedPuzzle()
        {
            At(2);
            // Two right swipes in puzzle 2 run into an enemy. The scene name is printed twice,
            // once by At and once by the death reload, and the knob is back at puzzle 2's start.
            Go("right", "right");
            Play.Do("wait 2");
            Assert.True(Play.Printed("Take a death"));
            Assert.Equal(2, Play.Output.Count(l => l == "scene: Chapter02GamePlay"));
            Assert.Equal(new Vector3(10, 1), Pos("Knob"));
        }

        [Theory]
        [InlineData("true,true,true,false", true)]
        [InlineData("false,true,true,false", false)]
        public void LastPuzzlePlaysCutSceneOnlyWhenAllAreDone(string done, bool all)
        {
            // Puzzle 3 is unsolved in both cases, so finishing it completes the set only when the
            // first three entries are true. Then ChapterComplete is printed and the scene stays on
            // gameplay; otherwise the list opens.
            At(3, done);
            Go("right", "right", "down", "up", "right", "right");
            Play.Do("wait 0.3");
            Assert.Equal(all, Play.Printed("ChapterComplete"));
            Assert.Equal(all ? "Chapter02GamePlay" : "Chapter02SelectPuzzle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TutorialLoopsUntilTapThenFriendHintAndRipple()
        {
            At(0);
            // The tutorial text cycles on a timer: REACH THE DESTINATION at 0.5 s, OPEN THE GATE
            // by 2 s with the gate hidden, and REACH THE GATE by 4 s.
            Play.Do("wait 0.5");
            var text = Play.Find("SwipeText").GetComponent<TMPro.TextMeshPro>();
            Assert.Equal("REACH THE DESTINATION", text.text);
            Play.Do("wait 1.5");
            Assert.Equal("OPEN THE GATE", text.text);
            var gate = Puzzle(0).GetComponentInChildren<Gate>().GetComponent<SpriteRenderer>();
            Assert.Equal(0, gate.color.a);
            Play.Do("wait 2");
            Assert.Equal("REACH THE GATE", text.text);
            // A tap ends the loop: the text object is deactivated and the gate is fully visible
            // again.
            Play.Do("tap 10 10", "wait 0.3");
            Assert.False(text.gameObject.activeSelf);
            Assert.Equal(1, gate.color.a);

            // Puzzle 1's tutorial shows the friend hint with its particles playing and the
            // destination ripple enlarged; a tap removes the Tutorial object.
            At(1);
            Play.Do("wait 1.5");
            text = Play.Find("SwipeText").GetComponent<TMPro.TextMeshPro>();
            Assert.Equal("        IS YOUR FRIEND", text.text);
            Assert.True(text.GetComponentInChildren<ParticleSystem>().isPlaying);
            Assert.True(Puzzle(1).Find("Destination").GetChild(0).localScale.x > 1);
            Play.Do("tap 10 10", "wait 0.1");
            Assert.Null(GameObject.Find("Tutorial"));
        }

        [Fact]
        public void BackOpensTheList()
        {
            At(1);
            Play.Do("click Back", "wait 0.5");
            Assert.Equal("Chapter02SelectPuzzle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LevelToolsMoveAndRecolour()
        {
            At(0);
            // ChangeColor recolours the destination sprite in all four puzzles.
            GameManager.instance.ChangeColor("Destination", Color.black);
            Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(Color.black, Puzzle(i).Find("Destination").GetChild(0).GetComponent<SpriteRenderer>().color));
            Play.Find("Main Camera").transform.position = new Vector3(1, 2, -10);
            // RecordPositions(2) stores the current camera position in slot 2. ResetPositions
            // moves the camera back to puzzle 0's view at (2,1.5,-10), and GoToPosition(2)
            // restores the recorded (1,2,-10).
            GameManager.instance.RecordPositions(2);
            GameManager.instance.ResetPositions();
            Assert.Equal(new Vector3(2, 1.5f, -10), Pos("Main Camera"));
            GameManager.instance.GoToPosition(2);
            Assert.Equal(new Vector3(1, 2, -10), Pos("Main Camera"));
        }
    }
}
