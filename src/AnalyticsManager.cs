using UnityEngine;

public static class AnalyticsManager {
	public static string UNlOCK_SAFEDOOR;
	public static string STOP_STEAM;
	public static string SOLVE_MEMORY_PUZZLE;
	public static string SOLVE_CROSS_PUZZLE;
	public static string OPEN_SAFE;
	public static string OPEN_RIGHT_BAG;
	public static string OPEN_LEFT_BAG;
	public static string OPEN_COMBINATION_SAFE;
	public static string LIGHT_FIRE;
	public static string FIND_COORDINATES;
	public static string ACTIVATE_ALARM;
	public static void TrackCustomEvent(string eventName) { }
}
