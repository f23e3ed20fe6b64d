using UnityEngine;

public static class Model {
	public static int NUMBER_OF_LEVELS;
	public static int lastCompleteLevel;
	public static bool haveLevelPack1;
	public static bool haveLevelPack2;
	public static bool haveLevelPack3;
	public static bool haveAllIn;
	public static bool haveRemoveAds;
	public static void PurchaseComplete(string item) { }
}
