/*
 * Gives achievement and leaderboard identifiers as named compile-time constants, so calling code
 * refers to them by name rather than repeating string literals.
 */
using UnityEngine;

public static class GPSConstants 
{
	public const string achievement_awesome 	= "YOUR_ACHIEVEMENT_AWESOME_ID";
	public const string achievement_master 		= "YOUR_ACHIEVEMENT_MASTER_ID";
	public const string achievement_captain 	= "YOUR_ACHIEVEMENT_CAPTAIN_ID";
	/// <summary>
	/// The only leaderboard identifier here; every other constant names an achievement.
	/// </summary>
	public const string leaderboard_survival 	= "YOUR_LEADERBOARD_SURVIVAL_ID";
	public const string achievement_champion 	= "YOUR_ACHIEVEMENT_CHAMPION_ID";

	public const string achievement_private	= "YOUR_ACHIEVEMENT_PRIVATE_ID";
}
