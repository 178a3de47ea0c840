namespace Chapter02
{
	/// <summary>
	/// Holds the PlayerPrefs key strings for Chapter02 puzzle progress.
	/// </summary>
	public class K  {

		public static string PuzzleIndex = "Chapter02PuzzleIndex";
		public static string PuzzlesDone = "Chapter02PuzzlesDone";
	}
}
