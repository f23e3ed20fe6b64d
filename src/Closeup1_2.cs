/*
 * Keeps the draggable items locked until the cover slider is snapped to either end, then fades the
 * cover out and unlocks them. Touching the kinky object clears every item's hint.
 */
using UnityEngine;

public class Closeup1_2 : Closeup {

	public static Closeup1_2 instance;
	public Slider cover;
	public Interactable kinky;
	public Draggable[] items;

	bool coverRemoved = false;

	public override void Init() {
		instance = this;
		EnableItems(false);
	}

	void EnableItems(bool flag) {
		foreach (Draggable item in items) {
			item.enabled = flag;
		}
	}

	public override void ComponentAction(BaseComponent component, float value, string action="") {
		if (component.gameObject.name == "cover" && action == "snap") {
			// Only a snap to an end stop (0 or 1) removes the cover; a snap anywhere between them
			// leaves it in place.
			if (value == 1 || value == 0) {
                component.Enable(false, true);
                RemoveCover();
            }
		}

		if (component.gameObject.name == "kinky") {
			foreach (Draggable item in items) {
				item.hasHint = false;
			}
		}
	}

	public void RemoveCover() {
		level.CloseupAction("CoverRemoved");
		Sounds.instance.Play("dropMetal");
		coverRemoved = true;
		cover.Enable(false, true);
		// The items unlock only after the 0.6 s fade finishes.
		LeanTween.alpha(cover.gameObject, 0, 0.6f).setOnComplete(()=>{
			EnableItems(true);
			cover.gameObject.SetActive(false);
		});
	}

	public override void Close() {
		foreach (Draggable item in items) {
			item.dragging = false;
		}
		cover.dragging = false;
	}
}
