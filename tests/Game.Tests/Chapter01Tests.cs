/*
 * Runs the Chapter01 scenes end to end through the Play host. Each test opens a scene and sends
 * swipes, taps, keys, clicks and waits as command strings through Play.Do. It then checks tagged
 * objects' positions, lines in Play.Output and values in PlayerPrefs. Open and Moves are the
 * shared setup and input steps, and Knob, EnemyAt and MovesMade read the current player, the
 * enemy's position and the move sounds heard so far. Since scenes reload during tests, these
 * properties look the objects up again on every read.
 */
using System.Linq;
using Chapter01;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using C = Chapter01.K;

namespace Game.Tests
{
    public class Chapter01Tests
    {
        /// <summary>
        /// Opens a puzzle directly: the saved index, and the done list as JSON text when given, are
        /// written after Play.Fresh and before the gameplay scene starts, then 0.2 s passes.
        /// </summary>
        static void Open(int puzzle, string done = null)
        {
            Play.Fresh();
            PlayerPrefs.SetInt(C.PuzzleIndex, puzzle);
            if (done != null)
            {
                PlayerPrefs.SetString(C.PuzzlesDone, done);
            }
            Play.Start("Chapter01GamePlay", false);
            Play.Do("wait 0.2");
        }

        /// <summary>
        /// Each direction is a swipe followed by half a second of waiting before the next one is
        /// sent.
        /// </summary>
        static void Moves(params string[] dirs)
        {
            foreach (string d in dirs)
            {
                Play.Do("swipe " + d, "wait 0.5");
            }
        }

        static GameObject Knob => GameObject.FindGameObjectWithTag("Player");
        static Vector3 EnemyAt => GameObject.FindGameObjectWithTag("Enemy").transform.position;
        /// <summary>
        /// Counts the lines that AudioSource.Play prints for the clip named move, one per sound
        /// played.
        /// </summary>
        static int MovesMade => Play.Output.Count(l => l == "audio: move");

        [Fact]
        public void SolvingPuzzle01FromTheListSavesItAndLoadsTheNext()
        {
            Play.Start("Chapter01SelectPuzzle");
            Play.Do("wait 0.1", "click Button1", "wait 1");
            Assert.Equal(Scenes.Chapter01Start, Knob.transform.position);
            Assert.Equal(4, Play.Find("Paths").transform.childCount);
            // Right, up, right from the start reaches the destination; after 1.5 s the same
            // gameplay scene is active with index 1 saved and entry 0 marked done.
            Moves("right", "up", "right");
            Play.Do("wait 1.5");
            Assert.True(Play.Printed("You have reached the destination"));
            Assert.Equal("Chapter01GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerPrefs.GetInt(C.PuzzleIndex));
            Assert.StartsWith("{\"puzzleIndices\":[true,false", PlayerPrefs.GetString(C.PuzzlesDone));
        }

        [Fact]
        public void WallsAxesAndOneMoveAtATimeLimitTheKnob()
        {
            Open(0);
            Moves("up", "left");
            // Up and left, one tap, two right keys and a swipe right together yield a single move
            // sound and a knob one unit right of the start.
            Play.Do("tap 540 960", "key right", "key right", "swipe right", "wait 0.5");
            Assert.Equal(1, MovesMade);
            Assert.Equal(Scenes.Chapter01Start + new Vector3(1, 0), Knob.transform.position);
            Moves("right", "up");
            Assert.Equal(Scenes.Chapter01Start + new Vector3(1, 1), Knob.transform.position);
            // With both axes switched off, the private referenceMaterial's alpha is expected to be
            // 0.1, compared to three decimals.
            Knob.GetComponent<PuzzleKnob>().SetMoveX(false);
            Knob.GetComponent<PuzzleKnob>().SetMoveY(false);
            Play.Do("wait 0.2");
            Assert.Equal(0.1f, ((Material)typeof(PuzzleKnob).GetField("referenceMaterial", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Knob.GetComponent<PuzzleKnob>())).color.a, 3);
        }

        [Fact]
        public void EnemyStepsTurnsAtAWallAndStandsBetweenTwo()
        {
            Open(1);
            Moves("right", "left");
            Assert.Equal(new Vector3(0, -2), EnemyAt);
            Moves("right");
            Assert.Equal(new Vector3(0, -1), EnemyAt);
            Assert.True(GameObject.FindGameObjectWithTag("Enemy").GetComponent<SpriteRenderer>().flipY);
            // Open can be called again mid-test to switch to another puzzle.
            Open(4);
            Moves("up", "up");
            Assert.Equal(new Vector3(-1, -1), EnemyAt);
        }

        [Theory]
        [InlineData(1, "right right", "You'll die now")]
        [InlineData(2, "up down right", "You'll die now without moving enemy")]
        [InlineData(2, "right right", null)]
        public void DeathReloadsTheSamePuzzle(int puzzle, string moves, string warning)
        {
            Open(puzzle);
            Moves(moves.Split(' '));
            // The third case expects no line starting with You'll at all, so FirstOrDefault yields
            // null.
            Assert.Equal(warning, Play.Output.FirstOrDefault(l => l.StartsWith("You'll")));
            Assert.True(Play.Printed("Take a death") && Play.Printed("audio: death"));
            Assert.True(Knob.GetComponentInChildren<ParticleSystem>().isPlaying);
            Play.Do("wait 1.5");
            // Two scene lines mean the opening load plus one reload after the death, and the saved
            // index is unchanged.
            Assert.Equal(2, Play.Output.Count(l => l == "scene: Chapter01GamePlay"));
            Assert.Equal(puzzle, PlayerPrefs.GetInt(C.PuzzleIndex));
        }

        [Theory]
        [InlineData(true, "SelectChapter")]
        [InlineData(false, "Chapter01SelectPuzzle")]
        public void LastPuzzleEndsTheChapter(bool allDone, string next)
        {
            // Sixteen entries where only entry 0 depends on allDone: false gives
            // false,true,...,true, so one entry stays unsolved.
            string done = string.Join(",", Enumerable.Range(0, 16).Select(i => (allDone || i > 0 ? "true" : "false")));
            Open(15, "{\"puzzleIndices\":[" + done + "],\"numDonePuzzles\":15}");
            Moves("right");
            Play.Do("wait 1.5");
            Assert.Equal(allDone, Play.Printed("ChapterComplete"));
            Assert.Equal(allDone, GameObject.Find("Circle1") != null);
            // Either way the next scene is reached within five more seconds: SelectChapter when
            // every entry was done, else the puzzle list.
            Play.Do("wait 5");
            Assert.Equal(next, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TutorialLoopsOnPuzzle1UntilATapAndDodgeHintOnPuzzle2()
        {
            Open(0);
            Play.Do("wait 2");
            Assert.Equal("REACH THE DESTINATION", Play.Find("SwipeText").GetComponent<TMPro.TMP_Text>().text);
            Assert.True(Play.Find("Direction").activeSelf);
            // Four more seconds switch the hint text; a tap at the centre of the 1080 by 1920
            // screen then removes the Tutorial object.
            Play.Do("wait 4");
            Assert.Equal("SWIPE TO MOVE", Play.Find("SwipeText").GetComponent<TMPro.TMP_Text>().text);
            Play.Do("tap 540 960");
            Assert.Null(GameObject.Find("Tutorial"));
            Open(1);
            Assert.Equal(1, Play.Find("Tutorial").transform.childCount);
            Play.Do("wait 1.3");
            Assert.Equal("DODGE <sprite=0>", Play.Find("SwipeText").GetComponent<TMPro.TMP_Text>().text);
            Assert.True(Play.Find("Ripple").transform.localScale.x > 1);
            Open(2);
            Assert.Null(GameObject.Find("Tutorial"));
        }

        [Fact]
        public void GameMenuShowsHidesRestartsSharesAndGoesBack()
        {
            Open(2);
            Play.Do("key escape", "wait 0.6");
            Assert.Equal(760, Play.Find("MenuPanel").GetComponent<RectTransform>().anchoredPosition.y);
            Play.Do("tap 540 100", "wait 0.6", "click Pause", "wait 0.6", "click Share", "wait 0.6");
            Assert.Contains(Play.Output, l => l.StartsWith("share: "));
            Assert.Equal(1160, Play.Find("MenuPanel").GetComponent<RectTransform>().anchoredPosition.y);
            Play.Do("click Restart", "wait 0.4");
            Assert.Equal(2, Play.Output.Count(l => l == "scene: Chapter01GamePlay"));
            Play.Do("click Back", "wait 0.4");
            Assert.Equal("Chapter01SelectPuzzle", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TrailFollowsTheKnobUntilStopped()
        {
            Open(2);
            Moves("up");
            GameObject trail = Play.Find("KnobTrail");
            // Right after a move the trail sits on the knob with a two-point line; once
            // StopFollowing is called, a further move leaves it behind.
            Assert.Equal(Knob.transform.position, trail.transform.position);
            Assert.Equal(2, trail.GetComponent<LineRenderer>().positionCount);
            trail.GetComponent<Follower>().StopFollowing();
            Moves("down");
            Assert.NotEqual(Knob.transform.position, trail.transform.position);
        }

        [Fact]
        public void SelectPuzzleRebuildsTheGridInPlace()
        {
            Open(0);
            Moves("right");
            GameManager.instance.SelectPuzzle(1);
            Play.Do("wait 0.2");
            Assert.Equal(Scenes.Chapter01Start, Knob.transform.position);
            Assert.Equal(new Vector3(0, 0), EnemyAt);
            // DeleteAll then RespawnAll rebuilds the grid so that Paths ends with seven children.
            GameManager.instance.DeleteAll();
            GameManager.instance.RespawnAll();
            Play.Do("wait 0.2");
            Assert.Equal(7, Play.Find("Paths").transform.childCount);
        }
    }
}
