/*
 * Rating prompt. Init wires the rate button and text. Show slides the box down from y 760 to 17
 * while fading the background in to 0.8 alpha. Hide reverses both, and when the box tween ends,
 * Hidden deactivates the object. SetBackgroundAlpha is the per-frame callback for the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePopup : MonoBehaviour
{
	public Image background;
	public Button rateButton;
	public Button closeButton;
	public Button closeButtonBack;
	public GameObject box;
	public Text textBox;

	public void Init ()
	{
		rateButton.onClick.AddListener (()=>{Main.instance.RateUs ();});
		textBox.font = Language.font1;
		textBox.text = Language.GetText ("rateUsText");
	}

	public void Show ()
	{
		// Close listeners are added on each Show and removed in Hide, so repeated showings leave
		// one handler per button.
		closeButton.onClick.AddListener (()=>{ Hide ();});
		closeButtonBack.onClick.AddListener (()=>{ Hide ();});

		gameObject.SetActive (true);
		SetBackgroundAlpha (0);
		box.transform.localPosition = new Vector3 (0, 760, 0);
		// Making it the last sibling draws it over its siblings.
		gameObject.transform.SetAsLastSibling();

		iTween.MoveTo (box.gameObject, iTween.Hash ("y", 17, "isLocal", true, "time", 0.6f, "easetype", iTween.EaseType.easeOutBack));
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0f, "to", 0.8f, "time", 0.4f, "easetype", iTween.EaseType.easeInCubic, "onupdate", "SetBackgroundAlpha", "onupdatetarget", gameObject));
	}

	void Hide ()
	{
		closeButton.onClick.RemoveAllListeners();
		closeButtonBack.onClick.RemoveAllListeners();
		// Game is notified when the close animation starts, not when it ends.
		Game.instance.RatePopUpClosed ();
		iTween.MoveTo (box, iTween.Hash ("y", 760, "isLocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "Hidden", "oncompletetarget", gameObject));
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0.8f, "to", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "SetBackgroundAlpha", "onupdatetarget", gameObject));
	}

	public void Hidden ()
	{
		gameObject.SetActive (false);
	}

	public void SetBackgroundAlpha (float alpha)
	{
		Color c = background.color;
		c.a = alpha;
		background.color = c;
	}
}
