/*
 * Plain data holder pairing per-puzzle completion flags with a completed count.
 */
using UnityEngine;

public class DonePuzzle {
	public bool[] puzzleIndices;
	public int numDonePuzzles;
}
