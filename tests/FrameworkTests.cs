/*
 * Checks the shared game framework through LogCloseup and real level classes: tap areas open
 * closeups, and Back or GoBack returns along the recorded parent. It also covers how items are
 * picked, selected, combined and used, and how sliders and draggables move within their limits.
 * Further tests cover a cut scene blocking input, and Enable switching parts, hints, tap areas and
 * whole closeups. Tests build a LevelScene, place areas and parts, call Start and then drive input
 * through Host. LogCloseup, at the end, writes each open, close, tap and named component action it
 * receives into a list, and counts its UpdateChild calls.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests : GameTest {

	[Fact]
	public void TapAreasOpenCloseupsAndBackReturnsToTheParent() {
		var scene = new LevelScene(typeof(Level2), 2);
		Fill(scene.level);
		var boilers = Fill(scene.Closeup<Closeup2_1>(1));
		var boiler = Fill(scene.Closeup<Closeup2_3>(3));
		var mouse = scene.Closeup<Closeup>(9);
		// In these scenes an area named closeupBtnN opens closeup N.
		TapArea toBoilers = scene.Area("closeupBtn1");
		TapArea boiler2 = scene.Area("boiler2");
		TapArea toBoiler = scene.Area("closeupBtn3", boilers);
		TapArea toMouse = scene.Area("mouse", boiler);
		scene.Start();
		Level level = scene.level;

		Assert.True(Host.Click(toBoilers.gameObject));
		Assert.Same(boilers, level.openCloseup);
		Assert.False(level.mainView.activeSelf);
		Assert.True(scene.back.gameObject.activeSelf);
		Host.Click(toBoiler.gameObject);
		Assert.Same(boiler, level.openCloseup);
		Assert.False(boilers.gameObject.activeSelf);
		// Opened from closeup 1, closeup 3 records 1 as its parent, so Back returns there.
		Assert.Equal(1, boiler.parentId);

		Host.Press(scene.back);
		Assert.Same(boilers, level.openCloseup);
		Host.Press(scene.back);
		Assert.Null(level.openCloseup);
		Assert.True(level.mainView.activeSelf);
		Assert.False(scene.back.gameObject.activeSelf);

		// Level2.Tapped("boiler2") opens closeup 3 from the main view; Closeup2_3.Tapped("mouse") opens 9
		Host.Click(boiler2.gameObject);
		// Opened from the main view, the same closeup now records parent 0.
		Assert.Equal(0, boiler.parentId);
		Host.Click(toMouse.gameObject);
		Assert.Same(mouse, level.openCloseup);
		Host.Press(scene.back);
		Assert.Null(level.openCloseup);
	}

	[Fact]
	public void PickedItemsSelectCombineAndAreUsedOnTheirTarget() {
		var scene = new LevelScene();
		var shed = scene.Closeup<Closeup1_6>(6);
		var tree = Fill(scene.Closeup<Closeup1_3>(3));
		Interactable ladder = scene.Add<Interactable>("ladder", shed);
		ladder.itemId = "Level1Ladder";
		Interactable kinky = scene.Add<Interactable>("kinky", shed);
		kinky.itemId = "Level1Kinky";
		UseTarget treeTarget = scene.Add<UseTarget>("tree", tree);
		treeTarget.id = "Level1Ladder";
		tree.branchTarget.isEnabled = false;
		var cellar = Fill(scene.Closeup<Closeup2_9>(9));
		scene.Start();

		scene.level.OpenCloseup(6);
		Host.Click(ladder.gameObject);
		Host.Run(1.5f);
		Host.Click(kinky.gameObject);
		Host.Run(1.5f);
		// Compared with == rather than Assert.Null, so that a destroyed Unity object counts as
		// null; picking the ladder removed its object.
		Assert.True(ladder == null);
		Assert.Equal("Level1Ladder", scene.Item(0).type);
		Assert.Equal("Level1Kinky", scene.Item(1).type);
		Inventory.instance.CollectItem("Level1Branch", Vector2.zero, true);

		// select, deselect, select again, then combine kinky + branch by the table
		Image slot0 = scene.inventory.slots[0].GetComponent<Image>();
		Host.Press(scene.Item(0).button);
		Assert.Same(scene.Item(0), Inventory.instance.selectedItem);
		// The selected slot's background sprite changes to slotSelected and back to slotNormal.
		Assert.Equal("slotSelected", slot0.sprite.name);
		Host.Press(scene.Item(0).button);
		Assert.Null(Inventory.instance.selectedItem);
		Assert.Equal("slotNormal", slot0.sprite.name);
		Host.Press(scene.Item(1).button);
		// Pressing a second item while one is selected combines the two: the branch's slot empties
		// and the kinky becomes Level1KinkyBranch.
		Host.Press(scene.Item(2).button);
		Host.Run(1.5f);
		Assert.Null(scene.Item(2));
		Assert.Equal("Level1KinkyBranch", scene.Item(1).type);

		// Closeup2_9 hears the inventory's events: the flashlight selected lights it
		Inventory.instance.CollectItem("Level2Flashlight", Vector2.zero, true);
		// After the combine the flashlight lands in slot 2, the first free one.
		Host.Press(scene.Item(2).button);
		Assert.True(cellar.flashlightOn);
		Host.Press(scene.Item(2).button);
		Assert.False(cellar.flashlightOn);

		// the ladder on the tree: removed from the inventory, Closeup1_3 reacts (the branch target is on)
		scene.level.OpenCloseup(3);
		Host.Press(scene.Item(0).button);
		Host.Click(treeTarget.gameObject);
		Host.Run(0.5f);
		Assert.Null(scene.Item(0));
		// The used ladder leaves slot 0, and the tree closeup switches its branch target on.
		Assert.True(tree.branchTarget.isEnabled);
	}

	// level 1's shed, its cover a slider that snaps open
	static Closeup1_2 Shed(LevelScene scene) {
		var shed = scene.Closeup<Closeup1_2>(2);
		shed.cover = scene.Add<Slider>("cover", shed);
		// The cover slides along x to 3, so a drop at x = 2.6 is value 0.87 and snaps to 1.
		shed.cover.endPosition = new Vector3(3, 0, 0);
		shed.cover.maxValue = 1;
		shed.cover.snap = true;
		shed.cover.snapPositions = new float[] { 0, 1 };
		return shed;
	}

	[Fact]
	public void CoverSliderSnapsThenItemsDragWithinTheirBounds() {
		var scene = new LevelScene();
		var closeup = Shed(scene);
		Draggable item = scene.Add<Draggable>("item", closeup);
		item.minX = -1;
		item.maxX = 2;
		closeup.items = new[] { item };
		scene.Start();
		scene.level.OpenCloseup(2);

		Host.Drag(item.gameObject, new Vector3(1, 0, 0));
		// While the cover is on, the item does not move.
		Assert.Equal(Vector3.zero, item.transform.position);
		Host.Drag(closeup.cover.gameObject, new Vector3(2.6f, 0, 0));
		Host.Run(0.7f);
		Assert.False(closeup.cover.gameObject.activeSelf);
		Assert.False(closeup.cover.isEnabled);

		Host.Drag(item.gameObject, new Vector3(5, 1, 0));
		// Clamped to maxX = 2; y stays 0.
		Assert.Equal(new Vector3(2, 0, 0), item.transform.position);
		Host.Drag(item.gameObject, new Vector3(-4, 0, 0));
		// Clamped to minX = -1.
		Assert.Equal(-1, item.transform.position.x);

		// leaving the closeup mid-drag stops the drag
		Host.MouseDown(item.gameObject);
		Host.Step();
		Assert.True(item.dragging);
		Host.Press(scene.back);
		// Back ends the drag straight away.
		Assert.False(item.dragging);
	}

	[Fact]
	public void Level1CoverOffOpensTheBucketAndTheFedDogTheWayOn() {
		var scene = new LevelScene(typeof(Level1));
		var shed = Shed(scene);
		shed.items = new Draggable[0];
		var bucket = Fill(scene.Closeup<Closeup1_5>(5));
		var yard = Fill(scene.Closeup<Closeup1_7>(7));
		yard.dogHead.frames = new[] { new Sprite() };
		UseTarget dog = scene.Add<UseTarget>("angryDog", yard);
		dog.id = "Level1Food";
		TapArea way = scene.Area("closeupBtn4");
		way.isEnabled = false;
		scene.Start();

		scene.level.OpenCloseup(2);
		Host.Drag(shed.cover.gameObject, new Vector3(2.6f, 0, 0));
		Host.Run(0.7f);
		// Taking the cover off in closeup 2 changes closeup 5: the bucket shows open.
		Assert.True(bucket.bucketOpen.activeSelf && !bucket.bucketAll.activeSelf);
		scene.level.OpenCloseup(7);
		Inventory.instance.CollectItem("Level1Food", Vector2.zero, true);
		Host.Press(scene.Item(0).button);
		Host.Click(dog.gameObject);
		Host.Run(1);
		// Feeding the dog enables the main view's way to closeup 4.
		Assert.True(way.isEnabled);
	}

	[Fact]
	public void FireAlarmCutSceneBlocksInputAndPlaysTheAlarm() {
		string root = Resources.root;
		// The alarm sound is loaded from Resources, so an empty Sounds/alarm.ogg is written under
		// persistentDataPath. The finally block puts the old root back for other tests.
		Resources.root = Path.Combine(Application.persistentDataPath, "Resources");
		Directory.CreateDirectory(Path.Combine(Resources.root, "Sounds"));
		File.WriteAllText(Path.Combine(Resources.root, "Sounds", "alarm.ogg"), "");
		try {
			var scene = new LevelScene(typeof(Level3), 3);
			Level level = Fill(scene.level);
			((Level3)level).eyes.AddComponent<Eyes>();
			var guard = Fill(scene.Closeup<Closeup3_1>(1));
			guard.character.poses = new[] { new GameObject(), new GameObject(), new GameObject(), new GameObject() };
			Fill(scene.Closeup<Closeup3_2>(2));
			Fill(scene.Closeup<Closeup3_3>(3));
			Fill(scene.Closeup<Closeup3_4>(4));
			Fill(scene.Closeup<Closeup3_6>(6));
			var door = Fill(scene.Closeup<Closeup3_9>(9));
			var safe = scene.Closeup<Closeup>(5);
			UseTarget detector = scene.Add<UseTarget>("fireAlarm", door);
			detector.id = "Level3Muffin1";
			TapArea toDoor = scene.Area("closeupBtn9");
			TapArea toSafe = scene.Area("closeupBtn5");
			TapArea toMonitors = scene.Area("closeupBtn7", guard);
			toSafe.isEnabled = toMonitors.isEnabled = false;
			scene.Start();
			Inventory.instance.CollectItem("Level3Muffin1", Vector2.zero, true);
			Inventory.instance.CollectItem("Level3Rag", Vector2.zero, true);

			Host.Click(toDoor.gameObject);
			Host.Press(scene.Item(0).button);
			Host.Click(detector.gameObject);
			Host.Run(0.5f);
			// Setting off the alarm closes the door closeup and returns to the main view.
			Assert.Null(level.openCloseup);
			Assert.True(level.mainView.activeSelf);
			AudioSource ambience = level.GetComponent<AudioSource>();
			Assert.True(ambience.isPlaying && ambience.loop);
			// The level's own AudioSource loops the alarm.
			Assert.Equal("alarm", ambience.clip.name);

			// the cut scene: neither tap areas nor the inventory react
			Host.Click(toDoor.gameObject);
			Host.Press(scene.Item(1).button);
			Assert.Null(level.openCloseup);
			Assert.Null(Inventory.instance.selectedItem);

			Host.Run(4.5f);
			// About five seconds after the alarm, the safe and monitors areas are enabled and
			// hinted.
			Assert.True(toSafe.isEnabled && toMonitors.isEnabled);
			Assert.Equal(new[] { 5, 7 }, level.closeupHints);
			Host.Press(scene.Item(1).button);
			Assert.NotNull(Inventory.instance.selectedItem);
			Host.Click(toSafe.gameObject);
			Assert.Same(safe, level.openCloseup);
			Host.Run(6);
			// After 11 seconds in all the alarm has stopped.
			Assert.False(ambience.isPlaying);
		} finally {
			Resources.root = root;
		}
	}

	[Fact]
	public void EnableSwitchesInputAndHintsAndTapAreas() {
		var scene = new LevelScene();
		var c = scene.Closeup<LogCloseup>(1);
		var other = scene.Closeup<LogCloseup>(2);
		Tappable lid = scene.Add<Tappable>("lid", c);
		lid.Animation = Tappable.TappableType.Tap;
		lid.hasHint = true;
		Rotator knob = scene.Add<Rotator>("knob", c);
		TapArea door = scene.Area("door", c);
		TapArea[] toC = { scene.Area("closeupBtn1"), scene.Area("closeupBtn1", other) };
		scene.Start();
		scene.level.OpenCloseup(1);

		lid.Enable(false);
		Assert.False(lid.hasHint);
		Host.Click(lid.gameObject);
		// A second argument of true leaves hasHint as it is: false stays false here, and true
		// stays true below.
		lid.Enable(true, true);
		Assert.False(lid.hasHint);
		Host.Click(lid.gameObject);
		lid.hasHint = true;
		lid.Enable(false, true);
		Assert.True(lid.hasHint);

		// a UI element under the pointer takes the touch
		Image panel = new GameObject("panel", typeof(RectTransform)).AddComponent<Image>();
		// Because the panel sits over the door's screen point, the door's click goes to the panel.
		panel.transform.position = Camera.main.WorldToScreenPoint(door.transform.position);
		Host.Click(door.gameObject);
		panel.gameObject.SetActive(false);

		c.EnableTapArea("door", false);
		Host.Click(door.gameObject);
		c.EnableTapArea("door");
		Host.Click(door.gameObject);
		// The disabled lid, the door under the panel and the switched-off door area left no
		// entries.
		Assert.Equal(new[] { "open", "lid:tapped", "tap:door" }, c.log);

		// disabling a part mid-drag ends the drag (Rotator.OnEnabled)
		Host.MouseDown(knob.gameObject);
		Host.Step();
		Assert.True(knob.dragging);
		knob.Enable(false);
		Assert.False(knob.dragging);

		scene.level.EnableCloseup(1, false);
		// Disabling closeup 1 switches off every area leading to it, in the main view and in
		// closeup 2.
		Assert.All(toC, area => Assert.False(area.isEnabled));
		scene.level.OpenMainCamera();
		Host.Click(toC[0].gameObject);
		Assert.Null(scene.level.openCloseup);
	}

	[Fact]
	public void OpenRecordsTheParentAndGoBackClosesOnTheWay() {
		var scene = new LevelScene();
		var first = scene.Closeup<LogCloseup>(1);
		var second = scene.Closeup<LogCloseup>(3);
		Level level = scene.Start().level;
		Host.Step(2);
		level.OpenCloseup(1);
		Host.Step(2);
		// Two frames before opening added nothing: UpdateChild runs only while the closeup is
		// open.
		Assert.Equal(2, first.updates);
		level.OpenCloseup(3, 1);
		Host.Step(2);
		// Once closeup 3 opens over it, closeup 1 gets no more updates.
		Assert.Equal(2, first.updates);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(second.wasOpened);

		// opened again without a source (from the main view) it keeps its parent
		level.OpenCloseup(3);
		// Reopening without a source keeps the parent recorded from the earlier open.
		Assert.Equal(1, second.parentId);
		level.GoBack();
		Assert.Same(first, level.openCloseup);
		Assert.True(first.gameObject.activeSelf);
		level.GoBack();
		// The third GoBack, already at the main view, changes nothing.
		level.GoBack();
		Assert.Null(level.openCloseup);
		Assert.Equal(new[] { "open", "close", "open", "close" }, first.log);
		// Closeup 3's middle close and open come from reopening it while it was open.
		Assert.Equal(new[] { "open", "close", "open", "close" }, second.log);

		level.OpenCloseup(3, 1);
		level.OpenMainCamera();
		Assert.True(level.mainView.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		Assert.False(scene.back.gameObject.activeSelf);
		// OpenMainCamera closes the open closeup on the way.
		Assert.Equal("close", second.log[^1]);
	}
}

// A closeup that writes down what reaches it.
public class LogCloseup : Closeup {
	public List<string> log = new List<string>();
	/// <summary>
	/// Counts UpdateChild calls, which the tests use to see which closeup gets frame updates.
	/// </summary>
	public int updates;

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if (action != "") log.Add(component.name + ":" + action); // not a Rotator's every frame
	}

	public override void Tapped(string tapId) { log.Add("tap:" + tapId); }
	/// <summary>
	/// The base Open runs first so the closeup's own opening work is done before the entry is
	/// written.
	/// </summary>
	public override void Open(int source = 0) { base.Open(source); log.Add("open"); }
	public override void Close() { log.Add("close"); }
	public override void UpdateChild() { updates++; }
}
