/*
 * Sorts the screen, by width over height, into one of three aspect types when Init runs.
 */
using UnityEngine;

public static class ScaleManager {
	public enum RatioType { HD, Narrow, IPAD }
	public static RatioType screenType;

	// HD from 16:9 up, IPAD about 4:3, Narrow between
	public static void Init() {
		float aspect = (float)Screen.width / Screen.height;
		if (aspect >= Config.FULL_HD - 0.05f) screenType = RatioType.HD;
		else if (aspect < 1.45f) screenType = RatioType.IPAD;
		else screenType = RatioType.Narrow;
	}
}
