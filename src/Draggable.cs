using UnityEngine;

public class Draggable : BaseComponent {
	public bool dragging;
	public float minX;
	public float maxX;
}
