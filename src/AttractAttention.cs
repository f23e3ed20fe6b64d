/*
 * Punches the object's scale by 0.3 on x and y for the given time to draw the eye.
 */
using UnityEngine;

public class AttractAttention : MonoBehaviour {
	public void Attract(float time) {
		iTween.PunchScale(gameObject, new Vector3(0.3f, 0.3f, 0), time);
	}
}
