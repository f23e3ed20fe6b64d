/*
 * Runs the engine ignition. Dropping the frozen key or the red key into its slot hides the slot,
 * shows the key, reports the event and enables that key's rotate tap. Rotating a key disables the
 * tap, reports the rotation and spins the key with a sound. The level turns on lamps, lights and
 * the pipe gauge through the public methods. A red light blinks until the first lamp is on.
 */
using UnityEngine;

public class Closeup15_8 : Closeup {
	public GameObject frozenKey;
	public GameObject redKey;
	public UseTarget redKeyTarget;
	public GameObject[] lamps;
	public GameObject lights;
	public GameObject redLight;
	public PressureArrow pipeArrow;
	public Tappable rotateRedKey;
	public Tappable rotateBlueKey;

	public static Closeup15_8 instance;
	public override void Init() { 
		instance = this;
		BlinkLight();
	}

	void BlinkLight() {
		if(lamps[0].activeSelf) {
			return;
		}

		// Fades the light in and out over 0.5 seconds each and calls itself again, stopping at the
		// first check after lamps[0] becomes active.
		LeanTween.alpha(redLight, 1f, 0.5f).setOnComplete(()=>{LeanTween.alpha(redLight, 0f, 0.5f).setOnComplete(BlinkLight);});
	}

	void StartEngine(GameObject key) {
		Sounds.instance.Play("keyLocking");
		// Turns the key one full turn (-360 degrees) about its local z axis in 0.8 seconds, with a
		// slight overshoot at the end.
		LeanTween.rotateAroundLocal(key, new Vector3(0, 0, 1), -360f, 0.8f).setEaseOutBack();
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if(component.gameObject.name == "frozenKeyTarget") {
			component.gameObject.SetActive(false);
			PutFrozenKey();
		}

		if(component.gameObject.name == "redKeyTarget") {
			component.gameObject.SetActive(false);
			PutRedKey();
		}

		if(component.gameObject.name == "rotateRed") {
			component.Enable(false);
			level.CloseupAction("RedKeyRotated");
			StartEngine(this.redKey);
		}

		if(component.gameObject.name == "rotateBlue") {
			component.Enable(false);
			level.CloseupAction("BlueKeyRotated");
			StartEngine(this.frozenKey);
		}
	}

	void PutRedKey() {
		level.CloseupAction("RedKeyPut");
		this.rotateRedKey.Enable(true);
		redKey.SetActive(true);
	}

	void PutFrozenKey() {
		level.CloseupAction("FrozenKeyPut");
		this.rotateBlueKey.Enable(true);
		this.frozenKey.SetActive(true);
	}

	public void EnableKeyTarget() {
		// The level makes the red key slot usable through this call.
		redKeyTarget.Enable(true);
	}

	public void TurnOnLight(int index) {
		lamps[index].SetActive(true);
	}

	public void KeysRotated() {
		lights.SetActive(true);
	}

	public void PipeFixed() {
		pipeArrow.SetValue(40);
	}
}
