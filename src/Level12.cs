using UnityEngine;

public class Level12 : Level {
	public void UpdateArrow(int angle, float radius, int hitCount, float rotation, bool flag) { }
}
