/*
 * A left or right arrow of a Closeup14_9 closeup; an enabled tap that is not over UI is reported
 * to that closeup.
 */
using UnityEngine;

public class ArrowBtn : BaseComponent {
	public enum ArrowType { Left, Right }
	public int order;
	public ArrowBtn.ArrowType type;

	void OnMouseDown() {
		if (!isEnabled || IsPointerOverUIObject()) {
			return;
		}

		((Closeup14_9)main).Clicked(this);
	}
}
