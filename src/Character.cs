using UnityEngine;

// A person in a closeup: poses[state] is shown for its state. It says its line (also when
// tapped while enabled) in the level's text box; the line's text id is
// "level<levelId>_<closeup id>Text<state>", e.g. "level2_1Text1".
public class Character : BaseComponent {
	public Eyes Eyes;
	public int state;
	public GameObject[] poses;

	void OnMouseDown() {
		if (!isEnabled || IsPointerOverUIObject()) {
			return;
		}

		Say();
	}

	public void SetState(int state, bool fadeIn = false) {
		this.state = state;
		for (int i = 0; i < poses.Length; i++) {
			poses[i].SetActive(i == state);
		}

		if (fadeIn) {
			LeanTween.alpha(poses[state], 0f, 0f);
			LeanTween.alpha(poses[state], 1f, 0.4f);
		}
	}

	public void Say(float delay = 0) {
		string text = Language.GetText("level" + main.level.levelId + "_" + main.level.CloseupId(main) + "Text" + state);

		// a state without a line says nothing
		if (!string.IsNullOrEmpty(text)) {
			LevelUI.instance.DisplayMessage(text, delay);
		}
	}

	public void Hide() {
		LevelUI.instance.HideMessage();
	}
}
