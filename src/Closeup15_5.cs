/*
 * Handles a pipe and a lid. Dropping onto pipesTarget hides the target, reports BandagePut, shows
 * the bandage and hides the smoke. Tapping open disables that tap, reports LidOpened, plays a
 * sound and fades in the lid together with two puzzle parts. The parts are enabled only when the
 * lid fade ends.
 */
using UnityEngine;

public class Closeup15_5 : Closeup {
	public static Closeup15_5 instance;
	public GameObject lid;
	public GameObject pipeBandage;
	public GameObject smoke;

	public Interactable puzzlePart1;
	public Interactable puzzlePart2;

	public override void Init() { 
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if(component.gameObject.name == "pipesTarget") {
			component.gameObject.SetActive(false);
			PutBandage();
		}

		if(component.gameObject.name == "open") {
			component.Enable(false);
			level.CloseupAction("LidOpened");
			OpenLid();
		}
	}

	void PutBandage() {
		level.CloseupAction("BandagePut");
		this.pipeBandage.SetActive(true);
		this.smoke.SetActive(false);
	}

	void OpenLid() {
		Sounds.instance.Play("hatchOpen");
		LeanTween.alpha(lid, 1f, 0.4f).setOnComplete(() => {
			puzzlePart1.Enable(true);
			puzzlePart2.Enable(true);
		});
		LeanTween.alpha(this.puzzlePart1.gameObject, 1f, 0.4f);
		LeanTween.alpha(this.puzzlePart2.gameObject, 1f, 0.4f);
	}
}
