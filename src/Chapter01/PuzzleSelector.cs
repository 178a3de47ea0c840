/*
 * Loads or creates the saved record of finished Chapter01 puzzles, recounts the done flags, saves
 * the record, and passes it to the inherited selection grid.
 */
using UnityEngine;

namespace Chapter01
{
	public class PuzzleSelector : PuzzleGrid
	{
		private DonePuzzle donePuzzle;

		private void Start()
		{
			// With no saved record, an empty record of puzzleCount false flags is created. Its
			// length stays fixed from then on.
			if(PlayerPrefs.GetString(K.PuzzlesDone, string.Empty) == string.Empty)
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
			int count = 0;
			for(int i = 0; i < donePuzzle.puzzleIndices.Length; i ++)
			{
				if(donePuzzle.puzzleIndices[i])
				{
					count ++;
				}
			}
			donePuzzle.numDonePuzzles = count;

			PlayerPrefs.SetString(K.PuzzlesDone, JsonUtility.ToJson(donePuzzle));

			SetChapter("Chapter01GamePlay", K.PuzzleIndex);
			Load(donePuzzle);
			
		}
	}

	
}
