using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// What the game's Unity scene holds: the camera, the menu world with level select and main
// menu, the level UI with the inventory, the windows (index = WindowType), the rate popup and the
// 15 levels (inactive, as prefabs; level 1, a Level1, has a tap area "closeupBtn6" opening closeup 6 with a
// "ladder"). UI canvases are centred on the 1920x1080 screen.
//   Main main = Scene.Build(); Host.Step();   // Main starts: the main menu; main's fields lead to the rest
//   Scene.SetLevel(2, myLevel);               // a test's own level object (closeupControllers, mainView set)
//   main.GotoGame(2); Host.Step();            // plays a copy of it
// Editor-wired buttons: the main menu's "exitButton" (LevelSelect.ToggleExitPopup), LevelSelect.moreGamesButton
// (ShowPromoPopup), each window's "closeButton" (GoBack), HintsWindow's buttons, LevelUI.backButton, the item prefab.
public static class Scene {
	static readonly Vector3 center = new Vector3(960, 540, 0);
	static Transform prefabs;

	public static Main Build() {
		Camera camera = Camera.main;
		if (camera == null) {
			camera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
			camera.tag = "MainCamera";
		}
		if (EventSystem.current == null) new GameObject("EventSystem", typeof(EventSystem));
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		// Main first: its Start runs before the other behaviours' Start
		Main main = new GameObject("Main", typeof(Main), typeof(Game), typeof(Sounds), typeof(Promo)).GetComponent<Main>();
		main.fonts = new Font[] { new Font(), new Font(), new Font() };
		new GameObject("Payments", typeof(Payments));

		LevelSelect select = new GameObject("Menu", typeof(LevelSelect)).GetComponent<LevelSelect>();
		Transform canvas = UI("MenuCanvas", select.transform, typeof(Canvas)).transform;
		canvas.position = center;
		select.menuCanvas = canvas.GetComponent<Canvas>();
		select.scrollCamera = camera;
		select.world = Child("world", select.transform).gameObject;
		select.levelLocations = new Transform[Model.NUMBER_OF_LEVELS];
		select.lockedImages = new GameObject[Model.NUMBER_OF_LEVELS];
		select.cameraLevelPositions = new Vector2[Model.NUMBER_OF_LEVELS];
		for (int i = 0; i < Model.NUMBER_OF_LEVELS; i++) {
			select.levelLocations[i] = Child("location" + (i + 1), select.world.transform);
			select.levelLocations[i].position = new Vector3(0, 1 - i * 0.3f, 0);
			select.lockedImages[i] = Child("locked" + (i + 1), select.world.transform).gameObject;
		}
		MainMenu menu = Fill(UI("MainMenu", canvas, typeof(MainMenu)).GetComponent<MainMenu>());
		select.mainMenu = menu.gameObject;
		Fill(UI("OutNow", menu.transform, typeof(OutNow)).GetComponent<OutNow>());
		LevelMenu levelMenu = UI("LevelMenu", canvas, typeof(LevelMenu)).GetComponent<LevelMenu>();
		select.levelMenu = levelMenu.gameObject;
		levelMenu.arrows = UI("arrows", levelMenu.transform);
		select.previousLevelButton = Make<Button>("previousLevelButton", levelMenu.arrows.transform);
		select.nextLevelButton = Make<Button>("nextLevelButton", levelMenu.arrows.transform);
		select.playButton = Make<CustomButton>("playButton", levelMenu.transform).button;
		levelMenu.playButton = select.playButton.gameObject;
		select.frameButton = levelMenu.thumbnailButton = Make<Button>("frameButton", levelMenu.transform);
		Fill(select, canvas);
		Wire(select.moreGamesButton, select.ShowPromoPopup);
		Wire(Make<Button>("exitButton", menu.transform), select.ToggleExitPopup);

		LevelUI ui = UI("LevelUI", null, typeof(Canvas), typeof(LevelUI)).GetComponent<LevelUI>();
		ui.transform.position = center;
		ui.backButton = Place(Make<Button>("backButton", ui.transform), -860, -440).gameObject;
		Wire(ui.backButton.GetComponent<Button>(), ui.BackButtonClicked);
		ui.levelButton = Place(Make<Button>("levelButton", ui.transform), -860, 440).gameObject;
		ui.helpButton = Place(Make<Button>("helpButton", ui.transform), -740, 440).gameObject;
		ui.helpButtonScript = ui.helpButton.AddComponent<AttractAttention>();
		ui.textBox = Place(Fill(Make<TextBox>("textBox", ui.transform)), 0, 440);
		ui.textBox.gameObject.SetActive(false);
		Inventory inventory = Make<Inventory>("inventory", ui.transform);
		ui.inventory = inventory.gameObject;
		inventory.slots = new GameObject[5];
		RectTransform tooltip = Place(Make<RectTransform>("tooltip", prefabs), 445, 0); // where InventorySlot.Hide sends it
		Make<Text>("text", tooltip);
		for (int i = 0; i < inventory.slots.Length; i++) {
			InventorySlot slot = Place(Make<InventorySlot>("slot" + i, inventory.transform), 860, 240 - i * 120);
			slot.gameObject.AddComponent<Image>();
			slot.prefabWide = slot.prefabNarrow = tooltip;
			inventory.slots[i] = slot.gameObject;
		}
		InventoryItem item = Make<InventoryItem>("item", prefabs);
		item.image = item.GetComponent<Image>();
		item.button = item.GetComponent<Button>();
		Wire(item.button, item.Clicked);
		inventory.itemPrefab = item.gameObject;
		Fill(inventory);
		Fill(ui);

		WindowManager windows = UI("Windows", null, typeof(Canvas), typeof(WindowManager)).GetComponent<WindowManager>();
		windows.transform.position = center;
		windows.windows = new BaseWindow[] { Window<Shop>(windows), Window<MoreGamesWindow>(windows), Window<OptionsWindow>(windows),
			Window<HintsWindow>(windows), Window<HowToPlay>(windows), Window<BaseWindow>(windows) };
		Shop shop = (Shop)windows.windows[0];
		string[] shopTexts = { "levelPack1", "levelPack2", "levelPack3", "removeAds", "allIn" };
		shop.items = new ShopItem[5];
		for (int i = 0; i < shop.items.Length; i++) {
			shop.items[i] = Fill(Make<ShopItem>("item" + i, shop.transform));
			shop.items[i].id = i;
			shop.items[i].headerTextId = shopTexts[i];
		}
		((MoreGamesWindow)windows.windows[1]).gamePrefab = Fill(Make<PromoItem>("gamePrefab", prefabs)).gameObject;
		foreach (BaseWindow window in windows.windows) Fill(window);
		HintsWindow hints = (HintsWindow)windows.windows[3];
		Wire(hints.hintButton.button, hints.ShowHint);
		Wire(hints.skipButton.button, hints.SkipPuzzle);
		Wire(hints.videoButton.button, hints.WatchVideo);
		Wire(hints.buyButton.button, hints.BuyHints);
		Wire(Make<Button>("closeButton", hints.noAdsPopup.transform), hints.HideNoAds);
		Wire(hints.disabler.gameObject.AddComponent<Button>(), hints.HideMoreHintsPopup);

		RatePopup rate = Fill(UI("RatePopup", null, typeof(RatePopup)).GetComponent<RatePopup>());
		rate.transform.position = center;

		Game game = main.GetComponent<Game>();
		game.levels = new GameObject[Model.NUMBER_OF_LEVELS];
		for (int i = 1; i <= Model.NUMBER_OF_LEVELS; i++) {
			Level level = new GameObject("Level" + i, i == 1 ? typeof(Level1) : typeof(Level)).GetComponent<Level>();
			level.closeupControllers = new Closeup[0];
			level.mainView = Child("mainView", level.transform).gameObject;
			SetLevel(i, level.gameObject);
		}
		// level 1: a tap area in the main view opens closeup 6, where the ladder lies
		Level level1 = game.levels[0].GetComponent<Level>();
		Closeup1_6 closeup6 = Child("Closeup1_6", level1.transform).gameObject.AddComponent<Closeup1_6>();
		closeup6.gameObject.SetActive(false);
		level1.closeupControllers = new Closeup[] { null, null, null, null, null, null, closeup6 };
		Part<TapArea>("closeupBtn6", level1.mainView.transform).id = "closeupBtn6";
		Part<Interactable>("ladder", closeup6.transform).itemId = "Level1Ladder";

		main.game = game;
		main.sounds = main.GetComponent<Sounds>();
		main.promo = main.GetComponent<Promo>();
		main.promo.defaultImage = new Texture2D();
		main.windowManager = windows;
		main.menuWorld = select.gameObject;
		main.levelSelect = select;
		main.mainMenu = menu;
		main.levelUI = ui;
		main.ratePopup = rate;
		main.inventory = inventory;
		return main;
	}

	// Puts a level object into the game's levels (inactive, as a prefab): Main.GotoGame(number) plays a copy.
	public static void SetLevel(int number, GameObject level) {
		Level component = level.GetComponent<Level>();
		if (component.levelId == 0) component.levelId = number;
		level.SetActive(false);
		UnityEngine.Object.FindObjectOfType<Game>().levels[number - 1] = level;
	}

	// A window: full-screen, its background takes the touches, a close button goes back.
	static BaseWindow Window<T>(WindowManager manager) where T : BaseWindow {
		T window = Make<T>(typeof(T).Name, manager.transform);
		window.manager = manager;
		Make<Image>("background", window.transform).rectTransform.sizeDelta = new Vector2(1920, 1080);
		Wire(Make<Button>("closeButton", window.transform), window.GoBack);
		return window;
	}

	static void Wire(Button button, UnityAction call) {
		button.onClick.AddPersistentListener(call);
	}

	static T Place<T>(T component, float x, float y) where T : Component {
		component.transform.localPosition = new Vector3(x, y, 0);
		return component;
	}

	// a part of a level, touched through its collider
	static T Part<T>(string name, Transform parent) where T : Component {
		return Child(name, parent).gameObject.AddComponent<BoxCollider2D>().gameObject.AddComponent<T>();
	}

	static Transform Child(string name, Transform parent) {
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	static GameObject UI(string name, Transform parent, params Type[] types) {
		Type[] all = new Type[types.Length + 1];
		all[0] = typeof(RectTransform);
		types.CopyTo(all, 1);
		GameObject go = new GameObject(name, all);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	// A UI object with a component T; buttons get their image, custom buttons their button.
	static T Make<T>(string name, Transform parent) where T : Component {
		return (T)Make(typeof(T), name, parent);
	}

	static Component Make(Type type, string name, Transform parent) {
		GameObject go = UI(name, parent);
		if (type == typeof(Button) || type == typeof(CustomButton)) go.AddComponent<Image>();
		if (type == typeof(CustomButton)) go.AddComponent<Button>();
		Component c = go.AddComponent(type);
		if (c is CustomButton custom) custom.button = go.GetComponent<Button>();
		return c;
	}

	// Sets each unset public field holding a game object, a component, a sprite or a texture to a
	// new one named like the field (components of the game filled in turn); object arrays become empty.
	static T Fill<T>(T component, Transform parent = null) where T : Component {
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			object value = f.GetValue(component);
			if (value != null && !(value is UnityEngine.Object o && o == null) || f.IsDefined(typeof(HideInInspector))) continue;
			Type type = f.FieldType;
			if (type == typeof(GameObject)) f.SetValue(component, UI(f.Name, parent ?? component.transform));
			else if (type == typeof(Sprite)) f.SetValue(component, new Sprite { name = f.Name });
			else if (type == typeof(Texture2D)) f.SetValue(component, new Texture2D());
			else if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType())) f.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
			else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) {
				Component made = Make(type, f.Name, parent ?? component.transform);
				if (made is MonoBehaviour && type.Namespace == null) Fill(made);
				f.SetValue(component, made);
			}
		}
		return component;
	}
}
