using UnityEngine;

// What the host starts: sets up the saved state, the texts, the sounds, the screens and the services, then shows the main menu.
public class Main : MonoBehaviour {
	public enum Location { NONE, LEVEL_SELECT }
	public static Main instance;
	public static bool is_amazon;
	public Promo promo;
	public bool busy;	// a window is open
	public Location location;
	public Font[] fonts;
	public Game game;
	public Sounds sounds;
	public WindowManager windowManager;
	public GameObject menuWorld;
	public LevelSelect levelSelect;
	public MainMenu mainMenu;
	public LevelUI levelUI;
	public RatePopup ratePopup;
	public Inventory inventory;

	const string STORE_URL = "market://details?id=com.strangercases";
	const string AMAZON_STORE_URL = "amzn://apps/android?p=com.strangercases";

	void Start() {
		instance = this;
		Model.Load();
		Language.Load(fonts);
		sounds.Init();
		ScaleManager.Init();
		game.Init();
		windowManager.Init();
		levelSelect.Init();
		levelUI.Init();
		levelUI.Hide();
		ratePopup.Init();
		ratePopup.gameObject.SetActive(false);
		Inventory.instance = inventory;
		inventory.Init();
		Promo.imagesLoaded = false;	// loaded again on each start
		promo.Init();
		GooglePlayGamesManager.Init();
		mainMenu.UpdateGooglePlayGamesState(GooglePlayGamesManager.IsSignedIn());
		levelSelect.SetStartScreenMode();
	}

	public void PromoReady() {
		Promo.imagesLoaded = true;
		((MoreGamesWindow)windowManager.windows[(int)WindowManager.WindowType.MORE]).BuildList(promo.games);
		// an OutNow not started yet starts the slideshow itself
		if (OutNow.instance != null) OutNow.instance.StartSlideShow();
	}

	public void OpenWindow(WindowManager.WindowType type, bool fromGame = false) {
		windowManager.ShowWindow(type, fromGame);
	}

	public void SignInComplete(bool success) {
		mainMenu.UpdateGooglePlayGamesState(success);
	}

	public void RateUs() {
		Application.OpenURL(is_amazon ? AMAZON_STORE_URL : STORE_URL);
	}

	public void GotoGame(int level) {
		location = Location.NONE;
		menuWorld.SetActive(false);
		game.StartLevel(level);
	}

	public void BackToGame() {
		location = Location.NONE;
		menuWorld.SetActive(false);
		game.ResumeLevel();
	}
}
