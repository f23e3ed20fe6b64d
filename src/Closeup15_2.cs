/*
 * Opens a medkit. Tapping the component named open disables it, reports MedKitOpened to the level
 * and cross-fades the closed kit into the open one over 0.4 seconds. The bottle and bandage fade
 * in at the same time but become usable only when the open-kit fade ends. PullChair shows the
 * chair.
 */
using UnityEngine;
using UnityEngine.UI;

public class Closeup15_2 : Closeup {

	public GameObject medkitClosed;
	public GameObject medkitOpen;
	public GameObject chair;
	public Interactable bottle;
	public Interactable bandage;

	public static Closeup15_2 instance;
	public override void Init() { 
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if(component.gameObject.name == "open") {
			component.Enable(false);
			level.CloseupAction("MedKitOpened");
			OpenKit();
		}
	}

	void OpenKit() {
		Sounds.instance.Play("OpenDoor2");
		LeanTween.alpha(medkitClosed, 0f, 0.4f);
		LeanTween.alpha(medkitOpen, 1f, 0.4f).setOnComplete(() => {
			bottle.Enable(true);
			bandage.Enable(true);
		});
		LeanTween.alpha(bottle.gameObject, 1f, 0.4f);
		LeanTween.alpha(bandage.gameObject, 1f, 0.4f);
	}

	public void PullChair() {
		chair.SetActive(true);
	}
}
