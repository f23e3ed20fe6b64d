using UnityEngine;

public class Main : MonoBehaviour {
	public enum Location { NONE, LEVEL_SELECT }
	public static Main instance;
	public static bool is_amazon;
	public Promo promo;
	public bool busy;
	public Main.Location location;
	public Font[] fonts;
	public void PromoReady() { }
	public void OpenWindow(WindowManager.WindowType type, bool fromGame = false) { }
	public void SignInComplete(bool success) { }
	public void RateUs() { }
	public void GotoGame(int level) { }
	public void BackToGame() { }
}
