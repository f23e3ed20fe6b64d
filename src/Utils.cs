/*
 * Helpers to place UI over a world point and to set or fade the alpha of an object and its
 * children.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Utils {
	// the canvases are screen-space overlays: a canvas position is the screen point
	public static Vector2 WorldToCanvasPosition(Vector3 position, Camera camera = null) {
		if (camera == null) {
			camera = Camera.main;
		}
		// The Vector3 screen point becomes a Vector2 by dropping z, its depth from the camera.
		return camera.WorldToScreenPoint(position);
	}

	public static void SetGameObjectAlpha(GameObject go, float alpha) {
		// Inactive children are included.
		foreach (SpriteRenderer sprite in go.GetComponentsInChildren<SpriteRenderer>(true)) {
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
		}
		foreach (Graphic graphic in go.GetComponentsInChildren<Graphic>(true)) {
			graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, alpha);
		}
	}

	public static void Fade(GameObject go, float alpha, float time) {
		LeanTween.alpha(go, alpha, time);
	}
}
