/*
 * While enabled and not under UI, a tap goes to Closeup12_6's Pressed.
 */
using UnityEngine;

public class Step : BaseComponent {
	public int stepId;

	void OnMouseDown() {
		if (!isEnabled || IsPointerOverUIObject()) {
			return;
		}

		((Closeup12_6)main).Pressed(this);
	}
}
