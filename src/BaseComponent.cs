using UnityEngine;
using UnityEngine.EventSystems;

public class BaseComponent : MonoBehaviour {
	public Closeup main;
	public bool isEnabled = true;
	public bool hasHint;
	public bool doUpdate = true;
	public BoxCollider2D tapArea;

	public virtual void Init() { }

	public virtual void OnEnabled(bool flag) { }

	public virtual void Finish() { }

	// keepHint: the component stays a hint target as it is (a pause, e.g. while an item is used on it);
	// without it the hint follows the component being on or off
	public void Enable(bool flag = true, bool keepHint = false) {
		isEnabled = flag;
		if (!keepHint) {
			hasHint = flag;
		}
		OnEnabled(flag);
	}

	// a cut scene holds the player's touches as a screen-wide overlay would
	public bool IsPointerOverUIObject() {
		return EventSystem.current.IsPointerOverGameObject() || (Level.instance != null && Level.instance.inCutScene);
	}
}
