/*
 * Drives the main menu. Start wires each button to a handler, and Hide and Show use iTween to move
 * the logo, the three top buttons, the lower holder and the promo banner out of view and back.
 * Hide sets the busy flag and Show clears it; while it is set, the Play and window-opening
 * handlers ignore taps. UpdateGooglePlayGamesState is public to other code and relabels and
 * repositions the login and achievements buttons when the sign-in state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	public Button playButton;
	public Button settingsButton;
	public Button shopButton;
	public Button promoButton;
	public Button creditsButton;
	public Button achievementsButton;
	public Button loginButton;
	public Text loginText;

	public GameObject logo;
	public GameObject lowerHolder;

	public float creditsStart;
	/// <summary>
	/// Duration in seconds of every Hide and Show tween.
	/// </summary>
	public float speed = 0.4f;
	public GameObject promo;

	/// <summary>
	/// True from Hide until the next Show.
	/// </summary>
	bool busy;

	void Start ()
	{
		playButton.onClick.AddListener (()=> {Play();});
		settingsButton.onClick.AddListener (()=> {OpenSettings();});
		shopButton.onClick.AddListener (()=> {OpenShop();});
		promoButton.onClick.AddListener (()=> {BuyPromo();});
		creditsButton.onClick.AddListener (()=> {OpenCredits();});
		achievementsButton.onClick.AddListener (()=> {OpenAchievements();});
		loginButton.onClick.AddListener (()=> {ToggleLogin();});
		// The promo banner stays hidden once Model.haveAllIn is set.
		promo.SetActive (!Model.haveAllIn);
		// Credits is hidden when the language is Arabic or Traditional Chinese, and Show applies
		// the same test again each time the menu returns.
		creditsButton.gameObject.SetActive (Language.currentLanguage != Language.ARABIC && Language.currentLanguage != Language.CHINESE_TRADITIONAL);
	}

	internal void UpdateGooglePlayGamesState (bool loggedIn)
	{
		loginText.text = Language.GetText (loggedIn? "logOut" : "login");
		// Both buttons sit on the credits button's row. The login button is placed left of the
		// achievements button's current x: 215 units when signed in and 100 when signed out, when
		// achievements is hidden. For example, with achievements at x 300, login goes to 85 when
		// signed in and 200 when signed out.
		float y = creditsButton.transform.localPosition.y;
		float x = achievementsButton.transform.localPosition.x;
		loginButton.transform.localPosition = new Vector3 (loggedIn? x - 215 : x - 100, y, 0);
		achievementsButton.transform.localPosition = new Vector3 (x, y, 0);
		achievementsButton.gameObject.SetActive (loggedIn);
	}

	void ToggleLogin ()
	{
		GooglePlayGamesManager.ToggleLogin ();
	}

	void OpenAchievements ()
	{
		GooglePlayGamesManager.ShowAchievements ();
	}

	void BuyPromo ()
	{
		if (busy) return;
		// The promo button opens the same shop window as the shop button.
		Main.instance.OpenWindow (WindowManager.WindowType.SHOP, false);
		Sounds.instance.Play ("UIClick");
	}


	void OpenCredits ()
	{
		if (busy) return;
		Main.instance.OpenWindow (WindowManager.WindowType.CREDITS, false);
		Sounds.instance.Play ("UIClick");
	}


	void OpenShop ()
	{
		if (busy) return;
		Main.instance.OpenWindow (WindowManager.WindowType.SHOP, false);
		Sounds.instance.Play ("UIClick");

	}

	void OpenSettings ()
	{
		if (busy) return;
		Main.instance.OpenWindow (WindowManager.WindowType.OPTIONS, false);
		Sounds.instance.Play ("UIClick");
	}

	void Play ()
	{
		if (busy) return;
		// Marks the level select as entered from the menu, not from a game, before switching to
		// it.
		LevelSelect.instance.fromGame = false;
		LevelSelect.instance.MenuToLevels ();
		Sounds.instance.Play ("UIClick");
	}

	public void Hide(bool instant = false)
	{
		busy = true;

		// The logo rises to local y 305, the top buttons shrink to 1% scale and the lower holder
		// drops to -515, all over speed seconds. The promo banner tips to 60 degrees after a 0.3 s
		// delay.
		iTween.MoveTo (logo, iTween.Hash ("y", 305, "isLocal", true, "time", speed, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo (creditsButton.gameObject, iTween.Hash ("scale", new Vector3 (0.01f, 0.01f, 0.01f), "isLocal", true, "time", speed, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo (achievementsButton.gameObject, iTween.Hash ("scale", new Vector3 (0.01f, 0.01f, 0.01f), "isLocal", true, "time", speed, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo (loginButton.gameObject, iTween.Hash ("scale", new Vector3 (0.01f, 0.01f, 0.01f), "isLocal", true, "time", speed, "easetype", iTween.EaseType.easeInBack));

		iTween.MoveTo (lowerHolder, iTween.Hash ("y", -515, "isLocal", true, "time", speed, "easetype", iTween.EaseType.easeInCubic));
		iTween.RotateTo (promo, iTween.Hash ("z", 60, "isLocal", true, "time", speed, "delay", 0.3f, "easetype", iTween.EaseType.easeInCubic));
	}

	public void Show(float delay = 0)
	{
		// busy is cleared at once, so taps are accepted even while the tweens are still waiting
		// out delay.
		busy = false;
		creditsButton.gameObject.SetActive (Language.currentLanguage != Language.ARABIC && Language.currentLanguage != Language.CHINESE_TRADITIONAL);
		// Reverses Hide to the rest pose: positions go back to y 0 and scales to 1, and the promo
		// returns to 8 degrees. Everything starts after delay, and the promo starts 0.3 s later
		// than the rest.
		iTween.MoveTo (logo, iTween.Hash ("y", 0, "isLocal", true, "time", speed, "delay", delay, "easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo (creditsButton.gameObject, iTween.Hash ("scale", new Vector3 (1, 1, 1), "isLocal", true, "time", speed, "delay", delay, "easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo (achievementsButton.gameObject, iTween.Hash ("scale", new Vector3 (1, 1, 1), "isLocal", true, "time", speed, "delay", delay, "easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo (loginButton.gameObject, iTween.Hash ("scale", new Vector3 (1, 1, 1), "isLocal", true, "time", speed, "delay", delay, "easetype", iTween.EaseType.easeOutBack));

		iTween.MoveTo (lowerHolder, iTween.Hash ("y", 0, "isLocal", true, "time", speed, "delay", delay, "easetype", iTween.EaseType.easeOutCubic));
		iTween.RotateTo (promo, iTween.Hash ("z", 8, "isLocal", true, "time", speed, "delay", delay + 0.3f, "easetype", iTween.EaseType.easeOutCubic));
	}
}
