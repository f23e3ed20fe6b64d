/*
 * Feeding the angry dog stops its head animation and crossfades to the happy dog. The fourth
 * closeup button stays disabled until that fade ends.
 */
using UnityEngine;

public class Closeup1_7 : Closeup {

	public static Closeup1_7 instance;
	public GameObject dogBody;
	public SpriteAnim dogHead;
	public GameObject dogBody2;

	public override void Init() {
		instance = this;
		EnableTapArea("closeupBtn4", false);
	}

	public override void ComponentAction(BaseComponent component, float value, string action="") {
		if (component.gameObject.name == "angryDog") {
			ShowHappyDog();
		}
	}

	void ShowHappyDog() {
		level.CloseupAction("DogFed");
		dogHead.FullStop();
		LeanTween.alpha(dogBody, 0, 0.6f);
		LeanTween.alpha(dogHead.gameObject, 0, 0.6f);
		// DogIsHappy is reported after the 0.6 s fade, while DogFed was sent at its start.
		LeanTween.alpha(dogBody2, 1, 0.6f).setOnComplete(()=>{
			EnableTapArea("closeupBtn4", true);
			level.CloseupAction("DogIsHappy");
		});
	}

}
