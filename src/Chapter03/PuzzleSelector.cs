/*
 * Prepares the Chapter03 completion record before the inherited puzzle grid loads: it creates a
 * record with one false flag per puzzleCount when none is stored, recounts the done flags, saves
 * the record, and passes the gameplay scene name, the puzzle index key and the record to the base
 * class.
 */
using UnityEngine;

namespace Chapter03
{
    public class PuzzleSelector : PuzzleGrid
    {
        private DonePuzzle donePuzzle;

        private void Start()
        {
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
                if (donePuzzle.puzzleIndices[i])
                {
                    donePuzzleCount++;
                }
            }

            donePuzzle.numDonePuzzles = donePuzzleCount;
            PlayerPrefs.SetString(K.PuzzlesDone, JsonUtility.ToJson(donePuzzle));
            SetChapter("Chapter03GamePlay", K.PuzzleIndex);
            Load(donePuzzle);
        }
    }
}
