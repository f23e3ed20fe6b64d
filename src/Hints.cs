using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class Hints {
	public static int hintsPoints {
		get { return PlayerPrefs.GetInt("hintsPoints", Config.hintPointsAtStart); }
		set {
			PlayerPrefs.SetInt("hintsPoints", value);
			PlayerPrefs.Save();
		}
	}
	public static bool canSkipPuzzle;
	public static List<object> availableHints = new List<object>();
	public static List<object> skippablePuzzles = new List<object>();

	// what the hint arrow leads to (a component or a closeup), until the player reaches it
	public static object target;

	// the views the player can reach from the one on screen, each with the tap area that leads into it
	static Dictionary<int, TapArea> entries = new Dictionary<int, TapArea>();

	public static void UpdateHintsList() {
		Level level = Level.instance;
		int current = level.CloseupId(level.openCloseup);
		FindViews(level, current);

		availableHints.Clear();
		foreach (BaseComponent component in level.GetComponentsInChildren<BaseComponent>(true)) {
			if (component.isEnabled && component.hasHint && component.enabled && Shown(component) && entries.ContainsKey(level.CloseupId(component.main))) {
				availableHints.Add(component);
			}
		}
		foreach (int id in level.closeupHints) {
			if (entries.ContainsKey(id)) {
				availableHints.Add(level.closeupControllers[id]);
			}
		}
		// the targets on screen first
		availableHints = availableHints.OrderBy(hint => ViewOf(level, hint) != current).ToList();

		skippablePuzzles.Clear();
		foreach (int id in entries.Keys) {
			Closeup closeup = level.closeupControllers[id];
			if (id > 0 && closeup.canSkip && !closeup.isComplete) {
				skippablePuzzles.Add(closeup);
			}
		}
		canSkipPuzzle = level.openCloseup != null && skippablePuzzles.Contains(level.openCloseup);
	}

	public static void ShowHint() {
		object hint = availableHints.Count > 0 ? availableHints[0] : skippablePuzzles.FirstOrDefault(puzzle => puzzle != (object)Level.instance.openCloseup);
		if (hint == null) return; // nothing to point at: the open puzzle has its skip button
		hintsPoints -= Config.hintPointsForShowHint;
		target = hint;
		PointArrow();
	}

	public static void SkipPuzzle() {
		hintsPoints -= Config.hintPointsForPuzzleSkip;
		Level.instance.openCloseup.SkipPuzzle();
	}

	// Points the hint arrow at the target when it is on screen, else at the first step of the way
	// to it: a tap area of the view on screen, or the back button.
	public static void PointArrow() {
		if (target == null) return;
		Level level = Level.instance;
		if (target == (object)level.openCloseup) {
			target = null;
			LevelUI.instance.DeactivateHint();
			return;
		}
		int current = level.CloseupId(level.openCloseup);
		FindViews(level, current);
		Component point = target as BaseComponent;
		int view = point != null ? ViewOf(level, target) : level.CloseupId((Closeup)target);
		while (view != current) {
			if (view == 0 || !entries.ContainsKey(view)) {
				LevelUI.instance.ShowHintArrow(LevelUI.instance.backButton.transform.position);
				return;
			}
			point = entries[view];
			view = level.CloseupId(entries[view].main);
		}
		LevelUI.instance.ShowHintArrow(point.transform);
	}

	// the view a target is touched in: a component's closeup (0: the main view), or the view whose area opens a closeup
	static int ViewOf(Level level, object hint) {
		BaseComponent component = hint as BaseComponent;
		if (component != null) {
			return level.CloseupId(component.main);
		}
		TapArea entry = entries[level.CloseupId((Closeup)hint)];
		return entry == null ? 0 : level.CloseupId(entry.main);
	}

	static void FindViews(Level level, int current) {
		entries.Clear();
		Queue<int> views = new Queue<int>();
		entries[current] = null;
		views.Enqueue(current);
		if (current != 0) {
			entries[0] = null;
			views.Enqueue(0);
		}
		TapArea[] areas = level.GetComponentsInChildren<TapArea>(true);
		while (views.Count > 0) {
			int view = views.Dequeue();
			foreach (TapArea area in areas) {
				int next = area.Opens();
				if (next > 0 && area.isEnabled && level.CloseupId(area.main) == view && Shown(area) && !entries.ContainsKey(next)) {
					entries[next] = area;
					views.Enqueue(next);
				}
			}
		}
	}

	// the component and the objects above it up to its view are active
	static bool Shown(BaseComponent component) {
		Transform view = component.main != null ? component.main.transform : Level.instance.mainView.transform;
		for (Transform t = component.transform; t != null && t != view; t = t.parent) {
			if (!t.gameObject.activeSelf) return false;
		}
		return true;
	}
}
