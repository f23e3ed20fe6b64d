/*
 * Level 12 relays closeup actions, and each dart thrown, to the Closeup12_ classes' single
 * instances, often to two or three of them at once.
 */
using UnityEngine;

public class Level12 : Level {

	public override void InitLevel() {
		levelId = 12;
	}

	public override void CloseupAction(string action) {
		switch (action) {
			case "ArcadePuzzleComplete":
				Closeup12_1.instance.Win();
				// Once the arcade is won, Closeup12_3 is the one that allows its puzzle to be
				// skipped.
				Closeup12_3.instance.EnablePuzzleSkip();
				break;
			case "DartsPuzzleSolved":
				Closeup12_1.instance.DartsSolved();
				Closeup12_6.instance.OpenDartsTop();
				break;
			case "DancePuzzleComplete":
				Closeup12_4.instance.OpenExit();
				Closeup12_6.instance.OpenExit();
				break;
			case "HintTaken":
				Closeup12_6.instance.EnableDanceHint();
				break;
			case "ArrowsTaken":
				Closeup12_6.instance.TakeArrows();
				break;
			case "TokenUsed":
				Closeup12_2.instance.TokenUsed();
				break;
			case "EnableTokenHint":
				Closeup12_2.instance.EnableTokenHint(true);
				break;
			case "LockPicked":
				// Removes the lockpick from the inventory by its type, then opens the box in the
				// three closeups that show it.
				Inventory.instance.RemoveItemOfType("Level12Lockpick");
				Closeup12_1.instance.OpenBox();
				Closeup12_2.instance.OpenBox();
				Closeup12_6.instance.OpenBox();
				break;
		}
	}

	// Each dart thrown in the darts closeup is drawn on the board seen in closeup 6.
	public void UpdateArrow(int angle, float radius, int hitCount, float rotation, bool flag) {
		Closeup12_6.instance.UpdateArrow(angle, radius, hitCount, rotation, flag);
	}
}
