using UnityEngine;

public class BaseComponent : MonoBehaviour {
	public Closeup main;
	public bool isEnabled;
	public bool hasHint;
	public bool doUpdate;
	public BoxCollider2D tapArea;
	public virtual void Init() { }
	public virtual void OnEnabled(bool flag) { }
	public virtual void Finish() { }
	public void Enable(bool flag = true, bool second = false) { }
	public bool IsPointerOverUIObject() { return default; }
}
