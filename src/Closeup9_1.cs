using UnityEngine;

public class Closeup9_1 : Closeup {
	public static Closeup9_1 instance;
	public void ToggleEngine(bool flag) { }
}
