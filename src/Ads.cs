using UnityEngine;

public static class Ads {
	public static bool AdAvailable() { return default; }
	public static void ShowRewardedVideoAd() { }
}
