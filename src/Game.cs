using UnityEngine;

public class Game : MonoBehaviour {
	public static Game instance;
	public static bool levelDone;
	public void RatePopUpClosed() { }
	public void LevelComplete() { }
	public void FromGameToLevelSelect(bool flag) { }
}
