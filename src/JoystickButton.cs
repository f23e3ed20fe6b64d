using UnityEngine;

// The arcade fire button of Closeup12_7: it fires while held down.
[RequireComponent(typeof(SpriteRenderer))]
public class JoystickButton : MonoBehaviour {
	public Sprite upSprite;
	public Sprite downSprite;
	bool pressed;

	void OnMouseDown() {
		if (!enabled) {
			return;
		}

		SetState(true);
	}

	void OnMouseUp() {
		SetState(false);
	}

	void Update() {
		if (pressed) {
			Closeup12_7.instance.Fire();
		}
	}

	public void SetState(bool pressed) {
		this.pressed = pressed;
		GetComponent<SpriteRenderer>().sprite = pressed ? downSprite : upSprite;
	}
}
