using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The puzzles of levels 11, 12, 14 and 15, played in the whole game (example/Scene.cs).
public class Levels11to15Tests : GameTest {
	/// <summary>
	/// Static because the Rec levels are nested classes that the game instantiates, so they can't
	/// reach a test instance. xUnit runs one class's tests one after another, so one list serves
	/// every test.
	/// </summary>
	static readonly List<string> actions = new List<string>();
	/// <summary>
	/// Gear columns' x positions, indexed by the col arguments of Gears (0 to 4).
	/// </summary>
	static readonly float[] columns = { -3.15f, -1.56f, 0.04f, 1.63f, 3.23f };
	Level level;

	// levels that record what their closeups send
	public class Rec : Level {
		/// <summary>
		/// Records only, with no base call, so the level reacts to nothing and only the closeups'
		/// own behaviour is tested.
		/// </summary>
		public override void CloseupAction(string action) { actions.Add(action); }
	}

	public class Rec11 : Level11 {
		public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); }
	}

	public class Rec12 : Level12 {
		public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); }
	}

	public class Rec14 : Level14 {
		public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); }
	}

	public class Rec15 : Level15 {
		public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); }
	}

	/// <summary>
	/// xUnit builds a new instance per test, so every test starts with an empty list.
	/// </summary>
	public Levels11to15Tests() { actions.Clear(); }

	// Main plays level id, a copy of a bare level L; the test fills the copy in before its first frame, as its scene would be.
	L Play<L>(int id) where L : Level {
		Main main = Scene.Build();
		// Lets Main run its first frame before a level is registered.
		Host.Step();
		L prefab = new GameObject("Level" + id).AddComponent<L>();
		prefab.mainView = Make<Transform>("mainView", prefab.transform).gameObject;
		// Fourteen slots, because level 15 uses ids up to 13.
		prefab.closeupControllers = new Closeup[14];
		Scene.SetLevel(id, prefab.gameObject);
		main.GotoGame(id);
		// Set here so that C<T> parents and registers closeups on this level.
		return (L)(level = Object.FindObjectOfType<L>());
	}

	T C<T>(int id) where T : Closeup {
		T c = Make<T>(typeof(T).Name, level.transform);
		// Inactive until opened; OpenCloseup finds it by its slot id.
		c.gameObject.SetActive(false);
		c.level = level;
		return (T)(level.closeupControllers[id] = c);
	}

	static T Part<T>(string name, Component parent, float x = 0, float y = 0) where T : Component {
		T part = Make<T>(name, parent.transform);
		part.transform.localPosition = new Vector3(x, y);
		if (part is BaseComponent component) component.main = parent as Closeup; // so Fill(part) leaves it
		return part;
	}

	static TapArea Area(string id, Component parent, bool on = true) {
		TapArea area = Part<TapArea>(id, parent);
		area.id = id;
		area.isEnabled = on;
		return area;
	}

	static TapArea AreaIn(Component parent, string id) => parent.transform.Find(id).GetComponent<TapArea>();

	static UseTarget Target(string name, Component parent, string item) {
		UseTarget target = Part<UseTarget>(name, parent);
		target.id = item;
		return target;
	}

	// a pick-up, shown later by its closeup
	static void Item(Interactable part, string item) {
		part.itemId = item;
		part.isEnabled = false;
	}

	static Slider Slider(string name, Component parent, Vector3 from, Vector3 to, params float[] snaps) {
		Slider s = Part<Slider>(name, parent, from.x, from.y);
		s.startPosition = from;
		s.endPosition = to;
		s.snap = true;
		s.snapPositions = snaps;
		return s;
	}

	static void Tap(Component part, string name = null) {
		// Fails the test when the click reports no hit. Without a name the part itself is tapped,
		// otherwise its child of that name.
		Assert.True(Host.Click((name == null ? part.transform : part.transform.Find(name)).gameObject));
	}

	// the player takes a part; its item flies into its slot
	static void Take(Component part) {
		Tap(part);
		Host.Run(1.5f);
	}

	// the player selects the item (given here if no closeup hands it out), or puts it back
	static void Select(string item, bool given = false) {
		// Selecting a selected item puts it back, so callers select once and then tap.
		if (given) Inventory.instance.CollectItem(item, Vector2.zero, true);
		Host.Press(Inventory.instance.items[Inventory.instance.GetSlotPositionOfType(item)].GetComponent<InventoryItem>().button);
	}

	// ... and uses it on the target
	static void Use(string item, Component target, bool given = false) {
		// Skipped when already selected, because a second press would deselect the item.
		if (Inventory.instance.GetSelectedItemType() != item) Select(item, given);
		Tap(target);
		Host.Run(0.5f);
	}

	/// <summary>
	/// GetSlotPositionOfType gives a negative slot when the item isn't held.
	/// </summary>
	static bool Has(string item) => Inventory.instance.GetSlotPositionOfType(item) >= 0;

	// the player holds a rotator turned by angle degrees for some frames
	static void Tilt(Rotator rotator, float angle, int frames) {
		Host.MouseDown(rotator.gameObject);
		// 200 pixels from the pointer in the angle's direction. For example, -100 degrees gives
		// about (-35, -197).
		Host.MoveMouse(Input.mousePosition + Quaternion.Euler(0, 0, angle) * Vector3.right * 200);
		Host.Step(frames);
		Host.MouseUp();
		// One more frame, so the rotator handles the release.
		Host.Step();
	}

	// --- level 11 ---

	Closeup11_2 Board() {
		Closeup11_2 c = C<Closeup11_2>(2);
		// The hole takes the lever and stays disabled until the board reaches it.
		c.rotatorTarget = Target("hole", c, "Level11Lever");
		c.rotatorTarget.isEnabled = false;
		c.lever = Part<Rotator>("leverUsed", c);
		// The lever turns from 0 down to -90 and is hidden until it is placed.
		c.lever.currentAngle = c.lever.targetAngle = c.lever.maxAngle = 0;
		c.lever.minAngle = -90;
		c.lever.gameObject.SetActive(false);
		Area("horizontal", c);
		Area("vertical", c);
		return Fill(c);
	}

	// the board's rotators, then the frames the board needs to move
	static void Turn(Closeup c, string rotators) {
		foreach (char r in rotators) {
			Tap(c, r == 'h' ? "horizontal" : "vertical");
			// Gives the board 0.4 seconds to finish each move before the next tap.
			Host.Run(0.4f);
		}
	}

	[Fact]
	public void Level11OpensItsExitAndIsComplete() {
		Play<Rec11>(11);
		Closeup11_1 c1 = Fill(C<Closeup11_1>(1));
		Part<Tappable>("door", c1);
		c1.button.isEnabled = false;
		Closeup11_2 c2 = Board();
		Closeup11_3 c3 = Fill(C<Closeup11_3>(3));
		c3.target.id = "Level11Ship";
		c3.target.gameObject.SetActive(false);
		Item(c3.mouseHead2, "Level11Mouse");
		Item(c3.lever, "Level11Lever");
		Closeup11_4 c4 = Fill(C<Closeup11_4>(4));
		UseTarget mouseTarget = Target("mouseTarget", c4, "Level11Mouse");
		Closeup11_5 c5 = C<Closeup11_5>(5);
		c5.wood = Slider("wood", c5, new Vector3(-2, 0), new Vector3(2, 0), 0, 1);
		c5.wood.transform.localPosition = Vector3.zero;
		Fill(c5);
		c5.box.isEnabled = false;
		Item(c5.shipPart, "Level11ShipPart");
		Closeup11_6 c6 = C<Closeup11_6>(6);
		c6.door = Enumerable.Range(0, 5).Select(i => Make<Transform>("door" + i, c6.transform).gameObject).ToArray();
		Fill(c6);
		TapArea exit = Area("closeupBtn2", c6);
		Host.Step();

		level.OpenCloseup(1);
		Tap(c1, "door");
		Host.Run(0.3f);
		Tap(c1.button);
		// The button is still disabled, so the tap sends nothing and only the door is recorded.
		Assert.Equal(new[] { "DoorOpened" }, actions);
		Assert.True(c2.openedDoor.activeSelf && c6.openedDoor.activeSelf);

		// the mouse from the water charges the button
		level.OpenCloseup(3);
		Select("Level11Ship", true);
		// While the ship is selected the character can't be tapped. Put back, it can again, and
		// the ship's target hides.
		Assert.False(c3.character.isEnabled);
		Select("Level11Ship");
		Assert.True(c3.character.isEnabled && !c3.target.gameObject.activeSelf);
		Use("Level11Ship", c3.target);
		Assert.True(level.inCutScene);
		// The cutscene ends within 2.7 seconds.
		Host.Run(2.7f);
		Assert.False(level.inCutScene);
		Take(c3.mouseHead2);
		level.OpenCloseup(4);
		Use("Level11Mouse", mouseTarget);
		Assert.True(c4.mouse.activeSelf && c6.electricity.activeSelf);
		level.OpenCloseup(1);
		Tap(c1.button);
		// Once pressed, the button turns off and the water goes from closeups 5 and 6.
		Assert.False(c1.button.isEnabled || c5.water.activeSelf || c6.water.activeSelf);
		level.OpenCloseup(3);
		Take(c3.lever);

		level.OpenCloseup(5);
		// The wood, slid to its end snap, unlocks the box; the box then opens on a tap.
		Host.Drag(c5.wood.gameObject, new Vector3(2, 0));
		Host.Run(0.7f);
		Tap(c5.box);
		Host.Run(0.3f);
		Take(c5.shipPart);
		Assert.True(Has("Level11ShipPart"));

		// the exit leads to the door's closeup until it is open
		level.OpenCloseup(6);
		Tap(exit);
		Assert.Same(c2, level.openCloseup);
		// "hhv" brings the board to the hole, so the lever can be put in.
		Turn(c2, "hhv");
		Use("Level11Lever", c2.rotatorTarget);
		// Held past -90 for 60 frames, so the lever reaches its minimum.
		Tilt(c2.lever, -100, 60);
		Assert.True(c2.isComplete && c6.leverUsed.activeSelf && !exit.isEnabled && level.openCloseup == c6);
		// The level copies the puzzle's angles onto the views of closeups 6 and 1.
		Assert.Equal(c2.lever.transform.localEulerAngles, c6.leverUsed.transform.localEulerAngles);
		Assert.Equal(c2.rotatorVertical.transform.localEulerAngles, c6.door[4].transform.localEulerAngles);
		Assert.Equal(c2.rotatorHorizontal.transform.localEulerAngles, c1.rotator.transform.localEulerAngles);
		Assert.False(c6.doorExitHole.activeSelf);
		Host.Run(1.5f);
		Tap(exit);
		Assert.True(Game.levelDone);
		// Update actions repeat, so Distinct compares the first appearances in order.
		Assert.Equal(new[] { "DoorOpened", "ShipGiven", "MouseTaken", "MousePut", "ButtonPressed", "BoxUnlocked", "BoxOpened", "LeverPut", "ExitOpened", "UpdateLever" },
			actions.Distinct());
	}

	[Fact]
	public void TheBoardBouncesAtItsEdgesAndShowsTheHoleOnlyAtTwoOne() {
		// Rec carries no level logic, so only Closeup11_2 acts.
		Play<Rec>(11);
		Closeup11_2 c = Board();
		Host.Step();
		level.OpenCloseup(2);

		Turn(c, "hhh");
		Assert.False(c.rotatorTarget.isEnabled);
		Turn(c, "vh");
		Assert.True(c.rotatorTarget.isEnabled);
		Turn(c, "v");
		Assert.False(c.rotatorTarget.isEnabled || c.rotatorTarget.GetComponent<Collider2D>().enabled);

		// The skip puts the board at the hole and stops the vertical rotator.
		c.SkipPuzzle();
		Host.Run(0.5f);
		Assert.True(c.rotatorTarget.isEnabled && !AreaIn(c, "vertical").isEnabled);
		Assert.Equal(new Vector3(-2.22f, 1.37f), c.board.transform.localPosition);
	}

	// --- level 12 ---

	[Fact]
	public void Level12BreaksTheGlassPicksTheLockAndDancesToTheExit() {
		Play<Rec12>(12);
		Closeup12_1 c1 = Fill(C<Closeup12_1>(1));
		Closeup12_2 c2 = Fill(C<Closeup12_2>(2));
		TapArea lockArea = Area("lock", c2);
		// Disabled until the box of tokens is opened.
		c2.tokens.isEnabled = false;
		Closeup12_6 c6 = C<Closeup12_6>(6);
		c6.coinTarget = Target("tokenTarget", c6, "Level12Token");
		c6.steps = Enumerable.Range(1, 5).Select(i => {
			Step step = Part<Step>("step" + i, c6);
			// Step ids 1 to 5 match the indices i - 1 used in the dance.
			step.stepId = i;
			return step;
		}).ToArray();
		// Numbers and arrows are the same eight objects.
		c6.numbers = c6.arrows = Enumerable.Range(0, 8).Select(i => Make<Transform>("number" + i, c6.transform).gameObject).ToArray();
		Area("exit", c6, false);
		Fill(c6);
		Closeup12_4 c = Fill(C<Closeup12_4>(4));
		UseTarget glass = Target("glass", c, "Level12BaseballBat");
		glass.Animation = UseTarget.AnimationType.Default;
		// Kept after each hit, so the same target takes all four.
		glass.remove = false;
		c.glassParts = Enumerable.Range(0, 4).Select(i => Make<Transform>("glass" + i, c.transform).gameObject).ToArray();
		c.mirrorPrefabs = Enumerable.Range(0, 6).Select(i => Make<Tappable>("mirror" + i, null).gameObject).ToArray();
		Item(c.pliers, "Level12Pliers");
		c.pliers.GetComponent<Collider2D>().enabled = false;
		Host.Step();
		level.OpenCloseup(4);

		Use("Level12BaseballBat", glass, true);
		// Four hits in all, the Use and three taps. The bat is kept through the first three and
		// used up by the fourth.
		for (int i = 0; i < 3; i++) {
			Assert.True(Has("Level12BaseballBat"));
			Tap(glass);
		}
		Assert.Equal(Enumerable.Repeat("GlassHit", 4), actions);
		Assert.All(c.glassParts, g => Assert.False(g.activeSelf));
		Assert.False(Has("Level12BaseballBat") || c.target.activeSelf);
		Take(c.pliers);

		// the lockpick, made of its elements and the pliers, opens the box of tokens; another item or none does nothing
		level.OpenCloseup(2);
		Use("Level12LockpickElements", lockArea, true);
		Use("Level12Pliers", lockArea);
		Host.Run(1);
		// The lid of closeup 6 stays closed until the lockpick itself is used.
		Assert.True(Has("Level12Lockpick") && c6.lidClosed.activeSelf);
		Use("Level12Lockpick", lockArea);
		Assert.False(Has("Level12Lockpick") || lockArea.isEnabled || c1.lidClosed.activeSelf || c6.lidClosed.activeSelf);
		Host.Run(1.5f);
		Take(c2.tokens);

		// the token starts the dance machine; the right steps open the exit
		level.OpenCloseup(6);
		Assert.True(c2.tokens.hasHint);
		Use("Level12Token", c6.coinTarget);
		// The coin enables the tokens again and takes their hint away.
		Assert.True(c2.tokens.isEnabled && !c2.tokens.hasHint);
		Host.Run(1);
		// Eight steps, one for each of the eight numbers.
		foreach (int i in new[] { 1, 3, 5, 4, 5, 1, 3, 2 }) Tap(c6.steps[i - 1]);
		Assert.False(c.danceMachine.activeSelf);
		Tap(c6, "exit");
		Assert.True(Game.levelDone);
	}

	// --- level 14 ---

	static readonly string[] colours = { "Red", "Purple", "Orange", "Blue" };
	Closeup14_5 c145;
	Closeup14_6 c146;
	Closeup14_7 c147;
	Closeup14_8 c148;
	Closeup14_9 c149;

	void Level14() {
		Play<Rec14>(14);
		c145 = C<Closeup14_5>(5);
		// Buttons and flasks are the same four objects, in the order of colours, which Amount
		// indexes.
		c145.buttons = c145.flasks = colours.Select(k => Make<Transform>(k, c145.transform).gameObject).ToArray();
		foreach (GameObject f in c145.flasks) f.SetActive(false);
		Fill(c145);
		Item(c145.key, "Level14Key");

		c146 = C<Closeup14_6>(6);
		c146.targets = colours.Select(k => Target(k.ToLower() + "Target", c146, "Level14Flask" + k).gameObject).ToArray();
		c146.flasks = colours.Select(k => Make<Transform>("flask" + k, c146.transform).gameObject).ToArray();
		foreach (GameObject f in c146.flasks) f.SetActive(false);
		// Seven snaps; Amount must drag to one of them.
		c146.slider = Slider("machineSlider", c146, new Vector3(-2, 0), new Vector3(2, 0), 0, 0.16f, 0.33f, 0.5f, 0.68f, 0.84f, 1);
		// The colour areas are disabled until a flask is placed.
		foreach (string k in colours) Area(k.ToLower(), c146, false);
		Area("handle", c146);
		Fill(c146);
		Item(c146.potion, "Level14Potion");

		c147 = C<Closeup14_7>(7);
		Target("keyTarget", c147, "Level14Key");
		c147.texts = Enumerable.Range(0, 8).Select(i => Make<Text>("text" + i, c147.transform)).ToArray();
		c147.innerTexts = Enumerable.Range(0, 8).Select(i => Make<Text>("inner" + i, c147.transform)).ToArray();
		foreach (string k in new[] { "on", "off", "up", "down", "left", "right", "enter" }) Area(k, c147, false);
		// Unlock stays disabled until the key is used.
		Fill(c147).unlock.isEnabled = false;
		c147.mainScreen.SetActive(false);

		// the circles' elements: one on each side, each brought to the centre by two turns of its circle
		c148 = C<Closeup14_8>(8);
		c148.circles = new[] { -0.87f, 1.13f }.Select((x, i) => {
			ElectricCircle circle = Fill(Part<ElectricCircle>("circle" + i, c148, x, 0.51f));
			circle.id = i;
			return circle;
		}).ToArray();
		// Each element lies 1.9 from its circle's centre: -2.77 to -0.87, and 3.03 to 1.13.
		c148.elements = c148.activeElements = new[] { -2.77f, 3.03f }.Select(x => Part<SpriteRenderer>("element", c148, x, 0.51f).gameObject).ToArray();
		Area("rotateLeft", c148);
		Area("rotateRight", c148);
		Fill(c148);
		c149 = C<Closeup14_9>(9);
		c149.arrows = Enumerable.Range(0, 7).Select(i => {
			ArrowBtn a = Part<ArrowBtn>("arrow" + i, c149);
			a.order = i;
			// Arrows 0 to 2 point right, 3 to 6 point left.
			a.type = i < 3 ? ArrowBtn.ArrowType.Right : ArrowBtn.ArrowType.Left;
			return a;
		}).ToArray();
		Host.Step();
	}

	// the player sets the machine's amount of the flask with the slider
	void Amount(int flask, float amount) {
		Tap(c146, colours[flask].ToLower());
		// For example, 0.84 drags to x = -2 + 4 * 0.84 = 1.36.
		Host.Drag(c146.slider.gameObject, Vector3.Lerp(c146.slider.startPosition, c146.slider.endPosition, amount));
	}

	// the player turns the circles until the power is on
	void TurnThePowerOn() {
		level.OpenCloseup(8);
		for (int i = 0; i < 2; i++) {
			Tap(c148, "rotateLeft");
			// Both are checked before the 0.5-second run, while the circle is still turning.
			Assert.False(AreaIn(c148, "rotateRight").isEnabled || c148.circles[1].isEnabled); // while it turns
			Host.Run(0.5f);
		}
		Tap(c148.circles[1]);
		// Tapping a circle makes it the active one and clears the other.
		Assert.True(c148.circles[1].activeState.activeSelf && !c148.circles[0].activeState.activeSelf);
		Tap(c148, "rotateRight");
		Host.Run(0.5f);
		Assert.False(c148.isComplete);
		Tap(c148, "rotateRight");
		Host.Run(0.5f);
		Assert.True(c148.isComplete);
	}

	[Fact]
	public void Level14FillsThePotionOpensTheShaftAndTurnsThePowerOn() {
		Level14();
		// the arrows in the shaft swapped over open the table
		level.OpenCloseup(9);
		foreach (int slot in new[] { 2, 4, 5, 3, 1, 0, 2, 4, 6, 5, 3, 1, 2, 4, 3 }) {
			// Arrows swap places, so each tap looks up the arrow that now holds the slot, never
			// arrows[3].
			Tap(c149.arrows.First(a => a.order == slot && a != c149.arrows[3]));
			Host.Run(0.3f);
		}
		Assert.Same(c145, level.openCloseup);
		Take(c145.key);

		level.OpenCloseup(6);
		for (int i = 0; i < 4; i++) {
			Select("Level14Flask" + colours[i], true);
			// Selecting a flask brings only its own target forward, to z below zero.
			Assert.Equal(new[] { c146.targets[i] }, c146.targets.Where(t => t.transform.localPosition.z < 0));
			Use("Level14Flask" + colours[i], c146.targets[i].transform);
		}
		Assert.True(c146.canSkip && c145.flasks.All(f => f.activeSelf));
		// Blue is left at 0.
		Amount(0, 0.84f);
		Amount(1, 0.33f);
		Amount(2, 0.68f);
		Assert.Equal(new[] { false, false, true, false }, c145.buttons.Select(b => b.activeSelf));
		Tap(c146, "handle");
		Host.Run(0.4f);
		Assert.True(c146.isComplete && c145.filledFlask.activeSelf);
		// The potion is ready after 4.7 seconds.
		Host.Run(4.7f);
		Take(c146.potion);

		level.OpenCloseup(7);
		Use("Level14Key", c147.transform.Find("keyTarget"));
		Tap(c147.unlock);
		Host.Run(1.8f);
		Tap(c147, "on");
		// Before the power is on, "on" leaves the screen dark.
		Assert.False(c147.mainScreen.activeSelf);
		TurnThePowerOn();
		Host.Run(2.4f);
		level.OpenCloseup(7);
		Assert.True(c147.canSkip);
		foreach (string k in new[] { "on", "right", "down", "down", "enter", "enter" }) Tap(c147, k);
		Assert.True(c147.isComplete && Has("Level14Potion") && c145.pcDoor.activeSelf && !c145.shaftdoor.activeSelf);
		Assert.Equal("-OPENED", c147.innerTexts[6].text);
		Assert.Equal(new[] { "ShaftPuzzleSolved", "UpdateFlasks", "UpdateMachine", "FlaskFilled", "KeyPut", "CaseUnlocked", "PowerTurnedOn", "ShaftOpened" }, actions.Distinct());
	}

	[Fact]
	public void WrongAmountsOrAWrongMenuItemLeaveTheMachinesShut() {
		Level14();
		level.OpenCloseup(6);
		for (int i = 0; i < 4; i++) Use("Level14Flask" + colours[i], c146.targets[i].transform, true);
		Amount(0, 0.84f);
		// Purple at 0.5 where 0.33 is needed, so the run fails.
		Amount(1, 0.5f);
		Amount(2, 0.68f);
		Tap(c146, "handle");
		// The slider is locked while the machine runs and freed once it fails.
		Assert.False(c146.slider.isEnabled);
		Host.Run(1);
		Assert.True(!c146.isComplete && c146.slider.isEnabled);
		Amount(1, 0.33f);
		Tap(c146, "handle");
		Host.Run(0.4f);
		Assert.True(c146.isComplete);

		TurnThePowerOn();
		// Enter on another item opens it but does nothing; its Back returns to the menu
		level.OpenCloseup(7);
		Use("Level14Key", c147.transform.Find("keyTarget"), true);
		Tap(c147.unlock);
		Host.Run(2.4f);
		foreach (string k in new[] { "on", "down", "enter", "enter", "up", "enter" }) Tap(c147, k);
		Assert.True(!c147.isComplete && c147.mainScreen.activeSelf && !c147.inner.activeSelf);
	}

	// --- level 15 ---

	Closeup15_1 c1;
	Closeup15_2 c2;
	Closeup15_3 c3;
	Closeup15_4 c4;
	Closeup15_5 c5;
	Closeup15_6 c6;
	Closeup15_7 c7;
	Closeup15_8 c8;
	Closeup15_9 c9;
	Closeup15_10 c10;
	Closeup15_11 c11;
	Closeup15_12 c12;

	void Level15() {
		Rec15 l = Play<Rec15>(15);
		// Two lamps on the level and two in each closeup, all hidden until the pipes are bandaged.
		l.lamp = new[] { Make<Blink>("lamp0", l.transform), Make<Blink>("lamp1", l.transform) };
		foreach (Blink b in l.lamp) b.gameObject.SetActive(false);
		Fill(l);
		GameObject[] Lamps(Component c) => new[] { "lamp0", "lamp1" }.Select(n => {
			GameObject lamp = Make<Transform>(n, c.transform).gameObject;
			lamp.SetActive(false);
			return lamp;
		}).ToArray();

		c1 = C<Closeup15_1>(1);
		c1.chair = Slider("chairScale", c1, Vector3.zero, new Vector3(2, 0), 0, 1);
		c1.lamps = Lamps(c1);
		Fill(c1);
		Area("closeupBtn4", c1, false);
		// The memory closeup's entry on the main view, disabled until the memory puzzle can be
		// played.
		Area("closeupBtn11", level.mainView.transform, false);
		c2 = Fill(C<Closeup15_2>(2));
		c2.chair.SetActive(false);
		Part<Tappable>("open", c2);
		Item(c2.bandage, "Level15Bandage");
		c3 = Fill(C<Closeup15_3>(3));
		Item(c3.gum, "Level15Gum");
		c4 = C<Closeup15_4>(4);
		c4.joystick = Part<Rotator>("joystickAngle", c4);
		c4.joystick.currentAngle = c4.joystick.targetAngle = 0;
		c4.joystick.easing = 1;
		c4.lamps = Lamps(c4);
		Fill(c4);
		foreach (string k in new[] { "moveHorizontal", "moveVertical", "lockCoordinates" }) Area(k, c4, false);
		c5 = Fill(C<Closeup15_5>(5));
		Target("pipesTarget", c5, "Level15Bandage");
		Part<Tappable>("open", c5);
		Item(c5.puzzlePart2, "Level15PuzzlePart2");
		c6 = C<Closeup15_6>(6);
		// Both snaps are the start, so the lever always snaps back down.
		c6.lever = Slider("lever", c6, new Vector3(0, -1), new Vector3(0, 1), 0, 0);
		Fill(c6);
		c7 = C<Closeup15_7>(7);
		c7.keyTarget = Target("keyTarget", c7, "Level15KeyprintFull").gameObject;
		c7.keyTarget.SetActive(false);
		Fill(c7).close.isEnabled = false;
		Item(c7.key2, "Level15FrozenKey");
		c8 = C<Closeup15_8>(8);
		Target("frozenKeyTarget", c8, "Level15FrozenKey");
		c8.redKeyTarget = Target("redKeyTarget", c8, "Level15Key");
		c8.redKeyTarget.isEnabled = false;
		c8.rotateRedKey = Part<Tappable>("rotateRed", c8);
		c8.rotateBlueKey = Part<Tappable>("rotateBlue", c8);
		// The rotate taps stay disabled until their keys are placed.
		c8.rotateRedKey.isEnabled = c8.rotateBlueKey.isEnabled = false;
		c8.lamps = Lamps(c8);
		Fill(c8);
		c9 = Fill(C<Closeup15_9>(9));
		Item(c9.knife, "Level15Knife");
		c10 = C<Closeup15_10>(10);
		// Starts at its left place, and level 12's at its right one (p = 1).
		c10.puzzlePart = Top(c10, 0);
		c10.gears = Gears<GearSlider>(c10, 4, 3, 0);
		Fill(c10).puzzlePartTarget1.id = "Level15PuzzlePart1";
		c11 = C<Closeup15_11>(11);
		c11.lights = Enumerable.Range(0, 16).Select(i => {
			MemoryLight light = Fill(Part<MemoryLight>("light" + i, c11));
			// Lights i and i + 8 share an id. For example, 3 and 11 both get 3.
			light.memoryId = i % 8;
			return light;
		}).ToArray();
		c12 = C<Closeup15_12>(12);
		c12.puzzlePart = Top(c12, 1);
		c12.gears = Gears<GearSlider2>(c12, 3, 1, 2);
		Fill(c12).puzzlePartTarget1.id = "Level15PuzzlePart2";
		Fill(C<Closeup15_13>(13));
		Host.Step();
	}

	// a gear puzzle's top element, hidden until its part is placed: it slides over three places, at progress p
	// over the columns 2p to 2p + 2
	static Slider Top(Closeup c, float p) {
		// The snaps 0, 0.5 and 1 match the S0 to S2 moves. For example, 0.5 puts it at x = -1.48 +
		// 0.5 * 3.18 = 0.11.
		Slider top = Slider("elementTop", c, new Vector3(-1.48f, 1), new Vector3(1.7f, 1), 0, 0.5f, 1);
		top.transform.localPosition = Vector3.Lerp(top.startPosition, top.endPosition, p);
		top.gameObject.SetActive(false);
		return top;
	}

	// gear i stands below column col[i]; it goes up into the top element or back down
	static G[] Gears<G>(Closeup c, params int[] col) where G : BaseComponent => col.Select((k, i) => {
		// G is known only as BaseComponent, so dynamic reaches id and the positions on either gear
		// type, binding at run time.
		dynamic gear = Part<G>("gear" + i, c, columns[k], -2);
		gear.id = i;
		gear.startPosition = new Vector3(columns[k], -2);
		// Up is y 1, the top element's row; down is y -2.
		gear.endPosition = new Vector3(columns[k], 1);
		gear.snapPositions = new float[] { 0, 1 };
		return (G)gear;
	}).ToArray();

	// the player's moves: "S1" slides the top element to its middle place, "U2"/"D2" drags gear 2 up or down
	static void Moves(Slider top, BaseComponent[] gears, string moves) {
		foreach (string m in moves.Split(' ')) {
			// A single digit, so gear indices run 0 to 9, with moves split on single spaces.
			int n = m[1] - '0';
			Transform t = m[0] == 'S' ? top.transform : gears[n].transform;
			Host.Drag(t.gameObject, m[0] == 'S' ? Vector3.Lerp(top.startPosition, top.endPosition, n / 2f) : new Vector3(t.position.x, m[0] == 'U' ? 1 : -2));
			// One second per move for the slide to finish.
			Host.Run(1);
		}
	}

	static float X(Component c) => c.transform.position.x;

	[Fact]
	public void Level15IsPlayedFromTheChairToTheDronesFlight() {
		Level15();
		level.OpenCloseup(1);
		Host.Drag(c1.chair.gameObject, new Vector3(2, 0));
		Assert.True(AreaIn(c1, "closeupBtn4").isEnabled && c2.chair.activeSelf);

		level.OpenCloseup(2);
		Tap(c2, "open");
		Host.Run(0.5f);
		Take(c2.bandage);
		level.OpenCloseup(5);
		Tap(c5, "open");
		Host.Run(0.5f);
		Take(c5.puzzlePart2);
		Use("Level15Bandage", c5.transform.Find("pipesTarget"));
		Host.Run(1);
		// The bandage closes the closeup and lights the first lamps.
		Assert.True(level.openCloseup == null && c1.lamps[0].activeSelf && c4.lamps[0].activeSelf);

		level.OpenCloseup(12);
		Use("Level15PuzzlePart2", c12.puzzlePartTarget1);
		Moves(c12.puzzlePart, c12.gears, "U2 S0 U1 S1 D1 S0 U1 S2 U0");
		Host.Run(1.5f);
		Assert.Same(c9, level.openCloseup);
		Assert.True(c12.isComplete && c9.knife.isEnabled);

		level.OpenCloseup(7);
		Tap(c7, "open");
		Host.Run(0.6f);
		Use("Level15KeyprintFull", c7.keyTarget.transform, true);
		Assert.True(c8.redKeyTarget.isEnabled);
		// Closed and opened again, the key freezes, which is recorded as KeyFrozen.
		Tap(c7, "close");
		Host.Run(0.6f);
		Tap(c7, "open");
		Host.Run(0.6f);
		Take(c7.key2);

		level.OpenCloseup(8);
		Use("Level15FrozenKey", c8.transform.Find("frozenKeyTarget"));
		Use("Level15Key", c8.redKeyTarget, true);
		Tap(c8, "rotateRed");
		Tap(c8, "rotateBlue");
		Host.Run(1.3f);
		Assert.Equal("helicopter4", level.ambientMusic);

		TapArea memory = AreaIn(level.mainView.transform, "closeupBtn11");
		Tap(memory);
		for (int i = 0; i < 8; i++) {
			Tap(c11.lights[i]);
			Tap(c11.lights[i + 8]);
		}
		// Solved, the memory entry turns off.
		Assert.False(memory.isEnabled);
		Host.Run(1.1f);
		Assert.True(c4.canSkip);

		level.OpenCloseup(1);
		Tap(c1, "closeupBtn4");
		Tap(c4, "moveHorizontal");
		Tilt(c4.joystick, 40, 201);
		Tap(c4, "moveVertical");
		Tilt(c4.joystick, -6.172f, 16);
		Tap(c4, "lockCoordinates");
		Host.Run(0.4f);
		Assert.True(c4.isComplete);

		level.OpenCloseup(6);
		Host.Drag(c6.lever.gameObject, new Vector3(0, 1));
		Host.Run(6);
		Assert.True(Game.levelDone && Model.lastCompleteLevel == 15);
		// Update actions repeat every frame, so they are left out.
		Assert.Equal(new[] { "ChairPulled", "MedKitOpened", "LidOpened", "BandagePut", "RightBagOpened", "CoolerOpened", "KeyPut", "CoolerClosed", "CoolerOpened",
			"KeyFrozen", "FrozenKeyPut", "RedKeyPut", "RedKeyRotated", "BlueKeyRotated", "MemoryPuzzleSolved", "CoordinatesLocked", "LeverPushed" },
			actions.Where(a => !a.StartsWith("Update")));
	}

	[Fact]
	public void GearsInAWrongOrderOrBlockedStayAndASkipSetsEachSolution() {
		Level15();
		level.OpenCloseup(10);
		Use("Level15PuzzlePart1", c10.puzzlePartTarget1, true);
		Moves(c10.puzzlePart, c10.gears, "U2 S2 U1 U0");
		// All gears up in a wrong order leaves the puzzle unsolved.
		Assert.True(c10.gears.All(g => g.progress == 1) && !c10.isComplete);

		// a gear can't go up into a place another gear holds
		level.OpenCloseup(12);
		Use("Level15PuzzlePart2", c12.puzzlePartTarget1, true);
		Moves(c12.puzzlePart, c12.gears, "U2 S1 U1");
		Assert.Equal(0, c12.gears[1].progress);
		Moves(c12.puzzlePart, c12.gears, "U0 S0 U1");
		Assert.True(c12.gears.All(g => g.progress == 1) && !c12.isComplete);

		c10.SkipPuzzle();
		c12.SkipPuzzle();
		Host.Run(1);
		Assert.True(c10.isComplete && c12.isComplete);
		// The skip sets each solution's left-to-right order of gears.
		Assert.True(X(c10.gears[1]) < X(c10.gears[0]) && X(c10.gears[0]) < X(c10.gears[2]));
		Assert.True(X(c12.gears[2]) < X(c12.gears[0]) && X(c12.gears[0]) < X(c12.gears[1]));
		Host.Run(2.1f);
		Assert.True(c3.gum.isEnabled && c9.knife.isEnabled);
	}

	[Fact]
	public void AMismatchedPairTurnsOffAndWrongCoordinatesFlashRed() {
		Level15();
		level.OpenCloseup(11);
		Tap(c11.lights[0]);
		Tap(c11.lights[1]);
		// Ids 0 and 1 don't match, so light 0 goes off and can't be tapped at once.
		Assert.False(c11.lights[0].lightActive || c11.lights[0].isEnabled);
		Host.Run(1.1f);
		// After about a second the other light is freed and its lever back at full scale.
		Assert.True(c11.lights[1].isEnabled && c11.lights[1].lever.transform.localScale == Vector3.one);
		// the same light twice is one pick
		Tap(c11.lights[0]);
		Tap(c11.lights[0]);
		Tap(c11.lights[8]);
		Assert.True(c11.lights[8].lightActive && !c11.lights[8].isEnabled && !c11.isComplete);

		// Called directly, since the coordinates show only when the puzzle is reached.
		c4.ShowCooridnates();
		level.OpenCloseup(4);
		Color color = c4.Latitude.color;
		Tap(c4, "moveHorizontal");
		Tilt(c4.joystick, 40, 201);
		Tap(c4, "lockCoordinates");
		// Vertical movement stays off while the wrong coordinates flash.
		Assert.False(AreaIn(c4, "moveVertical").isEnabled);
		Host.Run(0.4f);
		// Red shows for less than 0.7 seconds, then the earlier colour comes back.
		Assert.Equal(new Color(0.8f, 0, 0, 1), c4.Latitude.color);
		Host.Run(0.3f);
		Assert.Equal(color, c4.Latitude.color);
		Assert.False(c4.isComplete || c4.lockPressed.activeSelf);
		Assert.True(AreaIn(c4, "moveVertical").isEnabled);
		Assert.DoesNotContain("CoordinatesLocked", actions);
	}
}
