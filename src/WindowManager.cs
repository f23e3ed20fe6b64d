using UnityEngine;
using System.Collections.Generic;

// One window at a time over the menu or the game; a window opened from another returns to it on GoBack.
public class WindowManager : MonoBehaviour {
	public enum WindowType { SHOP, MORE, OPTIONS, HINTS, HELP, CREDITS }
	public static WindowManager instance;
	public bool fromGame;
	public bool busy;
	public BaseWindow[] windows;	// index = (int)WindowType
	BaseWindow current;
	Stack<BaseWindow> previous = new Stack<BaseWindow>();

	public void Init() {
		instance = this;
		foreach (BaseWindow window in windows) {
			window.manager = this;
			window.Init();
		}
	}

	public void ShowWindow(WindowType type, bool fromGame) {
		if (current != null) {
			previous.Push(current);
			current.gameObject.SetActive(false);
		} else {
			this.fromGame = fromGame;	// a window opened from another keeps the first one's place
		}
		Main.instance.busy = true;
		current = windows[(int)type];
		current.gameObject.SetActive(true);
		current.Open();
	}

	public void GoBack() {
		if (busy) return;
		current.gameObject.SetActive(false);
		current = previous.Count > 0 ? previous.Pop() : null;
		if (current != null) {
			current.gameObject.SetActive(true);
			current.Open();
		} else {
			Main.instance.busy = false;
		}
	}

	public void ToMainMenu() {
		CloseAll();
		if (!fromGame) return;
		Game.instance.ExitLevel();
		LevelSelect.instance.LevelsToMenu();
	}

	public void SelectLevel() {
		CloseAll();
		if (fromGame) Game.instance.FromGameToLevelSelect(false);
		else LevelSelect.instance.MenuToLevels();
	}

	void CloseAll() {
		previous.Clear();
		current.gameObject.SetActive(false);
		current = null;
		Main.instance.busy = false;
	}
}
