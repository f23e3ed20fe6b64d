using System;
using UnityEngine;
using UnityEngine.UI;

// A minimal playable level scene for a test, built as the level's scene would be. In a GameTest:
//   var scene = new LevelScene();                    // Sounds, LevelUI (back button, hint arrow, text box), Inventory (5 slots), a Level
//   var scene = new LevelScene(typeof(Level2), 2);   //   or a Level subclass (Fill(scene.level) sets its scene objects)
//   var c = scene.Closeup<Closeup2_8>(8);            // closeup 8: an inactive child of the level, level.closeupControllers[8]
//   var coals = scene.Add<Tappable>("coals", c);     // a part (object + BoxCollider2D + component) in closeup c; parent null: the main view
//   TapArea btn = scene.Area("closeupBtn8");         // a tap area in the main view that opens closeup 8; scene.Area("door", c) in c
//   scene.Start();                                   // one frame: Inventory and Level start, closeups and their parts get level/main and Init
//   Host.Click(btn.gameObject);                      // the player opens closeup 8 ...
//   Host.Press(scene.back);                          // ... and goes back (LevelUI.BackButtonClicked, wired as the scene does)
// Parts are enabled (isEnabled), with no hint (hasHint), and already have main = their closeup, so Fill(part) and
// Fill(c) (plain children for the public fields) leave main and closeup.level alone; set scene data such as canSkip
// (ticked in the scene for puzzles that never set it) before Start. scene.Item(slot) is the item in an inventory slot.
public class LevelScene {
	public Level level;
	public Inventory inventory;
	public LevelUI ui;
	public Button back;
	public Sounds sounds;

	public LevelScene(Type levelType = null, int levelId = 1) {
		sounds = new GameObject("Sounds").AddComponent<Sounds>();
		sounds.Init();

		ui = new GameObject("LevelUI", typeof(RectTransform)).AddComponent<LevelUI>();
		back = Ui<Button>("backButton", ui.transform);
		back.gameObject.AddComponent<Image>();
		// A persistent listener, so Host.Press on the button reaches BackButtonClicked.
		back.onClick.AddPersistentListener(ui.BackButtonClicked);
		ui.backButton = back.gameObject;
		ui.hintArrow = Ui<HintArrow>("hintArrow", ui.transform);
		ui.textBox = Ui<TextBox>("textBox", ui.transform);
		ui.textBox.background = new GameObject("background", typeof(RectTransform));
		ui.textBox.textfield = Ui<Text>("text", ui.textBox.transform);
		ui.textBox.button = Ui<Button>("button", ui.textBox.transform);
		ui.textBox.Init();
		LevelUI.instance = ui;
		ui.HideHintArrow();
		ui.HideBackButton();

		inventory = Ui<Inventory>("Inventory", null);
		inventory.background = new GameObject("background", typeof(RectTransform));
		inventory.slotNormalState = new Sprite { name = "slotNormal" };
		inventory.slotSelectedlState = new Sprite { name = "slotSelected" };
		GameObject prefabs = new GameObject("prefabs");
		// Inactive, so its children are only templates and never start or show.
		prefabs.SetActive(false);
		RectTransform info = new GameObject("info", typeof(RectTransform)).GetComponent<RectTransform>();
		info.SetParent(prefabs.transform, false);
		Ui<Text>("text", info);
		inventory.slots = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			InventorySlot slot = Ui<InventorySlot>("slot" + i, inventory.transform);
			slot.gameObject.AddComponent<Image>();
			// Slots form a column at x 1800, y from 900 down to 460 in steps of 110, inside the
			// 1920x1080 screen.
			slot.transform.localPosition = new Vector3(1800, 900 - 110 * i, 0);
			slot.prefabWide = slot.prefabNarrow = info;
			inventory.slots[i] = slot.gameObject;
		}
		InventoryItem item = Ui<InventoryItem>("item", prefabs.transform);
		item.image = item.GetComponent<Image>();
		item.button = item.GetComponent<Button>();
		// A persistent listener is copied with the prefab, so every item's button calls its own
		// Clicked.
		item.button.onClick.AddPersistentListener(item.Clicked);
		inventory.itemPrefab = item.gameObject;

		level = (Level)new GameObject("Level" + levelId).AddComponent(levelType ?? typeof(Level));
		level.levelId = levelId;
		level.mainView = new GameObject("mainView");
		level.mainView.transform.SetParent(level.transform, false);
		// Index 0 stays empty; Closeup() grows the array to each id it is given.
		level.closeupControllers = new Closeup[1];
	}

	// Closeup id of the level: an inactive child of the level object.
	public T Closeup<T>(int id) where T : Closeup {
		T closeup = new GameObject(typeof(T).Name).AddComponent<T>();
		closeup.transform.SetParent(level.transform, false);
		// Inactive until the level opens it.
		closeup.gameObject.SetActive(false);
		closeup.level = level;
		if (level.closeupControllers.Length <= id) {
			// Grows to id + 1; skipped ids stay null.
			Array.Resize(ref level.closeupControllers, id + 1);
		}
		level.closeupControllers[id] = closeup;
		return closeup;
	}

	// A part named name (its object has a BoxCollider2D) in a closeup, or in the main view.
	public T Add<T>(string name, Component closeup = null, Vector3 position = default) where T : Component {
		T part = new GameObject(name, typeof(BoxCollider2D)).AddComponent<T>();
		part.transform.SetParent(closeup != null ? closeup.transform : level.mainView.transform, false);
		part.transform.localPosition = position;
		if (part is BaseComponent component) component.main = closeup as Closeup; // as Level.Start does; Fill(part) leaves it
		return part;
	}

	public TapArea Area(string id, Component closeup = null) {
		TapArea area = Add<TapArea>(id, closeup);
		area.id = id;
		return area;
	}

	public LevelScene Start() {
		// One frame runs the Start methods of everything built so far.
		Host.Step();
		return this;
	}

	public InventoryItem Item(int slot) {
		GameObject item = inventory.items[slot];
		// null for an empty slot.
		return item != null ? item.GetComponent<InventoryItem>() : null;
	}

	static T Ui<T>(string name, Transform parent) where T : Component {
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}
}
