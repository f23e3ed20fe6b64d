/*
 * Runs a close-up with a red light that blinks from Init and a puddle. Using an item on the water
 * reports "WaterCleaned", fades the puddle out and only then enables closeupBtn9. OpenDoor and
 * SprayWater just show prepared objects.
 */
using UnityEngine;

public class Closeup3_4 : Closeup 
{
	public static Closeup3_4 instance;

	public UseTarget water;
	public GameObject doorOpen;
	public GameObject detectorWater;
	public GameObject detectorWater2;

	public Blink redLight;

	public override void Init()
	{
		instance = this;
		redLight.Activate(0, true);
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		if (component.gameObject.name == "water")
		{
			component.Enable(false, true);
			CleanWater();
		}
	}

	void CleanWater()
	{
		level.CloseupAction("WaterCleaned");
		water.Enable(false, true);

		// The tap area opens only after the 0.6 s fade ends, so the puddle cannot be tapped
		// through mid-fade.
		LeanTween.alpha(water.gameObject, 0, 0.6f).setOnComplete(() =>
			{
				EnableTapArea("closeupBtn9");
			});
	}

	public void OpenDoor()
	{
		doorOpen.SetActive(true);
	}

	public void SprayWater()
	{
		detectorWater.SetActive(true);
		detectorWater2.SetActive(true);
	}
}
