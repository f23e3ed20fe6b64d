/*
 * Runs a cooler used to freeze a key. Opening it first shows the key slot. Putting the key in
 * enables closing, and closing fades the key away. Reopening with the key inside fades in the
 * frozen key, enables it and reports KeyFrozen. Each open and close reports to the level and plays
 * a door sound.
 */
using UnityEngine;

public class Closeup15_7 : Closeup {
	public static Closeup15_7 instance;
	public GameObject key;
	public Interactable key2;
	public GameObject cooler;
	public GameObject coolerOpen;
	public GameObject keyTarget;
	public Tappable close;
	public Tappable open;

	bool keyIn = false;
	public override void Init() { 
		instance = this;
	}

	void OpenCooler() {
		level.CloseupAction("CoolerOpened");
		Sounds.instance.Play("OpenDoor2", 1f, true);
		LeanTween.alpha(this.cooler, 0f, 0.5f);
		LeanTween.alpha(this.coolerOpen, 1f, 0.5f);
		// keyIn is set only by PutInKey and nothing clears it, so every opening after a key was
		// put in reveals the frozen key.
		if(keyIn) {
			LeanTween.alpha(key2.gameObject, 1f, 0.5f).setOnComplete(() => {
				key2.Enable(true);
				level.CloseupAction("KeyFrozen");
			});
		}else {
			this.keyTarget.SetActive(true);
		}
	}

	void CloseCooler() {
		level.CloseupAction("CoolerClosed");
		Sounds.instance.Play("OpenDoor2", 1f, true);
		LeanTween.alpha(this.cooler, 1f, 0.5f);
		LeanTween.alpha(this.coolerOpen, 0f, 0.5f).setOnComplete(() => {
			open.Enable(true);
		});
		// The key is deactivated only after its fade-out completes.
		LeanTween.alpha(key, 0f, 0.5f).setOnComplete(() => {key.SetActive(false);});
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if(component.gameObject.name == "keyTarget") {
			component.gameObject.SetActive(false);
			PutInKey();
		}

		if(component.gameObject.name == "close") {
			close.Enable(false);
			CloseCooler();
		}

		if(component.gameObject.name == "open") {
			open.Enable(false);
			OpenCooler();
		}
	}

	void PutInKey() {
		level.CloseupAction("KeyPut");
		keyIn = true;
		this.key.SetActive(true);
		// The close tap becomes usable only after a key is put in.
		this.close.Enable(true);
	}
}
