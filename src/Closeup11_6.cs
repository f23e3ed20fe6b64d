/*
 * Switches door, valve, lever and exit visuals on when other code calls its public methods. The
 * exit sequence fades the door pieces out and the opened exit in. Only after that tween finishes
 * does tapping closeupBtn2 complete the level. puzzleComplete is the flag shared between
 * OpenExit's tween callback and Tapped.
 */
using UnityEngine;

public class Closeup11_6 : Closeup
{
	public static Closeup11_6 instance;

	public GameObject openedDoor;
	public GameObject closedValve;
	public GameObject water;
	public GameObject doorExitHole;

	public GameObject leverUsed;
	public GameObject exitOpened;
	public GameObject electricity;
	public GameObject[] door;

	public Interactable lever;

	bool puzzleComplete;

	public override void Init ()
	{
		instance = this;
	}

	public override void Tapped (string tapId)
	{
		switch(tapId){
			// Until ExitOpened sets puzzleComplete, this tap does nothing.
			case"closeupBtn2":
			if(puzzleComplete){
				level.LevelComplete();
			}
			break;
		}
	}

	public void OpenDoor()
	{
		openedDoor.SetActive(true);
	}

	public void CloseValve()
	{
		closedValve.SetActive(true);
		water.SetActive(false);

		lever.Enable(true);
	}

	public void UpdateDoor(float angle, float horizontalRot, float verticalRot)
	{
		leverUsed.transform.localRotation = Quaternion.Euler(0, 0, angle);

		// door needs at least five entries; pieces 3 and 4 turn with the lever.
		door[3].transform.localRotation = Quaternion.Euler(0, 0, horizontalRot);
		door[4].transform.localRotation = Quaternion.Euler(0, 0, verticalRot);
	}

	public void PutLever()
	{
		leverUsed.SetActive(true);
	}

	public void ShowHole(bool flag)
	{
		// The hole is shown when flag is false.
		doorExitHole.SetActive(!flag);
	}

	public void OpenExit()
	{
		// The tap area stays off through the one-second delay and the 0.4 s fade, so closeupBtn2
		// can't be used mid-animation.
		EnableTapArea("closeupBtn2", false);
		Invoke("DelayedExitSound", 1);
		foreach(GameObject g in door){
			LeanTween.alpha(g, 0f, 0.4f).setDelay(1);
		}
		LeanTween.alpha(exitOpened, 1f, 0.4f).setDelay(1).setOnComplete(ExitOpened);
	}

	void ExitOpened()
	{
		puzzleComplete = true;
		EnableTapArea("closeupBtn2", true);
	}

	void DelayedExitSound()
	{
		Sounds.instance.Play("HeavyDoor");
	}

	public void ChargeButton()
	{
		electricity.SetActive(true);
	}
}
