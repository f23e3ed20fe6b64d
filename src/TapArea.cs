using UnityEngine;

// A touch area (with its BoxCollider2D) in the main view or in a closeup: its id goes to the
// closeup's or the level's Tapped, and an area "closeupBtnN" opens closeup N from where it is.
public class TapArea : BaseComponent {
	public string id;

	void OnMouseDown() {
		// a disabled "closeupBtnN" still reports its tap, and opens nothing
		if (!isEnabled && Opens() == 0 || IsPointerOverUIObject()) {
			return;
		}

		Level level = Level.instance;
		level.HintEvent(this);

		if (main != null) {
			main.Tapped(id);
		} else {
			level.Tapped(id);
		}

		if (isEnabled && Opens() > 0) {
			level.OpenCloseup(Opens(), level.CloseupId(main));
		}
	}

	// the closeup N that an area "closeupBtnN" opens; 0 for other areas
	public int Opens() {
		return id.StartsWith("closeupBtn") ? int.Parse(id.Substring("closeupBtn".Length)) : 0;
	}
}
