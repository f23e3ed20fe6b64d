using System.Linq;
using UnityEngine;
using Xunit;

public class HintsTests : GameTest {

	/// <summary>
	/// The canvas position as a Vector3, to compare with the arrow's position.
	/// </summary>
	static Vector3 ScreenPoint(Component c) => (Vector3)Utils.WorldToCanvasPosition(c.transform.position);

	[Fact]
	public void HintsListTakesReachableEnabledTargetsTheOnesOnScreenFirst() {
		var scene = new LevelScene();
		var shelf = scene.Closeup<LogCloseup>(1);
		var box = scene.Closeup<LogCloseup>(2);
		var locked = scene.Closeup<LogCloseup>(3);
		var marked = scene.Closeup<LogCloseup>(4);
		Tappable[] parts = new[] { "plant", "off", "noHint", "hidden", "inBox", "behindLock" }.Select((name, i) =>
			scene.Add<Tappable>(name, i < 4 ? null : i == 4 ? (Component)box : locked)).ToArray();
		foreach (Tappable part in parts) part.hasHint = true;
		parts[1].isEnabled = false;
		parts[2].hasHint = false;
		parts[3].gameObject.SetActive(false);
		scene.Area("closeupBtn1");
		scene.Area("closeupBtn2", shelf);
		// Closeup 3 has no enabled way in, so behindLock is out of reach; 2 and 4 are reached
		// through closeup 1.
		scene.Area("closeupBtn3").isEnabled = false;
		scene.Area("closeupBtn4", shelf);
		Level level = scene.Start().level;
		level.EnableCloseupHint(4, true);

		Hints.UpdateHintsList();
		// off (disabled), noHint, hidden (inactive) and behindLock are left out; marked is listed
		// for its closeup hint.
		Assert.Equal(new object[] { parts[0], parts[4], marked }, Hints.availableHints);
		level.OpenCloseup(2, 1);
		Hints.UpdateHintsList();
		// With closeup 2 open, its part comes before the main view's.
		Assert.Equal(new object[] { parts[4], parts[0], marked }, Hints.availableHints);

		// the plant in the main view: the arrow shows the back button
		parts[4].Enable(false);
		Hints.UpdateHintsList();
		Hints.ShowHint();
		// plant is in the main view while closeup 2 is open, so the arrow points at the back
		// button.
		Assert.Equal(scene.back.transform.position, scene.ui.hintArrow.transform.position);

		// a marked closeup is a target until it is opened
		level.OpenCloseup(4);
		level.GoBack();
		Hints.UpdateHintsList();
		Assert.Equal(new object[] { parts[0] }, Hints.availableHints);
	}

	[Fact]
	public void SkipPuzzleSpendsPointsAndSkipsTheOpenPuzzleUntilItIsComplete() {
		var scene = new LevelScene();
		var gas = Fill(scene.Closeup<Closeup4_4>(4));
		ConnectedRotator knob = Fill(scene.Add<ConnectedRotator>("knob", gas));
		knob.targetState = 1;
		gas.cnobs = new[] { knob };
		gas.canSkip = true;
		UseTarget bottleTarget = scene.Add<UseTarget>("gasBottleTarget", gas);
		bottleTarget.id = "Level4GasBottle";
		scene.Area("closeupBtn4");
		Level level = scene.Start().level;

		Hints.UpdateHintsList();
		Assert.Equal(new object[] { gas }, Hints.skippablePuzzles);
		// Listed, but not skippable yet.
		Assert.False(Hints.canSkipPuzzle);
		Hints.ShowHint();
		// The arrow points at the tap area that leads to closeup 4.
		Assert.Equal(ScreenPoint(level.GetComponentInChildren<TapArea>()), scene.ui.hintArrow.transform.position);
		level.OpenCloseup(4);
		Assert.False(scene.ui.hintArrow.gameObject.activeSelf);

		Inventory.instance.CollectItem("Level4GasBottle", Vector2.zero, true);
		Host.Press(scene.Item(0).button);
		Host.Click(bottleTarget.gameObject);
		Host.Run(0.5f);
		Hints.UpdateHintsList();
		Assert.True(Hints.canSkipPuzzle);
		// Five above the skip's cost; the 5 left afterwards show ShowHint took nothing and the
		// skip took exactly the cost.
		Hints.hintsPoints = Config.hintPointsForPuzzleSkip + 5;
		Hints.ShowHint(); // nothing to point at but the open puzzle: no points taken
		Hints.SkipPuzzle();
		Assert.Equal(5, Hints.hintsPoints);
		Assert.False(gas.canSkip || knob.isEnabled);
		Host.Run(1.5f);
		Assert.True(gas.isComplete);

		gas.canSkip = true;
		Hints.UpdateHintsList();
		// A complete puzzle is not skippable again, even with canSkip set.
		Assert.False(Hints.canSkipPuzzle);
		Assert.Empty(Hints.skippablePuzzles);
	}
}
