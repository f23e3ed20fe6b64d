using UnityEngine;

// The dartboard of Closeup12_3, its centre at the object's position. Pressed and released,
// it throws a dart at the release point, or, while its darts are stuck in it, collects them.
public class Darts : MonoBehaviour {
	public bool hasMissles;

	void OnMouseUp() {
		if (!enabled) {
			return;
		}

		Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		if (!hasMissles) {
			Closeup12_3.instance.CollectMissles(point);
			hasMissles = true;
			return;
		}

		// 20 sectors of 18 degrees, counter-clockwise; sector 0 starts at 99 degrees, as Level12 mirrors them
		Vector2 offset = point - (Vector2)transform.position;
		float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
		int sector = Mathf.FloorToInt(Mathf.Repeat(angle - 99f, 360f) / 18f) % 20;
		Closeup12_3.instance.Hit(sector, offset.magnitude, point);
	}
}
