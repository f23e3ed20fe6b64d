/*
 * Coal closeup in which using the coals collects "Level2ShovelCoal", animated from the canvas
 * position of the world point (-1.13, 0, 0).
 */
using UnityEngine;

public class Closeup2_8 : Closeup {
	public static Closeup2_8 instance;

	public GameObject coal;

	public override void Init () {
		instance = this;
	}

	public override void ComponentAction (BaseComponent component, float value, string action = "") {
		if (component.gameObject.name == "coals") {
			CollectCoal ();
		}
	}

	void CollectCoal () {
		Vector2 screenPos = Utils.WorldToCanvasPosition (new Vector3(-1.13f, 0f, 0f));
		Inventory.instance.CollectItem ("Level2ShovelCoal", screenPos, false);	
	}
}
