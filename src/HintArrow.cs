/*
 * Hides the arrow by deactivating its whole game object, children included.
 */
using UnityEngine;

public class HintArrow : MonoBehaviour {
	public void Hide() {
		gameObject.SetActive(false);
	}
}
