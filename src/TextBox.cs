/*
 * Speech bubble. Show sets the text and schedules DoShow after a delay, and DoShow pops the bubble
 * in with an elastic scale tween from half size. Hide, also bound to the button, closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBox : MonoBehaviour
{
	public GameObject background;
	public Text textfield;
	public Button button;

	public string text;
	public bool shown;
	float scale = 1;
	/// <summary>
	/// On each Show, one entry is picked at random per background axis, mirroring it horizontally,
	/// vertically, both or neither.
	/// </summary>
	int[] scales = new int[2]{ -1, 1};

	public void Init ()
	{
		button.onClick.AddListener (Hide);
		if (Language.currentLanguage == Language.TURKISH) textfield.font = Main.instance.fonts [2];
	}

	public void Show (string t, float delay = 0f)
	{
		// Asking again for the text already on screen does nothing.
		if (shown && text == t) return;
		int s1 = Random.Range (0, 2);
		int s2 = Random.Range (0, 2);
		if (ScaleManager.screenType == ScaleManager.RatioType.IPAD) {
			background.GetComponent <RectTransform> ().sizeDelta = new Vector2 (650f, 164f);
			// scale stays at 0.88 for all later shows.
			scale = 0.88f;
		}
		background.transform.localScale = new Vector3 (scales [s1] * scale, scales [s2] * scale, 1);
		text = t;
		textfield.text = text;
		if (Language.currentLanguage == Language.ARABIC) textfield.text = ArabicSupport.ArabicFixer.Fix (text, false, false);
		// Drops any pending DoShow so only the latest Show appears; Cancel does the same without
		// scheduling a new one.
		CancelInvoke ();
		Invoke ("DoShow", delay);
	}

	void DoShow ()
	{
		shown = true;
		this.gameObject.SetActive (true);
		this.gameObject.transform.localScale = new Vector3 (0.5f * scale, 0.5f * scale, 0.5f * scale);
		LeanTween.cancel (this.gameObject);
		Sounds.instance.Play ("bubble");
		LeanTween.scale (this.gameObject, new Vector3 (1 * scale, 1 * scale, 1 * scale), 0.8f).setEaseOutElastic ();

	}

	public void Hide ()
	{
		if (!shown) return;
		Sounds.instance.Play ("Click");
		this.gameObject.SetActive (false);
		shown = false;
	}

	public void Cancel ()
	{
		CancelInvoke ();
	}
}
