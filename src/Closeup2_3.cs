/*
 * Handles the fire-box closeup. Tapping "mouse" opens closeup 9, and using the fire place disables
 * it and lights the fire, which reports "FireLit", sets the gauge to 40 and shakes it.
 */
using UnityEngine;

public class Closeup2_3 : Closeup {
	public static Closeup2_3 instance;
	public PressureArrow arrow;
	public GameObject fire;

	public override void Init () {
		instance = this;
	}

	public override void Tapped (string tapId) {
		switch (tapId) {
		case "mouse":
			level.OpenCloseup (9);
			break;
		}
	}
 
	public override void ComponentAction (BaseComponent component, float value, string action = "") {
		if (component.gameObject.name == "firePlace") {
			component.Enable (false, true);	
			LightFire ();
		}
	}

	public void LightFire () {
		level.CloseupAction ("FireLit");
		arrow.SetValue (40f);
		fire.SetActive (true);
		arrow.shake = true;
	}
}
