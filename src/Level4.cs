/*
 * Level 4 relays closeup actions to Closeup4_7 and Closeup4_4, and boils the water once both the
 * gas puzzle and the bucket are done, in either order.
 */
using UnityEngine;

public class Level4 : Level {
	/// <summary>
	/// Set once by their actions and never cleared here, so the level remembers each until it is
	/// destroyed.
	/// </summary>
	bool gasPuzzleCompleted;
	bool bucketPlaced;

	public override void InitLevel() {
		levelId = 4;
	}

	public override void CloseupAction(string action) {
		switch (action) {
			case "LockPutOn":
				Closeup4_7.instance.PutLockOn();
				break;
			case "LockScrewedIn":
				Closeup4_7.instance.ScrewInLock();
				break;
			case "DoorOpened":
				Closeup4_7.instance.OpenDoor();
				break;
			case "WaterRemoved":
				Closeup4_7.instance.RemoveWater();
				break;
			case "BathCleaned":
				Closeup4_7.instance.CleanBathtub();
				break;
			case "BootRemoved":
				Closeup4_7.instance.RemoveBoot();
				break;
			case "BathFilled":
				Closeup4_7.instance.FillBath();
				Closeup4_7.instance.MoveCharacterInBath();
				break;
			case "BottlePlaced":
				// both views have the bottle's place: the other one shows it
				if (openCloseup == Closeup4_4.instance) Closeup4_7.instance.PlaceBottle();
				else Closeup4_4.instance.PlaceBottle();
				break;
			case "GasPuzzleCompleted":
				gasPuzzleCompleted = true;
				Closeup4_4.instance.LightFire();
				Closeup4_7.instance.LightFire();
				CheckBoiling();
				break;
			case "BucketPlaced":
				bucketPlaced = true;
				Closeup4_4.instance.PlaceBucket();
				CheckBoiling();
				break;
			case "CurtainPulled":
				EnableCloseup(1);
				break;
		}
	}

	/// <summary>
	/// Called after each of the two flags is set: whichever comes second starts the boil, and a
	/// repeated action calls BoilWater again.
	/// </summary>
	void CheckBoiling() {
		if (gasPuzzleCompleted && bucketPlaced) {
			Closeup4_4.instance.BoilWater();
			Closeup4_7.instance.BoilWater();
		}
	}
}
