/*
 * Level 10 passes the item in hand to Closeup10_1 and relays each closeup action to every closeup
 * that must change with it.
 */
using UnityEngine;

public class Level10 : Level {

	public override void InitLevel() {
		levelId = 10;
	}

	public override void ItemSelected(string itemType) {
		Closeup10_1.instance.ChangeTarget(itemType);
	}

	public override void CloseupAction(string action) {
		switch (action) {
			case "RopeCut":
				Closeup10_1.instance.CutRope();
				Closeup10_2.instance.CutRope();
				break;
			case "TurnOnProjector":
				Closeup10_1.instance.TurnOnProjector();
				Closeup10_3.instance.TurnOnProjector();
				break;
			case "ColumnDoorOpened":
				EnableCloseup(8);
				break;
			case "DrawerOpened":
				Closeup10_3.instance.OpenDrawer();
				break;
			case "PuzzleActivated":
				Closeup10_3.instance.ActivatePuzzle();
				break;
			case "JewelryPuzzleSolved":
				// Invoke finds OpenJewelryBox by its name one second later, so renaming that
				// method stops the box from opening.
				Invoke("OpenJewelryBox", 1f);
				break;
		}
	}

	void OpenJewelryBox() {
		OpenCloseup(4, 0);
		Closeup10_4.instance.OpenJewelryBox();
		Closeup10_3.instance.OpenJewelryBox();
	}
}
