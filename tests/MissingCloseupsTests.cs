/*
 * Drives puzzle closeups through a simulated host. Each test builds a LevelScene and attaches the
 * parts a closeup needs, either through Fill or by hand with Part and Child. It then calls
 * scene.Start, opens the closeup through its main-view area, and clicks, drags or holds on
 * objects. Finally it checks the puzzle's state, the inventory and the analytics events recorded.
 * The builders must run before scene.Start, and Part and Open use the scene field, so each test
 * assigns it first, either directly or through Level3.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class MissingCloseupsTests : GameTest {
	/// <summary>
	/// Shared by every helper; Part and Open read it, so it must be set before either is called.
	/// </summary>
	LevelScene scene;
	/// <summary>
	/// Unit directions used both as pencil directions, which Draw matches by equality, and as the
	/// sides of the ball's frame.
	/// </summary>
	static readonly Vector2 R = new Vector2(1, 0), L = new Vector2(-1, 0), U = new Vector2(0, 1), D = new Vector2(0, -1);

	/// <summary>
	/// Adds a T on a new object under the closeup at (x, y), going through the scene.
	/// </summary>
	T Part<T>(string name, Component closeup, float x = 0, float y = 0) where T : Component {
		return scene.Add<T>(name, closeup, new Vector3(x, y));
	}

	// The player taps the main view's area that opens closeup id.
	void Open(int id) {
		// The test fails here if Host.Click reports false for the area.
		Assert.True(Host.Click(scene.Area("closeupBtn" + id).gameObject));
	}

	// A plain object, with no collider unless given one.
	static GameObject Child(string name, Component parent, float x = 0, float y = 0, params System.Type[] components) {
		GameObject go = new GameObject(name, components);
		// Passing false keeps local values, so the localPosition set next is relative to the
		// parent.
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	// Level 3 with its scene objects and the guard's closeup 1, which the cross puzzle hands over to.
	Closeup3_1 Level3() {
		scene = new LevelScene(typeof(Level3), 3);
		Fill(scene.level);
		Closeup3_1 guard = Fill(scene.Closeup<Closeup3_1>(1));
		guard.character.poses = new[] { new GameObject("pose0"), new GameObject("pose1") };
		guard.muffin.isEnabled = false;
		// Later assertions then see only events raised after this point.
		Analytics.sent.Clear();
		return guard;
	}

	// The safe's keypad (closeup 5), its code 1593; buttons[n] is the key of KeyType n.
	Closeup3_5 Safe() {
		Closeup3_5 c = Fill(scene.Closeup<Closeup3_5>(5));
		c.code = "1593";
		c.item.itemId = "Level3Key";
		c.item.isEnabled = false;
		// One key per KeyType in enum order, spaced half a unit from x = -3, so a type with value
		// 4 sits at x = -1.
		c.buttons = System.Enum.GetValues(typeof(KeypadButton.KeyType)).Cast<KeypadButton.KeyType>().Select(t => {
			KeypadButton b = Part<KeypadButton>(t.ToString(), c, (int)t * 0.5f - 3, -2);
			b.type = t;
			return b;
		}).ToArray();
		return c;
	}

	// The cross grid (closeup 8): 3x3 slots at their positions, an O at (2,2); pencils right, left, up, down.
	Slot[,] grid;
	Closeup3_8 Cross() {
		Closeup3_8 c = scene.Closeup<Closeup3_8>(8);
		grid = new Slot[3, 3];
		for (int x = 0; x < 3; x++) {
			for (int y = 0; y < 3; y++) {
				// Each slot's index, world placement and position all agree, so grid[x, y] has
				// position (x, y).
				Slot s = grid[x, y] = Part<Slot>("slot" + x + y, c, x, y);
				s.position = new Vector2(x, y);
				s.image = Child("image", s).AddComponent<SpriteRenderer>();
			}
		}
		grid[2, 2].SetState(Slot.SlotState.O);
		// Cast flattens by the first index, so slots[0] is grid[0, 0] and slots[1] is grid[0, 1].
		c.slots = grid.Cast<Slot>().ToArray();
		// Pencil indices 0 to 3 are right, left, up and down, which the assertions after the first
		// click rely on.
		c.pencils = new[] { R, L, U, D }.Select(d => {
			PencilButton p = Part<PencilButton>("pencil", c, 5, 5);
			p.direction = d;
			return p;
		}).ToArray();
		return c;
	}

	// The lights (closeup 2): a 2x2 grid, (0,0) lit.
	Closeup7_2 Lights() {
		Closeup7_2 c = scene.Closeup<Closeup7_2>(2);
		Sprite lit = new Sprite { name = "lit" };
		// Slot order is (0,0), (1,0), (0,1), (1,1), so slots[3] is the corner diagonal to
		// slots[0].
		c.slots = new[] { (0, 0), (1, 0), (0, 1), (1, 1) }.Select(p => {
			LightSlot s = Part<LightSlot>("light", c, p.Item1, p.Item2);
			s.position = new Vector2(p.Item1, p.Item2);
			s.activeBox = lit;
			s.image = s.gameObject.AddComponent<SpriteRenderer>();
			return s;
		}).ToArray();
		c.slots[0].Activate();
		return c;
	}

	[Fact]
	public void KeypadCodeOpensSafeAndAWrongCodeClears() {
		Level3();
		Closeup3_5 c = Safe();
		scene.Start();
		Open(5);
		void Type(string keys) {
			foreach (char k in keys) {
				// 'E' maps to key 10, 'R' to key 11, and a digit to itself, so '5' - '0' gives key
				// 5.
				Host.Click(c.buttons[k == 'E' ? 10 : k == 'R' ? 11 : k - '0'].gameObject);
			}
		}

		Type("15");
		Assert.Equal("15", c.display.text);
		// R clears what was typed, so only the 9 typed after it shows.
		Type("R9");
		Assert.Equal("9", c.display.text);
		// A wrong code entered with E empties the display and raises no event.
		Type("R12345E");
		Assert.Equal("", c.display.text);
		Assert.False(c.isComplete);
		Assert.False(c.item.isEnabled);
		Assert.Empty(Analytics.sent);

		Type("1593E");
		Assert.True(c.isComplete);
		Assert.Contains(AnalyticsManager.OPEN_COMBINATION_SAFE, Analytics.sent);
		Assert.True(c.doorOpen.activeSelf);
		Assert.False(c.doorClosed.activeSelf);
		// Key 1 stands for all keys being disabled once the safe opens.
		Assert.False(c.buttons[1].isEnabled);
		Host.Click(c.item.gameObject);
		Assert.Equal("Level3Key", scene.Item(0).type);
	}

	[Fact]
	public void CrossLineCoveringEverySlotSolvesAndAStuckLineStartsAgain() {
		Closeup3_1 guard = Level3();
		Closeup3_8 c = Cross();
		scene.Start();
		Open(8);
		// The pencils stay hidden until a starting slot is clicked.
		Assert.All(c.pencils, p => Assert.False(p.gameObject.activeSelf));
		void Draw(params Vector2[] moves) {
			foreach (Vector2 d in moves) {
				Host.Click(c.pencils.First(p => p.direction == d).gameObject);
			}
		}

		Host.Click(grid[0, 0].gameObject);
		Assert.Equal(Slot.SlotState.X, grid[0, 0].state);
		Assert.Same(grid[1, 0], c.pencils[0].slot);
		Assert.Same(grid[0, 1], c.pencils[2].slot);
		// Left and down from (0,0) would leave the grid, so those pencils stay hidden.
		Assert.False(c.pencils[1].gameObject.activeSelf);
		Assert.False(c.pencils[3].gameObject.activeSelf);

		// right, up, left, up, right: the O at (2,2) ends the line with (2,0) and (2,1) left empty
		Draw(R, U, L, U, R);
		// That is the start plus five moves: (0,0), (1,0), (1,1), (0,1), (0,2), (1,2).
		Assert.Equal(6, c.slots.Count(s => s.state == Slot.SlotState.X));
		// With no free neighbour the line is stuck and every pencil hides.
		Assert.All(c.pencils, p => Assert.False(p.gameObject.activeSelf));
		Assert.False(c.isComplete);

		// Clicking the start again wipes the line back to just that slot.
		Host.Click(grid[0, 0].gameObject);
		Assert.Single(c.slots, s => s.state == Slot.SlotState.X);
		Assert.False(grid[1, 0].image.enabled);
		// This covers (0,1), (0,2), (1,2), (1,1), (1,0) and (2,0), seven X in all; only (2,1) is
		// left before every slot except the O is filled.
		Draw(U, U, R, D, D, R);
		Assert.False(c.isComplete);
		Draw(U);
		Assert.True(c.isComplete);
		Assert.All(c.slots, s => Assert.False(s.isEnabled));
		Assert.Contains(AnalyticsManager.SOLVE_CROSS_PUZZLE, Analytics.sent);
		// After the delay the guard's closeup opens with the muffin enabled, the handover the
		// cross puzzle makes.
		Host.Run(2.5f);
		Assert.Same(guard, scene.level.openCloseup);
		Assert.True(guard.muffin.isEnabled);
	}

	[Fact]
	public void SkippingFinishesEachPuzzle() {
		Level3();
		Closeup3_5 safe = Safe();
		Closeup3_8 cross = Cross();
		Closeup7_2 lights = Lights();
		Closeup5_8 box = scene.Closeup<Closeup5_8>(4);
		box.pins = Enumerable.Range(0, 4).Select(i => Child("pin" + i, box)).ToArray();
		box.ball = Part<Ball>("ball", box);
		box.item = Part<Interactable>("item", box);
		box.item.isEnabled = false;
		scene.Start();
		Closeup[] closeups = { safe, cross, lights, box };
		foreach (Closeup c in closeups) {
			// Skipping happens without opening any closeup.
			c.SkipPuzzle();
		}
		// Input is switched off at once, while completion is only checked after a second of host
		// time.
		Assert.False(safe.buttons[1].isEnabled || cross.slots[0].isEnabled || lights.slots[0].isEnabled || box.ball.isEnabled);
		Host.Run(1);
		Assert.All(closeups, c => Assert.True(c.isComplete));
		Assert.Equal("1593", safe.display.text);
		Assert.True(safe.item.isEnabled && box.item.isEnabled);
		// Eight X is every slot except the O at (2,2).
		Assert.Equal(8, cross.slots.Count(s => s.state == Slot.SlotState.X));
		Assert.All(lights.slots, s => Assert.Same(s.activeBox, s.image.sprite));
		Assert.All(box.pins, p => Assert.False(p.activeSelf));
		// Only the safe and the cross raise events, in that order.
		Assert.Equal(new[] { AnalyticsManager.OPEN_COMBINATION_SAFE, AnalyticsManager.SOLVE_CROSS_PUZZLE }, Analytics.sent);
	}

	[Fact]
	public void BallAtEachEdgeUnlocksItsPinAndAllFourOpenTheBox() {
		scene = new LevelScene(typeof(Level), 5);
		Closeup5_8 c = scene.Closeup<Closeup5_8>(8);
		c.pins = Enumerable.Range(0, 4).Select(i => Child("pin" + i, c)).ToArray();
		c.item = Part<Interactable>("item", c, 6, 0);
		c.item.isEnabled = false;
		c.ball = Part<Ball>("ball", c);
		Child("wheel", c, 0, 0, typeof(Wheel));
		// the frame the ball's raycasts stop at
		foreach (Vector2 side in new[] { L, R, D, U }) {
			// Walls sit 3.2 units out on each side: the side walls are 0.5 wide and 10 tall, the
			// top and bottom ones 10 wide and 0.5 tall.
			Child("wall", c, side.x * 3.2f, side.y * 3.2f, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = side.x != 0 ? new Vector2(0.5f, 10) : new Vector2(10, 0.5f);
		}
		scene.Start();
		Open(8);
		Host.Step();
		void Roll(float x, float y) {
			// Drags the ball three units in the given direction over 0.3 seconds, then lets 20
			// steps run.
			Host.Drag(c.ball.gameObject, c.ball.transform.position + new Vector3(x, y), 0.3f);
			Host.Step(20);
		}

		Roll(3, 0);
		Roll(-3, 0);
		Assert.False(c.pins[1].activeSelf);
		Assert.True(c.pins[0].activeSelf && c.pins[2].activeSelf && c.pins[3].activeSelf);
		Roll(0, 3);
		Roll(0, -3);
		Roll(-3, 0);
		Roll(3, 0);
		// Completion waits for the final roll down below.
		Assert.False(c.isComplete);
		Assert.False(c.item.isEnabled);
		Roll(0, -3);
		Assert.All(c.pins, p => Assert.False(p.activeSelf));
		Assert.True(c.isComplete);
		Assert.False(c.ball.isEnabled);
		Assert.True(c.item.isEnabled);
	}

	[Fact]
	public void LightPressTogglesItAndItsNeighboursUntilAllAreLit() {
		scene = new LevelScene(typeof(Level), 7);
		Closeup7_2 c = Lights();
		scene.Start();
		Open(2);
		bool[] Lit() => c.slots.Select(s => s.image.sprite == s.activeBox).ToArray();

		Host.Click(c.slots[0].gameObject);
		// Pressing (0,0) flips itself, (1,0) and (0,1); (1,1) is diagonal and stays off.
		Assert.Equal(new[] { false, true, true, false }, Lit());
		Host.Click(c.slots[0].gameObject);
		Assert.Equal(new[] { true, false, false, false }, Lit());
		Assert.False(c.isComplete);
		// Pressing (1,1) flips itself, (1,0) and (0,1), which lights all four.
		Host.Click(c.slots[3].gameObject);
		Assert.All(Lit(), Assert.True);
		Assert.True(c.isComplete);
		Assert.All(c.slots, s => Assert.False(s.isEnabled));
	}

	[Fact]
	public void CraneCarriesTheEngineIntoThePlaneOnlyThroughTheOpenLid() {
		scene = new LevelScene(typeof(Level), 9);
		Closeup9_1 view = Fill(scene.Closeup<Closeup9_1>(1));
		Closeup9_2 c = Fill(scene.Closeup<Closeup9_2>(2));
		// The lid starts closed.
		c.lidOpen.SetActive(false);
		Tappable lid = Part<Tappable>("lid", c, 4, -3);
		lid.Animation = Tappable.TappableType.Tap;
		MachineController crane = Part<MachineController>("crane", c);
		Fill(crane);
		crane.machine.transform.localPosition = new Vector3(-1, 3.5f);
		crane.hook.transform.localPosition = new Vector3(-1, 2.645f);
		ControllerButton Button(ControllerButton.Type type, int direction, float x) {
			ControllerButton b = Part<ControllerButton>(type + "" + direction, c, x, -4);
			b.type = type;
			b.direction = direction;
			b.controller = crane;
			return b;
		}
		ControllerButton left = Button(ControllerButton.Type.move, -1, -6), right = Button(ControllerButton.Type.move, 1, -5);
		ControllerButton down = Button(ControllerButton.Type.hook, -1, -4), grab = Button(ControllerButton.Type.grab, 0, -3);
		scene.Start();
		Open(2);
		void Hold(ControllerButton b) {
			// Holds the button for 30 steps, then releases and lets one more step run.
			Host.MouseDown(b.gameObject);
			Host.Step(30);
			Host.MouseUp();
			Host.Step();
		}

		Hold(left);
		Hold(down);
		Host.Click(grab.gameObject);
		Assert.True(crane.engineTaken);
		// Grabbing hides the engine in the view closeup 1.
		Assert.False(view.engine.activeSelf);
		Hold(right);
		Hold(down);
		// With the lid closed, holding down leaves the hook at its starting height of 2.645.
		Assert.Equal(2.645f, crane.hookPosition.y);
		Host.Click(grab.gameObject);
		Host.Run(1);
		Assert.False(c.isComplete);

		Host.Click(lid.gameObject);
		Assert.True(c.lidOpen.activeSelf);
		Assert.False(c.lidClosed.activeSelf);
		Hold(down);
		Host.Click(grab.gameObject);
		Host.Run(1);
		Assert.True(c.isComplete);
		Assert.Same(crane.plane.transform, crane.engine.transform.parent);
	}

	[Fact]
	public void DartsAreMirroredOnTheMainBoardAndScore126SolvesThem() {
		scene = new LevelScene(typeof(Level12), 12);
		Closeup12_1 arcade = Fill(scene.Closeup<Closeup12_1>(1));
		arcade.gamer.poses = new[] { Child("pose0", arcade), Child("pose1", arcade) };
		Closeup12_3 c = Fill(scene.Closeup<Closeup12_3>(3));
		Closeup12_6 board = Fill(scene.Closeup<Closeup12_6>(6));
		c.points = Enumerable.Range(1, 20).ToArray();
		c.misslesPositions = new[] { new Vector3(5, -3), new Vector3(6, -3) };
		c.missles = Enumerable.Range(0, 3).Select(i => Child("missle" + i, c.misslesGroup.transform)).ToArray();
		board.darts = Enumerable.Range(0, 3).Select(i => Child("dart" + i, board)).ToArray();
		c.darts.hasMissles = true;
		c.hint.itemId = "Level12Hint";
		c.hint.isEnabled = false;
		scene.Start();
		Open(3);
		// a dart thrown into sector s (18 degrees each, from 99 degrees) at a distance from the centre
		void Throw(int sector, float radius) {
			// Aims at the middle of the sector: sector 2 gives 99 + 36 + 9 = 144 degrees.
			float a = (99 + 18 * sector + 9) * Mathf.Deg2Rad;
			Host.Drag(c.darts.gameObject, new Vector3(radius * Mathf.Cos(a), radius * Mathf.Sin(a)), 0.1f);
		}

		// 3 + a miss + 14 doubled is not 126
		Throw(2, 0.5f);
		Assert.True(board.darts[0].activeSelf);
		// The expected spot on the board scales the 0.5 radius by 1 / 2.65.
		Vector3 mirrored = new Vector3(-1.167f, 3.343f) + Quaternion.Euler(0, 0, 99 + 36) * Vector3.right * (0.5f / 2.65f);
		Assert.True(Vector3.Distance(mirrored, board.darts[0].transform.position) < 0.001f);
		Assert.Same(board.dartsTopClosed.transform, board.darts[0].transform.parent);
		Throw(5, 3);
		Throw(13, 2.14f);
		// Sector 2 scores points[2] = 3, the sector-5 throw at radius 3 scores nothing, and sector
		// 13 scores 14 doubled to 28, so the total is 31.
		Assert.Equal("31", c.pointsDisplay.text);
		Assert.False(c.darts.hasMissles);
		// Unlike the first dart, the third is not placed under dartsTopClosed.
		Assert.NotSame(board.dartsTopClosed.transform, board.darts[2].transform.parent);

		// Clicking the darts after three throws collects a dart item and resets the board and
		// score.
		Host.Click(c.darts.gameObject);
		Assert.Equal("Level12Dart", scene.Item(0).type);
		Assert.All(board.darts, d => Assert.False(d.activeSelf));
		Assert.Equal("0", c.pointsDisplay.text);

		// two bulls and 13 doubled
		Throw(0, 0.05f);
		Throw(7, 0.05f);
		// Sector 12 doubled is 26, so the two bulls must give the other 100.
		Throw(12, 2.14f);
		Assert.Equal("126", c.pointsDisplay.text);
		Assert.True(c.isComplete);
		// The dart item leaves the first inventory slot once the puzzle is solved.
		Assert.Null(scene.Item(0));
		Host.Run(2.5f);
		Assert.True(c.hint.isEnabled);
		Host.Click(c.hint.gameObject);
		// Taking the hint marks the board's coin target.
		Assert.True(board.coinTarget.hasHint);

		// the arcade won: the gamer's closeup opens to tell the combo, and the darts may be skipped
		scene.level.CloseupAction("ArcadePuzzleComplete");
		Assert.True(c.canSkip);
		Host.Run(8);
		Assert.Same(arcade, scene.level.openCloseup);
		Assert.Equal(1, arcade.gamer.state);
	}
}
