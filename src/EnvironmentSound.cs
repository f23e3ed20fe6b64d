using UnityEngine;

public class EnvironmentSound : MonoBehaviour {
	public float volume;
}
