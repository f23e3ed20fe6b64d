/*
 * Level 9 maps each closeup action name to one call on Closeup9_4, 9_5 or 9_7; GasPoured passes
 * false to OpenCap.
 */
using UnityEngine;

public class Level9 : Level {

	public override void InitLevel() {
		levelId = 9;
	}

	public override void CloseupAction(string action) {
		switch (action) {
			case "OpenCap":
				Closeup9_4.instance.OpenCap(true);
				break;
			case "GasPoured":
				Closeup9_4.instance.OpenCap(false);
				break;
			case "TapePut":
				Closeup9_4.instance.PutTape();
				break;
			case "ShowKeys":
				Closeup9_7.instance.ShowKeys();
				break;
			case "OpenDoor":
				Closeup9_5.instance.OpenDoors();
				break;
		}
	}
}
