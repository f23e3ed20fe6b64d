/*
 * Passes each component action to the base closeup, and also tells the level that the ladder was
 * taken when the ladder is the component.
 */
using UnityEngine;

public class Closeup1_6 : Closeup {

	public static Closeup1_6 instance;

	public override void Init() {
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action="") {
		base.ComponentAction(component, value, action);
		if (component.gameObject.name == "ladder") {
			level.CloseupAction("LadderTaken");
		}
	}
}
