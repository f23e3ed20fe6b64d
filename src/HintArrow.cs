using UnityEngine;

public class HintArrow : MonoBehaviour {
	public void Hide() { }
}
