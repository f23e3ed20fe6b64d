using UnityEngine;

public class Closeup3_5 : Closeup {
	public void Pressed(KeypadButton button) { }
}
