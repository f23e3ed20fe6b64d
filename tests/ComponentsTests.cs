/*
 * Drives puzzle closeups and their parts through simulated clicks, drags, presses and elapsed
 * time, then checks their fields, their visible objects and the actions they reported. Each test
 * builds a LevelScene from a level type and a number and adds its closeups and parts. It sets the
 * fields those parts read before scene.Start and OpenCloseup, and only then plays input through
 * Host. The levels are the recording subclasses, so what a closeup reports to its level lands in
 * the static actions list. The constructor empties that list before every test. A few tests create
 * components directly on loose GameObjects and let Host.Run advance their updates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentsTests : GameTest {

	/// <summary>
	/// Static because the levels are handed to LevelScene as types, so the recording overrides have
	/// no test instance to write into.
	/// </summary>
	static readonly List<string> actions = new List<string>();

	// A level that records its closeups' actions.
	public class RecLevel : Level {
		public override void CloseupAction(string action) { actions.Add(action); }
	}

	/// <summary>
	/// Unlike RecLevel, this passes each action on to Level12 after recording it, so level 12's own
	/// handling still runs in the darts tests.
	/// </summary>
	public class RecLevel12 : Level12 {
		public override void CloseupAction(string action) {
			actions.Add(action);
			base.CloseupAction(action);
		}
	}

	/// <summary>
	/// xUnit builds a new instance for every test, so this clears the recordings left by the
	/// previous one.
	/// </summary>
	public ComponentsTests() { actions.Clear(); }

	// The player selects the item and uses it on the target.
	static void Use(LevelScene scene, string item, Component target) {
		// The item goes straight into the inventory, and its slot is then looked up by type, so
		// the helper works whatever the inventory already holds.
		Inventory.instance.CollectItem(item, Vector2.zero, true);
		Host.Press(scene.Item(Inventory.instance.GetSlotPositionOfType(item)).button);
		Host.Click(target.gameObject);
		// Half a second of frames lets the use finish before the caller asserts on it.
		Host.Run(0.5f);
	}

	/// <summary>
	/// Makes empty children named object0, object1 and so on, for closeup fields that only need
	/// GameObjects to show or hide.
	/// </summary>
	static GameObject[] Objects(Component parent, int count) =>
		Enumerable.Range(0, count).Select(i => Make<Transform>("object" + i, parent.transform).gameObject).ToArray();

	/// <summary>
	/// Distinct named sprites, so a test can tell frames apart by reference.
	/// </summary>
	static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = "frame" + i }).ToArray();

	// --- Closeup7_4: wire tiles ---

	static Closeup7_4 TilePuzzle(out LevelScene scene, out UseTarget slot) {
		scene = new LevelScene(typeof(RecLevel), 7);
		var c = Fill(scene.Closeup<Closeup7_4>(4));
		// Row 0 holds ids 2, 5, 4, 3, 1 from left to right; the swaps in the tests turn it into 5,
		// 2, 4, 3, 1.
		c.tiles1 = Tiles(scene, c, 0, 2, 5, 4, 3, 1);
		c.tiles2 = Tiles(scene, c, 1, 1, 4, 5, 3, 2);
		slot = scene.Add<UseTarget>("slotTarget", c);
		slot.id = "Level7PuzzlePiece";
		scene.Start();
		scene.level.OpenCloseup(4);
		return c;
	}

	/// <summary>
	/// Tile i sits at x = i, and its row's y is 1 - 2 * stack, so stack 0 is at y = 1 and stack 1
	/// at y = -1. Each tile snaps to the places of its own row only.
	/// </summary>
	static TileSlider[] Tiles(LevelScene scene, Closeup c, int stack, params int[] ids) => ids.Select((id, i) => {
		TileSlider t = scene.Add<TileSlider>("tile" + id, c, new Vector3(i, 1 - 2 * stack));
		t.gameObject.AddComponent<SpriteRenderer>();
		t.id = id;
		t.stack = stack;
		t.position = i;
		// Tiles start switched off; the first test shows a drag before the puzzle piece is used
		// leaves the order alone.
		t.isEnabled = false;
		t.snapPositions = ids.Select((x, k) => new Vector3(k, 1 - 2 * stack)).ToArray();
		return t;
	}).ToArray();

	[Fact]
	public void WireTilesSwappedIntoOrderCompleteThePuzzle() {
		var c = TilePuzzle(out LevelScene scene, out UseTarget slot);

		// Dragged while the tiles are still disabled, id 2 stays at the front.
		Host.Drag(c.tiles1[0].gameObject, new Vector3(1, 1));
		Assert.Equal(2, c.tiles1[0].id);
		Use(scene, "Level7PuzzlePiece", slot);
		// Id 2 dropped on x = 1 swaps with id 5 there, giving 5, 2, 4, 3, 1; the arrays stay in
		// place order.
		Host.Drag(c.tiles1[0].gameObject, new Vector3(1, 1));
		// In row 1 (1, 4, 5, 3, 2), id 3 dropped on x = 4 swaps with id 2, giving 1, 4, 5, 2, 3,
		// which completes the puzzle.
		Host.Drag(c.tiles2[3].gameObject, new Vector3(4, -1));
		Host.Run(0.5f);

		Assert.Equal(new[] { 5, 2, 4, 3, 1 }, c.tiles1.Select(t => t.id));
		Assert.Equal(new[] { 1, 4, 5, 2, 3 }, c.tiles2.Select(t => t.id));
		Assert.Equal(new Vector3(0, 1), c.tiles1[0].transform.localPosition);
		Assert.True(c.isComplete);
		Assert.Equal("WirePuzzleComplete", actions.Last());
		Assert.False(c.tiles1[1].isEnabled);
	}

	[Fact]
	public void ADroppedTileSnapsToTheNearestPlaceAndSwapsWithTheTileThere() {
		var c = TilePuzzle(out LevelScene scene, out UseTarget slot);
		Use(scene, "Level7PuzzlePiece", slot);
		TileSlider two = c.tiles1[0], three = c.tiles1[3];

		// From x = 0, a drop at (2.6, 1.4) is 0.4 from place 3 and 0.6 from place 2. Id 2
		// therefore takes place 3, and id 3 moves from there to place 0.
		Host.Drag(two.gameObject, new Vector3(2.6f, 1.4f));
		Host.Run(0.5f);
		Assert.Equal(new[] { 3, 5, 4, 2, 1 }, c.tiles1.Select(t => t.id));
		Assert.Equal(new Vector3(3, 1), two.transform.localPosition);
		Assert.Equal(new Vector3(0, 1), three.transform.localPosition);
		Assert.Equal((3, 0), (two.position, two.oldPosition));

		// dragged past the end of the row, the last tile is back on its own place: no swap
		Host.Drag(c.tiles1[4].gameObject, new Vector3(9, 1));
		Host.Run(0.5f);
		Assert.Equal(new[] { 3, 5, 4, 2, 1 }, c.tiles1.Select(t => t.id));
		Assert.Equal(new Vector3(4, 1), c.tiles1[4].transform.localPosition);
		Assert.DoesNotContain("WirePuzzleComplete", actions);
	}

	// --- Closeup7_3: power code ---

	[Fact]
	public void PowerDigitsCountOnPerTapUntilTheCodeIsIn() {
		var scene = new LevelScene(typeof(RecLevel), 7);
		var c = scene.Closeup<Closeup7_3>(3);
		// Five digits with ids 0 to 4; each starts at 0, since 6 taps on digit 1 show "6".
		c.powerNums = Enumerable.Range(0, 5).Select(i => {
			PowerNumber n = Fill(scene.Add<PowerNumber>("number" + i, c));
			n.id = i;
			return n;
		}).ToArray();
		scene.Start();
		scene.level.OpenCloseup(3);

		int[] code = { 1, 6, 3, 2, 5 };
		for (int i = 0; i < 5; i++) {
			for (int k = 0; k < code[i]; k++) Host.Click(c.powerNums[i].gameObject);
		}
		Assert.True(c.puzzleStateSolved);
		Assert.Equal("6", c.powerNums[1].textBox.text);
		// 1 + 6 + 3 + 2 + 5 = 17 taps, and each tap reports UpdateButtonState once.
		Assert.Equal(17, actions.Count(a => a == "UpdateButtonState"));

		// a digit goes round from 9 to 0; a switched-off digit ignores taps
		Host.Click(c.powerNums[0].gameObject);
		Assert.False(c.puzzleStateSolved);
		// Digit 0 was tapped to 2, and nine more taps make 11, which wraps to 1, the code's digit
		// again.
		for (int k = 0; k < 9; k++) Host.Click(c.powerNums[0].gameObject);
		Assert.Equal("1", c.powerNums[0].textBox.text);
		Assert.True(c.puzzleStateSolved);
		c.powerNums[0].enabled = false;
		Host.Click(c.powerNums[0].gameObject);
		// The disabled component's click is ignored, so the number stays 1.
		Assert.Equal(1, c.powerNums[0].currentNumber);
	}

	// --- Closeup12_3: darts ---

	// board values by sector, counter-clockwise from 99 degrees
	static readonly int[] board = { 5, 12, 9, 14, 11, 8, 16, 7, 19, 3, 17, 2, 15, 10, 6, 13, 4, 18, 1, 20 };

	static Closeup12_3 Dartboard(out LevelScene scene, out Closeup12_6 mirror) {
		scene = new LevelScene(typeof(RecLevel12), 12);
		mirror = Fill(scene.Closeup<Closeup12_6>(6));
		mirror.darts = Objects(mirror, 3);
		var c = Fill(scene.Closeup<Closeup12_3>(3));
		c.missles = Objects(c, 3);
		c.misslesPositions = new Vector3[2];
		// The closeup scores throws from this table, so the sector arithmetic in the tests depends
		// on this order.
		c.points = board;
		scene.Start();
		scene.level.OpenCloseup(3);
		return c;
	}

	// Pressed on the board and released where the dart goes.
	static void Throw(Darts board, float radius, float degrees) {
		Host.MouseDown(board.gameObject);
		float a = degrees * Mathf.Deg2Rad;
		// The point lies radius world units from the board's centre at the given angle, measured
		// counter-clockwise from the x axis, and is converted to screen pixels for the pointer.
		Host.MoveMouse(Camera.main.WorldToScreenPoint(board.transform.position + new Vector3(Mathf.Cos(a), Mathf.Sin(a)) * radius));
		Host.MouseUp();
		// One frame lets the release be handled before the next throw presses again.
		Host.Step();
	}

	[Fact]
	public void TwoBullsAndDoubleThirteenSolveTheDarts() {
		var c = Dartboard(out LevelScene scene, out Closeup12_6 mirror);

		// With no darts in hand, a press and release on the board hands them over: afterwards the
		// inventory holds a Level12Dart.
		Throw(c.darts, 1f, 0);
		Host.Run(1.5f);
		Assert.Equal("Level12Dart", scene.Item(0).type);
		Throw(c.darts, 0f, 0);
		Throw(c.darts, 0.1f, 200);
		// Two bulls and double 13 at radius 2.14 give 50 + 50 + 26 = 126.
		Throw(c.darts, 2.14f, 18);
		Host.Run(1.5f);

		Assert.Equal("126", c.pointsDisplay.text);
		Assert.Contains("DartsPuzzleSolved", actions);
		Assert.True(c.isComplete);
		Assert.False(c.darts.enabled);
		Assert.Null(scene.Item(0));
		// Solving shows the third dart in the other closeup, Closeup12_6.
		Assert.True(mirror.darts[2].activeSelf);
	}

	[Fact]
	public void ThreeDartsThatMissTheScoreAreCollectedForAnotherRound() {
		var c = Dartboard(out LevelScene scene, out Closeup12_6 mirror);
		Throw(c.darts, 1f, 0);

		// Treble 20 is 60, single 1 is 1 and the miss is 0, for 61. This is not the winning score,
		// so the darts are spent without solving.
		Throw(c.darts, 1.05f, 90);   // treble 20
		Throw(c.darts, 1.5f, 72);    // single 1
		Throw(c.darts, 2.5f, 0);     // off the board
		Host.Run(1.5f);
		Assert.Equal("61", c.pointsDisplay.text);
		Assert.False(c.darts.hasMissles);
		Assert.Null(scene.Item(0));
		Assert.True(mirror.darts[0].activeSelf);

		// Pressing the board with no darts in hand gathers them back: the score resets to 0 and
		// the dart item returns.
		Throw(c.darts, 1f, 0);
		Host.Run(1.5f);
		Assert.True(c.darts.hasMissles);
		Assert.Equal("0", c.pointsDisplay.text);
		Assert.Equal("Level12Dart", scene.Item(0).type);
		Assert.False(mirror.darts[0].activeSelf);
		Assert.DoesNotContain("DartsPuzzleSolved", actions);
	}

	// --- Closeup14_9: arrows hop into the free slot ---

	static Closeup14_9 ArrowPuzzle(out LevelScene scene) {
		scene = new LevelScene(typeof(RecLevel), 14);
		var c = scene.Closeup<Closeup14_9>(9);
		LevelScene s = scene;
		c.arrows = Enumerable.Range(0, 7).Select(i => {
			ArrowBtn a = s.Add<ArrowBtn>("arrow" + i, c);
			a.order = i;
			// Orders 0 to 2 point right and 4 to 6 point left; each arrow's z rotation is 20 times
			// its order, which the tests check still holds after hops.
			a.type = i < 3 ? ArrowBtn.ArrowType.Right : ArrowBtn.ArrowType.Left;
			a.transform.localEulerAngles = new Vector3(0, 0, 20 * i);
			return a;
		}).ToArray();
		// Slot 3 is marked free by switching off its collider, so that object can never be
		// clicked; Hop skips it.
		c.arrows[3].GetComponent<BoxCollider2D>().enabled = false; // the free slot
		scene.Area("reset", c);
		scene.Start();
		scene.level.OpenCloseup(9);
		return c;
	}

	static void Hop(Closeup14_9 c, params int[] slots) {
		foreach (int slot in slots) {
			// Picks the arrow that currently holds the given order, not the one first created
			// there.
			Host.Click(c.arrows.First(a => a.order == slot && a != c.arrows[3]).gameObject);
			Host.Run(0.3f);
		}
	}

	[Fact]
	public void RightAndLeftArrowsSwappedOverSolveTheShaft() {
		var c = ArrowPuzzle(out LevelScene scene);

		// Three arrows on each side need at least 15 hops to change sides, and this is such a
		// sequence.
		Hop(c, 2, 4, 5, 3, 1, 0, 2, 4, 6, 5, 3, 1, 2, 4, 3);

		Assert.True(c.isComplete);
		Assert.Equal("ShaftPuzzleSolved", actions.Last());
		// The three right-pointing arrows end on orders 4, 5 and 6.
		Assert.Equal(new[] { 4, 5, 6 }, c.arrows.Take(3).Select(a => a.order).OrderBy(o => o));
		Assert.Equal(20f * c.arrows[0].order, c.arrows[0].transform.localEulerAngles.z, 2);
		Assert.False(c.arrows[0].isEnabled);
	}

	[Fact]
	public void ArrowsOnlyHopForwardIntoTheFreeSlotUntilReset() {
		var c = ArrowPuzzle(out LevelScene scene);

		Hop(c, 0);      // a right arrow three from the free slot stays
		// Only arrows[2]'s order changes, to 3; the marker object keeps its own order of 3.
		Hop(c, 2);      // the one next to it hops in
		// The free slot is now 2, three places from slot 5.
		Hop(c, 5);      // a left arrow three from the free slot stays
		Assert.Equal(new[] { 0, 1, 3, 3, 4, 5, 6 }, c.arrows.Select(a => a.order));
		// The arrow on 4 jumps the arrow on 3 into the free slot 2.
		Hop(c, 4);      // a left arrow jumps over one
		Assert.Equal(2, c.arrows[4].order);

		Host.Click(c.GetComponentsInChildren<TapArea>().First(a => a.id == "reset").gameObject);
		Host.Run(0.5f);
		Assert.Equal(Enumerable.Range(0, 7), c.arrows.Select(a => a.order));
		// The reset puts the angles back too: arrows[4] is at 20 × 4 = 80 degrees.
		Assert.Equal(80f, c.arrows[4].transform.localEulerAngles.z, 2);
		// Neither the hops nor the reset report any action to the level.
		Assert.Empty(actions);
	}

	// --- Closeup12_6: dance steps ---

	static Closeup12_6 DanceMachine(out LevelScene scene) {
		scene = new LevelScene(typeof(RecLevel), 12);
		var c = scene.Closeup<Closeup12_6>(6);
		c.coinTarget = scene.Add<UseTarget>("tokenTarget", c);
		c.coinTarget.id = "Level12Token";
		LevelScene s = scene;
		// Step ids run from 1 to 5, and Dance maps id n to steps[n - 1].
		c.steps = Enumerable.Range(1, 5).Select(i => {
			Step step = s.Add<Step>("step" + i, c);
			step.stepId = i;
			step.isEnabled = false;
			return step;
		}).ToArray();
		Fill(c);
		c.numbers = Objects(c, 8);
		// Eight number and arrow objects, one per step of the eight-step sequence.
		c.arrows = Objects(c, 8);
		scene.Start();
		scene.level.OpenCloseup(6);
		return c;
	}

	static void Dance(Closeup12_6 c, params int[] steps) {
		foreach (int id in steps) Host.Click(c.steps[id - 1].gameObject);
	}

	[Fact]
	public void TheRightEightStepsCompleteTheDance() {
		var c = DanceMachine(out LevelScene scene);
		Use(scene, "Level12Token", c.coinTarget);
		Host.Run(1f);

		// The last step here is 2; the failing test ends on 3 instead.
		Dance(c, 1, 3, 5, 4, 5, 1, 3, 2);

		Assert.True(c.isComplete);
		Assert.Equal("DancePuzzleComplete", actions.Last());
		Assert.False(c.steps[0].isEnabled);
	}

	[Fact]
	public void AWrongDanceEndsTheGameAndAsksForAnotherToken() {
		var c = DanceMachine(out LevelScene scene);
		Use(scene, "Level12Token", c.coinTarget);
		Host.Run(1f);
		Dance(c, 1, 3, 5, 4, 5, 1, 3, 3);

		Assert.False(c.isComplete);
		Assert.Equal("EnableTokenHint", actions.Last());
		Assert.False(c.steps[0].isEnabled);
		// A failed dance disables the steps and enables the token target again for another try.
		Assert.True(c.coinTarget.isEnabled);
	}

	// --- Closeup12_7: invaders ---

	static Closeup12_7 Arcade(out LevelScene scene, int points) {
		scene = new LevelScene(typeof(RecLevel), 12);
		var c = scene.Closeup<Closeup12_7>(7);
		UseTarget target = scene.Add<UseTarget>("tokenTarget", c);
		target.id = "Level12Token";
		c.tokenTarget = target.gameObject;
		GameObject prefabs = new GameObject("prefabs");
		// The bullet template sits under an inactive parent, so it does not act in the scene
		// itself.
		prefabs.SetActive(false);
		c.bulletPrefab = new GameObject("bullet", typeof(Bullet));
		c.bulletPrefab.transform.SetParent(prefabs.transform);
		Fill(c);
		c.invaders = Enumerable.Range(0, 2).Select(i => Make<Invader>("invader" + i, c.invadersGroup.transform)).ToArray();
		foreach (Invader invader in c.invaders) invader.transform.localPosition = new Vector3(2, 3);
		// Only invader 0 scores, and it decides the final score: 460 beats the high score and 10
		// does not.
		c.invaders[0].points = points;
		c.invaders[0].threshHold = 0.5f;
		scene.Start();
		scene.level.OpenCloseup(7);
		// The game starts only after the token is used on its target.
		Use(scene, "Level12Token", target);
		Host.Run(1f);
		return c;
	}

	// Invader 0 in the line of fire is shot; invader 1, off it, lands and ends the game.
	static void Play(Closeup12_7 c) {
		// Invader 0 is put at x = 0, in the line of fire; invader 1 is at x = 3, out of it.
		c.invaders[0].transform.position = new Vector3(0, 1);
		c.invaders[1].transform.position = new Vector3(3, 1);
		Host.Click(c.joystickButton.gameObject);
		Host.Run(0.6f);
		Assert.False(c.invaders[0].isAlive());
		Assert.True(c.invaders[1].isAlive());
		// Invader 1 is dropped low enough to end the game, which hides the player.
		c.invaders[1].transform.position = new Vector3(3, -1);
		Host.Run(1.5f);
		Assert.False(c.player.activeSelf);
	}

	[Fact]
	public void ShootingPastTheHighScoreCompletesTheArcade() {
		var c = Arcade(out LevelScene scene, 460);
		Play(c);

		Assert.Equal("460", c.hiScore.text);
		Assert.Equal("ArcadePuzzleComplete", actions.Last());
		Assert.True(c.isComplete);
	}

	[Fact]
	public void TheFireButtonShootsWhileHeldAndALowScoreAsksForAnotherToken() {
		var c = Arcade(out LevelScene scene, 10);
		Host.MouseDown(c.joystickButton.gameObject);
		Host.Run(0.45f);
		// Holding fire for 0.45 seconds leaves two bullets alive.
		Assert.Equal(2, c.GetComponentsInChildren<Bullet>().Length);
		Host.MouseUp();
		Host.Run(0.6f);
		// After release, no new bullets appear, and those already fired are gone within 0.6
		// seconds.
		Assert.Empty(c.GetComponentsInChildren<Bullet>());

		Play(c);
		Assert.Equal("10", c.score.text);
		Assert.Equal("EnableTokenHint", actions.Last());
		Assert.False(c.isComplete);
		Assert.True(c.tokenTarget.activeSelf);
		Assert.False(c.invaders[0].gameObject.activeSelf);
	}

	// --- Closeup7_5: a bolt turned out with the wrench ---

	[Fact]
	public void ABoltTurnedOutWithTheWrenchDisappearsAndTheWrenchComesBack() {
		var scene = new LevelScene(typeof(RecLevel), 7);
		var c = scene.Closeup<Closeup7_5>(5);
		UseTarget target = scene.Add<UseTarget>("bolt1", c, new Vector3(1, 1));
		target.id = "Level7FrenchKey";
		Bolt bolt = target.gameObject.AddComponent<Bolt>();
		c.bolts = new[] { bolt };
		c.wrench = scene.Add<Rotator>("frenchKey2", c);
		c.wrench.maxAngle = 0;
		c.wrench.gameObject.SetActive(false);
		Fill(c);
		scene.Start();
		scene.level.OpenCloseup(5);

		Use(scene, "Level7FrenchKey", target);
		// Using the key hangs the bolt on the wrench, so the bolt turns with it.
		Assert.Same(c.wrench.transform, bolt.transform.parent);

		// the player turns the wrench half a turn anticlockwise
		Host.MouseDown(c.wrench.gameObject);
		// Nineteen pointer positions, 0 to 180 degrees in 10-degree steps, on a unit circle round
		// the wrench's pivot, one frame each.
		for (int i = 0; i <= 18; i++) {
			float a = 10 * i * Mathf.Deg2Rad;
			Host.MoveMouse(Camera.main.WorldToScreenPoint(c.wrench.transform.position + new Vector3(Mathf.Cos(a), Mathf.Sin(a))));
			Host.Step();
		}
		Host.MouseUp();
		Host.Run(1.5f);

		// Turned out, the bolt is put back under the closeup and hidden, the wrench is hidden, and
		// the key returns to slot 0.
		Assert.Same(c.transform, bolt.transform.parent);
		Assert.False(bolt.gameObject.activeSelf);
		Assert.False(c.wrench.gameObject.activeSelf);
		Assert.Equal("Level7FrenchKey", scene.Item(0).type);
	}

	// --- Level2: pressure gauges ---

	[Fact]
	public void LightingTheFireTurnsTheBoilerGaugesWhichTremble() {
		var scene = new LevelScene(typeof(Level2), 2);
		var level = Fill((Level2)scene.level);
		var boilers = Fill(scene.Closeup<Closeup2_1>(1));
		var boiler = Fill(scene.Closeup<Closeup2_3>(3));
		UseTarget fire = scene.Add<UseTarget>("firePlace", boiler);
		fire.id = "Level2ShovelCoal";
		scene.Start();
		scene.level.OpenCloseup(3);

		Use(scene, "Level2ShovelCoal", fire);
		Host.Run(1.5f);
		// The same gauge turn shows on the boiler closeup's arrow and on level 2's own gague2,
		// which are separate objects.
		Trembles(boiler.arrow, level.gague2);
		scene.level.OpenCloseup(1);
		Host.Run(1.5f);
		Trembles(boilers.gague2);
	}

	// turned 40 degrees clockwise, a little off from one frame to the next
	static void Trembles(params PressureArrow[] gauges) {
		// Angles are read before a frame passes so that each can be checked for change.
		float[] z = gauges.Select(g => g.transform.localEulerAngles.z).ToArray();
		Host.Step();
		for (int i = 0; i < gauges.Length; i++) {
			// Euler z is reported in the range 0 to 360, so 40 degrees clockwise from 0 shows as
			// 320.
			Assert.InRange(z[i], 318f, 322f);
			Assert.NotEqual(z[i], gauges[i].transform.localEulerAngles.z);
		}
	}

	[Fact]
	public void AGaugeTurnsAtItsSpeedFromItsSceneAngle() {
		GameObject needle = new GameObject("needle");
		needle.transform.localEulerAngles = new Vector3(0, 0, 30);
		PressureArrow gauge = needle.AddComponent<PressureArrow>();

		gauge.SetValue(40);
		Host.Run(0.5f);
		// From a scene angle of 30, value 40 targets 30 - 40 = -10. After 0.5 seconds it has
		// turned 20 degrees, to 10, which is 40 degrees a second.
		Assert.Equal(10f, gauge.transform.localEulerAngles.z, 1);
		Host.Run(1f);
		// After another second the target is reached: -10 is read back as 350.
		Assert.Equal(350f, gauge.transform.localEulerAngles.z, 1);
		gauge.SetValue(0);
		Host.Run(1.5f);
		// Value 0 turns it back to the angle it had in the scene.
		Assert.Equal(30f, gauge.transform.localEulerAngles.z, 1);
	}

	// --- ambient sound ---

	[Fact]
	public void AnEnvironmentSoundLoopsAtItsVolumeWhileShown() {
		GameObject steam = new GameObject("steam");
		steam.SetActive(false);
		EnvironmentSound sound = steam.AddComponent<EnvironmentSound>();
		// No AudioSource is added by the test, yet GetComponent finds one, so it comes with
		// EnvironmentSound.
		AudioSource source = steam.GetComponent<AudioSource>();
		source.clip = new AudioClip { name = "steam" };
		sound.volume = 0.1f;

		steam.SetActive(true);
		Assert.True(source.isPlaying && source.loop);
		Assert.Equal(0.1f, source.volume);
		sound.volume = 0.25f;
		Sounds.muteSfx = true;
		// Both changes are picked up within one frame.
		Host.Step();
		Sounds.muteSfx = false;
		Assert.Equal(0.25f, source.volume);
		// Resetting muteSfx after that frame does not unmute the source until a later frame.
		Assert.True(source.mute);
		steam.SetActive(false);
		Assert.False(source.isPlaying);
	}

	// --- sprite animations: Closeup1_7's dog, the snail ---

	[Fact]
	public void FeedingTheAngryDogStopsItsBarkingHeadForGood() {
		var scene = new LevelScene(typeof(RecLevel), 1);
		var c = scene.Closeup<Closeup1_7>(7);
		UseTarget dog = scene.Add<UseTarget>("angryDog", c);
		dog.id = "Level1Food";
		TapArea toGarden = scene.Area("closeupBtn4", c);
		Fill(c);
		Sprite[] frames = c.dogHead.frames = Sprites(3);
		SpriteRenderer head = c.dogHead.GetComponent<SpriteRenderer>();
		scene.Start();
		scene.level.OpenCloseup(7);
		Host.Run(0.15f);
		Sprite barking = head.sprite;
		Host.Run(0.1f);
		// Before feeding, the head changes frame within 0.1 seconds.
		Assert.NotSame(barking, head.sprite);

		Use(scene, "Level1Food", dog);
		Assert.Same(frames[0], head.sprite);
		c.dogHead.Play();
		Host.Run(1f);
		// Even after an explicit Play, the fed dog's head stays on frame 0 for a second.
		Assert.Same(frames[0], head.sprite);
		Assert.Equal("DogIsHappy", actions.Last());
		Assert.True(toGarden.isEnabled);
	}

	[Fact]
	public void TheSnailAnimatesOnlyWhileItLooksAround() {
		Snail snail = Make<Snail>("snail");
		snail.animator = Make<SpriteAnim>("shell", snail.transform);
		snail.animator.frames = Sprites(3);
		snail.speed = 0.5f;
		snail.endPosition = Vector3.right;
		SpriteRenderer shell = snail.animator.GetComponent<SpriteRenderer>();

		Host.Run(0.3f);
		// For the first 0.3 seconds the shell shows no frame.
		Assert.Null(shell.sprite);
		Host.Run(0.5f);
		Assert.NotNull(shell.sprite);
		Host.Run(1.9f);
		Sprite held = shell.sprite;
		Host.Run(0.2f);
		// After 2.7 seconds the frame no longer changes.
		Assert.Same(held, shell.sprite);
	}

	// --- characters: Closeup3_1's guard, Closeup12_1's gamer ---

	[Fact]
	public void TheGuardWatchesTheBellOffersTheMuffinAndShoutsAtTheAlarm() {
		// The guard's lines are checked against Language.GetText, so the text table must be loaded
		// first.
		Language.Load(new Font[2]);
		var scene = new LevelScene(typeof(RecLevel), 3);
		Fill(scene.ui);
		var c = scene.Closeup<Closeup3_1>(1);
		c.character = scene.Add<Character>("guard", c);
		c.character.poses = Objects(c.character, 4);
		c.character.Eyes = Make<Eyes>("eyes", c.character.transform);
		Tappable bell = scene.Add<Tappable>("bellPivot", c);
		bell.Animation = Tappable.TappableType.Tap;
		TapArea safe = scene.Area("closeupBtn5", c);
		safe.isEnabled = false;
		Fill(c);
		c.man1.AddComponent<SpriteRenderer>();
		c.muffin.itemId = "Level3Muffin2";
		TextBox box = scene.ui.textBox;
		scene.Start();
		scene.level.OpenCloseup(1);

		Host.Click(bell.gameObject);
		Host.Run(1f);
		Vector3 eyes = c.character.Eyes.transform.localPosition;
		// The eyes move 0.05 units from centre, down and to the left, towards the bell.
		Assert.Equal(0.05f, eyes.magnitude, 3);
		Assert.True(eyes.x < -0.03f && eyes.y < -0.02f);
		// the way to the safe, still closed, turns his eyes to it
		Host.Click(safe.gameObject);
		Host.Run(1f);
		Assert.True(c.character.Eyes.transform.localPosition.x > 0.03f);
		Assert.Same(c, scene.level.openCloseup);

		c.ShowMuffin();
		Host.Run(1.5f);
		// Showing the muffin switches the guard to pose 1, alone of the four.
		Assert.Equal(new[] { false, true, false, false }, c.character.poses.Select(p => p.activeSelf));
		Assert.True(box.shown);
		Assert.Equal(Language.GetText("level3_1Text1"), box.textfield.text);

		Host.Click(c.muffin.gameObject);
		// Taking the muffin hides the text box at once.
		Assert.False(box.shown);
		Host.Run(1.5f);
		Assert.Equal("MuffinTaken", actions.Last());
		Assert.True(c.character.poses[2].activeSelf);

		c.ActivateFireAlarm();
		// a line asked for with a delay is dropped when the player leaves
		Host.Click(bell.gameObject);
		Host.Press(scene.back);
		Host.Run(0.5f);
		// Leaving the closeup before the line appears means it is never shown.
		Assert.False(box.shown);
		scene.level.OpenCloseup(1);
		Host.Click(bell.gameObject);
		Host.Run(0.5f);
		// In the fire-alarm state the guard answers the bell with level3_1Text3.
		Assert.Equal(3, c.character.state);
		Assert.Equal(Language.GetText("level3_1Text3"), box.textfield.text);
		Assert.True(box.shown);
	}

	[Fact]
	public void TheGamerTellsTheDartsComboWhenTappedUntilTheDartsAreSolved() {
		Language.Load(new Font[2]);
		var scene = new LevelScene(typeof(RecLevel), 12);
		Fill(scene.ui);
		var c = scene.Closeup<Closeup12_1>(1);
		c.gamer = scene.Add<Character>("gamer", c);
		c.gamer.poses = Objects(c.gamer, 2);
		Fill(c);
		TextBox box = scene.ui.textBox;
		scene.Start();
		scene.level.OpenCloseup(1);

		Host.Click(c.gamer.gameObject);
		// Before Win, tapping the gamer shows nothing.
		Assert.False(box.shown);
		c.Win();
		Host.Run(7f);
		// Seven seconds after Win the closeup is still the open one.
		Assert.Same(c, scene.level.openCloseup);
		Assert.True(c.gamer.poses[1].activeSelf);
		Assert.Equal(Language.GetText("level12_1Text1"), box.textfield.text);

		c.gamer.Hide();
		Assert.False(box.shown);
		Host.Click(c.gamer.gameObject);
		// Until the darts are solved, every tap repeats the combo line.
		Assert.True(box.shown);

		c.gamer.Hide();
		c.DartsSolved();
		Host.Click(c.gamer.gameObject);
		Assert.False(box.shown);
	}
}
