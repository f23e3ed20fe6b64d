/*
 * Closeup with a column door that opens once from a component event, plus public methods the level
 * calls to show the box, drawer, projector and puzzle states. Init stores the static instance.
 */
using UnityEngine;

public class Closeup10_3 : Closeup {

	public static Closeup10_3 instance;
	public GameObject openBox;
	public GameObject spoon;
	public GameObject drawerOpen;
	public GameObject projector;
	public GameObject puzzle;
	public GameObject puzzleActive;
	public GameObject columnDoor;

	public override void Init () {
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = ""){
		if(component.gameObject.name == "open"){
			// Disabling the component makes the door open only once.
			component.Enable(false);
			
            level.CloseupAction("ColumnDoorOpened");
			Sounds.instance.Play("OpenDoor2", 5f, false, false);
            columnDoor.SetActive(true);
            // Invoke finds the method by its name string, so renaming DelayedEnableTapArea stops
            // the tap area from being enabled after 0.7 seconds.
            Invoke("DelayedEnableTapArea", 0.7f);
		}
	}

	void DelayedEnableTapArea() {
        EnableTapArea("closeupBtn8", true);
    }

	public void OpenJewelryBox(){		
		puzzle.SetActive(false);
		openBox.SetActive(true);
		spoon.SetActive(true);
	}

	public void OpenDrawer(){
		drawerOpen.SetActive(true);	
	}

	public void TurnOnProjector() {
		projector.SetActive(true);
	}

	public void ActivatePuzzle() {
		puzzleActive.SetActive(true);
	}
}
