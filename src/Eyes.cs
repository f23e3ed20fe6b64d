using UnityEngine;

public class Eyes : MonoBehaviour {
	public void LookAt(Vector3 target) { }
}
