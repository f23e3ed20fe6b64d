using UnityEngine;

public static class CameraManager {
	public static float levelCameraX;
	public static float levelCameraSize;
	public static float menuCameraSize;
	public static Vector3 mainMenuCameraPosition;
	public static void SetMenuState() { }
}
