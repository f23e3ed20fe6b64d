using UnityEngine;

public class Closeup : MonoBehaviour {
	public Level level;
	public bool canSkip;
	public bool isComplete;
	public bool wasOpened;
	public int parentId;

	public virtual void Init() { }

	public virtual void ComponentAction(BaseComponent component, float value, string action = "") { }

	public virtual void SkipPuzzle() {
		canSkip = false;
	}

	public virtual void Tapped(string tapId) { }

	public virtual void Close() { }

	// source: the closeup it was opened from; 0 (the main view, or not given) keeps parentId as it is
	public virtual void Open(int source = 0) {
		wasOpened = true;
		if (source > 0) {
			parentId = source;
		}
	}

	public virtual void UpdateChild() { }

	public void EnableTapArea(string id, bool flag = true) {
		foreach (TapArea area in GetComponentsInChildren<TapArea>(true)) {
			if (area.id == id) {
				area.Enable(flag, true);
			}
		}
	}

	public void OnComplete() {
		isComplete = true;
	}
}
