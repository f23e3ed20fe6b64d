/*
 * Runs the exit close-up. Using an item on the closed door fades in the open door and then enables
 * the exit, and using the exit completes the level. The fire alarm reports "FireAlarmActivated",
 * each component disables itself after use, and the red light starts blinking in Init.
 */
using UnityEngine;

public class Closeup3_9 : Closeup 
{
	public static Closeup3_9 instance;

	public GameObject openDoor;

	public UseTarget fireDetector;
	public GameObject detectorWater;

	public Blink redLight;

	public Tappable exit;

	public override void Init()
	{
		instance = this;
		redLight.Activate(0, true);
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		if (component.gameObject.name == "closedDoor")
		{
			component.Enable(false, true);
			OpenDoor();
		}

		if (component.gameObject.name == "exit")
		{
			// Disabled before LevelComplete so a second tap cannot complete the level twice.
			component.Enable(false, true);
			level.LevelComplete();
		}

		if (component.gameObject.name == "fireAlarm")
		{
			component.Enable(false, true);
			level.CloseupAction("FireAlarmActivated");
		}
	}

	void OpenDoor()
	{
		level.CloseupAction("DoorOpened");

		// The exit becomes usable only after the 0.6 s fade-in ends.
		LeanTween.alpha(openDoor.gameObject, 1f, 0.6f).setOnComplete(() =>
			{
				exit.Enable(true, true);
			});
	}

	public void SprayWater()
	{
		detectorWater.SetActive(true);
	}
}
