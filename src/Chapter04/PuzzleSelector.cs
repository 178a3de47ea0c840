/*
 * Prepares the Chapter04 puzzle selection screen. It creates the saved progress record if none
 * exists, sizing it by the inherited puzzleCount, or loads the existing one. It then recounts
 * finished puzzles, saves again and hands the record to the base grid.
 */
using UnityEngine;

namespace Chapter04
{
    public class PuzzleSelector : PuzzleGrid
    {
        DonePuzzle donePuzzle;
        private void Start()
        {
            // An empty string is the default returned for a missing key, so this branch marks the
            // first run.
            if (PlayerPrefs.GetString(K.PuzzlesDone, string.Empty) == string.Empty)
            {
                donePuzzle = new DonePuzzle();
                donePuzzle.puzzleIndices = new bool[puzzleCount];
                donePuzzle.numDonePuzzles = 0;
                PlayerPrefs.SetString(K.PuzzlesDone, JsonUtility.ToJson(donePuzzle));
            }
            else
            {
                donePuzzle = JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(K.PuzzlesDone, string.Empty));
            }

            int donePuzzleCount = 0;
            for (int i = 0; i < donePuzzle.puzzleIndices.Length; i++)
            {
                if (donePuzzle.puzzleIndices[i] == true)
                {
                    donePuzzleCount++;
                }
            }

            donePuzzle.numDonePuzzles = donePuzzleCount;
            PlayerPrefs.SetString(K.PuzzlesDone, JsonUtility.ToJson(donePuzzle));

            SetChapter("Chapter04GamePlay", K.PuzzleIndex);
            Load(donePuzzle);
        }
    }
}
