using UnityEngine;

// An invader of Closeup12_7: alive while shown; a bullet within threshHold kills it for its points.
public class Invader : MonoBehaviour {
	public float threshHold = 0.3f;
	public int points = 10;

	public bool isAlive() {
		return gameObject.activeSelf;
	}

	public void Kill() {
		gameObject.SetActive(false);
		Closeup12_7.instance.UpdatePoints(points);
	}
}
