using UnityEngine;

// A bolt of Closeup7_5: turned out with the wrench, it leaves the wrench, spins and fades away.
public class Bolt : MonoBehaviour {
	public int id;
	Transform startParent;

	void Awake() {
		startParent = transform.parent;
	}

	public void Remove() {
		transform.SetParent(startParent, true);
		LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360f, 0.5f);
		LeanTween.alpha(gameObject, 0f, 0.5f).setOnComplete(() => gameObject.SetActive(false));
	}
}
