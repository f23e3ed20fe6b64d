using UnityEngine;

public class PressureArrow : MonoBehaviour {
	public bool shake;
	public void SetValue(float value) { }
}
