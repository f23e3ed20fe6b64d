/*
 * Opening the left bag turns off its tap area. After 0.8 seconds the open bag and the gum fade in,
 * the Fabric sound plays as the fade starts, and the gum is enabled when the fade finishes.
 */
using UnityEngine;

public class Closeup15_3 : Closeup {
	public static Closeup15_3 instance;
	public GameObject bagOpen;
	public Interactable gum;
	public override void Init() { 
		instance = this;
	}

	public void OpenLeftBag() {
		EnableTapArea("closeupBtn10", false);
		LeanTween.alpha(this.bagOpen.gameObject, 1f, 0.4f).setOnComplete(() =>{
			gum.Enable(true);
		}
		).setDelay(0.8f).setOnStart(() =>{
			Sounds.instance.Play("Fabric");
		});
		LeanTween.alpha(this.gum.gameObject, 1f, 0.4f).setDelay(0.8f);
	}
}
