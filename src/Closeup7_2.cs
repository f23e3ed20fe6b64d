/*
 * A lights-out style puzzle: count tracks how many slots are lit, starting from the sprites at
 * Init and changed through UpdateCount. All lit completes the puzzle.
 */
using UnityEngine;

public class Closeup7_2 : Closeup {

	public static Closeup7_2 instance;

	public LightSlot[] slots;

	private int count;

	public override void Init() {
		instance = this;
		foreach (LightSlot s in slots) {
			if (s.image.sprite == s.activeBox) {
				count++;
			}
		}
	}

	// A press toggles the slot and the slots next to it; all lit solves the puzzle.
	public void Pressed(LightSlot slot) {
		foreach (LightSlot s in slots) {
			Vector2 d = s.position - slot.position;
			// Manhattan distance of at most 1 covers the slot itself and its four neighbours: with
			// the slot at (1,1), (1,2) toggles but (2,2) does not.
			if (Mathf.Abs(d.x) + Mathf.Abs(d.y) <= 1) {
				s.Toggle();
			}
		}
		// This check sees count only after all the toggles, so it reflects any UpdateCount calls
		// they made.
		if (count == slots.Length) {
			PuzzleComplete();
		}
	}

	public void UpdateCount(int delta) {
		count += delta;
	}

	void PuzzleComplete() {
		OnComplete();
		EnableSlots(false);
		Sounds.instance.Play("ElectricClick");
	}

	void EnableSlots(bool flag) {
		foreach (LightSlot s in slots) {
			s.Enable(flag);
		}
	}

	public override void SkipPuzzle() {
		base.SkipPuzzle();
		EnableSlots(false);
		Invoke("FinishPuzzle", 0.8f);
	}

	void FinishPuzzle() {
		foreach (LightSlot s in slots) {
			s.Activate();
		}
		// Set to the full length so count matches the all-lit state.
		count = slots.Length;
		PuzzleComplete();
	}
}
