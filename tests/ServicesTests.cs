/*
 * Tests of the hint, store, ad, promo, social sign-in and analytics paths, driven through a built
 * scene and the Host helper that steps frames, runs time and presses buttons. Each test builds the
 * scene through StartGame or a helper that also opens the hints window or the shop. It then
 * presses UI controls and checks both what is shown and what was saved, often calling
 * PlayerPrefs.Reload first so a value is read back from storage. In these tests a purchase is
 * answered unpaid and the video button finds no ad, unless PayNextPurchase or FillNextAd is called
 * just before.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for every Fact, so the constructor and Dispose run around each test.
/// </summary>
public class ServicesTests : GameTest {
	/// <summary>
	/// Set by StartGame; the HintsWindow and Shop properties read it, so they only work after
	/// StartGame has run.
	/// </summary>
	Main main;

	public ServicesTests() {
		// Resetting the store and the ads clears any queued paid purchase or filled ad, so every
		// test starts from the unpaid, no-ad defaults.
		UnityPurchasing.ResetStore();
		Advertisement.ResetAds();
	}

	public override void Dispose() {
		// Some tests switch on the is_amazon build or install RefusingPlatform as Social.Active;
		// both are static and would carry into later tests if not put back here.
		Main.is_amazon = false;
		Social.Active = GooglePlayGames.PlayGamesPlatform.Instance;
		base.Dispose();
	}

	Main StartGame() {
		main = Scene.Build();
		// One frame is stepped after building so the scene has run before any assertion reads it.
		Host.Step();
		return main;
	}

	/// <summary>
	/// Each window is found by using its WindowType value as an index into windowManager.windows,
	/// then cast to its own class.
	/// </summary>
	HintsWindow HintsWindow => (HintsWindow)main.windowManager.windows[(int)WindowManager.WindowType.HINTS];
	Shop Shop => (Shop)main.windowManager.windows[(int)WindowManager.WindowType.SHOP];

	// level 1 of the scene, the ladder in closeup 6 (opened by a tap area of the main view) given a hint
	HintsWindow OpenHintsInLevel1() {
		StartGame();
		// The flag is set on the scene's level before GotoGame, so the level that is played
		// carries it; passing true also finds the Interactable while it is inactive.
		main.game.levels[0].GetComponentInChildren<Interactable>(true).hasHint = true;
		main.GotoGame(1);
		// Two frames let the level and its UI come up before the help button is pressed.
		Host.Step(2);
		Host.Press(main.levelUI.helpButton.GetComponent<Button>());
		Assert.True(HintsWindow.gameObject.activeSelf);
		return HintsWindow;
	}

	[Fact]
	public void ShowHintSpendsPointsAndPointsTheArrowOnTheWayToTheTarget() {
		HintsWindow window = OpenHintsInLevel1();
		int points = Hints.hintsPoints;
		// The count text has the form "N hints left".
		Assert.Equal(points + " hints left", window.hintCountText.text);

		Host.Press(window.hintButton.button);
		// Showing a hint costs Config.hintPointsForShowHint; with 10 points and a cost of 3, 7
		// would remain.
		Assert.Equal(points - Config.hintPointsForShowHint, Hints.hintsPoints);
		Assert.False(window.gameObject.activeSelf);
		GameObject area = GameObject.Find("closeupBtn6");
		Assert.True(main.levelUI.hintArrow.gameObject.activeSelf);
		// The arrow first sits on the tap area that leads toward the hinted item, with the area's
		// world position converted to canvas coordinates.
		Assert.Equal((Vector3)Utils.WorldToCanvasPosition(area.transform.position), main.levelUI.hintArrow.transform.position);

		Host.Click(area);
		GameObject ladder = GameObject.Find("ladder");
		// Once the closeup is open, the arrow moves on to the ladder itself.
		Assert.Equal((Vector3)Utils.WorldToCanvasPosition(ladder.transform.position), main.levelUI.hintArrow.transform.position);
		Host.Click(ladder);
		// One second after the ladder is clicked, the arrow is hidden.
		Host.Run(1);
		Assert.False(main.levelUI.hintArrow.gameObject.activeSelf);
		// Reloading rereads saved prefs, which shows the deduction was saved and not only held in
		// memory.
		PlayerPrefs.Reload();
		Assert.Equal(points - Config.hintPointsForShowHint, Hints.hintsPoints);
	}

	[Fact]
	public void TooFewPointsOpenTheMoreHintsPopupWhereVideoHasNoAdAndBuyOpensTheShop() {
		HintsWindow window = OpenHintsInLevel1();
		// One point short of the cost makes the hint unaffordable.
		Hints.hintsPoints = Config.hintPointsForShowHint - 1;

		Host.Press(window.hintButton.button);
		// Instead of spending, the press keeps the window open with its disabler shown, and
		// neither the points nor the arrow change.
		Assert.True(window.gameObject.activeSelf);
		Assert.True(window.disabler.gameObject.activeSelf);
		Assert.False(main.levelUI.hintArrow.gameObject.activeSelf);
		Assert.Equal(Config.hintPointsForShowHint - 1, Hints.hintsPoints);

		// No ad was filled, so the video button opens the no-ads popup and awards nothing.
		Host.Press(window.videoButton.button);
		Assert.True(window.noAdsPopup.activeSelf);
		Assert.Equal("No videos available right now. Please try again later.", window.noAds.text);
		Assert.Equal(Config.hintPointsForShowHint - 1, Hints.hintsPoints);
		Host.Press(window.noAdsPopup.GetComponentInChildren<Button>());
		Assert.False(window.noAdsPopup.activeSelf);

		// Buy swaps the hints window for the shop.
		Host.Press(window.buyButton.button);
		Assert.True(Shop.gameObject.activeSelf);
		Assert.False(window.gameObject.activeSelf);
	}

	[Fact]
	public void AFinishedRewardedVideoAddsSavedPointsButNoAdShowsOnceAdsAreRemoved() {
		HintsWindow window = OpenHintsInLevel1();
		int points = Hints.hintsPoints;

		// FillNextAd queues one ad; pressing the video button plays it and credits
		// hintPointsPerRewardedVideo, checked after a reload so it was saved.
		Advertisement.FillNextAd();
		Host.Press(window.videoButton.button);
		Assert.False(window.noAdsPopup.activeSelf);
		PlayerPrefs.Reload();
		Assert.Equal(points + Config.hintPointsPerRewardedVideo, Hints.hintsPoints);
		Assert.Equal(Hints.hintsPoints + " hints left", window.hintCountText.text);

		// Each pass wipes the save so only that product is owned, and fills an ad so that the
		// missing video comes from the purchase, not from an empty fill.
		foreach (string item in new[] { Model.REMOVE_ADS, Model.ALL_IN }) {
			PlayerPrefs.DeleteAll();
			Model.PurchaseComplete(item);
			Advertisement.FillNextAd();
			Assert.False(Ads.AdAvailable());
			Host.Press(window.videoButton.button);
			Assert.True(window.noAdsPopup.activeSelf);
			// HideNoAds closes the popup directly so the next pass starts with it hidden.
			window.HideNoAds();
		}
	}

	// level 9 is the first of level pack 1, played after level 8
	Shop OpenShopAtLevel9() {
		// With 8 levels done, level 9 is current; without pack 1 its play button reads SHOP.
		PlayerPrefs.SetInt("lastCompleteLevel", 8);
		StartGame();
		Assert.Equal("SHOP", main.levelSelect.playButtonText.text);
		Host.Press(main.mainMenu.shopButton);
		Assert.True(Shop.gameObject.activeSelf);
		return Shop;
	}

	[Fact]
	public void APurchaseAnsweredUnpaidShowsTheErrorAndUnlocksNothing() {
		Shop shop = OpenShopAtLevel9();
		Assert.False(shop.items[0].tick.activeSelf);

		// No PayNextPurchase here, so the store answers this purchase unpaid.
		Host.Press(shop.items[0].buyButton);
		Assert.True(shop.popup.activeSelf);
		Assert.Equal("Something went wrong. Please try again.", shop.popupText.text);
		Assert.False(Model.haveLevelPack1);
		Assert.False(shop.items[0].tick.activeSelf);
		Assert.Equal("SHOP", main.levelSelect.playButtonText.text);
		// Reloading and calling Model.Load show that nothing was written for the failed purchase.
		PlayerPrefs.Reload();
		Model.Load();
		Assert.False(Model.haveLevelPack1);

		// Dismissing the error popup also releases WindowManager's busy flag.
		Host.Press(shop.popupButton);
		Assert.False(shop.popup.activeSelf);
		Assert.False(WindowManager.instance.busy);
	}

	[Fact]
	public void APaidPurchaseUnlocksItsLevelsAndRestoreBringsItBack() {
		Shop shop = OpenShopAtLevel9();
		UnityPurchasing.PayNextPurchase();
		// The item's big button starts the same purchase as its buy button.
		Host.Press(shop.items[0].bigButton);
		Assert.False(shop.popup.activeSelf);
		Assert.True(shop.items[0].tick.activeSelf);
		Assert.False(shop.items[0].buyButton.gameObject.activeSelf);
		Assert.True(Model.haveLevelPack1);
		Assert.False(Model.haveLevelPack2);
		// Level 9 is now playable, so the level select button changes from SHOP to PLAY.
		Assert.Equal("PLAY", main.levelSelect.playButtonText.text);

		// the next purchase is unpaid again
		Host.Press(shop.items[1].buyButton);
		Assert.False(Model.haveLevelPack2);
		// Dismisses the error popup left by the unpaid purchase.
		Host.Press(shop.popupButton);

		// a new install: nothing saved, the store still knows what was paid
		PlayerPrefs.DeleteAll();
		// After DeleteAll, Model.Load clears the in-memory ownership and UpdateItems redraws the
		// ticks from it.
		Model.Load();
		shop.UpdateItems();
		Assert.False(shop.items[0].tick.activeSelf);
		// Host.Press reports a failure for a button that can't be pressed, so the restore button
		// is switched on first.
		shop.restoreButton.gameObject.SetActive(true);
		Host.Press(shop.restoreButton);
		Assert.False(shop.popup.activeSelf);
		// Restore brings back only pack 1; pack 2's purchase was never paid.
		Assert.True(shop.items[0].tick.activeSelf);
		Assert.False(shop.items[1].tick.activeSelf);
		// Read back after a reload, so the restored pack was saved.
		PlayerPrefs.Reload();
		Model.Load();
		Assert.True(Model.haveLevelPack1);
	}

	[Fact]
	public void EachShopItemBuysItsOwnProduct() {
		Shop shop = OpenShopAtLevel9();
		// Rows follow shop item order: items 0 to 2 are the three level packs, item 3 is
		// remove-ads, and item 4 is all-in, which grants all three packs and the all-in flag but
		// not remove-ads.
		bool[][] expected = {
			new[] { true, false, false, false, false }, new[] { false, true, false, false, false }, new[] { false, false, true, false, false },
			new[] { false, false, false, true, false }, new[] { true, true, true, false, true } };
		for (int i = 0; i < 5; i++) {
			// Each pass wipes the save and pays only the next purchase, so each row shows what one
			// item alone grants.
			PlayerPrefs.DeleteAll();
			Model.Load();
			UnityPurchasing.PayNextPurchase();
			Host.Press(shop.items[i].buyButton);
			Assert.Equal(expected[i], new[] { Model.haveLevelPack1, Model.haveLevelPack2, Model.haveLevelPack3, Model.haveRemoveAds, Model.haveAllIn });
		}
	}

	[Fact]
	public void TheAmazonBuildHidesRemoveAdsAndRestore() {
		// Set before the scene is built so the shop is set up for that build; Dispose puts it
		// back.
		Main.is_amazon = true;
		StartGame();
		// Item 3, remove-ads, is hidden while item 4, all-in, stays; the restore button is hidden
		// and the paid text is swapped for its is_amazon form.
		Assert.False(Shop.items[3].gameObject.activeSelf);
		Assert.True(Shop.items[4].gameObject.activeSelf);
		Assert.False(Shop.restoreButton.gameObject.activeSelf);
		Assert.True(Shop.paidTextAmazon.gameObject.activeSelf);
		Assert.False(Shop.paidText.gameObject.activeSelf);
	}

	[Fact]
	public void ThePromoConfigFillsTheMoreGamesListAndAGameOpensItsStorePage() {
		// Cleared so that WaitForPromo waits for this start's promo load and not for one finished
		// by an earlier test.
		Promo.imagesLoaded = false;
		StartGame();
		WaitForPromo();
		// The list keeps the config's order, and the fullscreen game is its first entry.
		Assert.Equal(new[] { "Stranger Cases 2", "Mystery Manor Escape", "Detective Files" }, main.promo.games.Select(g => g.name));
		Assert.Equal("Stranger Cases 2", Promo.fullscreenGame.name);
		// Every game still shows the default image at this point.
		Assert.All(main.promo.games, g => Assert.Same(main.promo.defaultImage, g.sprite));

		var window = (MoreGamesWindow)main.windowManager.windows[(int)WindowManager.WindowType.MORE];
		// Passing true also collects items that are inactive.
		PromoItem[] items = window.grid.GetComponentsInChildren<PromoItem>(true);
		Assert.Equal(main.promo.games.Select(g => g.name), items.Select(i => i.header.text));
		Assert.Same(main.promo.defaultImage, items[1].image.texture);

		// The OutNow promo button on level select opens the more-games window.
		Host.Press(main.levelSelect.GetComponentInChildren<OutNow>().promoButton);
		Assert.True(window.gameObject.activeSelf);
		Host.Step();
		Host.Press(items[1].playNow);
		// Pressing play on an item opens that game's store page, which the test reads back from
		// Application.openedUrls.
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.mysterymanor", Application.openedUrls.Last());
	}

	/// <summary>
	/// A social platform whose sign-in always fails at once; it counts sign-in attempts and
	/// requests to show achievements.
	/// </summary>
	class RefusingPlatform : ISocialPlatform, ILocalUser {
		public int signIns, achievementsShown;
		public ILocalUser localUser => this;
		public bool authenticated => false;
		public void Authenticate(System.Action<bool> callback) { signIns++; callback(false); }
		public void ReportProgress(string id, double progress, System.Action<bool> callback) => callback(false);
		public void ShowAchievementsUI() => achievementsShown++;
	}

	[Fact]
	public void LoginWithSignInRefusedKeepsLoggedOutAndAchievementsAskToSignInFirst() {
		StartGame();
		var platform = new RefusingPlatform();
		// Installed after the scene starts, so only the presses below use it; Dispose restores the
		// default platform.
		Social.Active = platform;
		MainMenu menu = main.mainMenu;
		// Preset to the signed-in look, so the checks show that the failed login resets both.
		menu.achievementsButton.gameObject.SetActive(true);
		menu.loginText.text = "";

		Host.Press(menu.loginButton);
		Assert.Equal(1, platform.signIns);
		Assert.Equal("Log in", menu.loginText.text);
		Assert.False(menu.achievementsButton.gameObject.activeSelf);

		// Showing achievements first tries to sign in again, a second attempt, and shows nothing
		// once that is refused.
		GooglePlayGamesManager.ShowAchievements();
		Assert.Equal(2, platform.signIns);
		Assert.Equal(0, platform.achievementsShown);
	}

	[Fact]
	public void LevelEventsAreSentToAnalyticsByName() {
		// Builds a lone Level2 scene with level id 2 instead of going through Main.
		var scene = new LevelScene(typeof(Level2), 2);
		Fill(scene.level);
		scene.Start();
		// Clears the events sent during Start so only the closeup action's event is checked.
		Analytics.sent.Clear();
		scene.level.CloseupAction("DoorUnlocked");
		// The action name passed to CloseupAction is sent to analytics as its own event name.
		Assert.Equal(new[] { "unlock_safedoor" }, Analytics.sent);
	}
}
