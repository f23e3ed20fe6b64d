using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Levels 2-5 as the game runs them: the level is built as its scene would be and the game plays a
// copy of it (Main.GotoGame), its parts found by name. Item ids no code names are made up.
public class Levels2to5Tests : GameTest {
	/// <summary>
	/// Static because the game creates the Rec levels. The constructor clears it, since xUnit makes
	/// one instance per test.
	/// </summary>
	static readonly List<string> actions = new List<string>();

	// levels that write down their closeups' actions
	public class Rec : Level { public override void CloseupAction(string action) { actions.Add(action); } }
	public class Rec2 : Level2 { public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); } }
	public class Rec3 : Level3 { public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); } }
	public class Rec4 : Level4 { public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); } }

	Level level;

	public Levels2to5Tests() { actions.Clear(); }

	T Build<T>(int id) where T : Level {
		T l = new GameObject("Level" + id).AddComponent<T>();
		// Inactive, as a level the game copies: an inactive object runs no Awake, Start or Update.
		l.gameObject.SetActive(false);
		// Ten slots for closeup ids up to 9.
		l.closeupControllers = new Closeup[10];
		level = Fill(l);
		return l;
	}

	T Closeup<T>(int id) where T : Closeup {
		T c = new GameObject(typeof(T).Name).AddComponent<T>();
		// False keeps the closeup's local position instead of its world one.
		c.transform.SetParent(level.transform, false);
		c.gameObject.SetActive(false);
		c.level = level;
		return (T)(level.closeupControllers[id] = c);
	}

	// id: the item a UseTarget takes or an Interactable gives; a TapArea's id is its name.
	static T Part<T>(string name, Component parent, string id = null, bool on = true, float x = 0, float y = 0) where T : Component {
		T p = Make<T>(name, parent.transform);
		p.transform.localPosition = new Vector3(x, y);
		if (p is BaseComponent b) b.isEnabled = on;
		if (p is UseTarget u) u.id = id;
		if (p is Interactable i) i.itemId = id;
		if (p is TapArea a) a.id = name;
		return p;
	}

	static Rotator Knob(string name, Component parent, float min, bool on = true) {
		Rotator r = Part<Rotator>(name, parent, null, on);
		r.minAngle = min;
		// Turns from 0 down to min, clockwise. For example, -1080 is three full turns.
		r.maxAngle = r.currentAngle = r.targetAngle = 0;
		return r;
	}

	// The game starts and plays a copy of the level built: level is then the copy.
	void Play(int id) {
		Main main = Scene.Build();
		// Main runs its first frame before the level is registered.
		Host.Step();
		Scene.SetLevel(id, level.gameObject);
		main.GotoGame(id);
		Host.Step();
		// From here level is the copy, so C and P read its closeups, not the ones Build made.
		level = Level.instance;
	}

	T C<T>(int id) where T : Closeup => (T)level.closeupControllers[id];

	// A part of closeup id (0: the main view) by name.
	GameObject P(int id, string name) => (id > 0 ? level.closeupControllers[id].transform : level.mainView.transform)
		.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

	bool On(int id, string name) => P(id, name).GetComponent<BaseComponent>().isEnabled;

	void Tap(int id, string name) {
		Host.Click(P(id, name));
		// Unlike the other tests, the click's result isn't checked. The wait lets items fly and
		// animations end.
		Host.Run(1.5f);
	}

	static InventoryItem Item(string type) {
		int slot = Inventory.instance.GetSlotPositionOfType(type);
		// Null when the item isn't held.
		return slot < 0 ? null : Inventory.instance.items[slot].GetComponent<InventoryItem>();
	}

	// The player selects the item and touches the target with it; found: an item from elsewhere, given first.
	void Use(string type, int id, string target, bool found = false) {
		if (found) Inventory.instance.CollectItem(type, Vector2.zero, true);
		// Throws when the item isn't held, because Item gives null.
		Host.Press(Item(type).button);
		Host.Click(P(id, target));
		Host.Run(1);
	}

	// The player turns a knob clockwise round its centre, 10 degrees a frame.
	static void Turn(GameObject knob, int degrees) {
		Vector3 centre = knob.transform.position;
		Host.MouseDown(knob);
		for (int a = 0; a <= degrees; a += 10) {
			// A point one unit from the centre at -a degrees, so the drag goes clockwise. For
			// example, a = 90 gives (0, -1), below it.
			Host.MoveMouse(Camera.main.WorldToScreenPoint(centre + new Vector3(Mathf.Cos(-a * Mathf.Deg2Rad), Mathf.Sin(-a * Mathf.Deg2Rad))));
			// One frame per 10 degrees, the last at exactly degrees. For example, 90 takes ten
			// moves.
			Host.Step();
		}
		Host.MouseUp();
		Host.Run(2);
	}

	// --- level 2: the boilers (1, 2, 3), the cell (4), the door and stairs (5), the cellar (7) ---

	void Level2() {
		Level2 l = Build<Rec2>(2);
		// The level's views are hidden until their step shows them.
		foreach (GameObject g in new[] { l.bolt, l.wrenchOnBoiler, l.key, l.cellOpen, l.boardsBroken }) g.SetActive(false);
		var boilers = Closeup<Closeup2_1>(1);
		boilers.character = Part<Character>("man", boilers);
		boilers.character.poses = new[] { new GameObject(), new GameObject(), new GameObject() };
		// Disabled until the man brings the key.
		boilers.key = Part<Interactable>("key", boilers, "Level2Key", false);
		Fill(boilers).bolt.SetActive(false);
		var steam = Closeup<Closeup2_2>(2);
		Part<UseTarget>("boltPlace", steam, "Level2Bolt");
		steam.bolt = Part<UseTarget>("boltItem", steam, "Level2Wrench");
		// Three full turns stop the steam; the rotator is hidden and off until the wrench is
		// placed.
		steam.wrenchRotator = Knob("wrenchAngle", steam, -1080, false);
		steam.bolt.gameObject.SetActive(false);
		steam.wrenchRotator.gameObject.SetActive(false);
		Fill(steam);
		Part<UseTarget>("firePlace", Fill(Closeup<Closeup2_3>(3)), "Level2ShovelCoal");
		var cell = Closeup<Closeup2_4>(4);
		cell.closedCell = Part<Tappable>("cellClosed", cell);
		cell.cellClosed = cell.closedCell.gameObject;
		cell.padlock1 = Part<UseTarget>("padlock1", cell, "Level2Key").gameObject;
		Part<TapArea>("closeupBtn7", cell, null, false);
		Fill(cell);
		var door = Closeup<Closeup2_5>(5);
		door.latch = Knob("latch", door, -270);
		door.latch.snap = true;
		// Snaps at its ends only, so a partial turn goes back to 0.
		door.latch.snapAngles = new float[] { 0, -270 };
		door.door = Part<Tappable>("door", door, null, false);
		door.boards = Part<UseTarget>("boards", door, "Level2Axe").gameObject;
		door.wrench = Part<Interactable>("wrench", door, "Level2Wrench", false);
		Part<TapArea>("closeupBtn6", door, null, false);
		Part<TapArea>("stairs", door, null, false);
		Fill(door);
		var safe = Closeup<Closeup2_6>(6);
		safe.rudder = Knob("rudder", safe, -360);
		var cellar = Closeup<Closeup2_7>(7);
		cellar.barrels = new[] { -4, -2.4f, -0.8f, 1.6f, 3.2f }.Select((x, i) => Part<Draggable>("barrel" + i, cellar, x: x)).ToArray();
		cellar.barrels[3].minX = 0.8f;
		// Limits that keep the last two barrels in the cellar.
		cellar.barrels[4].maxX = 4.8f;
		// x 2.4 lies under the barrels until barrel 3 is moved left.
		cellar.axe = Part<Interactable>("axe", cellar, "Level2Axe", x: 2.4f);
		Part<TapArea>("closeupBtn6", level.mainView.transform, null, false);
		Part<TapArea>("closeupBtn7", level.mainView.transform, null, false);
	}

	[Fact]
	public void Level2BoilersCellAndBoardsLeadUpTheStairs() {
		Level2();
		Play(2);
		var l = (Level2)level;

		// the latch (a quarter turn snaps back) unlocks the door; the safe's rudder turned to its end gives the wrench
		level.OpenCloseup(5);
		Turn(P(5, "latch"), 90);
		Tap(5, "door");
		Turn(P(5, "latch"), 270);
		// -270 degrees reads as 90 in localEulerAngles.
		Assert.Equal(90, l.latch.transform.localEulerAngles.z, 1);
		Tap(5, "door");
		Assert.True(On(0, "closeupBtn6") && On(5, "closeupBtn6"));
		Host.Click(P(5, "closeupBtn6"));
		Turn(P(6, "rudder"), 220);
		// Two drags of 220 and 140 add to 360, the rudder's full range.
		Turn(P(6, "rudder"), 140);
		Assert.False(On(5, "closeupBtn6"));
		Tap(5, "wrench");

		// the bolt (from 2_9) and the wrench: half turned, the boiler shows half on leaving; three turns stop it
		level.OpenCloseup(2);
		Use("Level2Bolt", 2, "boltPlace", true);
		Use("Level2Wrench", 2, "boltItem");
		Assert.True(l.bolt.activeSelf && C<Closeup2_1>(1).bolt.activeSelf && l.wrenchOnBoiler.activeSelf);
		// 540 degrees is half of the wrench's 1080.
		Turn(P(2, "wrenchAngle"), 540);
		level.OpenMainCamera();
		// 540 mod 360 = 180.
		Assert.Equal(180, l.wrenchAndBolt.transform.localEulerAngles.z, 0);
		Assert.True(l.steam.activeSelf);
		level.OpenCloseup(2);
		// The second half reaches 1080 and stops the steam.
		Turn(P(2, "wrenchAngle"), 540);
		Assert.False(l.steam.activeSelf || l.wrenchOnBoiler.activeSelf || l.key.activeSelf);

		// with the fire lit too, the man brings the key
		level.OpenCloseup(3);
		Use("Level2ShovelCoal", 3, "firePlace", true);
		// The man needs about two seconds to bring the key.
		Host.Run(2);
		Assert.Same(C<Closeup2_1>(1), level.openCloseup);
		Tap(1, "key");

		// the key opens the cell, the cell the way to the cellar, where the axe lies under the barrels
		level.OpenCloseup(4);
		Use("Level2Key", 4, "padlock1");
		Assert.True(C<Closeup2_7>(7).barrels[4].hasHint);
		Tap(4, "cellClosed");
		Assert.True(On(0, "closeupBtn7") && l.cellOpen.activeSelf);
		Host.Click(P(4, "closeupBtn7"));
		// a barrel doesn't pass the next one, and the axe can't be taken while one covers it
		var barrels = C<Closeup2_7>(7).barrels;
		Host.Drag(barrels[3].gameObject, new Vector3(6, 0));
		Assert.Equal(1.6f, barrels[3].transform.position.x, 3);
		// Barrel 4 is held at its maxX of 4.8, so it alone doesn't uncover the axe.
		Host.Drag(barrels[4].gameObject, new Vector3(6, 0));
		Tap(7, "axe");
		Assert.Null(Item("Level2Axe"));
		// Moved left, barrel 3 uncovers the axe.
		Host.Drag(barrels[3].gameObject, new Vector3(-1, 0));
		Tap(7, "axe");

		level.OpenCloseup(5);
		Use("Level2Axe", 5, "boards");
		Assert.True(l.boardsBroken.activeSelf);
		Tap(5, "stairs");
		Assert.True(Game.levelDone);
		Assert.Equal(2, Model.lastCompleteLevel);
		// Compared in full, repeats included: UpdateBoiler is sent on leaving half turned and
		// again when the steam stops.
		Assert.Equal(new[] { "DoorUnlocked", "DoorOpened", "SafePuzzleComplete", "BoltPlaced", "WrenchPlaced", "UpdateBoiler", "SteamStopped",
			"UpdateBoiler", "FireLit", "CellUnlocked", "CellOpened", "BoardsBroken" }, actions);
	}

	// --- level 3: the bear (3), the puddle (4), the blinds (6), the monitors (7), the door out (9) ---

	void Level3() {
		Level3 l = Build<Rec3>(3);
		foreach (GameObject g in new[] { l.bearTop, l.rag, l.doorOpen }) g.SetActive(false);
		var bear = Closeup<Closeup3_3>(3);
		bear.bear = Part<Tappable>("bear", bear).gameObject;
		bear.rag = Part<Slider>("rag", bear);
		// The rag must be dragged past its end at (2, 0); a drag to 1 gives nothing.
		bear.rag.endPosition = new Vector3(2, 0);
		bear.rag.gameObject.SetActive(false);
		Fill(bear);
		var puddle = Closeup<Closeup3_4>(4);
		puddle.water = Part<UseTarget>("water", puddle, "Level3Rag");
		Part<TapArea>("closeupBtn9", puddle, null, false);
		Fill(puddle).doorOpen.SetActive(false);
		var window = Closeup<Closeup3_6>(6);
		window.blinds = Part<Slider>("blinds", window);
		window.blinds.endPosition = new Vector3(2, 0);
		Fill(window);
		var cctv = Closeup<Closeup3_7>(7);
		cctv.monitors = new[] { Make<Monitor>("monitor0", cctv.transform), Make<Monitor>("monitor1", cctv.transform) };
		cctv.buttons = cctv.monitors.SelectMany((m, i) => {
			m.cameras = new[] { new Sprite(), new Sprite(), new Sprite() };
			m.image = m.gameObject.AddComponent<SpriteRenderer>();
			m.main = cctv;
			// Camera 2 of three is the right one on both monitors.
			m.correctCam = 2;
			return new[] { MonitorButton.ButtonType.Previous, MonitorButton.ButtonType.Next }.Select(type => {
				// The type name and monitor index make names such as "Next0".
				MonitorButton b = Part<MonitorButton>(type + "" + i, cctv);
				b.monitor = m;
				b.type = type;
				b.arrow = Make<Tappable>("arrow", b.transform);
				return b;
			});
		}).ToArray();
		var door = Closeup<Closeup3_9>(9);
		Part<Tappable>("closedDoor", door);
		door.exit = Part<Tappable>("exit", door, null, false);
		Fill(door);
	}

	[Fact]
	public void Level3RagCleansThePuddleBlindsShowTheCamerasAndTheDoorLeadsOut() {
		Level3();
		Play(3);
		var l = (Level3)level;

		level.OpenCloseup(3);
		Tap(3, "bear");
		Assert.True(l.bearTop.activeSelf && l.rag.activeSelf && !l.bear.activeSelf);
		Host.Drag(P(3, "rag"), new Vector3(1, 0));
		Assert.Null(Item("Level3Rag"));
		Host.Drag(P(3, "rag"), new Vector3(3, 0));
		Host.Run(1.5f);
		Assert.False(l.rag.activeSelf);

		// the rag cleans the puddle: the door closeup opens from here and is pointed at
		level.OpenCloseup(4);
		Use("Level3Rag", 4, "water");
		Assert.False(l.water.activeSelf || C<Closeup3_3>(3).water.activeSelf);
		Assert.Equal(new[] { 9 }, level.closeupHints);
		Host.Click(P(4, "closeupBtn9"));
		Tap(9, "closedDoor");
		Assert.True(l.doorOpen.activeSelf && C<Closeup3_4>(4).doorOpen.activeSelf);

		// the blinds pulled up (told once) show the clue: the monitors can be skipped until they show it
		var cctv = C<Closeup3_7>(7);
		level.OpenCloseup(6);
		Host.Run(1);
		Assert.False(cctv.canSkip);
		Host.Drag(P(6, "blinds"), new Vector3(3, 0));
		Host.Drag(P(6, "blinds"), new Vector3(0, 0));
		// Up, down and up again, yet BlindSeen is recorded once.
		Host.Drag(P(6, "blinds"), new Vector3(3, 0));
		Assert.True(cctv.canSkip);
		level.OpenCloseup(7);
		Host.Click(P(7, "Next0"));
		// Monitor 0 reaches camera 2 by two Nexts, monitor 1 by one Previous.
		Host.Click(P(7, "Next0"));
		Host.Click(P(7, "Previous1"));
		Assert.All(cctv.monitors, m => Assert.Same(m.cameras[2], m.image.sprite));
		// Once solved, the puzzle can't be skipped.
		Assert.False(cctv.canSkip);

		level.OpenCloseup(9);
		Tap(9, "exit");
		Assert.Equal(3, Model.lastCompleteLevel);
		Assert.Equal(new[] { "BearMouthOpened", "RagTaken", "WaterCleaned", "DoorOpened", "BlindSeen" }, actions);
	}

	[Fact]
	public void SkippedMonitorsShowTheClueAndTheirButtonsStop() {
		Level3();
		Play(3);
		var cctv = C<Closeup3_7>(7);
		level.OpenCloseup(7);
		cctv.SkipPuzzle();
		Host.Run(1);
		// After a skip the buttons leave the cameras as they are.
		Host.Click(P(7, "Next0"));
		Assert.All(cctv.monitors, m => Assert.Equal(2, m.currentCam));
	}

	// --- level 4: the front door (1), the bath (2), the toilet (3), the gas knobs (4), the soap maze (5), the bathroom (7) ---

	void Level4() {
		Build<Rec4>(4);
		var door = Closeup<Closeup4_1>(1);
		Part<UseTarget>("door", door, "Level4Lock");
		// Disabled until the lock is put on the door.
		door.lockTarget = Part<UseTarget>("lockTarget", door, "Level4Screwdriver", false);
		door.exit = Part<Tappable>("exit", door, null, false);
		Fill(door);
		var bath = Closeup<Closeup4_2>(2);
		bath.cat = Part<Tappable>("cat", bath).gameObject;
		bath.clean = Part<UseTarget>("clean", bath, "Level4Bathrobe2", false);
		bath.bucketTarget = Part<UseTarget>("bucketTarget", bath, "Level4HotBucket", false);
		Fill(bath);
		var toilet = Closeup<Closeup4_3>(3);
		toilet.boot = Part<Tappable>("boot", toilet).gameObject;
		toilet.snapperTarget = Part<UseTarget>("snapperTarget", toilet, "Level4Snapper");
		toilet.snapper = Part<Tappable>("centeredSnapper", toilet, null, false);
		toilet.lock2 = Part<Interactable>("lock", toilet, "Level4Lock", false);
		foreach (Component c in new Component[] { toilet.snapperTarget, toilet.snapper, toilet.lock2 }) c.gameObject.SetActive(false);
		Fill(toilet);
		var maze = Closeup<Closeup4_5>(5);
		// The pointer starts at (-1.6, -0.6). The walls decide where the slides stop.
		maze.pointer = Part<Transform>("pointer", maze, x: -1.6f, y: -0.6f).gameObject;
		maze.horizontalWalls = new[] { Part<Transform>("wall", maze, x: -1.6f, y: 2).gameObject };
		maze.verticalWalls = new[] { Part<Transform>("wall", maze, x: 1.415f, y: 1.73f).gameObject };
		maze.soap = Part<Interactable>("soap", maze, "Level4Soap", false);
		foreach (string id in new[] { "upArrow", "downArrow", "leftArrow", "rightArrow", "resetButton" }) Part<TapArea>(id, maze);
		Fill(maze);
		var gas = Closeup<Closeup4_4>(4);
		// Target states 1 and 2. Knob 0 turns knob 1 too, so one tap on each reaches them.
		gas.cnobs = new[] { 1, 2 }.Select((t, i) => { var k = Fill(Part<ConnectedRotator>("cnob" + i, gas)); k.targetState = t; return k; }).ToArray();
		gas.cnobs[0].connections = new[] { gas.cnobs[1] };
		Fill(gas);
		var room = Closeup<Closeup4_7>(7);
		Slider curtain = Part<Slider>("curtain", room);
		curtain.endPosition = new Vector3(2, 0);
		curtain.snap = true;
		curtain.snapPositions = new float[] { 0, 1 };
		room.gasBottle = Part<Interactable>("gasBottle", room, "Level4GasBottle", false);
		room.snapper = Part<Interactable>("snapper", room, "Level4Snapper", false);
		Part<UseTarget>("gasBottleTarget", room, "Level4GasBottle");
		Part<Tappable>("shower", room);
		room.bucketPlace = Part<UseTarget>("bucketPlace", room, "Level4Bucket2", false);
		room.bucket2 = Part<Interactable>("bucket2", room, "Level4HotBucket", false);
		room.exit = Part<Tappable>("exit", room, null, false);
		Part<TapArea>("closeupBtn1", room, null, false);
		Part<TapArea>("closeupBtn1", level.mainView.transform, null, false);
		Fill(room);
		foreach (GameObject g in new[] { room.gasBottle2, room.bucket, room.fire, room.kid, gas.fire }) g.SetActive(false);
	}

	[Fact]
	public void Level4BathroomToiletMazeAndBathLetTheLockOnTheDoor() {
		Level4();
		Play(4);

		// behind the curtain: the plunger and the gas bottle, the bottle's place, the shower for the bucket
		level.OpenCloseup(7);
		Host.Drag(P(7, "curtain"), new Vector3(3, 0));
		Host.Run(1);
		Assert.True(On(7, "closeupBtn1") && On(0, "closeupBtn1"));
		Tap(7, "snapper");
		Tap(7, "gasBottle");
		Use("Level4GasBottle", 7, "gasBottleTarget");
		Tap(7, "shower");
		Use("Level4Bucket2", 7, "bucketPlace");
		var room = C<Closeup4_7>(7);
		Assert.True(room.gasBottle2.activeSelf && room.bucket.activeSelf);

		// the bottle armed the gas knobs: a knob turns the next one too; lit, the fire boils the bucket
		level.OpenCloseup(4);
		Tap(4, "cnob0");
		Tap(4, "cnob1");
		Assert.True(C<Closeup4_4>(4).fire.activeSelf && room.fire.activeSelf);
		level.OpenCloseup(7);
		Host.Run(1);
		Tap(7, "bucket2");

		// the boot out of the toilet, the plunger in, seven pumps: the lock comes up
		level.OpenCloseup(3);
		Tap(3, "boot");
		Use("Level4Snapper", 3, "snapperTarget");
		for (int i = 0; i < 8; i++) Tap(3, "centeredSnapper");
		Tap(3, "lock");

		// the maze: the pointer slides to a wall or the edge, deaf while it moves; reset, then up and right
		Transform pointer = C<Closeup4_5>(5).pointer.transform;
		level.OpenCloseup(5);
		Tap(5, "rightArrow");
		Assert.Equal(new Vector3(1.75f, -0.6f), pointer.localPosition);
		Tap(5, "upArrow");
		Assert.Equal(new Vector3(1.75f, 2.89f), pointer.localPosition);
		Tap(5, "resetButton");
		// The pointer is still moving, so the next right arrow is ignored. It stops under the wall
		// at y 1.73, and the second right reaches the soap.
		Host.Click(P(5, "upArrow"));
		Tap(5, "rightArrow");
		Assert.Equal(1.73f, pointer.localPosition.y, 3);
		Tap(5, "rightArrow");
		Assert.True(C<Closeup4_5>(5).isComplete);
		Tap(5, "soap");

		// the cat flushed away, the bath cleaned with the soap on the bathrobe, and filled
		level.OpenCloseup(2);
		Tap(2, "cat");
		Inventory.instance.CollectItem("Level4Bathrobe1", Vector2.zero, true);
		Host.Press(Item("Level4Soap").button);
		// Selecting the soap and then the bathrobe joins them into Level4Bathrobe2.
		Host.Press(Item("Level4Bathrobe1").button);
		Host.Run(1.5f);
		Use("Level4Bathrobe2", 2, "clean");
		Use("Level4HotBucket", 2, "bucketTarget");
		Assert.True(room.water.activeSelf && room.kid.activeSelf);

		level.OpenCloseup(1);
		Use("Level4Lock", 1, "door");
		Use("Level4Screwdriver", 1, "lockTarget", true);
		Tap(1, "exit");
		// Compared in full, so no action may repeat or come out of order.
		Assert.Equal(new[] { "CurtainPulled", "BottlePlaced", "BucketFilled", "BucketPlaced", "GasPuzzleCompleted", "BootRemoved", "SnapperPlaced",
			"SnapperRemoved", "SoapPuzzleSolved", "WaterRemoved", "BathCleaned", "BathFilled", "LockPutOn", "LockScrewedIn", "DoorOpened" }, actions);

		// the door opened, the bathroom leads out
		level.OpenCloseup(7);
		Tap(7, "exit");
		Assert.True(Game.levelDone);
	}

	[Fact]
	public void Level5TheGreenTicketIsTaken() {
		// Rec carries no level logic; only the closeup gives the ticket.
		Build<Rec>(5);
		Part<Interactable>("ticketGreen", Closeup<Closeup5_2>(2), "Level5TicketGreen");
		Play(5);
		level.OpenCloseup(2);
		Tap(2, "ticketGreen");
		Assert.NotNull(Item("Level5TicketGreen"));
		Assert.Equal(new[] { "TicketTaken" }, actions);
	}
}
