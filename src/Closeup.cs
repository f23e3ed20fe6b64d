using UnityEngine;

public class Closeup : MonoBehaviour {
	public Level level;
	public bool canSkip;
	public bool isComplete;
	public bool wasOpened;
	public int parentId;
	public virtual void Init() { }
	public virtual void ComponentAction(BaseComponent component, float value, string action = "") { }
	public virtual void SkipPuzzle() { }
	public virtual void Tapped(string tapId) { }
	public virtual void Close() { }
	public virtual void Open(int source = 0) { }
	public virtual void UpdateChild() { }
	public void EnableTapArea(string id, bool flag = true) { }
	public void OnComplete() { }
}
