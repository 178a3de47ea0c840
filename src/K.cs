/*
 * Static string fields whose values match their own names; being non-const, they can be
 * reassigned.
 */
using UnityEngine;

public class K {
	
	public static string CurrentChapter = "CurrentChapter";
	public static string GameUnlocked = "GameUnlocked";

	public static string InvitationKey = "InvitationKey";
	public static string InvitedEmail = "InvitedEmail";
}
