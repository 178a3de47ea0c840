/*
 * Lists sixteen puzzle folders, Puzzle01 through Puzzle16, under the Chapter01 namespace.
 */
namespace Chapter01
{
	public enum Folder
	{
		Puzzle01,
		Puzzle02,
		Puzzle03,
		Puzzle04,
		Puzzle05,
		Puzzle06,
		Puzzle07,
		Puzzle08,
		Puzzle09,
		Puzzle10,
		Puzzle11,
		Puzzle12,
		Puzzle13,
		Puzzle14,
		Puzzle15,
		Puzzle16
	}
}
