/*
 * A tap starts a drag that keeps the grab offset. It reports "startDrag" and "release" with the x
 * position to its closeup and passes a hint event to the level.
 */
using UnityEngine;

// Dragged along x, between minX and maxX, while enabled.
public class Draggable : BaseComponent {
	public bool dragging;
	public float minX;
	public float maxX;

	float offset;

	void OnMouseDown() {
		if (!isEnabled || IsPointerOverUIObject()) {
			return;
		}

		dragging = true;
		// Keeping the offset stops the object from jumping its centre to the pointer: grabbed 0.5
		// right of centre, it stays 0.5 off.
		offset = transform.position.x - Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
		Level.instance.HintEvent(this);

		if (main != null) {
			main.ComponentAction(this, transform.position.x, "startDrag");
		}
	}

	void OnMouseUp() {
		// A release is reported only for a drag that started on this object.
		if (!dragging) return;
		dragging = false;

		if (main != null) {
			main.ComponentAction(this, transform.position.x, "release");
		}
	}

	void Update() {
		if (!dragging) return;
		// With minX -2 and maxX 2, a pointer x plus offset of 3 puts the object at x 2.
		float x = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).x + offset, minX, maxX);
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
}
