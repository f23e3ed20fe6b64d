/*
 * Holds the closeup's engine object, shown or hidden through ToggleEngine.
 */
using UnityEngine;

public class Closeup9_1 : Closeup {

	public static Closeup9_1 instance;

	public GameObject engine;

	public override void Init() {
		instance = this;
	}

	public void ToggleEngine(bool flag) {
		engine.SetActive(flag);
	}
}
