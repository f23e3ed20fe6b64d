/*
 * Runs a boiler closeup in which a tap on "closeupBtn3" forwards "TappedFromBoilers" to the level,
 * and a character hands over a key that fades in before it becomes interactive. Using the key
 * hides the character. Other public methods, called from outside, switch the steam, fire, pressure
 * gauges and wrench visuals. UpdateBoiler turns wrench progress into steam emission and bolt
 * rotation.
 */
using UnityEngine;

public class Closeup2_1 : Closeup {
	public static Closeup2_1 instance;

	public GameObject characterPose1;
	public GameObject characterPose2;
	public Interactable key;
	public GameObject bolt;
	public PressureArrow gague1;
	public PressureArrow gague2;
	public GameObject fire;
	public GameObject steam;
	public Character character;
	public ParticleSystem particles;
	ParticleSystem.EmissionModule emission;
	public GameObject wrenchOnBoiler;
	public GameObject wrenchAndBolt;

	public override void Init () {
		instance = this;
		// Caches the emission module that UpdateBoiler writes to, so Init must run before any
		// UpdateBoiler call.
		emission = particles.emission;
	}

	public override void Tapped(string tapId) {
		switch (tapId) {
		case "closeupBtn3":
			level.CloseupAction ("TappedFromBoilers");
			break;
		}
	}

	public void GiveKey () {
		character.SetState (1, true);
		character.Say ();

		// The key is enabled only after its 0.6 s fade-in completes.
		LeanTween.alpha (key.gameObject, 1f, 0.6f).setOnComplete (()=>{key.Enable(true, true);});			
	}

	public void StopSteam () {
		gague1.SetValue (40f);
		EnableTapArea ("boiler1", false);
		steam.SetActive (false);
		wrenchOnBoiler.SetActive (false);
	}

	public void LightUpFire () {
		gague2.SetValue (40f);
		gague2.shake = true;
		fire.SetActive (true);
	}

	public override void ComponentAction (BaseComponent component, float value, string action = "") {
		if (component.gameObject.name == "key") {
			component.Enable (false, true);
			character.Hide ();
			character.SetState (2);
		}
	}

	public void UpdateBoiler (float wrenchProgress) {
		// Progress 0 to 1 maps emission to 0 to 50 per second and rotation to -1080 to 0 degrees.
		// For example, 0.5 gives 25 particles and -540 degrees.
		emission.rateOverTime = Mathf.Lerp (0f, 50f, wrenchProgress);
		wrenchAndBolt.transform.localRotation = Quaternion.Euler (0f, 0f, Mathf.Lerp (-1080f, 0f, wrenchProgress));
	}

	public void PlaceWrench () {
		wrenchOnBoiler.SetActive (true);
	}
}
