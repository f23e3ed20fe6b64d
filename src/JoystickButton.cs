using UnityEngine;

public class JoystickButton : MonoBehaviour {
	public void SetState(bool flag) { }
}
