using UnityEngine;

public static class Utils {
	public static Vector2 WorldToCanvasPosition(Vector3 position, Camera camera = null) { return default; }
	public static void SetGameObjectAlpha(GameObject go, float alpha) { }
	public static void Fade(GameObject go, float alpha, float time) { }
}
