using UnityEngine;

public class Darts : MonoBehaviour {
	public bool hasMissles;
}
