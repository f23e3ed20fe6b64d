/*
 * Level 11 enables Closeup11_3's target only while the item in hand is "Level11Ship", and fans
 * each closeup action out to the closeups that change with it.
 */
using UnityEngine;

public class Level11 : Level {

	public override void InitLevel() {
		levelId = 11;
	}

	public override void ItemSelected(string itemType) {
		Closeup11_3.instance.EnableTarget(itemType == "Level11Ship");
	}

	public override void CloseupAction(string action) {
		switch (action) {
			case "DoorOpened":
				Closeup11_2.instance.OpenDoor();
				Closeup11_6.instance.OpenDoor();
				break;
			case "ButtonPressed":
				Closeup11_3.instance.CloseValve();
				Closeup11_5.instance.CloseValve();
				Closeup11_6.instance.CloseValve();
				break;
			case "LeverPut":
				Closeup11_6.instance.PutLever();
				break;
			case "ExitOpened":
				OpenCloseup(6, 0);
				Closeup11_6.instance.OpenExit();
				break;
			case "UpdateLever":
				Closeup11_2 board = Closeup11_2.instance;
				// Reads the board's lever angle and its rotators' z angles (0 to 360 degrees, from
				// localEulerAngles) at this moment, passes them to Closeup11_6, and passes the
				// horizontal one alone to Closeup11_1.
				Closeup11_6.instance.UpdateDoor(board.lever.currentAngle, board.rotatorHorizontal.transform.localEulerAngles.z, board.rotatorVertical.transform.localEulerAngles.z);
				Closeup11_1.instance.UpdateDoor(board.rotatorHorizontal.transform.localEulerAngles.z);
				Closeup11_6.instance.ShowHole(board.holeFound);
				break;
			case "MousePut":
				Closeup11_1.instance.ChargeButton();
				Closeup11_6.instance.ChargeButton();
				break;
		}
	}
}
