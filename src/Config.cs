using UnityEngine;

public static class Config {
	public static int hintPointsForShowHint;
	public static int hintPointsForPuzzleSkip;
	public static int hintPointsPerRewardedVideo;
	public static float FULL_HD;
	public static float TOOLTIP_STAY;
}
