/*
 * Tests for levels 7, 9 and 10. Each test builds a level with LevelScene: a level component, its
 * closeup controllers, and named parts placed at local coordinates. It then starts the scene and
 * plays it through Host with clicks, drags, mouse moves, back presses and timed runs, as a player
 * would. The test checks the state that results, the inventory slots, and the order of closeup
 * actions in the shared list. All setup must happen before scene.Start(). During play, Open enters
 * a closeup from the main view and scene.back leaves it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Levels7to10Tests : GameTest {
	/// <summary>
	/// The nested recorder classes cannot reach the test instance, so this list is static. Because
	/// it outlives each test, the constructor clears it.
	/// </summary>
	static readonly List<string> actions = new List<string>();
	/// <summary>
	/// Set by Level(id); every helper after it reads this, so each test calls Level before building
	/// any part.
	/// </summary>
	LevelScene scene;

	// A level that records its closeups' actions, and controllers of levels 7, 9 and 10 that record them too.
	public class RecLevel : Level {
		/// <summary>
		/// Only records the action and does not call base, so a plain Level reacts to nothing its
		/// closeups report.
		/// </summary>
		public override void CloseupAction(string action) { actions.Add(action); }
	}
	/// <summary>
	/// Records the action before calling base, so the level's own handling still runs. Any action
	/// that base raises in turn is listed after this one.
	/// </summary>
	public class Rec7 : Level7 { public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); } }
	public class Rec9 : Level9 { public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); } }
	public class Rec10 : Level10 { public override void CloseupAction(string action) { actions.Add(action); base.CloseupAction(action); } }

	public Levels7to10Tests() { actions.Clear(); }

	/// <summary>
	/// With no type given, the level is a RecLevel. Tests of a single closeup use that, since they
	/// need the record but not the level's logic.
	/// </summary>
	void Level(int id, System.Type type = null) { scene = new LevelScene(type ?? typeof(RecLevel), id); }

	/// <summary>
	/// x and y are the part's local position inside the closeup.
	/// </summary>
	T Part<T>(string name, Component closeup, float x = 0, float y = 0) where T : Component {
		return scene.Add<T>(name, closeup, new Vector3(x, y));
	}

	/// <summary>
	/// The target's id is the inventory item type it accepts.
	/// </summary>
	UseTarget Target(string name, Component closeup, string item, float x = 0, float y = 0) {
		UseTarget target = Part<UseTarget>(name, closeup, x, y);
		target.id = item;
		return target;
	}

	/// <summary>
	/// itemId is the inventory type the player gets on taking this part.
	/// </summary>
	Interactable Item(string name, Component closeup, string item, float x = 0, float y = 0) {
		Interactable part = Part<Interactable>(name, closeup, x, y);
		part.itemId = item;
		return part;
	}

	/// <summary>
	/// Returns the part it disabled so the call can wrap a constructor inside an assignment.
	/// </summary>
	static T Off<T>(T part) where T : BaseComponent {
		part.isEnabled = false;
		return part;
	}

	/// <summary>
	/// Plain GameObjects named name0 up to name(count-1) under parent, used as poses and key
	/// visuals.
	/// </summary>
	static GameObject[] Objects(string name, Component parent, int count) =>
		Enumerable.Range(0, count).Select(i => Make<Transform>(name + i, parent.transform).gameObject).ToArray();

	// The player taps the main view's area that opens closeup id.
	TapArea Open(int id) {
		// Without a closeup argument, scene.Area finds the area in the main view. The assert fails
		// the test if the click hit nothing.
		TapArea area = scene.Area("closeupBtn" + id);
		Assert.True(Host.Click(area.gameObject));
		return area;
	}

	/// <summary>
	/// The 1.5 seconds run let what the click starts play out before the next step reads state.
	/// </summary>
	static void Take(Component item) {
		Assert.True(Host.Click(item.gameObject));
		Host.Run(1.5f);
	}

	// An item the player found in another closeup.
	static string Found(string item) {
		// Puts the item straight into the inventory at screen origin. Returns its type so the call
		// can be the first argument of Use.
		Inventory.instance.CollectItem(item, Vector2.zero, true);
		return item;
	}

	// The player selects the item in the inventory and uses it on the target.
	void Use(string item, Component target) {
		// The item's button is pressed only when it is not already the selected type, so an item
		// still in hand is not pressed again between two uses.
		if (Inventory.instance.GetSelectedItemType() != item) Host.Press(scene.Item(Inventory.instance.GetSlotPositionOfType(item)).button);
		Assert.True(Host.Click(target.gameObject));
		Host.Run(0.5f);
	}

	// --- Level 7 ---

	[Fact]
	public void Level7RobotGetsItsHeartAndArmAndThePcAndLaserStart() {
		Level(7, typeof(Rec7));
		var powerCode = scene.Closeup<Closeup7_3>(3);
		powerCode.powerNums = Enumerable.Range(0, 5).Select(i => {
			// Each number sits at x = i, and its id is its index 0 to 4.
			PowerNumber n = Fill(Part<PowerNumber>("number", powerCode, i));
			n.id = i;
			return n;
		}).ToArray();
		var desk = scene.Closeup<Closeup7_7>(7);
		Tappable paper = Part<Tappable>("paper", desk);
		Fill(desk);
		Interactable arm = Item("robotArm", scene.Closeup<Closeup7_12>(12), "Level7RobotArm");
		var room = scene.Closeup<Closeup7_10>(10);
		room.unicorn = Part<Slider>("unicorn", room);
		room.unicorn.endPosition = new Vector3(4, 0);
		// The carpet starts disabled below the unicorn; the test expects a tap on it to do nothing
		// until the unicorn has been pushed.
		room.carpet = Off(Part<Tappable>("carpet", room, 0, -2));
		room.disc = Off(Item("disc", room, "Level7Disc", 2, -2));
		room.disc.gameObject.SetActive(false);
		Fill(room).carpetOpen.SetActive(false);
		var pc = scene.Closeup<Closeup7_9>(9);
		UseTarget discTarget = Target("discTarget", pc, "Level7Disc");
		Tappable power = Part<Tappable>("powerButton", pc, 2);
		Fill(pc).disc.SetActive(false);
		var laser = scene.Closeup<Closeup7_11>(11);
		laser.button = Part<Tappable>("powerButton", laser);
		var bear = scene.Closeup<Closeup7_6>(6);
		bear.openerTarget = Target("openerTarget", bear, "Level7Opener");
		// The opener starts at -90 degrees with a maximum of 0, so turning it counterclockwise
		// raises it toward the top.
		bear.opener = Off(Part<Rotator>("openerUsable", bear));
		bear.opener.currentAngle = bear.opener.targetAngle = -90;
		bear.opener.maxAngle = 0;
		bear.opener.gameObject.SetActive(false);
		Fill(bear);
		var robot = scene.Closeup<Closeup7_8>(8);
		Tappable bottle = Part<Tappable>("bottle", robot), chips = Part<Tappable>("chips", robot, 1);
		robot.heartTarget = Off(Target("heartTarget", robot, "Level7Heart", 2));
		UseTarget armTarget = Target("armTarget", robot, "Level7RobotArm", 3);
		robot.puzzlePiece = Off(Item("puzzle", robot, "Level7PuzzlePiece", 4));
		// The arm's Animator starts disabled so the test can see that placing both parts turns it
		// on.
		Fill(robot).arm.AddComponent<Animator>().enabled = false;
		robot.robot.poses = Objects("pose", robot, 3);
		scene.Start();

		// the papers on the desk slide aside one after the other
		Open(7);
		// Three taps are made, but the expected record holds two MovePaper entries.
		for (int i = 0; i < 3; i++) Host.Click(paper.gameObject);
		Host.Press(scene.back);

		TapArea toShelf = Open(12);
		Take(arm);
		// Taking the arm disables the main view's area that led to the shelf.
		Assert.False(toShelf.isEnabled);
		Host.Press(scene.back);

		// the unicorn pushed along lets the carpet unfold, which hides the disc
		Open(10);
		Host.Click(room.carpet.gameObject);
		Assert.False(room.carpetOpen.activeSelf);
		Host.Drag(room.unicorn.gameObject, new Vector3(4, 0));
		Host.Click(room.carpet.gameObject);
		Take(room.disc);
		Host.Press(scene.back);
		// The drag covered the unicorn's full endPosition of 4 units, so progress reads 1.
		Assert.Equal(1f, room.unicornProgress, 2);

		Open(9);
		Use("Level7Disc", discTarget);
		Host.Click(power.gameObject);
		Host.Run(1.5f);
		Assert.True(pc.disc.activeSelf);
		Host.Press(scene.back);

		// the power code in, the laser's button shows the hint
		Open(3);
		// Each digit of "16325" is the tap count for that number. For example, number 0 is tapped
		// once, number 1 six times and number 4 five times. Subtracting '0' turns the character
		// into its count.
		for (int i = 0; i < 5; i++) for (int k = 0; k < "16325"[i] - '0'; k++) Host.Click(powerCode.powerNums[i].gameObject);
		Host.Press(scene.back);
		Assert.True(laser.button.hasHint);

		Open(11);
		Host.Click(laser.button.gameObject);
		Host.Run(0.5f);
		Host.Press(scene.back);

		// the opener turned up to the top takes the bear's heart out
		Open(6);
		Use(Found("Level7Opener"), bear.openerTarget);
		// The mouse is held on the opener and walked counterclockwise around the world origin,
		// where the opener sits. It moves from 0 to 120 degrees in 10 degree steps, one frame
		// each, 13 positions in all.
		Host.MouseDown(bear.opener.gameObject);
		for (float a = 0; a <= 120; a += 10) {
			Host.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(Mathf.Cos(a * Mathf.Deg2Rad), Mathf.Sin(a * Mathf.Deg2Rad))));
			Host.Step();
		}
		// The two second run comes before MouseUp, so the opener is still held while it settles.
		Host.Run(2);
		Host.MouseUp();
		Host.Run(1.5f);
		Assert.False(bear.heartMetal.activeSelf);
		Host.Press(scene.back);

		Open(8);
		Host.Click(bottle.gameObject);
		// The bottle alone does not enable the heart target; the chips must come off too.
		Assert.False(robot.heartTarget.isEnabled);
		Host.Click(chips.gameObject);
		Use("Level7Heart", robot.heartTarget);
		Use("Level7RobotArm", armTarget);
		// both placed, the robot finishes its task in a cut scene
		Assert.True(scene.level.inCutScene && robot.arm.GetComponent<Animator>().enabled);
		Host.Run(1.5f);
		Take(robot.puzzlePiece);
		Assert.Equal(2, robot.robot.state);
		// Slot 0 holds the puzzle piece and slot 1 is empty, so the heart and the arm were both
		// used up.
		Assert.Equal(new[] { "Level7PuzzlePiece", null }, new[] { 0, 1 }.Select(i => scene.Item(i)?.type));

		// RemoveAll returns how many entries it removed. Taking these interleaved entries out
		// first lets the next assert check the order of the rest.
		Assert.Equal(18, actions.RemoveAll(a => a == "UpdateButtonState"));
		Assert.Equal(new[] { "MovePaper", "MovePaper", "CarpetUnfolded", "UpdateUnicornPosition", "DiscPutIn", "powerButtonPressed",
			"LaserActivated", "openerPutOn", "bearHeartRemoved", "UpdateOpener", "bottleRemoved", "chipsRemoved", "heartPlaced", "armPlaced" }, actions);
	}

	// --- Level 9 ---

	// The door (closeup 6): slots 0, 1 and 2 take tiles of type 0 turned 90, 0 and 180 degrees; the first two start swapped,
	// the third in place a hair short of 180; tiles[i] is the tile of slot i. The slots start before their tiles.
	Closeup9_6 Door() {
		var c = scene.Closeup<Closeup9_6>(6);
		// Four slots are made. The fourth gets a tile of type 1 that already sits at its correct
		// angle of 0.
		c.Slots = Enumerable.Range(0, 4).Select(i => Part<Tile9Slot>("slot", c)).ToArray();
		Tile9 Tile(int type, float angle, float x) {
			// Each tile is built on a SpriteRenderer before Tile9 is added, with its angle set on
			// the transform.
			Transform t = Make<SpriteRenderer>("tile", c.transform).transform;
			t.localPosition = new Vector3(x, 0);
			t.localEulerAngles = new Vector3(0, 0, angle);
			Tile9 tile = t.gameObject.AddComponent<Tile9>();
			tile.type = type;
			return tile;
		}
		c.tiles = new[] { Tile(0, 90, 1), Tile(0, 0, 0), Tile(0, 179.999f, 2), Tile(1, 0, 3) };
		// held[i] is the tile slot i starts with, and angles[i] is the rotation slot i needs. Slot
		// 0 holds tile 1 at 0 degrees but needs 90. Slot 1 holds tile 0 at 90 but needs 0. So one
		// swap of the two fixes both.
		int[] held = { 1, 0, 2, 3 }, angles = { 90, 0, 180, 0 };
		for (int i = 0; i < 4; i++) {
			c.Slots[i].tile = c.tiles[held[i]];
			// The type a slot expects is the type of tiles[i], so tiles[i] is the tile that
			// completes slot i.
			c.Slots[i].correctType = c.tiles[i].type;
			c.Slots[i].correctRotation = angles[i];
		}
		c.keysTarget = Target("keyTarget", c, "Level9Keys", 5);
		c.keysTarget.gameObject.SetActive(false);
		c.keys = Objects("key", c, 3);
		c.keysRotated = Objects("turnedKey", c, 3);
		foreach (GameObject key in c.keysRotated) key.SetActive(false);
		// Three key taps named key1 to key3 sit at x = 1 to 3 below the tiles, disabled until the
		// keys are used.
		c.keyTapAreas = Enumerable.Range(1, 3).Select(i => Off(Part<Tappable>("key" + i, c, i, -2))).ToArray();
		return c;
	}

	// The engine (closeup 9): pipes 2, 0, 1 in slots 0, 1, 2 under one rotator; slot i takes pipe i, slot 0 turned 60 degrees.
	Closeup9_9 Engine() {
		var c = scene.Closeup<Closeup9_9>(9);
		c.pipes = new Pipe[3];
		// start[i] is the pipe id slot i holds. pipes is indexed by id, so pipes[i] is always pipe
		// i, wherever it sits.
		int[] start = { 2, 0, 1 };
		c.pipeSlots = Enumerable.Range(0, 3).Select(i => {
			PipeSlot s = Part<PipeSlot>("pipeSlot", c);
			s.main = c;
			s.correctId = i;
			s.correctRotation = i == 0 ? 60 : 0;
			s.pipe = c.pipes[start[i]] = Make<Pipe>("pipe", c.transform);
			s.pipe.id = start[i];
			// Pipes stand in a row at x = 0, 2 and 4, three units up.
			s.pipe.transform.localPosition = new Vector3(2 * i, 3);
			return s;
		}).ToArray();
		// One rotator at (2, 5) is given every slot, so a tap on it moves all three pipes.
		PipeRotator rotator = Part<PipeRotator>("rotator", c, 2, 5);
		rotator.main = c;
		rotator.pipeSlots = c.pipeSlots;
		c.rotators = new[] { rotator };
		return c;
	}

	[Fact]
	public void Level9TubeFilledAndPouredKeysFoundDoorAndEnginePuzzlesSolved() {
		Level(9, typeof(Rec9));
		var crates = Fill(scene.Closeup<Closeup9_4>(4));
		crates.openCap.SetActive(false);
		var bagView = Fill(scene.Closeup<Closeup9_7>(7));
		bagView.keys.SetActive(false);
		var barrel = scene.Closeup<Closeup9_5>(5);
		UseTarget hoseTarget = Target("barrelPosition", barrel, "Level9Hose");
		// The full tube starts disabled in the barrel; the test expects it takeable only after the
		// hose has run.
		barrel.fullTube = Off(Item("tubeFull", barrel, "Level9FullTube", 2));
		Fill(barrel).hose.SetActive(false);
		var tank = scene.Closeup<Closeup9_3>(3);
		Tappable cap = Part<Tappable>("cap", tank);
		UseTarget tapeTarget = Target("tapeTarget", tank, "Level9Tape", 1);
		// The tank's tube target starts off. The first pour, made before the cap is opened, is
		// expected to change nothing.
		tank.tubeTarget = Off(Target("tubeTarget", tank, "Level9FullTube", 2));
		Fill(tank).tape.SetActive(false);
		var bag = scene.Closeup<Closeup9_8>(8);
		bag.zip = Part<Slider>("zip", bag);
		bag.zip.snap = true;
		// The zip snaps to either end of its three unit run, so dragging it fully opens the bag.
		bag.zip.snapPositions = new[] { 0f, 1f };
		bag.zip.endPosition = new Vector3(3, 0);
		bag.keys = Off(Item("keys", bag, "Level9Keys", 0, -2));
		Closeup9_6 door = Door();
		Closeup9_9 engine = Engine();
		scene.Start();

		// the hose fills the tube from the barrel
		Open(5);
		Use(Found("Level9Hose"), hoseTarget);
		// The 2.5 seconds run gives the filling time before the tube is taken.
		Host.Run(2.5f);
		Take(barrel.fullTube);
		Host.Press(scene.back);

		// poured into the open tank before it is taped, the gas leaks and the tube comes back
		Open(3);
		Use("Level9FullTube", tank.tubeTarget);
		Host.Click(cap.gameObject);
		Assert.True(crates.openCap.activeSelf);
		// With the cap open but no tape, the pour leaks gas and the full tube returns to inventory
		// slot 0.
		Use("Level9FullTube", tank.tubeTarget);
		Host.Run(1.5f);
		Assert.True(tank.gasLeak.isPlaying);
		Assert.Equal("Level9FullTube", scene.Item(0).type);
		Use(Found("Level9Tape"), tapeTarget);
		Assert.False(crates.liquid.activeSelf);
		// After the tape the pour succeeds: the tube leaves slot 0, its target goes off and the
		// crate's open cap is hidden again.
		Use("Level9FullTube", tank.tubeTarget);
		Assert.Null(scene.Item(0));
		Assert.False(tank.tubeTarget.isEnabled || crates.openCap.activeSelf);
		Host.Press(scene.back);

		TapArea toBag = Open(8);
		Host.Drag(bag.zip.gameObject, new Vector3(3, 0));
		Host.Run(1);
		Take(bag.keys);
		// Taking the keys disables the way into the bag, and the keys appear in closeup 7.
		Assert.False(toBag.isEnabled);
		Assert.True(bagView.keys.activeSelf);
		Host.Press(scene.back);

		// a tile tapped twice stays the only one selected; the next one swaps with it
		Open(6);
		Host.Click(door.Slots[0].gameObject);
		Host.Click(door.Slots[0].gameObject);
		Assert.False(door.isComplete);
		// Tapping slot 1 swaps its tile with the one selected in slot 0. The test expects this
		// single swap to complete the door, since tile 2's 179.999 degrees is accepted as 180.
		Host.Click(door.Slots[1].gameObject);
		Assert.True(door.isComplete);
		Use("Level9Keys", door.keysTarget);
		Host.Run(1.5f);
		foreach (Tappable key in door.keyTapAreas) Host.Click(key.gameObject);
		Assert.All(door.keysRotated, k => Assert.True(k.activeSelf));
		Host.Run(1.5f);
		// Turning all three keys hides the barrel closeup's door1 after the run.
		Assert.False(barrel.door1.activeSelf);
		Host.Press(scene.back);

		// the rotator brings each pipe to its place, where the first one still has to be turned
		Open(9);
		Host.Click(engine.rotators[0].gameObject);
		Host.Run(0.5f);
		Assert.False(engine.isComplete);
		Host.Click(engine.pipeSlots[0].gameObject);
		Host.Run(0.5f);
		Assert.True(engine.isComplete);
		Assert.Equal(60f, engine.pipes[0].transform.localEulerAngles.z, 2);
		// Once solved, the slot and the rotator components are disabled, so further taps change
		// nothing.
		Assert.False(engine.pipeSlots[0].enabled || engine.rotators[0].enabled);

		Assert.Equal(new[] { "HosePut", "TubeFilled", "TubeTaken", "OpenCap", "TapePut", "GasPoured", "ShowKeys",
			"DoorPuzzleSolved", "OpenDoor", "EnginePuzzleSolved" }, actions);
	}

	[Fact]
	public void CrateBoardsComeOffInOrderOnceTheirNailsAreOutAndTheSecondCrateUsesUpTheAdze() {
		Level(9);
		var c = scene.Closeup<Closeup9_4>(4);
		// the adze works on each target and stays in the inventory
		UseTarget[] Targets(string name, int count, bool on) => Enumerable.Range(0, count).Select(i => {
			UseTarget t = Target(name + i, c, "Level9Tesla");
			(t.remove, t.Animation, t.isEnabled) = (false, UseTarget.AnimationType.Default, on);
			return t;
		}).ToArray();
		UseTarget[] nailTargets = Targets("nailTarget", 4, true);
		c.boardTargets = Targets("boardTarget", 2, false);
		c.crateTargets = Targets("crateTarget", 2, false);
		// nails 2i and 2i+1 hold board i; board 0 (the outer one) and 1 close crate 0; crate 1 has none left
		c.nails = Enumerable.Range(0, 4).Select(i => Fill(Make<Nail>("nail", c.transform))).ToArray();
		c.boards = Enumerable.Range(0, 2).Select(i => Fill(Make<CrateBoard>("board", c.transform))).ToArray();
		// i / 2 rounds down: nails 0 and 1 give boardId 0, nails 2 and 3 give boardId 1.
		for (int i = 0; i < 4; i++) c.nails[i].boardId = i / 2;
		// Board 0 gets orderId 2 and board 1 gets orderId 1.
		for (int i = 0; i < 2; i++) c.boards[i].orderId = 2 - i;
		foreach (CrateBoard b in c.boards) b.obj.gameObject.AddComponent<SpriteRenderer>();
		c.crates = Enumerable.Range(0, 2).Select(i => Fill(Make<Crate>("crate" + i, c.transform))).ToArray();
		foreach (Crate crate in c.crates) crate.item.isEnabled = false;
		(c.crates[1].boards, c.crateTargets[1].isEnabled) = (0, true);
		Fill(c);
		scene.Start();
		Open(4);

		Found("Level9Tesla");
		// With nails 0 to 2 out, board 0's nails are all gone but one of board 1's remains. Only
		// board 0's target is expected to be on.
		for (int i = 0; i < 3; i++) Use("Level9Tesla", nailTargets[i]);
		Assert.True(c.boardTargets[0].isEnabled);
		Assert.False(c.boardTargets[1].isEnabled);
		Use("Level9Tesla", nailTargets[3]);
		// Board 1 is freed, but the test expects it to stay shown in the main camera while board 0
		// is still on.
		Use("Level9Tesla", c.boardTargets[1]);
		Assert.True(c.boards[1].mainCameraBoard.activeSelf);
		Use("Level9Tesla", c.boardTargets[0]);
		Assert.False(c.crateTargets[0].isEnabled);
		Use("Level9Tesla", c.boardTargets[1]);
		Assert.False(c.boards[1].mainCameraBoard.activeSelf);
		Use("Level9Tesla", c.crateTargets[0]);
		Assert.True(c.crates[0].item.isEnabled);
		// Opening crate 0 leaves the tool in slot 0; opening crate 1 after it empties the slot.
		Assert.Equal("Level9Tesla", scene.Item(0).type);
		Use("Level9Tesla", c.crateTargets[1]);
		Assert.True(c.crates[1].item.isEnabled);
		Assert.Null(scene.Item(0));
		// Each action is expected once, though nails and boards were handled several times.
		Assert.Equal(new[] { "RemoveNail", "RemoveBoard", "crate0Opened", "crate1Opened" }, actions);
	}

	[Fact]
	public void DoorTilesAndEnginePipesSolveOnlyInPlaceAndTurnedRightAndSkipForcesThem() {
		Level(9);
		Closeup9_6 door = Door();
		Closeup9_9 engine = Engine();
		scene.Start();

		// a tile of the wrong type swapped in; skipped, the tiles go to their slots
		Open(6);
		Host.Click(door.Slots[0].gameObject);
		// Slot 3 holds the type 1 tile, so slot 0 now has the wrong type and the door stays
		// incomplete.
		Host.Click(door.Slots[3].gameObject);
		Assert.Same(door.tiles[3], door.Slots[0].tile);
		Assert.False(door.isComplete);
		door.SkipPuzzle();
		// Skipping hides slot 0 at once; the tiles reach their slots during the run that follows.
		Assert.False(door.Slots[0].gameObject.activeSelf);
		Host.Run(1);
		Assert.True(door.isComplete);
		Assert.Equal(door.tiles, door.Slots.Select(s => s.tile));
		Assert.True(door.keysTarget.isEnabled && door.keysTarget.gameObject.activeSelf);
		Host.Press(scene.back);

		// pipe 2 turned to the angle of slot 0 is not pipe 0; skipped, each pipe goes to its slot at its angle
		Open(9);
		// Slot 0 holds pipe 2, which the tap turns to the slot's 60 degrees, but the id is wrong.
		Host.Click(engine.pipeSlots[0].gameObject);
		Host.Run(0.5f);
		Assert.False(engine.isComplete);
		engine.SkipPuzzle();
		// The skip disables the slot and the rotator at once, before the pipes finish moving.
		Assert.False(engine.pipeSlots[0].enabled || engine.rotators[0].enabled);
		Host.Run(1);
		Assert.True(engine.isComplete);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(engine.pipeSlots[i].transform.position, engine.pipes[i].transform.position);
			Assert.Equal(i == 0 ? 60f : 0, engine.pipes[i].transform.localEulerAngles.z, 2);
		}
		Assert.Equal(new[] { "DoorPuzzleSolved", "EnginePuzzleSolved" }, actions);
	}

	// --- Level 10 ---

	// The numbers (closeup 8): four blocks, the wheel turning on tile (1,2), the "wheel" area off until the element is in.
	Closeup10_8 Numbers() {
		var c = scene.Closeup<Closeup10_8>(8);
		// One sprite is shared by all four blocks, so an Assert.Same against it shows a block has
		// snapped.
		Sprite snapped = new Sprite { name = "snapped" };
		c.blocks = Enumerable.Range(0, 4).Select(i => {
			Block b = Make<Block>("block" + i, c.transform);
			b.main = c;
			b.image = b.gameObject.AddComponent<SpriteRenderer>();
			b.snappedSprite = snapped;
			return b;
		}).ToArray();
		c.wheel = Make<Transform>("wheel", c.transform).gameObject;
		// The wheel is placed by the closeup's own tile to world mapping, so it sits exactly on
		// tile (1, 2).
		c.wheel.transform.position = c.GetTilePosition(new Vector2(1, 2));
		c.element = Make<Transform>("element", c.transform).gameObject;
		c.element.SetActive(false);
		// The element target at x = 5 accepts Level10Element; using it is what the tests rely on
		// to start the puzzle.
		Target("elementUseTarget", c, "Level10Element", 5);
		Off(scene.Area("wheel", c));
		scene.Area("reset", c);
		return c;
	}

	/// <summary>
	/// The first TapArea under the closeup with that id; First throws if there is none.
	/// </summary>
	static TapArea Area(Closeup c, string id) => c.GetComponentsInChildren<TapArea>().First(a => a.id == id);

	[Fact]
	public void Level10ProjectorColumnDrawerAndStage() {
		Level(10, typeof(Rec10));
		var balcony = Fill(scene.Closeup<Closeup10_2>(2));
		Off(balcony.egg);
		// The main view's way to the numbers starts off; the test expects opening the column door
		// to enable it.
		TapArea mainToNumbers = Off(scene.Area("closeupBtn8"));
		var button = scene.Closeup<Closeup10_5>(5);
		Tappable push = Part<Tappable>("push", button);
		Fill(button).buttonPushed.SetActive(false);
		var column = scene.Closeup<Closeup10_3>(3);
		Tappable columnDoor = Part<Tappable>("open", column);
		TapArea toNumbers = Off(scene.Area("closeupBtn8", column));
		Fill(column).columnDoor.SetActive(false);
		foreach (GameObject g in new[] { column.projector, column.drawerOpen, column.puzzleActive }) g.SetActive(false);
		Closeup10_8 numbers = Numbers();
		var drawer = scene.Closeup<Closeup10_4>(4);
		Tappable handle = Part<Tappable>("open", drawer);
		drawer.scissors = Off(Item("scissors", drawer, "Level10Scissors", 2));
		Fill(drawer).drawerOpen.SetActive(false);
		var stage = scene.Closeup<Closeup10_1>(1);
		UseTarget rope = Target("rope", stage, "Level10Scissors");
		// The curtain runs from (0, 2) to (3, 2) and snaps to either end.
		stage.curtain = Part<Slider>("curtainRight", stage, 0, 2);
		stage.curtain.snap = true;
		stage.curtain.snapPositions = new[] { 0f, 1f };
		(stage.curtain.startPosition, stage.curtain.endPosition) = (new Vector3(0, 2), new Vector3(3, 2));
		UseTarget meat = Target("singerTargetMeat", stage, "Level10Meat", 5), glass = Target("singerTargetEgg", stage, "Level10GlassStirred", 5);
		(stage.singerTargetMeat, stage.singerTargetEgg) = (meat.gameObject, glass.gameObject);
		meat.gameObject.SetActive(false); // both targets off until an item is picked up
		glass.gameObject.SetActive(false);
		Fill(stage).woman.poses = Objects("pose", stage, 3);
		stage.sackRope.AddComponent<Animator>();
		stage.projector.SetActive(false);
		scene.Start();

		Open(5);
		Host.Click(push.gameObject);
		// One push shows the projector in the button, stage and column closeups.
		Assert.True(button.buttonPushed.activeSelf && stage.projector.activeSelf && column.projector.activeSelf);
		Host.Press(scene.back);

		// the column opens on the numbers puzzle
		Open(3);
		Host.Click(toNumbers.gameObject);
		// The column's area to the numbers is still off, so the tap opens nothing.
		Assert.Null(scene.level.openCloseup as Closeup10_8);
		Host.Click(columnDoor.gameObject);
		Assert.True(mainToNumbers.isEnabled);
		// After the door opens, one second passes before the area is tapped.
		Host.Run(1);
		Host.Click(toNumbers.gameObject);
		Assert.Same(numbers, scene.level.openCloseup);
		Use(Found("Level10Element"), numbers.GetComponentInChildren<UseTarget>());
		Assert.True(column.puzzleActive.activeSelf);
		Host.Press(scene.back);
		Host.Press(scene.back);

		Open(4);
		Host.Click(handle.gameObject);
		Take(drawer.scissors);
		Assert.True(column.drawerOpen.activeSelf);
		Host.Press(scene.back);

		// the rope cut, the curtain drawn and opened again; the singer fed, then given her drink
		Open(1);
		Use("Level10Scissors", rope);
		// Cutting the rope enables the balcony's egg and hides the rope on stage.
		Assert.True(balcony.egg.isEnabled && !stage.rope.activeSelf);
		Host.Drag(stage.curtain.gameObject, new Vector3(3, 2));
		Host.Drag(stage.curtain.gameObject, new Vector3(0, 2));
		// each target is on only while its item is in hand
		Use(Found("Level10Meat"), meat);
		// After the meat is used, both singer targets are hidden again.
		Assert.False(meat.gameObject.activeSelf || glass.gameObject.activeSelf);
		Use(Found("Level10GlassStirred"), glass);
		Assert.Equal(1, stage.woman.state);

		// the level gone, an item picked up reaches none of its closeups
		Object.Destroy(scene.level.gameObject);
		Host.Step();
		// Selecting a fresh meat with the level gone must not show the meat target again.
		Host.Press(scene.Item(Inventory.instance.GetSlotPositionOfType(Found("Level10Meat"))).button);
		Assert.False(meat.gameObject.activeSelf);

		Assert.Equal(new[] { "TurnOnProjector", "ColumnDoorOpened", "PuzzleActivated", "DrawerOpened", "CurtainOpened", "RopeCut",
			"CurtainClosed", "CurtainOpened", "SetHappyState", "SetSingingState" }, actions);
	}

	[Fact]
	public void NumberBlocksSlidAndTurnedOnTheWheelIntoOrderCompleteThePuzzle() {
		Level(10);
		Closeup10_8 c = Numbers();
		scene.Start();
		Open(8);
		Use(Found("Level10Element"), c.GetComponentInChildren<UseTarget>());
		// Block 2 is set just under 0 degrees to check that such a tilt still counts as upright.
		c.blocks[2].transform.localRotation = Quaternion.Euler(0, 0, -0.001f); // upright but for a rounding error

		// "bxy": block b to tile (x,y); "W": the wheel turns
		foreach (string move in "132 230 W 122 233 330 332 030 W 110 W 322 032 130 W 310 300 W 022 132 W 010 030 W 122 032 330 W 110 120 W 022 332 W 010 000 110 W 322 230 220 332 330".Split(' ')) {
			if (move == "W") {
				Host.Click(Area(c, "wheel").gameObject);
			} else {
				Host.Drag(c.blocks[move[0] - '0'].gameObject, c.GetTilePosition(new Vector2(move[1] - '0', move[2] - '0')));
			}
			// Each move gets half a second to finish before the next one.
			Host.Run(0.5f);
		}
		Assert.True(c.isComplete);
		Assert.Equal(Enumerable.Range(0, 4).Select(i => new Vector2(i, 0)), c.blocks.Select(b => b.tile));
		Assert.All(c.blocks, b => Assert.Same(b.snappedSprite, b.image.sprite));
		// Only block 0 is checked for being inactive after completion.
		Assert.False(c.blocks[0].active);
		Assert.Equal(new[] { "PuzzleActivated", "NumbersPuzzleComplete" }, actions);
	}

	[Fact]
	public void NumberBlocksStopAtWallsTheWheelTurnsOnceAtATimeAndResetOrSkipSetThemOut() {
		Level(10);
		Closeup10_8 c = Numbers();
		scene.Start();
		Open(8);
		Use(Found("Level10Element"), c.GetComponentInChildren<UseTarget>());
		Block three = c.blocks[3];
		Host.Drag(three.gameObject, c.GetTilePosition(new Vector2(1, 3)));
		Host.Run(0.5f);
		// The drag toward (1, 3) stops at (1, 1), so something between blocks the slide.
		Assert.Equal(new Vector2(1, 1), three.tile);
		// a second tap while the wheel turns is lost: one quarter turn carries the block to (2,2)
		Host.Click(Area(c, "wheel").gameObject);
		Host.Click(Area(c, "wheel").gameObject);
		Host.Run(0.5f);
		// A single quarter turn leaves the wheel at 270 degrees, which is -90 read back as a
		// positive angle. The block on it is carried to (2, 2) and turned to 180.
		Assert.Equal(270f, c.wheel.transform.localEulerAngles.z, 2);
		Assert.Equal(new Vector2(2, 2), three.tile);
		Assert.Equal(180f, three.transform.eulerAngles.z, 2);

		Host.Click(Area(c, "reset").gameObject);
		Host.Run(0.5f);
		// Reset sets block 3 back to tile (1, 0) at 270 degrees and the wheel back to 0.
		Assert.Equal(new Vector2(1, 0), three.tile);
		Assert.Equal(270f, three.transform.eulerAngles.z, 2);
		Assert.Equal(0f, c.wheel.transform.localEulerAngles.z, 2);

		c.SkipPuzzle();
		// Right after the skip, the wheel area and the block are already off, before the blocks
		// move.
		Assert.False(Area(c, "wheel").isEnabled || three.active);
		Host.Run(1.5f);
		Assert.True(c.isComplete);
		Assert.Equal(Enumerable.Range(0, 4).Select(i => new Vector2(i, 0)), c.blocks.Select(b => b.tile));
		Assert.All(c.blocks, b => Assert.Equal(0f, b.transform.eulerAngles.z, 2));
		Assert.Equal(new[] { "PuzzleActivated", "NumbersPuzzleComplete" }, actions);
	}

	[Fact]
	public void JewelryBoxMarblesMoveByTapsAndATurnUntilSolvedAndResetSetsThemBack() {
		Level(10, typeof(Rec10));
		var drawer = Fill(scene.Closeup<Closeup10_4>(4));
		Off(drawer.spoon);
		var column = Fill(scene.Closeup<Closeup10_3>(3));
		var c = scene.Closeup<Closeup10_7>(7);
		c.resetButton = Part<Tappable>("reset", c, 5);
		// The pad is both the empty pad and the current empty slot. Its grid position (-1, -1)
		// lies on no ring.
		c.emptyPad = c.currentEmptySlot = Make<MarbleSlot>("pad", c.transform);
		c.emptyPad.gridPosition = new Vector2(-1, -1);
		c.rotators = new RingRotator[3];
		c.marbles = new Marble[24];
		var slots = new MarbleSlot[3][];
		// ring r: slot (k, r) at 45k degrees, radius r+1, type "abc"[r], holding marbles[8r+k]
		for (int r = 0; r < 3; r++) {
			RingRotator ring = c.rotators[r] = Part<RingRotator>("ring" + r, c);
			(ring.main, ring.Id, slots[r]) = (c, r, new MarbleSlot[8]);
			for (int k = 0; k < 8; k++) {
				MarbleSlot s = slots[r][k] = Make<MarbleSlot>("slot", ring.transform);
				// For example, ring 1's slot 2 sits at 90 degrees with radius 2, which is local
				// position (0, 2).
				s.transform.localPosition = Quaternion.AngleAxis(45 * k, Vector3.forward) * new Vector3(r + 1, 0);
				(s.gridPosition, s.type) = (new Vector2(k, r), "abc"[r].ToString());
				Marble m = c.marbles[8 * r + k] = Make<Marble>("marble", s.transform);
				(m.gridPosition, m.color) = (s.gridPosition, s.type);
			}
		}
		(c.innerMarbleSlots, c.middleMarbleSlots, c.outerMarbleSlots) = (slots[0], slots[1], slots[2]);
		(c.marbles[1].color, c.marbles[8].color) = ("b", "a");
		scene.Start();
		Open(7);

		// a tap on a marble lands on a ring (MouseDown puts the mouse at the ring's centre: it moves before release)
		void Tap(int ring, int marble) {
			Host.MouseDown(c.rotators[ring].gameObject);
			Host.MoveMouse(Camera.main.WorldToScreenPoint(c.marbles[marble].transform.position));
			Host.MouseUp();
			Host.Run(0.5f);
		}
		Tap(0, 0);
		Tap(1, 8);
		// Inner marble 0 went to the pad, so middle marble 8 moved into the empty inner slot 0.
		Assert.Same(slots[0][0].transform, c.marbles[8].transform.parent);
		// Reset sends every marble back to its own slot at zero local position.
		Host.Click(c.resetButton.gameObject);
		Assert.All(c.marbles.Select((m, i) => m.transform.parent == slots[i / 8][i % 8].transform && m.transform.localPosition == Vector3.zero), Assert.True);

		// inner 0 to the pad, middle 0 in, the middle ring turns 45 degrees, inner 1 to middle 0, the pad's marble to inner 1
		Tap(0, 0);
		Tap(1, 8);
		// Dragging to (2.5, 2.5), 45 degrees from the centre, turns the middle ring by one slot.
		Host.Drag(c.rotators[1].gameObject, new Vector3(2.5f, 2.5f));
		Host.Run(0.5f);
		Tap(0, 1);
		// Nothing is recorded until the last move completes the box.
		Assert.Empty(actions);
		Tap(0, 0);
		Host.Run(1.5f);
		Assert.True(c.isComplete);
		Assert.All(slots.SelectMany(s => s), s => Assert.True(s.correct));
		// When solved, the reset button and all ring rotators are disabled.
		Assert.False(c.resetButton.isEnabled || c.rotators.Any(r => r.enabled));
		Assert.Equal(new[] { "JewelryPuzzleSolved" }, actions);
		// the box opens in the drawer, where the spoon can be taken
		Assert.Same(drawer, scene.level.openCloseup);
		Assert.True(drawer.spoon.isEnabled && !column.puzzle.activeSelf);
	}
}
