/*
 * Checks the chapter list: a vertical scroller that snaps one chapter per drag, stops at both
 * ends, and loads the chapter whose button is clicked. Y reads the local y of list items named by
 * their index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ChapterListTests
    {
        static float Y(string item) => Play.Find(item).transform.localPosition.y;

        [Fact]
        public void SwipeUpSnapsToTheNextChapterWhoseButtonLoadsIt()
        {
            Play.Start("ChapterList");
            // Dragging up 300 snaps to chapter 1: item 1 rests at 0, item 0 above it at 960 and
            // item 2 below at -1920. Clicking it loads Chapter02SelectPuzzle and saves
            // CurrentChapter as 1.
            Play.Do("wait 0.1", "drag 300", "wait 0.6");
            Assert.Equal(new[] { 960f, 0f, -1920f }, new[] { Y("0"), Y("1"), Y("2") });
            Play.Do("click 1", "wait 1");
            Assert.Equal("Chapter02SelectPuzzle", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentChapter"));
        }

        [Fact]
        public void SnapStopsAtBothEndsAndDragDownGoesBack()
        {
            Play.Start("ChapterList");
            // Dragging down on the first chapter changes nothing. SelectChapter(3) jumps to the
            // last chapter, where a drag up stays put and a drag down returns to chapter 2.
            Play.Do("wait 0.1", "drag -300", "wait 0.6");
            Assert.Equal(new[] { 0f, -1920f }, new[] { Y("0"), Y("1") });
            Play.Find("ScrollPanel").GetComponent<ChapterScroller>().SelectChapter(3);
            Assert.Equal(new[] { 4800f, 2880f, 960f, 0f }, new[] { Y("0"), Y("1"), Y("2"), Y("3") });
            Play.Do("drag 300", "wait 0.6");
            Assert.Equal(new[] { 960f, 0f }, new[] { Y("2"), Y("3") });
            Play.Do("drag -300", "wait 0.6");
            Assert.Equal(new[] { 0f, -1920f }, new[] { Y("2"), Y("3") });
        }

        [Fact]
        public void ClearAllWipesEveryPref()
        {
            Play.Start("ChapterList");
            PlayerPrefs.SetInt("CurrentChapter", 2);
            PlayerPrefs.SetString("Chapter01PuzzlesDone", "{}");
            // ClearAll deletes every key, including ones set after the scene started.
            Play.Do("click ClearAll");
            Assert.Empty(PlayerPrefs.All());
        }
    }
}
