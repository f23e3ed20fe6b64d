/*
 * Switches the main camera between its menu and game placements by setting its position and
 * orthographic size.
 */
using UnityEngine;

public static class CameraManager {
	public static float levelCameraX = 0f;
	public static float levelCameraSize = 4f;
	public static float menuCameraSize = 5f;
	/// <summary>
	/// Both placements keep x and y at 0; the menu camera sits further back, at z -100, and the
	/// game camera at z -10.
	/// </summary>
	public static Vector3 mainMenuCameraPosition = new Vector3(0, 0, -100);
	public static Vector3 gameCameraPosition = new Vector3(0, 0, -10);
	public static float gameCameraSize = 5f;

	public static void SetMenuState() {
		Camera.main.transform.position = mainMenuCameraPosition;
		Camera.main.orthographicSize = menuCameraSize;
	}

	public static void SetGameState() {
		Camera.main.transform.position = gameCameraPosition;
		Camera.main.orthographicSize = gameCameraSize;
	}
}
