using UnityEngine;

public class Level7 : Level {
	bool heartPlaced;
	bool armPlaced;

	public override void InitLevel() {
		levelId = 7;
	}

	public override void CloseupAction(string action) {
		switch (action) {
			case "UpdateButtonState":
				Closeup7_11.instance.UpdateButtoHint(Closeup7_3.instance.puzzleStateSolved);
				break;
			case "heartPlaced":
				heartPlaced = true;
				CheckRobot();
				break;
			case "armPlaced":
				armPlaced = true;
				CheckRobot();
				break;
		}
	}

	// the robot finishes its task once it has both its heart and its arm
	void CheckRobot() {
		if (heartPlaced && armPlaced) {
			StartCutScene();
			Closeup7_8.instance.TaskComplete();
		}
	}
}
