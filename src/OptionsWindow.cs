/*
 * Options window. Its buttons open other windows through the inherited manager, go to the main
 * menu or level select, rate the game, and toggle sound and music. Windows opened from here
 * receive WindowManager.instance.fromGame, so they keep the same in-game or menu context.
 * UpdateSoundButtons reads the mute flags in Sounds and swaps the button sprites. It runs at Init
 * and after every toggle, so the icons always match the stored state.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsWindow : BaseWindow
{
	public Button moreGamesButton;
	public Button selectLevelButton;
	public Button mainMenuButton;
	public Button shopButton;
	public Button howToPlayButton;
	public Button rateButton;
	public Button soundButton;
	public Button musicButton;
	public Sprite musicOnSprite;
	public Sprite musicOffSprite;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;

	public override void Init ()
	{
		base.Init ();

		moreGamesButton.onClick.AddListener (()=> {OpenMoreGames ();});
		selectLevelButton.onClick.AddListener (()=> {SelectLevel ();});
		mainMenuButton.onClick.AddListener (()=> {ToMainMenu ();});
		soundButton.onClick.AddListener (()=> {ToggleSound ();});
		musicButton.onClick.AddListener (()=> {ToggleMusic ();});
		howToPlayButton.onClick.AddListener (()=> {HowToPlay ();});
		shopButton.onClick.AddListener (()=> {Shop ();});
		rateButton.onClick.AddListener (()=> {Main.instance.RateUs();});

		UpdateSoundButtons ();
	}

	void Shop ()
	{
		manager.ShowWindow (WindowManager.WindowType.SHOP, WindowManager.instance.fromGame);
		Sounds.instance.Play ("UIClick");
	}

	void HowToPlay ()
	{
		manager.ShowWindow (WindowManager.WindowType.HELP, WindowManager.instance.fromGame);
		Sounds.instance.Play ("UIClick");
	}

	void ToggleMusic ()
	{
		// The mute state is flipped before the sprites are refreshed, so the refresh reads the new
		// value.
		Sounds.ToggleMusicMute ();
		UpdateSoundButtons ();
		Sounds.instance.Play ("UIClick");
	}

	void ToggleSound ()
	{
		Sounds.ToggleSfxMute ();
		UpdateSoundButtons ();
		Sounds.instance.Play ("UIClick");
	}

	void UpdateSoundButtons ()
	{
		// The off sprite shows while that channel is muted.
		soundButton.gameObject.GetComponent<Image> ().sprite = Sounds.muteSfx ? soundOffSprite : soundOnSprite;
		musicButton.gameObject.GetComponent<Image> ().sprite = Sounds.muteMusic ? musicOffSprite : musicOnSprite;
	}

	void ToMainMenu ()
	{
		manager.ToMainMenu ();
		Sounds.instance.Play ("UIClick");
	}

	void SelectLevel ()
	{
		manager.SelectLevel ();
		Sounds.instance.Play ("UIClick");
	}

	void OpenMoreGames ()
	{
		manager.ShowWindow (WindowManager.WindowType.MORE, WindowManager.instance.fromGame);
		Sounds.instance.Play ("UIClick");
	}
}
