/*
 * Flashes each light in turn, 0.2 s apart, and restarts the sequence once the last fade-out ends.
 */
using UnityEngine;

public class LightController : MonoBehaviour {
	public GameObject[] lights;

	// Use this for initialization
	void Start () {
		Fade();
	}

	void Fade() {
		float del = 0f;
		foreach(GameObject go in lights) {
			LeanTween.alpha (go, 1f, 0.1f).setDelay(del);
			LeanTween.alpha (go, 0f, 0.1f).setDelay(del+0.2f);
			del += 0.2f;
		}
		Invoke("Fade", del+0.1f);
	}
}
