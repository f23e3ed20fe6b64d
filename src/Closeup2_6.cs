/*
 * A rudder puzzle: releasing the rudder within one degree of its minimum angle, or skipping,
 * unlocks the safe, and 0.8 s later the level gets "SafePuzzleComplete".
 */
using UnityEngine;

public class Closeup2_6 : Closeup {
	public static Closeup2_6 instance;

	public Rotator rudder;

	public override void Init () {
		instance = this;
		canSkip = true;
	}

	public override void ComponentAction (BaseComponent component, float value, string action = "") {
		// With minAngle 0, a release at 0.8 unlocks the safe and a release at 1.5 does not.
		if (component.gameObject.name == "rudder" && action == "release" && value <= rudder.minAngle + 1f) {
			UnlockSafe ();
		}
	}

	public override void SkipPuzzle () {
		base.SkipPuzzle ();
		rudder.targetAngle = rudder.minAngle;
		UnlockSafe ();
	}

	void UnlockSafe () {
		OnComplete ();
		canSkip = false;
		// keepHint true: the rudder stops taking input but keeps its hint flag.
		rudder.Enable (false, true);
		Sounds.instance.Play ("Click");
		Invoke ("SafeOpened", 0.8f);
	}

	void SafeOpened () {
		level.CloseupAction ("SafePuzzleComplete");
	}
}
