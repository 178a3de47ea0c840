/*
 * Drives the menu scenes through Play and checks what they produce: splash timing, turning
 * chapters with the crank sliders, the unlock threshold for the second chapter, and the feedback
 * and escape actions. Each test issues text commands in order and then reads the active scene
 * name, engine objects or output lines. The unlock theory seeds a save record between Play.Fresh
 * and a non-fresh Play.Start, so the scene reads that record instead of an empty save.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        static string Scene => SceneManager.GetActiveScene().name;

        [Fact]
        public void SplashPreloadsSelectChapterAndSwitchesAfterTheFade()
        {
            Play.Start(null);
            Assert.Contains("fb: ActivateApp", Play.Output);
            // After 2.5 seconds the splash must still be showing, and after 3 seconds in all the
            // chapter list must be active, so the switch falls inside that window.
            Play.Do("wait 2.5");
            Assert.Equal("Splash", Scene);
            Play.Do("wait 0.5");
            Assert.Equal("SelectChapter", Scene);
        }

        [Fact]
        public void CranksTurnTheChaptersAndPlayLoadsOnlyAnUnlockedOne()
        {
            Play.Start("SelectChapter");
            Play.Do("wait 0.5", "slide SliderNext 100", "wait 1");
            // A full forward slide must move the panel to x = -1080, show the second chapter's
            // colour and snap the slider back to 0.
            Assert.Equal(-1080, ((RectTransform)Play.Find("ChaptersPanel").transform).anchoredPosition.x);
            Assert.Equal(Example.Scenes.ChapterColors[1], Camera.main.backgroundColor);
            Assert.Equal(0, Play.Find("SliderNext").GetComponent<UnityEngine.UI.Slider>().value);
            // On a fresh save the second chapter is locked, so Play must leave the scene
            // unchanged.
            Play.Do("click Play", "wait 1");
            Assert.Equal("SelectChapter", Scene);
            Play.Do("slide SliderPrevious 100", "wait 1", "click Play", "wait 1");
            Assert.Equal("Chapter01SelectPuzzle", Scene);
            Assert.Contains("fb: Playing Chapter: 1", Play.Output);
        }

        [Theory]
        [InlineData(8, "Chapter02SelectPuzzle")]
        [InlineData(7, "SelectChapter")]
        public void AChapterUnlocksWhenTheOneBeforeIsHalfDone(int done, string loaded)
        {
            Play.Fresh();
            // Marks the first `done` of 16 flags as finished; for done = 8, indices 0 to 7 are
            // true and the rest false.
            var record = new DonePuzzle { puzzleIndices = Enumerable.Range(0, 16).Select(i => i < done).ToArray(), numDonePuzzles = done };
            PlayerPrefs.SetString(Chapter01.K.PuzzlesDone, JsonUtility.ToJson(record));
            Play.Start("SelectChapter", false);
            Play.Do("wait 0.5");
            // The lock stays visible below 8 finished puzzles, so 8 loads chapter two and 7 stays
            // on the list.
            Assert.Equal(done < 8, Play.Find("Lock2").activeSelf);
            Play.Do("slide SliderNext 100", "wait 1", "click Play", "wait 1");
            Assert.Equal(loaded, Scene);
        }

        [Fact]
        public void FeedbackOpensTheMailLinkAndEscapeQuits()
        {
            Play.Start("SelectChapter");
            Play.Do("click Feedback");
            // Only the start of the mail link is checked: the address and the encoded "Feedback
            // for " subject.
            Assert.Contains(Play.Output, l => l.StartsWith("url: mailto:support@puzzlestudio.example?subject=Feedback%20for%20"));
            Play.Do("key escape");
            Assert.Contains("quit", Play.Output);
        }
    }
}
