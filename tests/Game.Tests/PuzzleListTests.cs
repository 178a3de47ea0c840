/*
 * Checks the chapter three puzzle list. The first test runs on an empty save and checks the saved
 * done record, the button layout, and where a button click leads. The second seeds a partial
 * record and checks that the count is recomputed, that thumbnails are tinted, and that Back
 * returns to the chapter list.
 */
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleListTests
    {
        const string Done = "Chapter03PuzzlesDone";

        /// <summary>
        /// The thumbnail is the button's first child, and its Image colour carries the tint.
        /// </summary>
        static Color Thumb(string button) => Play.Find(button).transform.GetChild(0).GetComponent<Image>().color;

        [Fact]
        public void ListLaysOutTheButtonsAndAClickSavesTheIndexAndPlaysWithMusic()
        {
            Play.Start("Chapter03SelectPuzzle");
            Play.Do("wait 0.1");
            int rows = Scenes.Chapter03PuzzleCount / 2;
            // A first visit saves one false flag for each of two buttons per row, with a count of
            // zero.
            Assert.Equivalent(new DonePuzzle { puzzleIndices = new bool[2 * rows] }, JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(Done)));
            RectTransform button = Play.Find("Button2").GetComponent<RectTransform>();
            Assert.Equal(new Vector2(252, -288), button.anchoredPosition);
            Assert.Equal("2", button.GetChild(2).GetComponent<TMP_Text>().text);
            Assert.Equal("thumb2", button.GetChild(0).GetComponent<Image>().sprite.name);
            // Content height is 432 per row plus 72 for each of rows + 1 gaps; for 3 rows, 1296 +
            // 288 = 1584.
            Assert.Equal(432 * rows + 72 * (rows + 1), Play.Find("Content").GetComponent<RectTransform>().sizeDelta.y);
            Play.Do("click Button2", "wait 1");
            // Button names start at 1 and saved indices at 0, so Button2 stores index 1.
            Assert.True(Play.Printed("fb: Puzzle Index:  1 Chapter=Chapter03PuzzleIndex"));
            Assert.Equal("Chapter03GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerPrefs.GetInt("Chapter03PuzzleIndex"));
            // Only output after the gameplay scene line is searched, so the music must start with
            // or after that scene.
            Assert.Contains(Play.Output.SkipWhile(l => l != "scene: Chapter03GamePlay"), l => l.StartsWith("audio: music"));
        }

        [Fact]
        public void LaterVisitRecountsTheDoneFlagsAndTintsTheRestAndBackLeaves()
        {
            Play.Fresh();
            // Puzzle 1 is marked done but the count says 0, so the count must be recomputed.
            PlayerPrefs.SetString(Done, "{\"puzzleIndices\":[false,true],\"numDonePuzzles\":0}");
            Play.Start("Chapter03SelectPuzzle", false);
            Play.Do("wait 0.1");
            // The count becomes 1, and the array keeps its two entries without being resized.
            Assert.Equal("{\"puzzleIndices\":[false,true],\"numDonePuzzles\":1}", PlayerPrefs.GetString(Done));
            // The unfinished puzzle at index 0 is greyed, while the finished one keeps its colour.
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Thumb("Button1"));
            Assert.NotEqual(new Color(0.5f, 0.5f, 0.5f), Thumb("Button2"));
            Play.Do("click Back", "wait 1");
            Assert.Equal("SelectChapter", SceneManager.GetActiveScene().name);
        }
    }
}
