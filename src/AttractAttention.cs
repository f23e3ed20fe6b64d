using UnityEngine;

public class AttractAttention : MonoBehaviour {
	public void Attract(float time) { }
}
