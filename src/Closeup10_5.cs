/*
 * Push button that reports TurnOnProjector once, plays a click, and shows the pressed sprite for
 * 0.3 seconds.
 */
using UnityEngine;

public class Closeup10_5 : Closeup {

	public static Closeup10_5 instance;
	public GameObject buttonPushed;

	public override void Init () {
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = ""){
		if(component.gameObject.name == "push"){
			component.Enable(false);
			level.CloseupAction("TurnOnProjector");
			Sounds.instance.Play("doubleClick", 1f, false, false);
			buttonPushed.SetActive(true);
			// Invoke uses the method name, so ButtonBack must keep this name.
			Invoke("ButtonBack", 0.3f);
		}
	}

	void ButtonBack(){
		buttonPushed.SetActive(false);
	}

}
