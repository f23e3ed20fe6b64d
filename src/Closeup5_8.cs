/*
 * A ball puzzle with four pins, one for each edge the ball reaches. With all four removed, the
 * ball stops and the item becomes available.
 */
using System.Linq;
using UnityEngine;

public class Closeup5_8 : Closeup {

	public static Closeup5_8 instance;

	public Ball ball;
	public GameObject[] pins;
	public Interactable item;

	private bool[] unlocked = new bool[4];

	public override void Init() {
		instance = this;
	}

	// The ball reports each edge it reaches (0 bottom, 1 right, 2 top, 3 left) on every snap.
	public void UnlockPin(int pin) {
		// Repeated reports for an edge are ignored, so each pin plays its sound and hides only
		// once.
		if (unlocked[pin]) {
			return;
		}
		unlocked[pin] = true;
		Sounds.instance.Play("keyLocking");
		pins[pin].SetActive(false);
		if (unlocked.All(u => u)) {
			PuzzleComplete();
		}
	}

	void PuzzleComplete() {
		OnComplete();
		ball.Enable(false);
		Sounds.instance.Play("unlockDoor");
		item.Enable(true);
	}

	public override void SkipPuzzle() {
		base.SkipPuzzle();
		ball.Enable(false);
		Invoke("FinishPuzzle", 0.8f);
	}

	void FinishPuzzle() {
		for (int i = 0; i < unlocked.Length; i++) {
			// Goes through UnlockPin so pins already open are skipped and the last one triggers
			// completion.
			UnlockPin(i);
		}
	}
}
