/*
 * Holds the PlayerPrefs key names for this chapter's puzzle index and completion record.
 */
namespace Chapter04
{
    public class K
    {
        public static string PuzzleIndex = "Chapter04PuzzleIndex";
        public static string PuzzlesDone = "Chapter04PuzzlesDone";
    }
}
