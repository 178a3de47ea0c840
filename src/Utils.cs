/*
 * Reference screen size, 1080 wide by 1920 high, as mutable statics.
 */
using UnityEngine;

public class Utils {
	public static float screenRefHeight = 1920;
	public static float screenRefWidth = 1080;
}
