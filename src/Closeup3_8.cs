/*
 * A one-stroke line puzzle: slots are marked X one at a time, and each pencil offers the empty
 * slot next to the line's end in its direction. The puzzle is solved once no slot is empty; a skip
 * fills in the rest.
 */
using System.Linq;
using UnityEngine;

public class Closeup3_8 : Closeup {

	public static Closeup3_8 instance;

	public Slot[] slots;
	public PencilButton[] pencils;

	public override void Init() {
		instance = this;
		// Passing null hides every pencil, so none shows until a slot is clicked.
		PlacePencils(null);
	}

	// A click on a slot starts the line anew from there.
	public void SlotClicked(Slot slot) {
		// Clearing every X first means a slot click always starts a fresh line of length one.
		foreach (Slot s in slots.Where(s => s.state == Slot.SlotState.X)) {
			s.Erase();
			s.UpdateSprite();
		}
		Draw(slot);
	}

	public void PencilClicked(PencilButton button) {
		Draw(button.slot);
	}

	void Draw(Slot slot) {
		Sounds.instance.Play("Paper");
		slot.SetState(Slot.SlotState.X);
		LeanTween.alpha(slot.image.gameObject, 1, 0.3f);
		// Any empty slot left means the line goes on; none left means every slot is covered.
		if (slots.Any(s => s.state == Slot.SlotState.Empty)) {
			PlacePencils(slot);
		} else {
			PuzzleComplete();
		}
	}

	// Each pencil goes on the empty slot next to the line's end in its direction, or hides.
	void PlacePencils(Slot end) {
		foreach (PencilButton p in pencils) {
			// An end at (2,1) and a pencil direction of (1,0) pick the empty slot at (3,1); if
			// that slot is not empty or does not exist, the result is null.
			p.SetOnSlot(end == null ? null : slots.FirstOrDefault(s => s.state == Slot.SlotState.Empty && s.position == end.position + p.direction));
		}
	}

	void PuzzleComplete() {
		PlacePencils(null);
		EnableSlots(false);
		OnComplete();
		level.CloseupAction("CrossPuzzleSolved");
	}

	void EnableSlots(bool flag) {
		foreach (Slot s in slots) {
			s.Enable(flag);
		}
	}

	public override void SkipPuzzle() {
		base.SkipPuzzle();
		PlacePencils(null);
		EnableSlots(false);
		Invoke("FinishPuzzle", 0.8f);
	}

	void FinishPuzzle() {
		// Marks every slot that is still empty at once, regardless of where the line ended.
		foreach (Slot s in slots.Where(s => s.state == Slot.SlotState.Empty)) {
			s.SetState(Slot.SlotState.X);
			LeanTween.alpha(s.image.gameObject, 1, 0.3f);
		}
		PuzzleComplete();
	}
}
