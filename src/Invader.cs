using UnityEngine;

public class Invader : MonoBehaviour {
	public float threshHold;
	public bool isAlive() { return default; }
	public void Kill() { }
}
