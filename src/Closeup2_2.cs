/*
 * Runs the bolt-and-wrench puzzle in three steps. Placing the bolt shows the bolt and the rotator.
 * Dropping the bolt item shows the wrench and enables rotation shortly after. Each rotator update
 * then turns the bolt and scales steam particles and sound volume with progress. When the angle
 * test passes, StopSteam reports to the level, runs a cut scene and fades out the wrench and
 * steam. Closing the closeup asks the level to "UpdateBoiler".
 */
using UnityEngine;

public class Closeup2_2 : Closeup {
	public static Closeup2_2 instance;

	public UseTarget bolt;
	public UseTarget boltPlace;
	public Rotator wrenchRotator;
	public GameObject wrench;
	public PressureArrow arrow;
	public GameObject steam;
	public ParticleSystem particles;
	public EnvironmentSound steamSound;

	[HideInInspector]
	public float wrenchProgress;
	/// <summary>
	/// Keeps StopSteam's effects and level notifications to a single run, even though the angle
	/// test keeps passing on later rotator updates.
	/// </summary>
	bool steamStopped;
	ParticleSystem.EmissionModule emission;

	public override void Init () {
		instance = this;
		emission = particles.emission;
	}

	public override void ComponentAction (BaseComponent component, float value, string action = "") {
		if (component.gameObject.name == "boltPlace") {
			InsertBolt ();
		}

		if (component.gameObject.name == "boltItem") {
			PutOnWrench ();
		}

		if (component.gameObject.name == "wrenchAngle") {
			// Normalises the angle to 0..1 between the rotator limits. For example, with limits
			// -720 and 0, an angle of -360 gives 0.5, which means 25 particles per second and a
			// volume of 0.125.
			wrenchProgress = Mathf.InverseLerp (wrenchRotator.minAngle, wrenchRotator.maxAngle, wrenchRotator.currentAngle);
			bolt.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, wrenchRotator.currentAngle));
			emission.rateOverTime = Mathf.Lerp (0f, 50f, wrenchProgress);
			steamSound.volume = Mathf.Lerp (0f, 0.25f, wrenchProgress);

			if (System.Math.Abs (wrenchRotator.currentAngle - 1f) >= System.Math.Abs (wrenchRotator.minAngle)) {
				StopSteam ();	
			}
		}
	}

	public void EnableWrenchRotation () {
		wrenchRotator.Enable (true, true);
	}

	void InsertBolt () {
		level.CloseupAction ("BoltPlaced");
		boltPlace.Enable (false, true);
		boltPlace.gameObject.SetActive (false);
		wrenchRotator.gameObject.SetActive (true);
		bolt.gameObject.SetActive (true);
		bolt.Enable (true, true);
	}

	void PutOnWrench () {
		level.CloseupAction ("WrenchPlaced");
		wrench.SetActive (true);
		bolt.Enable (false, true);
		// Rotation is enabled 0.2 s after the wrench appears. Invoke finds the method by its name
		// string, so renaming EnableWrenchRotation would silently stop this call.
		Invoke ("EnableWrenchRotation", .2f);
	}

	void StopSteam () {
		if (!steamStopped) {
			level.CloseupAction ("SteamStopped");
			level.StartCutScene ();
			steamSound.gameObject.SetActive (false);
			Sounds.instance.Play ("powerDown3", 0.6f);
			steam.SetActive (false);
			steamStopped = true;
			wrenchRotator.Enable (false, true);
			arrow.SetValue (40f);
			LeanTween.alpha (wrench, 0f, 0.6f).setDelay (1f);
			// The cut scene ends when the 0.8 s steam fade completes, while the wrench fade starts
			// at 1 s and runs until 1.6 s.
			LeanTween.alpha (steam, 0f, 0.8f).setOnComplete (level.StopCutScene);
		}
	}

	public override void Close () {
		base.Close ();
		level.CloseupAction ("UpdateBoiler");
	}
}
