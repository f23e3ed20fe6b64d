using UnityEngine;

public class TileSlider : BaseComponent {
	public int id;
	public int position;
	public int oldPosition;
	public Vector3[] snapPositions;
	public void SetPosition(Vector3 position) { }
}
