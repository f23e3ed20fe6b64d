using UnityEngine;

public class Sounds : MonoBehaviour {
	public static Sounds instance;
	public static bool muteSfx;
	public static bool muteMusic;
	public static void ToggleMusicMute() { }
	public static void ToggleSfxMute() { }
	public void Play(string id = "none", float volume = 1, bool flag1 = false, bool flag2 = false) { }
}
