/*
 * Opening the right bag turns off its tap area. After 0.8 seconds the open bag and the knife fade
 * in, the Fabric sound plays as the fade starts, and the knife is enabled when the fade finishes.
 */
using UnityEngine;

public class Closeup15_9 : Closeup {
	public static Closeup15_9 instance;

	public GameObject bagOpen;
	public Interactable knife;
	public override void Init() { 
		instance = this;
	}

	public void OpenRightBag() {
		EnableTapArea("closeupBtn12", false);
		LeanTween.alpha(this.bagOpen.gameObject, 1f, 0.4f).setOnComplete(() =>{
			knife.Enable(true);
		}
		).setDelay(0.8f).setOnStart(() =>{
			Sounds.instance.Play("Fabric");
		});
		LeanTween.alpha(this.knife.gameObject, 1f, 0.4f).setDelay(0.8f);
	}
}
