/*
 * Runs a close-up where a character reacts to the player and later a fire system is set off. Taps
 * and component actions move the character's eyes, make it speak or change its numbered state.
 * ShowMuffin fades in a muffin. Taking the muffin reports "MuffinTaken" to the level.
 * ActivateFireAlarm switches the character to state 3, moves it into the fire-system pose and
 * starts the animators, and SprayWater finally shows the water particles.
 */
using UnityEngine;

public class Closeup3_1 : Closeup 
{
	public static Closeup3_1 instance;

	public GameObject man1;
	public GameObject man2;

	public Interactable muffin;

	public GameObject man3;
	public Animator man3Hand;
	public Animator fireSystem;
	public Animator fireHandle;

	public Character character;
	public GameObject particles;

	/// <summary>
	/// Once set, tapping closeupBtn5 no longer turns the character's eyes.
	/// </summary>
	bool alarmActivated;

	public override void Init()
	{
		instance = this;
	}

	public override void Tapped (string tapId)
	{
		switch (tapId) 
		{
			case "closeupBtn5":
				if (!alarmActivated)
				{
					character.Eyes.LookAt(new Vector3(4.17f, -1.38f));					
				}
				break;
		}
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		if (component.gameObject.name == "muffin")
		{
			level.CloseupAction("MuffinTaken");
			character.Hide();
			// Called by name, so renaming ReturnCharacterToPosition would silently break the
			// one-second return.
			Invoke("ReturnCharacterToPosition", 1);
		}

		// The bell makes the character look toward it before state 3 and speak once it has reached
		// state 3.
		if (component.gameObject.name == "bellPivot" && character.state < 3)
		{
			character.Eyes.LookAt(new Vector3(-4.19f, -2.92f));
		}

		if (component.gameObject.name == "bellPivot" && character.state == 3)
		{
			character.Say(0.2f);
		}
	}

	void ReturnCharacterToPosition()
	{
		SpriteRenderer r = man1.GetComponent<SpriteRenderer>();
		// Adds 2 to man1's current sorting order each time it runs.
		r.sortingOrder = r.sortingOrder + 2;
		character.SetState(2, true);
	}

	public void ShowMuffin()
	{
		EnableTapArea("closeupBtn8", false);
		// With the 0.7 s delay, the character switches to state 1 and speaks as the fade starts,
		// and the muffin becomes usable only after the full 1.3 s.
		LeanTween.alpha(muffin.gameObject, 1f, 0.6f).setDelay(0.7f).setOnComplete(() =>
			{
				muffin.Enable(true, true);
			}).setOnStart(() =>
				{
					character.SetState(1, true);
					character.Say(0f);
				});
	}

	public void ActivateFireAlarm()
	{
		alarmActivated = true;
		// The eyes are both hidden and disabled, since the alarm pose has no separate gaze.
		character.Eyes.gameObject.SetActive(false);
		character.Eyes.enabled = false;
		character.SetState(3, true);
		EnableFireSystemAnimation();
		EnableTapArea("closeupBtn7");
	}

	void EnableFireSystemAnimation()
	{
		// Moves man1 onto man3's spot so the character appears in the fire-system pose.
		man1.transform.localPosition = man3.transform.localPosition;

		LeanTween.alpha(man3Hand.gameObject, 1f, 0.6f);
		man3Hand.enabled = true;
		fireSystem.enabled = true;
		fireHandle.enabled = true;
	}

	public void SprayWater()
	{
		particles.SetActive(true);
	}
}
