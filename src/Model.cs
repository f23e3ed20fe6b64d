/*
 * Keeps the saved progress and purchases in PlayerPrefs and mirrors them in static fields, which
 * Load refreshes after each purchase.
 */
using UnityEngine;

public static class Model {
	public static int NUMBER_OF_LEVELS = 15;
	public static int lastCompleteLevel;
	public static bool haveLevelPack1;
	public static bool haveLevelPack2;
	public static bool haveLevelPack3;
	public static bool haveAllIn;
	public static bool haveRemoveAds;

	// the shop's item ids, as Payments.shopItems names them
	public const string LEVEL_PACK_1 = "levelpack1";
	public const string LEVEL_PACK_2 = "levelpack2";
	public const string LEVEL_PACK_3 = "levelpack3";
	public const string REMOVE_ADS = "removeads";
	public const string ALL_IN = "allin";

	public static void Load() {
		// A key never saved reads as 0: no level complete, nothing bought.
		lastCompleteLevel = PlayerPrefs.GetInt("lastCompleteLevel");
		haveAllIn = PlayerPrefs.GetInt(ALL_IN) == 1;
		// All-in counts as every level pack, but not as ad removal.
		haveLevelPack1 = haveAllIn || PlayerPrefs.GetInt(LEVEL_PACK_1) == 1;
		haveLevelPack2 = haveAllIn || PlayerPrefs.GetInt(LEVEL_PACK_2) == 1;
		haveLevelPack3 = haveAllIn || PlayerPrefs.GetInt(LEVEL_PACK_3) == 1;
		haveRemoveAds = PlayerPrefs.GetInt(REMOVE_ADS) == 1;
	}

	public static void CompleteLevel(int level) {
		// Progress only moves forward: completing level 3 after level 5 leaves 5 saved.
		if (level <= lastCompleteLevel) return;
		lastCompleteLevel = level;
		PlayerPrefs.SetInt("lastCompleteLevel", level);
		PlayerPrefs.Save();
	}

	public static void PurchaseComplete(string item) {
		PlayerPrefs.SetInt(item, 1);
		PlayerPrefs.Save();
		Load();
	}
}
