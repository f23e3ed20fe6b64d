/*
 * Drives level 2's main scene from actions that its close-ups report by name. CloseupAction maps
 * each action string to changes in this scene and, where needed, calls into other close-ups
 * through their static instances; unknown strings do nothing. The two boiler puzzles each set a
 * flag, and CheckBoilerPuzzles runs after either one. Whichever finishes second swaps the
 * character's pose, then opens close-up 1 after 1 s and hands over the key 0.5 s later.
 */
using UnityEngine;

public class Level2 : Level
{
	public GameObject characterPose1;
	public GameObject characterPose2;
	public GameObject key;
	public GameObject doorOpen;
	public GameObject rudder;
	public GameObject safe;
	public GameObject safeDoor;
	public GameObject wrench;
	public GameObject latch;
	public GameObject cellOpen;
	public GameObject cellClosed;
	public GameObject padlock2;
	public GameObject padlock1;
	public GameObject boards;
	public GameObject boardsBroken;
	public PressureArrow gague1;
	public GameObject bolt;

	public GameObject steam;
	public ParticleSystem particles;
	public GameObject wrenchOnBoiler;
	public GameObject wrenchAndBolt;
	bool boilerPuzzle1Solved;

	public PressureArrow gague2;
	public GameObject fire;
	bool boilerPuzzle2Solved;

	/// <summary>
	/// Cached in InitLevel; writing rateOverTime on this module changes the particle system it came
	/// from.
	/// </summary>
	ParticleSystem.EmissionModule emission;

	public override void InitLevel()
	{
		levelId = 2;
		emission = particles.emission;
	}

	public override void CloseupAction(string action)
	{
		switch (action)
		{
			case "DoorUnlocked":
				RemoveLock();
				AnalyticsManager.TrackCustomEvent(AnalyticsManager.UNlOCK_SAFEDOOR);
				break;
			case "DoorOpened":
				OpenDoor();
				break;
			case "BoltPlaced":
				InsertBolt();
				break;
			case "WrenchPlaced":
				PlaceWrench();
				break;
			case "CellOpened":
				OpenCell();
				break;
			case "CellUnlocked":
				UnlockCell();
				break;
			case "BoardsBroken":
				BreakBoards();
				break;
			case "SafePuzzleComplete":
				AnalyticsManager.TrackCustomEvent(AnalyticsManager.OPEN_SAFE);
				UnlockSafe();
				break;
			case "SteamStopped":				
				AnalyticsManager.TrackCustomEvent(AnalyticsManager.STOP_STEAM);
				StopSteam();
				// Delayed by 1 s, while FireLit checks at once; either puzzle can be the one that
				// completes the pair.
				Invoke("CheckBoilerPuzzles", 1);
				break;
			case "FireLit":
				AnalyticsManager.TrackCustomEvent(AnalyticsManager.LIGHT_FIRE);
				LightFire();
				CheckBoilerPuzzles();
				break;
			case "UpdateBoiler":
				UpdateBoiler();
				break;
		}
	}

	void PlaceWrench()
	{
		wrenchOnBoiler.SetActive(true);
		Closeup2_1.instance.PlaceWrench();
	}

	void UpdateBoiler()
	{
		float v = Closeup2_2.instance.wrenchProgress;

		// Lerp clamps progress to 0–1; for example v = 0.5 gives 25 particles per second and a
		// wrench rotation of -540 degrees, and v = 1 gives 50 and 0.
		emission.rateOverTime = Mathf.Lerp(0, 50, v);
		wrenchAndBolt.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(-1080, 0, v));

		Closeup2_1.instance.UpdateBoiler(v);
	}

	void CheckBoilerPuzzles()
	{
		if (boilerPuzzle1Solved && boilerPuzzle2Solved)
		{
			characterPose1.SetActive(false);
			characterPose2.SetActive(true);
			key.SetActive(true);
			// Called by name, as are GiveKey and CheckBoilerPuzzles, so renaming these methods
			// breaks the chain silently.
			Invoke("OpenCharacterCloseUp", 1);
		}
	}

	void OpenCharacterCloseUp()
	{
		OpenCloseup(1);
		Invoke("GiveKey", 0.5f);
	}

	void GiveKey()
	{
		Closeup2_1.instance.GiveKey();
	}

	void BreakBoards()
	{
		boards.SetActive(false);
		boardsBroken.SetActive(true);
	}

	void OpenCell()
	{
		cellOpen.SetActive(true);
		cellClosed.SetActive(false);

		EnableCloseup(7);
	}

	void OpenDoor()
	{
		doorOpen.SetActive(true);
		rudder.SetActive(true);
		safe.SetActive(true);

		// Opening the door reveals the rudder and safe in the main scene and makes close-up 6
		// available.
		EnableCloseup(6);
	}

	void UnlockSafe()
	{
		// The safe close-up is opened before it is told to unlock, and the main scene then swaps
		// the safe and rudder for the open safe door and wrench.
		OpenCloseup(5);
		Closeup2_5.instance.UnlockSafe();

		wrench.SetActive(true);
		safeDoor.SetActive(true);

		safe.SetActive(false);
		rudder.SetActive(false);
	}

	void RemoveLock()
	{
		latch.transform.localRotation = Quaternion.Euler(0, 0, -270);
	}

	void InsertBolt()
	{
		bolt.SetActive(true);
		Closeup2_1.instance.bolt.SetActive(true);
	}

	void StopSteam()
	{
		Closeup2_1.instance.StopSteam();
		boilerPuzzle1Solved = true;
		gague1.SetValue(40);
		steam.SetActive(false);
		wrenchOnBoiler.SetActive(false);
	}	

	void LightFire()
	{
		Closeup2_1.instance.LightUpFire();
		boilerPuzzle2Solved = true;
		gague2.SetValue(40);
		gague2.shake = true;
		fire.SetActive(true);
	}

	void UnlockCell()
	{
		padlock2.SetActive(true);
		padlock1.SetActive(false);

		Closeup2_7.instance.CellUnlocked();
	}

	public override void Tapped(string tapId)
	{
		switch (tapId)
		{
			case "boiler2":
				// parentId is set before close-up 3 opens, so the value is in place when it opens.
				Closeup2_3.instance.parentId = 0;
				OpenCloseup(3);
				break;
		}
	}
}
