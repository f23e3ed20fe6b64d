using UnityEngine;

public class Closeup9_3 : Closeup {

	/// <summary>
	/// Set by Init, so it refers to the most recently initialized closeup.
	/// </summary>
	public static Closeup9_3 instance;

	public GameObject capOpen;
	public GameObject tape;
	public GameObject liquid;
	public ParticleSystem gasLeak;
	public UseTarget tubeTarget;

	public override void Init() {
		instance = this;
	}

	/// <summary>
	/// Chooses the branch by the clicked component's GameObject name, and names not listed here are
	/// ignored. Opening the cap is what enables the tube target.
	/// </summary>
	public override void ComponentAction (BaseComponent component, float value, string action = "") 
	{	
		if (component.gameObject.name == "tapeTarget") 
		{
			component.Enable (false);
			PutTape ();
		}
		if (component.gameObject.name == "tubeTarget") {
			PourGas ();
		}
		if (component.gameObject.name == "cap") {
			component.Enable (false);
			tubeTarget.Enable (true);
			level.CloseupAction ("OpenCap");
			Sounds.instance.Play ("pop1");
			LeanTween.alpha (capOpen, 1f, 0.5f);
		}
	}

	void PutTape () {
		level.CloseupAction ("TapePut");
		tubeTarget.hasHint = true;
		tape.SetActive (true);
		liquid.SetActive (false);
	}

	void PourGas () {
		// Gas can only be poured once the tape is on. The cap then fades out after 0.6s, and the
		// close sound plays at 0.8s.
		if (tape.activeSelf) {
			level.CloseupAction ("GasPoured");
			tubeTarget.Enable (false);
			Invoke ("PlayCloseSound", 0.8f);
			LeanTween.alpha (capOpen, 0f, 0.5f).setDelay (0.6f);
		} else {
			// Without tape, gas leaks and the tube returns to inventory from a fixed world point
			// converted to canvas coordinates.
			gasLeak.Play ();
			Vector2 v = Utils.WorldToCanvasPosition (new Vector3 (-0.38f, 0.39f));
			Inventory.instance.CollectItem ("Level9FullTube", v, false);
		}
	}

	void PlayCloseSound () {
		Sounds.instance.Play ("pop2");
	}
}
