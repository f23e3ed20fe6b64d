using UnityEngine;

public class WindowManager : MonoBehaviour {
	public enum WindowType { SHOP, MORE, OPTIONS, HINTS, HELP, CREDITS }
	public static WindowManager instance;
	public bool fromGame;
	public bool busy;
	public void ShowWindow(WindowManager.WindowType type, bool fromGame) { }
	public void ToMainMenu() { }
	public void SelectLevel() { }
}
