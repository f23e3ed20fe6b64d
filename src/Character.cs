using UnityEngine;

public class Character : BaseComponent {
	public Eyes Eyes;
	public int state;
	public void SetState(int state, bool flag = false) { }
	public void Say(float delay = 0) { }
	public void Hide() { }
}
