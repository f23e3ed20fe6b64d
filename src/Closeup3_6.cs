/*
 * Runs a blinds close-up. It reports "BlindSeen" to the level once the blinds are pulled past 85%,
 * and on its first opening it pulls the blinds open and shut on its own to show they can move.
 */
using UnityEngine;

public class Closeup3_6 : Closeup 
{
	public static Closeup3_6 instance;

	public GameObject particles;
	public GameObject dog;
	public Slider blinds;

	bool hintSeen;

	public override void Init()
	{
		instance = this;
	}

	public void SprayWater()
	{
		dog.SetActive(false);
		particles.SetActive(true);
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		if (component.gameObject.name == "blinds")
		{
			if (action == "startDrag")
			{
				// Starting a drag removes the component's hint for good.
				component.hasHint = false;
			}

			// hintSeen makes this fire only once, however often the slider passes 0.85.
			if (blinds.progress > 0.85f && !hintSeen)
			{
				hintSeen = true;
				level.CloseupAction("BlindSeen");
			}
		}
	}

	public override void Open(int source = 0)
	{
		if (!wasOpened)
		{
			Invoke("PullBlinds", 0.3f);
			// Cancelling first keeps repeated openings inside 0.7 s from stacking resets; the
			// blinds go to 1 at 0.3 s and back to 0 at 0.7 s.
			CancelInvoke("ResetBlinds");
			Invoke("ResetBlinds", 0.7f);
		}

		base.Open(source);
	}

	void ResetBlinds()
	{
		blinds.SetPosition(0);
	}

	void PullBlinds()
	{
		blinds.SetPosition(1);
	}
}
