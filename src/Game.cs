/*
 * A level starts from a fresh copy of its prefab after the inventory is cleared. Completing it
 * records progress and then either shows the rate popup or goes straight back to level select.
 * Leaving a level either hides the copy or destroys it. Init sets the static instance.
 */
using UnityEngine;

// Runs one level at a time: a copy of levels[number - 1], shown with the level UI.
public class Game : MonoBehaviour {
	public static Game instance;
	public static bool levelDone;
	public GameObject[] levels;
	public int rateAfterLevel = 3;	// the rate popup shows once, when this level is first completed
	GameObject level;
	int levelNumber;

	public void Init() {
		instance = this;
	}

	public void StartLevel(int number) {
		// Destroys any previous copy so only one level runs at a time.
		if (level != null) Destroy(level);
		levelNumber = number;
		levelDone = false;
		Inventory.instance.Clear();
		// Level numbers start at 1; 0, or a number above the array's length, throws.
		level = Instantiate(levels[number - 1]);
		level.SetActive(true);
		ShowLevel();
		LevelUI.instance.HideBackButton();
		LevelUI.instance.HideHintArrow();
		LevelUI.instance.HideMessage();
	}

	public void ResumeLevel() {
		// Reactivates the copy that FromGameToLevelSelect hid; a level must already have been
		// started.
		level.SetActive(true);
		ShowLevel();
	}

	void ShowLevel() {
		LevelUI.instance.Show();
		CameraManager.SetGameState();
	}

	public void LevelComplete() {
		// Read before CompleteLevel runs, so it reflects earlier progress: with lastCompleteLevel
		// 2, level 3 counts as a first completion.
		bool firstTime = levelNumber > Model.lastCompleteLevel;
		Model.CompleteLevel(levelNumber);
		levelDone = true;
		// Otherwise RatePopUpClosed runs at once, so both paths end the same way.
		if (firstTime && levelNumber == rateAfterLevel) Main.instance.ratePopup.Show();
		else RatePopUpClosed();
	}

	public void RatePopUpClosed() {
		ExitLevel();
		LevelSelect.instance.MenuToLevels(false, true);
	}

	public void FromGameToLevelSelect(bool scrollToNext) {
		// Only hides the copy, so ResumeLevel can bring it back.
		level.SetActive(false);
		LevelUI.instance.Hide();
		Main.instance.menuWorld.SetActive(true);
		LevelSelect.instance.fromGame = true;
		LevelSelect.instance.MenuToLevels(false, scrollToNext);
	}

	public void ExitLevel() {
		Destroy(level);
		LevelUI.instance.Hide();
		Main.instance.menuWorld.SetActive(true);
	}
}
