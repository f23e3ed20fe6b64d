/*
 * Pairs a Button with a text id; Enable switches only the Button component's enabled flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomButton : MonoBehaviour {
	public Button button;
	public string textId;

	public void Enable(bool flag) {
		button.enabled = flag;
	}
}
