/*
 * Tests of the game shell: start-up state, main menu buttons, level select paging and lock states,
 * running and finishing levels, options, going back between windows, the rate popup, state saved
 * across restarts, and muted sounds. Start writes lastCompleteLevel into PlayerPrefs before
 * Scene.Build, so each test chooses its progress up front. The local Press asserts that the button
 * could be pressed and then steps one frame, so each press has taken effect by the next line;
 * Close and ReadStory are built on it. Window indexes windowManager.windows by WindowType, and
 * several tests reload PlayerPrefs and call Model.Load to check that a value was saved, not only
 * set.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using WT = WindowManager.WindowType;

// The game shell as Main joins it: start, main menu, level select, a level's run, options, rate popup.
public class ShellTests : GameTest {
	/// <summary>
	/// Set by Start and read by Window and every test.
	/// </summary>
	Main main;

	/// <summary>
	/// The default of 0 means no level is done, the first-run state.
	/// </summary>
	Main Start(int lastCompleteLevel = 0) {
		PlayerPrefs.SetInt("lastCompleteLevel", lastCompleteLevel);
		main = Scene.Build();
		Host.Step();
		return main;
	}

	BaseWindow Window(WT type) => main.windowManager.windows[(int)type];

	static void Press(Button button) {
		// Fails the test with the button's name when Host.Press reports that it could not press
		// it.
		Assert.True(Host.Press(button), button.name + " can't be pressed");
		Host.Step();
	}

	/// <summary>
	/// For objects whose Button component is pressed, such as exitButton.
	/// </summary>
	static void Press(GameObject go) => Press(go.GetComponent<Button>());

	/// <summary>
	/// Presses the window's child named closeButton.
	/// </summary>
	static void Close(BaseWindow window) => Press(window.transform.Find("closeButton").gameObject);

	static void ReadStory(Intro intro) {
		// Pages through the story while it runs; the cap of 10 presses keeps the loop finite if it
		// never stops, and the assertion then requires it to have ended and hidden itself.
		for (int i = 0; intro.running && i < 10; i++) Press(intro.nextButton);
		Assert.False(intro.running || intro.gameObject.activeSelf);
	}

	// main menu -> level select, scrolled to the current level
	void ToLevels() {
		Press(main.mainMenu.playButton);
		// Two seconds of run time let the move to level select finish before callers read it.
		Host.Run(2);
	}

	[Fact]
	public void StartShowsTheMainMenu() {
		Start();
		Assert.Same(main, Main.instance);
		Assert.True(main.mainMenu.gameObject.activeInHierarchy);
		Assert.False(main.levelSelect.levelMenu.activeSelf);
		Assert.False(main.levelUI.gameObject.activeSelf);
		Assert.False(main.ratePopup.gameObject.activeSelf);
		Assert.All(main.windowManager.windows, w => Assert.False(w.gameObject.activeSelf));
		// On start the camera is at the main menu position.
		Assert.Equal(CameraManager.mainMenuCameraPosition, Camera.main.transform.position);
		Assert.Equal("Log in", main.mainMenu.loginText.text);
		Assert.Equal("Continue the adventure".ToUpper(), ((MoreGamesWindow)Window(WT.MORE)).headerText.text);
		Assert.Equal(ScaleManager.RatioType.HD, ScaleManager.screenType);
		Assert.NotNull(Sounds.instance);
		Assert.Same(main.inventory, Inventory.instance);
		Assert.True(GooglePlayGamesManager.inited);

		// the web config fails here: the shipped one fills the more-games list and the slideshow
		for (int i = 0; i < 600 && !Promo.imagesLoaded; i++) {
			System.Threading.Thread.Sleep(20);
			Host.Step();
		}
		// One grid child is made for each promo game.
		Assert.Equal(main.promo.games.Count, ((MoreGamesWindow)Window(WT.MORE)).grid.transform.childCount);
		Assert.Same(main.promo.games[0].sprite, main.mainMenu.GetComponentInChildren<OutNow>().image1.texture);
	}

	[Fact]
	public void TextsExistForEveryLevelAndItemAndMissingOnesAreEmpty() {
		Start();
		// Every level from 1 to NUMBER_OF_LEVELS needs a name text.
		for (int i = 1; i <= Model.NUMBER_OF_LEVELS; i++) Assert.NotEmpty(Language.GetText("levelName" + i));
		// Both ingredients and every result of each combination need a text, looked up with the
		// first letter lowered, so Level1Ladder is looked up as level1Ladder.
		foreach (ItemCombination c in Inventory.instance.combinations)
			foreach (string id in c.result.Append(c.itemId1).Append(c.itemId2))
				Assert.NotEmpty(Language.GetText(Language.FirstLetterToLower(id)));
		Assert.Contains("\n", Language.GetText("howToPlayText"));
		// An unknown key gives an empty string.
		Assert.Equal("", Language.GetText("noSuchText"));
		// Only the first letter is lowered; the rest is left as it is.
		Assert.Equal("level1Kinky", Language.FirstLetterToLower("Level1Kinky"));
	}

	[Fact]
	public void MainMenuButtons() {
		Start();
		Press(main.mainMenu.settingsButton);
		Assert.True(Window(WT.OPTIONS).gameObject.activeSelf);
		Close(Window(WT.OPTIONS));
		Assert.False(Window(WT.OPTIONS).gameObject.activeSelf);
		Press(main.mainMenu.shopButton);
		Assert.True(Window(WT.SHOP).gameObject.activeSelf);
		Close(Window(WT.SHOP));
		Press(main.mainMenu.promoButton);
		// The main menu's promo button also opens the shop.
		Assert.True(Window(WT.SHOP).gameObject.activeSelf);
		Close(Window(WT.SHOP));
		Press(main.mainMenu.creditsButton);
		Assert.True(Window(WT.CREDITS).gameObject.activeSelf);
		Close(Window(WT.CREDITS));

		// the sign-in stand-in refuses: still logged out
		Press(main.mainMenu.loginButton);
		// Sign-in is refused, so the login text stays and the achievements button stays hidden.
		Assert.Equal("Log in", main.mainMenu.loginText.text);
		Assert.False(main.mainMenu.achievementsButton.gameObject.activeSelf);

		// first run: Play shows the intro, then level select
		Press(main.mainMenu.playButton);
		Intro intro = main.levelSelect.intro;
		Assert.True(intro.running);
		// The intro opens on the intro1 page.
		Assert.Equal(Language.GetText("intro1"), intro.text.text);
		ReadStory(intro);
		Host.Run(2);
		Assert.Equal(LevelSelect.ScreenMode.LEVELS, main.levelSelect.mode);
		Assert.Equal("01.The Lost Dog", main.levelSelect.levelName.text);
		Assert.Equal(Main.Location.LEVEL_SELECT, main.location);
	}

	[Fact]
	public void LevelSelectArrowsWrapAndPlayStatesFollowProgress() {
		// With level 1 done, level select opens on level 2.
		Start(1);
		ToLevels();
		LevelSelect select = main.levelSelect;
		Assert.False(select.intro.running);
		Assert.Equal("02.The Boiler Room", select.levelName.text);
		Assert.Equal("PLAY", select.playButtonText.text);
		Assert.Same(select.playButtonEnabled, select.playButton.GetComponent<Image>().sprite);
		// Levels 1 and 2 are reached and open; level 3 shows its lock.
		Assert.Equal(new[] { false, false, true }, select.lockedImages.Take(3).Select(g => g.activeSelf));

		Press(select.nextLevelButton);
		Host.Run(1);
		Assert.Equal("03.The Night Guard", select.levelName.text);
		// Paging to a level not yet reached disables play and shows the disabled sprite.
		Assert.False(select.playButton.enabled);	// not reached yet
		Assert.Same(select.playButtonDisabled, select.playButton.GetComponent<Image>().sprite);

		// Three presses back from level 3 go to 2, then 1, then wrap round to 15.
		Press(select.previousLevelButton);
		Press(select.previousLevelButton);
		Press(select.previousLevelButton);
		Host.Run(1);
		Assert.Equal("15.The Great Escape", select.levelName.text);
		Assert.Equal("SHOP", select.playButtonText.text);	// pack 3 not bought
		// A SHOP press opens the shop and marks main busy.
		Press(select.playButton);
		Assert.True(Window(WT.SHOP).gameObject.activeSelf);
		Assert.True(main.busy);
		// Pressing next while the shop is open leaves the selection on level 15.
		Press(select.nextLevelButton);	// held while a window is open
		Assert.Equal("SHOP", select.playButtonText.text);
		Close(Window(WT.SHOP));
		Assert.False(main.busy);

		// Next from level 15 wraps to level 1.
		Press(select.nextLevelButton);
		Host.Run(1);
		Assert.Equal("01.The Lost Dog", select.levelName.text);
		// Play starts level 1 and hides the menu world.
		Press(select.playButton);
		Host.Step();
		Assert.Equal(1, Level.instance.levelId);
		Assert.False(main.menuWorld.activeSelf);
	}

	[Fact]
	public void LevelStateFollowsPacks() {
		// With 12 levels done, level 13 is the next to play.
		Start(12);
		LevelSelect select = main.levelSelect;
		// Indexed by level number, so 16 slots hold levels 1 to 15 and slot 0 is unused.
		string[] states = new string[16];
		System.Action read = () => {
			for (int i = 1; i <= 15; i++) {
				select.JumpToLevel(i);
				// Records the play text, or "off" when the play button is disabled.
				states[i] = select.playButton.enabled ? select.playButtonText.text : "off";
			}
		};
		read();
		// Level 8 needs no pack; levels 9 to 15 all read SHOP, even 14 and 15 that aren't reached,
		// so a missing pack is shown before the reach check.
		Assert.Equal(new[] { "PLAY", "SHOP", "SHOP", "SHOP", "SHOP", "SHOP", "SHOP", "SHOP" }, states.Skip(8).Take(8));
		Model.PurchaseComplete(Model.LEVEL_PACK_2);
		read();
		// Pack 2 opens levels 11 and 12; 9 and 10 from pack 1 and 13 from pack 3 still read SHOP.
		Assert.Equal(new[] { "SHOP", "SHOP", "PLAY", "PLAY", "SHOP" }, states.Skip(9).Take(5));
		Model.PurchaseComplete(Model.ALL_IN);
		read();
		// With every pack owned, levels 9 to 13 play, and 14 and 15 are off because only 12 levels
		// are done.
		Assert.Equal(new[] { "PLAY", "PLAY", "PLAY", "PLAY", "PLAY", "off", "off" }, states.Skip(9));
	}

	[Fact]
	public void BackFromLevelSelectGoesToTheMenuOrTheRunningLevel() {
		Start(2);
		ToLevels();
		Press(main.levelSelect.backButton);
		// Back from a level select reached from the menu returns to the menu with no location.
		Host.Run(2);
		Assert.Equal(LevelSelect.ScreenMode.MENU, main.levelSelect.mode);
		Assert.Equal(Main.Location.NONE, main.location);

		main.GotoGame(2);
		Host.Step();
		Level level = Level.instance;
		Press(main.levelUI.levelButton);
		// Select level from the in-game options hides the level but keeps it and marks level
		// select as coming from the game.
		Press(((OptionsWindow)Window(WT.OPTIONS)).selectLevelButton);
		Host.Run(2);
		Assert.False(level.gameObject.activeSelf);
		Assert.True(main.levelSelect.fromGame);
		// Back then brings the hidden level, its UI and the game camera back.
		Press(main.levelSelect.backButton);
		Assert.True(level.gameObject.activeSelf);
		Assert.True(main.levelUI.gameObject.activeSelf);
		Assert.False(main.menuWorld.activeSelf);
		Assert.Equal(CameraManager.gameCameraPosition, Camera.main.transform.position);
	}

	[Fact]
	public void MenuPopupsOpenAndClose() {
		Start();
		ExitPopup exit = main.levelSelect.exitPopup;
		GameObject exitButton = GameObject.Find("exitButton");
		Press(exitButton);
		Assert.True(exit.shown && exit.gameObject.activeSelf);
		// A second press while it is still opening leaves it shown.
		Press(exitButton);	// still opening: stays
		Host.Run(0.5f);
		// After half a second a press closes it, and the next half second lets it finish hiding.
		Press(exitButton);
		Host.Run(0.5f);
		Assert.False(exit.shown || exit.gameObject.activeSelf);

		// Waits for the promo so Promo.fullscreenGame is set before the popup uses it.
		WaitForPromo();
		PromoPopup promo = main.levelSelect.promoPopup;
		Press(main.levelSelect.moreGamesButton);
		Assert.True(promo.shown && promo.gameObject.activeSelf);
		// The open button opens the fullscreen game's store page.
		Press(promo.openButton);
		Assert.Equal(Promo.fullscreenGame.googlePlayUrl, Application.openedUrls.Last());
		Press(promo.closeButton);
		Assert.False(promo.gameObject.activeSelf);
	}

	[Fact]
	public void GotoGameRunsTheLevelAndCompletingItSavesAndScrollsOn() {
		Start();
		main.GotoGame(1);
		Host.Step();
		Assert.Equal(1, Level.instance.levelId);
		Assert.True(main.levelUI.gameObject.activeSelf);
		// The back button is hidden while no closeup is open.
		Assert.False(main.levelUI.backButton.activeSelf);
		Assert.Equal(CameraManager.gameCameraPosition, Camera.main.transform.position);

		// the example's level 1: a tap area opens closeup 6, its ladder goes into the inventory
		Host.Click(GameObject.Find("closeupBtn6"));
		// Opening a closeup shows the back button.
		Assert.True(main.levelUI.backButton.activeSelf);
		Host.Click(GameObject.Find("ladder"));
		Host.Run(2);
		// The picked-up ladder fills the first inventory slot.
		Assert.Equal("Level1Ladder", Inventory.instance.items[0].GetComponent<InventoryItem>().type);

		GameObject copy = Level.instance.gameObject;
		Level.instance.LevelComplete();
		Host.Step();
		Assert.True(Game.levelDone);
		// Unity's overloaded == compares a destroyed object equal to null, so this shows the
		// played level was destroyed.
		Assert.True(copy == null);
		Assert.False(main.levelUI.gameObject.activeSelf);
		Assert.False(main.ratePopup.gameObject.activeSelf);
		PlayerPrefs.Reload();
		Model.Load();
		// Completing level 1 saved it as the last complete level.
		Assert.Equal(1, Model.lastCompleteLevel);
		Host.Run(2);
		// Level select then moves on to level 2.
		Assert.Equal("02.The Boiler Room", main.levelSelect.levelName.text);

		// level 2 starts by itself a while later, with an empty inventory
		Host.Run(3);
		Assert.Equal(2, Level.instance.levelId);
		Assert.Null(Inventory.instance.items[0]);
	}

	[Fact]
	public void PlayChangesOnlyTheCopyOfTheLevelSoAReplayStartsAsTheSceneHoldsIt() {
		Start();
		// Index 14 holds the scene's level 15.
		Level scene = main.game.levels[14].GetComponent<Level>();
		Closeup15_6 drone = Make<Closeup15_6>("Closeup15_6", scene.transform);
		drone.gameObject.SetActive(false);
		drone.lever = Make<Slider>("lever", drone.transform);
		drone.lever.snapPositions = new float[] { 0, 0 };
		// The added closeup is put in slot 6 of the scene level, inactive, with a lever whose two
		// snap positions are both 0.
		scene.closeupControllers = new Closeup[] { null, null, null, null, null, null, drone };
		main.GotoGame(15);
		Host.Step();
		// what Level15 calls once the coordinates, the pipe and the engine are done: the lever may go up
		Closeup15_6.instance.CoordinatesLocked();
		Closeup15_6.instance.PipeFixed();
		Closeup15_6.instance.EngineStarted();
		// The played lever's second snap position is raised to 1 while the scene's stays 0.
		Assert.Equal(1, Closeup15_6.instance.lever.snapPositions[1]);
		Assert.Equal(0, drone.lever.snapPositions[1]);
	}

	[Fact]
	public void TheLastLevelEndsWithTheOutroThenMoreGames() {
		Start(14);
		// Level 15 needs pack 3 as well as 14 levels done.
		Model.PurchaseComplete(Model.LEVEL_PACK_3);
		main.GotoGame(15);
		Host.Step();
		Level.instance.LevelComplete();
		// Seven seconds of run time let the outro begin after the last level.
		Host.Run(7);
		Intro intro = main.levelSelect.intro;
		Assert.True(intro.gameObject.activeSelf);
		Assert.Equal(Language.GetText("outro1"), intro.text.text);
		ReadStory(intro);
		// After the outro the more-games window opens and level select goes back to menu mode.
		Assert.True(Window(WT.MORE).gameObject.activeSelf);
		Assert.Equal(LevelSelect.ScreenMode.MENU, main.levelSelect.mode);
	}

	[Fact]
	public void OptionsToggleSoundsOpenWindowsAndLeaveTheLevel() {
		Start();
		main.GotoGame(1);
		Host.Step();
		OptionsWindow options = (OptionsWindow)Window(WT.OPTIONS);
		Press(main.levelUI.levelButton);
		Assert.True(options.gameObject.activeSelf);
		// Options opened from a level mark the window manager as coming from the game.
		Assert.True(main.windowManager.fromGame);

		Press(options.soundButton);
		Press(options.musicButton);
		// Both mutes switch on and their buttons take the off sprites.
		Assert.True(Sounds.muteSfx && Sounds.muteMusic);
		Assert.Same(options.soundOffSprite, options.soundButton.GetComponent<Image>().sprite);
		Assert.Same(options.musicOffSprite, options.musicButton.GetComponent<Image>().sprite);
		// The mutes are saved as 1 in PlayerPrefs.
		PlayerPrefs.Reload();
		Assert.Equal(1, PlayerPrefs.GetInt("muteSfx"));
		Assert.Equal(1, PlayerPrefs.GetInt("muteMusic"));

		Press(options.howToPlayButton);
		Assert.True(Window(WT.HELP).gameObject.activeSelf);
		Close(Window(WT.HELP));
		Press(options.moreGamesButton);
		Assert.True(Window(WT.MORE).gameObject.activeSelf);
		Close(Window(WT.MORE));
		Press(options.shopButton);
		Close(Window(WT.SHOP));
		Press(options.rateButton);
		// The rate button opens the game's market page.
		Assert.Equal("market://details?id=com.strangercases", Application.openedUrls.Last());

		GameObject level = Level.instance.gameObject;
		// Main menu closes options, destroys the played level and shows the menu world again.
		Press(options.mainMenuButton);
		Assert.False(options.gameObject.activeSelf);
		Assert.True(level == null);
		Assert.True(main.menuWorld.activeSelf);
		Assert.Equal(LevelSelect.ScreenMode.MENU, main.levelSelect.mode);
	}

	[Fact]
	public void WindowsGoBackToTheWindowTheyCameFrom() {
		Start();
		Press(main.mainMenu.settingsButton);
		OptionsWindow options = (OptionsWindow)Window(WT.OPTIONS);
		// Opening the shop from options hides the options window.
		Press(options.shopButton);
		Assert.False(options.gameObject.activeSelf);
		Shop shop = (Shop)Window(WT.SHOP);
		// An unpaid purchase opens the shop's error popup.
		Press(shop.items[0].buyButton);
		Host.Run(1);
		Assert.True(main.windowManager.busy);	// the shop's popup holds it
		// Close is ignored while the popup is open, so the shop stays.
		Close(shop);
		Assert.True(shop.gameObject.activeSelf);
		// Once the popup is dismissed, closing the shop brings options back.
		Press(shop.popupButton);
		Close(shop);
		Assert.True(options.gameObject.activeSelf);
		// Opened from the menu, so not from the game.
		Assert.False(main.windowManager.fromGame);
		Close(options);
		Assert.False(main.busy);
		Assert.All(main.windowManager.windows, w => Assert.False(w.gameObject.activeSelf));

		// options' select level from the menu goes to level select
		Press(main.mainMenu.settingsButton);
		Press(options.selectLevelButton);
		Assert.Equal(Main.Location.LEVEL_SELECT, main.location);
	}

	[Fact]
	public void RatePopupShowsOnceAfterItsLevelAndClosingContinues() {
		// With 2 levels done, completing level 3 brings up the rate popup.
		Start(2);
		main.GotoGame(3);
		Host.Step();
		Level.instance.LevelComplete();
		Host.Step();
		RatePopup rate = main.ratePopup;
		Assert.True(rate.gameObject.activeSelf);
		// The level UI stays up until the popup is closed.
		Assert.True(main.levelUI.gameObject.activeSelf);	// the level waits behind it
		Press(rate.rateButton);
		Assert.Equal("market://details?id=com.strangercases", Application.openedUrls.Last());
		// Closing the popup goes on to level select after a second.
		Press(rate.closeButton);
		Host.Run(1);
		Assert.False(rate.gameObject.activeSelf);
		Assert.False(main.levelUI.gameObject.activeSelf);
		Assert.Equal(Main.Location.LEVEL_SELECT, main.location);

		// A second completion of level 3 shows no rate popup.
		main.GotoGame(3);
		Host.Step();
		Level.instance.LevelComplete();
		Host.Step();
		Assert.False(rate.gameObject.activeSelf);
	}

	[Fact]
	public void SavedStateIsLoadedOnTheNextStart() {
		Start(0);
		Model.PurchaseComplete(Model.ALL_IN);
		Model.CompleteLevel(5);
		// Completing level 2 after level 5 leaves lastCompleteLevel at 5.
		Model.CompleteLevel(2);
		Sounds.ToggleSfxMute();
		// Host is reset and prefs reloaded before building again, so the new scene starts from
		// what was saved.
		Host.Reset();
		PlayerPrefs.Reload();
		main = Scene.Build();
		Host.Step();
		Assert.Equal(5, Model.lastCompleteLevel);
		Assert.True(Model.haveLevelPack1 && Model.haveLevelPack2 && Model.haveLevelPack3 && Model.haveAllIn);
		// All-in doesn't grant remove-ads.
		Assert.False(Model.haveRemoveAds);
		Assert.True(Sounds.muteSfx);
		Assert.False(Sounds.muteMusic);
		Assert.False(main.mainMenu.promo.activeSelf);	// all-in: no promo
		// With 5 levels done, levels 1 to 6 are open and level 7 is locked.
		Assert.Equal(new[] { false, false, false, false, false, false, true }, main.levelSelect.lockedImages.Take(7).Select(g => g.activeSelf));
	}

	[Fact]
	public void MutedSoundsPlayNothing() {
		// Resources are copied into the persistent data folder so one sound file can be replaced
		// without touching the shipped ones.
		string old = Resources.root, root = Path.Combine(Application.persistentDataPath, "Resources");
		foreach (string file in Directory.GetFiles(old, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(root, Path.GetRelativePath(old, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		Directory.CreateDirectory(Path.Combine(root, "Sounds"));
		// An empty UIClick.wav replaces the copied one.
		File.WriteAllText(Path.Combine(root, "Sounds", "UIClick.wav"), "");
		Resources.root = root;
		try {
			Start();
			// Drops the sounds played during start-up.
			AudioSource.played.Clear();
			Press(main.mainMenu.settingsButton);
			Sounds.instance.Play("missing");
			// The settings press plays UIClick, and playing the unknown name "missing" records
			// nothing.
			Assert.Equal(new[] { "UIClick" }, AudioSource.played);
			Sounds.ToggleSfxMute();
			Sounds.instance.Play("UIClick");
			// With effects muted, the next UIClick isn't played, so the list still holds one
			// entry.
			Assert.Single(AudioSource.played);
		} finally {
			// Resources.root is static, so it is restored even when an assertion fails.
			Resources.root = old;
		}
	}
}
