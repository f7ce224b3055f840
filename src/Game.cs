/*
 * Holds stage progress, options, coins and upgrade flags as static fields, and writes the
 * selected-upgrade flags to PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// The game's state, shared by every scene.
/// </summary>
public static class Game
{
	/// <summary>
	/// The stage to play, starting at 1; it is ignored in survival mode.
	/// </summary>
	public static int GAME_STAGE_SELECTED = 1;
	// Four worlds of nine stages, each ending with a boss.
	public static int GAME_STAGE_MAX = 36;
	public static int GAME_CURRENT_STAGE_TARGET_SCORE;
	public static bool LEVEL_SURVIVAL;
	/// <summary>
	/// Starts true, so the classic control scheme is the default.
	/// </summary>
	public static bool OPTIONS_CONTROLS_CLASSIC = true;
	public static int PLAYER_COINS;

	// unlocked upgrades
	public static bool UPGRADES_SHIP_2, UPGRADES_SHIP_3, UPGRADES_SHIP_4;
	/// <summary>
	/// These unlocked flags have no initializer, so every one starts false until something sets it.
	/// </summary>
	public static bool UPGRADES_GUNS_2, UPGRADES_GUNS_3, UPGRADES_GUNS_4;
	public static bool UPGRADES_HEALTH_2, UPGRADES_HEALTH_3;
	public static bool UPGRADES_BEAM_2;

	// selected upgrades, tier 1 at first
	public static bool UPGRADES_SELECTED_SHIP_1 = true, UPGRADES_SELECTED_SHIP_2, UPGRADES_SELECTED_SHIP_3, UPGRADES_SELECTED_SHIP_4;
	public static bool UPGRADES_SELECTED_GUNS_1 = true, UPGRADES_SELECTED_GUNS_2, UPGRADES_SELECTED_GUNS_3, UPGRADES_SELECTED_GUNS_4;
	public static bool UPGRADES_SELECTED_HEALTH_1 = true, UPGRADES_SELECTED_HEALTH_2, UPGRADES_SELECTED_HEALTH_3;
	public static bool UPGRADES_SELECTED_BEAM_1 = true, UPGRADES_SELECTED_BEAM_2;

	/// <summary>
	/// Writes all 13 selected flags, each under a key equal to its field name; unlocked flags,
	/// coins and the selected stage are not written here.
	/// </summary>
	public static void saveUpgradeSelectedData()
	{
		save("UPGRADES_SELECTED_SHIP_1", UPGRADES_SELECTED_SHIP_1);
		save("UPGRADES_SELECTED_SHIP_2", UPGRADES_SELECTED_SHIP_2);
		save("UPGRADES_SELECTED_SHIP_3", UPGRADES_SELECTED_SHIP_3);
		save("UPGRADES_SELECTED_SHIP_4", UPGRADES_SELECTED_SHIP_4);
		save("UPGRADES_SELECTED_GUNS_1", UPGRADES_SELECTED_GUNS_1);
		save("UPGRADES_SELECTED_GUNS_2", UPGRADES_SELECTED_GUNS_2);
		save("UPGRADES_SELECTED_GUNS_3", UPGRADES_SELECTED_GUNS_3);
		save("UPGRADES_SELECTED_GUNS_4", UPGRADES_SELECTED_GUNS_4);
		save("UPGRADES_SELECTED_HEALTH_1", UPGRADES_SELECTED_HEALTH_1);
		save("UPGRADES_SELECTED_HEALTH_2", UPGRADES_SELECTED_HEALTH_2);
		save("UPGRADES_SELECTED_HEALTH_3", UPGRADES_SELECTED_HEALTH_3);
		save("UPGRADES_SELECTED_BEAM_1", UPGRADES_SELECTED_BEAM_1);
		save("UPGRADES_SELECTED_BEAM_2", UPGRADES_SELECTED_BEAM_2);
		// Called once after all the SetInt calls, so the whole batch is flushed together rather
		// than key by key.
		PlayerPrefs.Save();
	}

	private static void save(string key, bool value)
	{
		// PlayerPrefs has no bool type, so true is stored as 1 and false as 0; for example,
		// UPGRADES_SELECTED_SHIP_1 at its default true gives 1.
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
