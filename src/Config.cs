/*
 * Tunable numbers: hint point amounts at start, for a hint, a skip and a video, plus the 16:9
 * aspect ratio and the tooltip stay in seconds.
 */
using UnityEngine;

public static class Config {
	public static int hintPointsAtStart = 20;
	public static int hintPointsForShowHint = 10;
	public static int hintPointsForPuzzleSkip = 30;
	public static int hintPointsPerRewardedVideo = 20;
	public static float FULL_HD = 16f / 9f;
	public static float TOOLTIP_STAY = 2f;
}
