/*
 * Cellar closeup built as a chain of unlocks, each reported to the level as an action string.
 * Snapping the latch far enough enables the door. Opening the door fades in the safe and enables
 * its tap area after 0.5 s. UnlockSafe reveals the wrench and disables that tap area again.
 * Breaking the boards reveals the stairs, and tapping the stairs completes the level.
 */
using UnityEngine;

public class Closeup2_5 : Closeup {
	public static Closeup2_5 instance;

	public GameObject openDoor;
	public GameObject safe;
	public GameObject safeOpen;
	public GameObject rudder;
	public Interactable wrench;
	public Rotator latch;
	public GameObject boards;
	public GameObject boardsBroken;
	public Tappable door;
	public Tappable safeTap;
	bool doorOpened;

	public override void Init () {
		instance = this;
	}

	public override void Tapped (string tapId) {
		switch (tapId) {
		case "stairs": 
			level.LevelComplete ();
			break;
		}
	}

	void OpenDoor () {
		level.CloseupAction ("DoorOpened");
		Sounds.instance.Play ("DoorSmall", 3.5f);
		LeanTween.alpha (safe, 1f, 0.6f);
		LeanTween.alpha (openDoor, 1f, 0.6f);
		LeanTween.alpha (rudder, 1f, 0.6f);
		door.Enable (false, true);
		doorOpened = true;
		// EnableSafe is called by name half a second later, while the 0.6 s fade-in is still
		// running.
		Invoke ("EnableSafe", 0.5f);
	}

	void EnableSafe () {
		EnableTapArea ("closeupBtn6");
	}

	public override void ComponentAction (BaseComponent component, float value, string action = "") {
		// Only a "snap" event counts, and its value must be -268 or lower, so a latch snapping at
		// -267 leaves the door locked.
		if (component.gameObject.name == "latch" && action == "snap" && value <= -268f) {
			RemoveLock ();
		}

		if (component.gameObject.name == "boards") {
			BreakBoards ();
		}
       
		if (component.gameObject.name == "door") {
			OpenDoor ();
		}
	}

	public void UnblockStairs () {
		boards.SetActive (false);
		EnableTapArea ("stairs");
	}

	public void UnlockSafe () {
		LeanTween.alpha (safe, 0f, 0.4f);
		LeanTween.alpha (rudder, 0f, 0.4f);
		LeanTween.alpha (wrench.gameObject, 1f, 0.6f);
		LeanTween.alpha (safeOpen, 1f, 0.6f);
		wrench.Enable (true, true);
		Sounds.instance.Play ("HeavyDoor");
		EnableTapArea ("closeupBtn6", false);
	}

	public void BreakBoards () {
		level.CloseupAction ("BoardsBroken");
		LeanTween.alpha (boards, 0f, 0.6f);
		// The stairs become tappable only after the broken-boards fade completes.
		LeanTween.alpha (boardsBroken, 1f, 0.6f).setOnComplete (UnblockStairs);
	}

	public void RemoveLock () {
		level.CloseupAction ("DoorUnlocked");
		latch.Enable (false, true);
		door.Enable (true, true);
	}
}
