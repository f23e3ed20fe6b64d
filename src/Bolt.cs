using UnityEngine;

public class Bolt : MonoBehaviour {
	public int id;
	public void Remove() { }
}
