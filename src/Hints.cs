using UnityEngine;
using System.Collections.Generic;

public static class Hints {
	public static int hintsPoints;
	public static bool canSkipPuzzle;
	public static List<object> availableHints;
	public static List<object> skippablePuzzles;
	public static void UpdateHintsList() { }
	public static void ShowHint() { }
	public static void SkipPuzzle() { }
}
