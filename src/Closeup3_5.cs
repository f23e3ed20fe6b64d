/*
 * A keypad puzzle: digit keys build an input string capped at the code's length, Enter checks it
 * and Restart clears it. A match or a skip opens the door and enables the item inside.
 */
using UnityEngine;
using UnityEngine.UI;

public class Closeup3_5 : Closeup {

	public static Closeup3_5 instance;

	public string code;
	public Text display;
	public KeypadButton[] buttons;
	public GameObject doorClosed;
	public GameObject doorOpen;
	public Interactable item;

	private string input = "";

	public override void Init() {
		instance = this;
	}

	public void Pressed(KeypadButton button) {
		Sounds.instance.Play("ClickDistinct");
		switch (button.type) {
			case KeypadButton.KeyType.Restart:
				input = "";
				break;
			case KeypadButton.KeyType.Enter:
				CheckCode();
				break;
			default:
				// Presses past the code's length are ignored, so the input never grows longer than
				// the code.
				if (input.Length < code.Length) {
					// The key type's integer value is appended as the digit.
					input += (int)button.type;
				}
				break;
		}
		display.text = input;
	}

	void CheckCode() {
		if (input == code) {
			PuzzleComplete();
		} else {
			Sounds.instance.Play("wrong");
			// A wrong code clears the input, so the display update after the switch shows it
			// empty.
			input = "";
		}
	}

	void PuzzleComplete() {
		OnComplete();
		level.CloseupAction("SafeUnlocked");
		EnableButtons(false);
		Sounds.instance.Play("unlockDoor");
		doorClosed.SetActive(false);
		doorOpen.SetActive(true);
		item.Enable(true);
	}

	void EnableButtons(bool flag) {
		foreach (KeypadButton b in buttons) {
			b.Enable(flag);
		}
	}

	public override void SkipPuzzle() {
		base.SkipPuzzle();
		EnableButtons(false);
		Invoke("FinishPuzzle", 0.8f);
	}

	void FinishPuzzle() {
		// Fills the display with the code so the skipped puzzle looks solved before it completes.
		input = code;
		display.text = input;
		PuzzleComplete();
	}
}
