/*
 * Holds a marble's grid cell and color; MoveComplete sets complete back to true.
 */
using UnityEngine;

public class Marble : MonoBehaviour {
	public Vector2 gridPosition;
	public string color;
	[HideInInspector]
	public bool complete = true;

	public void MoveComplete() {
		complete = true;
	}
}
