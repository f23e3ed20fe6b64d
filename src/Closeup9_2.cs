using UnityEngine;

public class Closeup9_2 : Closeup {

	public static Closeup9_2 instance;

	public GameObject lidClosed;
	public GameObject lidOpen;

	public override void Init() {
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if (component.gameObject.name == "lid") {
			component.Enable(false);
			Sounds.instance.Play("hatchOpen");
			lidClosed.SetActive(false);
			lidOpen.SetActive(true);
		}
	}

	// The crane (MachineController) has let the engine down into the open lid.
	public void PlaceEngine() {
		Sounds.instance.Play("dropMetal");
		OnComplete();
	}
}
