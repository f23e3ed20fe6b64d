/*
 * Named custom analytics events. TrackCustomEvent passes an event name straight to Unity Analytics
 * with no parameters.
 */
using UnityEngine;
using UnityEngine.Analytics;

public static class AnalyticsManager {
	/// <summary>
	/// These names are public static fields, not constants, so any code can reassign them at run
	/// time; callers hand them to TrackCustomEvent.
	/// </summary>
	public static string UNlOCK_SAFEDOOR = "unlock_safedoor";
	public static string STOP_STEAM = "stop_steam";
	public static string SOLVE_MEMORY_PUZZLE = "solve_memory_puzzle";
	public static string SOLVE_CROSS_PUZZLE = "solve_cross_puzzle";
	public static string OPEN_SAFE = "open_safe";
	public static string OPEN_RIGHT_BAG = "open_right_bag";
	public static string OPEN_LEFT_BAG = "open_left_bag";
	public static string OPEN_COMBINATION_SAFE = "open_combination_safe";
	public static string LIGHT_FIRE = "light_fire";
	public static string FIND_COORDINATES = "find_coordinates";
	public static string ACTIVATE_ALARM = "activate_alarm";

	public static void TrackCustomEvent(string eventName) {
		Analytics.CustomEvent(eventName);
	}
}
