/*
 * The quit confirmation popup: yes quits and no hides it. It appears and disappears with a 0.3 s
 * scale animation, and busy stays true while the animation runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPopup : MonoBehaviour {
	public bool shown;
	public bool busy;
	public Button yesButton;
	public Button noButton;

	public void Init() {
		// Each Init call adds these listeners again.
		yesButton.onClick.AddListener(Application.Quit);
		noButton.onClick.AddListener(Hide);
		gameObject.SetActive(false);
	}

	public void Show() {
		shown = true;
		busy = true;
		gameObject.SetActive(true);
		// Starts at 0.01 scale so the ease-out-back tween grows it into place.
		transform.localScale = new Vector3(0.01f, 0.01f, 1);
		LeanTween.scale(gameObject, Vector3.one, 0.3f).setEaseOutBack().setOnComplete(Ready);
	}

	public void Hide() {
		busy = true;
		LeanTween.scale(gameObject, new Vector3(0.01f, 0.01f, 1), 0.3f).setEaseInBack().setOnComplete(Hidden);
	}

	void Ready() {
		busy = false;
	}

	void Hidden() {
		gameObject.SetActive(false);
		// shown stays true until the hide animation has finished.
		shown = false;
		busy = false;
	}
}
