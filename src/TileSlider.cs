/*
 * The drag follows the pointer in the parent's space; the release picks the nearest stop, tweens
 * there, and tells Closeup7_4 only when the stop changed.
 */
using UnityEngine;

// A wire tile of Closeup7_4: dragged along its row of snapPositions (local positions in its
// parent, first to last on one line), it snaps to the nearest one and reports the move.
public class TileSlider : BaseComponent {
	public int id;
	public int stack;
	public int position;
	public int oldPosition;
	public Vector3[] snapPositions;
	bool dragging;
	Vector3 offset;

	void OnMouseDown() {
		if (!isEnabled || IsPointerOverUIObject()) {
			return;
		}

		// Stops a snap tween still running, so it does not pull the tile while it is dragged.
		LeanTween.cancel(gameObject);
		dragging = true;
		// Keeps the grab point under the finger instead of jumping the tile's centre to it.
		offset = transform.localPosition - MouseLocalPosition();
	}

	void Update() {
		if (!dragging) {
			return;
		}

		Vector3 first = snapPositions[0];
		Vector3 line = snapPositions[snapPositions.Length - 1] - first;
		// Projects onto the line and clamps to its ends: with first at (0,0), last at (4,0) and no
		// offset, a pointer at (5,1) gives t = 1, so (4,0).
		float t = Mathf.Clamp01(Vector3.Dot(MouseLocalPosition() + offset - first, line) / Vector3.Dot(line, line));
		transform.localPosition = first + line * t;
	}

	void OnMouseUp() {
		if (!dragging) {
			return;
		}

		dragging = false;
		int closest = 0;
		for (int i = 1; i < snapPositions.Length; i++) {
			if (Vector3.Distance(transform.localPosition, snapPositions[i]) < Vector3.Distance(transform.localPosition, snapPositions[closest])) {
				closest = i;
			}
		}

		SetPosition(snapPositions[closest]);
		Sounds.instance.Play("SnapWoosh", 0.5f, true);

		if (closest != position) {
			oldPosition = position;
			position = closest;
			((Closeup7_4)main).Snapped(this, stack);
		}
	}

	Vector3 MouseLocalPosition() {
		Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		world.z = transform.position.z;
		return transform.parent == null ? world : transform.parent.InverseTransformPoint(world);
	}

	public void SetPosition(Vector3 position) {
		LeanTween.moveLocal(gameObject, position, 0.2f);
	}
}
