using UnityEngine;

public class Closeup7_2 : Closeup {
	public void Pressed(LightSlot slot) { }
	public void UpdateCount(int delta) { }
}
