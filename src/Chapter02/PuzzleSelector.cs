/*
 * On start, loads the saved done-puzzle record, or creates one with puzzleCount unset flags. It
 * recounts the set flags into numDonePuzzles and saves the record, then passes the gameplay scene
 * name, the index key and the record to the PuzzleGrid base.
 */
using UnityEngine;
namespace Chapter02
{
	public class PuzzleSelector : PuzzleGrid {
		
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

			SetChapter("Chapter02GamePlay", K.PuzzleIndex);
			Load(donePuzzle);
		}
	}
}
