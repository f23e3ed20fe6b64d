/*
 * Closeup with a drawer that opens once to make the scissors usable, and a jewelry box that fades
 * open to reveal a spoon. Init stores the static instance.
 */
using UnityEngine;

public class Closeup10_4 : Closeup {

	public static Closeup10_4 instance;
	public GameObject openBox;
	public GameObject drawerOpen;
	public GameObject puzzle;
	public Interactable spoon;
	public Interactable scissors;
	
	public override void Init () {
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = ""){
		if(component.gameObject.name == "open"){
			// Disabled first so the drawer can open only once.
			component.Enable(false);
			OpenDrawer();
		}
	}

	void OpenDrawer(){
		level.CloseupAction("DrawerOpened");
		Sounds.instance.Play("woodenDoor", 2f, false, false);
		drawerOpen.SetActive(true);
		scissors.Enable(true);
	}

	public void OpenJewelryBox(){
		// The tap area is turned off so the box cannot be opened again during the fade.
		EnableTapArea("closeupBtn7", false);
		Sounds.instance.Play("OpenDoor2", 1.5f, false, false);
		// All three fades last 0.5 seconds after a 0.3 second delay; the spoon becomes
		// interactable only when its own fade finishes.
		LeanTween.alpha(openBox, 1f, .5f).setDelay(.3f);
		LeanTween.alpha(puzzle, 0f, .5f).setDelay(.3f);
		LeanTween.alpha(spoon.gameObject, 1f, .5f).setDelay(.3f).setOnComplete(EnableSpoon);
	}

	void EnableSpoon(){
		spoon.Enable(true);
	}

}
