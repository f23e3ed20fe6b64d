using UnityEngine;

public class Closeup5_8 : Closeup {
	public void UnlockPin(int pin) { }
}
