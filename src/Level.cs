using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour {
	public static Level instance;
	public int levelId;
	public string ambientMusic;
	public bool shakeAllowed;
	public Closeup[] closeupControllers;
	// the level's own view, hidden while a closeup is open
	public GameObject mainView;

	public Closeup openCloseup { get; private set; }
	[HideInInspector]
	public bool inCutScene;
	// closeups marked as hint targets (EnableCloseupHint), until they are opened
	[HideInInspector]
	public List<int> closeupHints = new List<int>();

	AudioSource ambience;

	void Start() {
		instance = this;
		Hints.target = null;
		for (int i = 1; i < closeupControllers.Length; i++) {
			Closeup closeup = closeupControllers[i];
			if (closeup == null) continue; // a closeup the level doesn't have
			closeup.level = this;
			// set up shown, as the scene holds it, then hidden until opened
			closeup.gameObject.SetActive(true);
			foreach (BaseComponent component in closeup.GetComponentsInChildren<BaseComponent>(true)) {
				component.main = closeup;
				component.Init();
			}
			closeup.Init();
			closeup.gameObject.SetActive(false);
		}
		InitLevel();
		EventManager.OnInventoryEvent += InventoryEvent;
	}

	void OnDestroy() {
		EventManager.OnInventoryEvent -= InventoryEvent;
	}

	// the inventory's picks reach the level while it stands
	void InventoryEvent(EventManager.InventoryEventType type, InventoryItem item) {
		if (type == EventManager.InventoryEventType.Select) {
			ItemSelected(item.type);
		} else if (type == EventManager.InventoryEventType.Deselect) {
			ItemSelected("");
		}
	}

	void Update() {
		if (openCloseup != null) {
			openCloseup.UpdateChild();
		}
		if (ambience != null) {
			ambience.mute = Sounds.muteMusic; // the ambience is music: silent while music is off
		}
	}

	public virtual void InitLevel() { }

	public virtual void CloseupAction(string action) { }

	public virtual void Tapped(string tapId) { }

	// the item in hand has changed: its type, or "" once it is put back
	public virtual void ItemSelected(string itemType) { }

	// the player touched a component: the hint that pointed at it is done
	public void HintEvent(BaseComponent component) {
		if (Hints.target == (object)component) {
			Hints.target = null;
			LevelUI.instance.DeactivateHint();
		}
	}

	// the id of a closeup in closeupControllers; 0 for none (the main view)
	public int CloseupId(Closeup closeup) {
		return closeup == null ? 0 : System.Array.IndexOf(closeupControllers, closeup);
	}

	public void GoBack() {
		if (openCloseup == null) return;
		if (openCloseup.parentId > 0) {
			OpenCloseup(openCloseup.parentId);
		} else {
			OpenMainCamera();
		}
	}

	public void OpenCloseup(int id, int source = 0) {
		LevelUI.instance.HandleCameraChange();
		LeaveCloseup();
		mainView.SetActive(false);
		openCloseup = closeupControllers[id];
		openCloseup.gameObject.SetActive(true);
		openCloseup.Open(source);
		closeupHints.Remove(id);
		LevelUI.instance.ShowBackButton();
		Hints.PointArrow();
	}

	public void EnableCloseup(int id, bool flag = true) {
		foreach (TapArea area in GetComponentsInChildren<TapArea>(true)) {
			if (area.id == "closeupBtn" + id) {
				area.Enable(flag, true);
			}
		}
	}

	public void EnableCloseupHint(int id, bool flag) {
		closeupHints.Remove(id);
		if (flag) {
			closeupHints.Add(id);
		}
	}

	public void OpenMainCamera() {
		LevelUI.instance.HandleCameraChange();
		LeaveCloseup();
		mainView.SetActive(true);
		LevelUI.instance.HideBackButton();
		Hints.PointArrow();
	}

	void LeaveCloseup() {
		if (openCloseup == null) return;
		openCloseup.Close();
		openCloseup.gameObject.SetActive(false);
		openCloseup = null;
	}

	public void StartAmbientSounds() {
		if (ambience == null) {
			ambience = gameObject.AddComponent<AudioSource>();
			ambience.loop = true;
		}
		ambience.clip = Resources.Load<AudioClip>("Sounds/" + ambientMusic);
		ambience.Play();
	}

	public void StopAmbientSounds() {
		if (ambience != null) {
			ambience.Stop();
		}
	}

	public void StartCutScene() {
		inCutScene = true;
		Inventory.instance.Enable(false);
	}

	public void StopCutScene() {
		inCutScene = false;
		Inventory.instance.Enable(true);
	}

	public void LevelComplete() {
		Game.instance.LevelComplete();
	}

	// shakes the level once, while a shake is allowed
	public void Explode(float time, float scale, float rotation, float position) {
		if (!shakeAllowed) return;
		iTween.ShakePosition(gameObject, new Vector3(position, position, position), time);
		iTween.ShakeRotation(gameObject, new Vector3(rotation, rotation, rotation), time);
		iTween.ScaleFrom(gameObject, new Vector3(scale, scale, scale), time);
	}
}
