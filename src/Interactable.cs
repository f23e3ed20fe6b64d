using UnityEngine;

// A pick-up: touched while enabled, its item goes into the inventory and it disappears.
public class Interactable : BaseComponent {
	public string itemId;

	void OnMouseDown() {
		if (!isEnabled || IsPointerOverUIObject()) {
			return;
		}

		Level.instance.HintEvent(this);
		Inventory.instance.CollectItem(itemId, Utils.WorldToCanvasPosition(transform.position));

		if (main != null) {
			main.ComponentAction(this, 0f, "collected");
		}

		Destroy(gameObject);
	}
}
