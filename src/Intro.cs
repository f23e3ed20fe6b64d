using UnityEngine;
using UnityEngine.UI;

// The story dialog: the texts "intro1", "intro2", ... (or "outro1", ...) one a tap, until an id has no text.
public class Intro : MonoBehaviour {
	public bool running;
	public Text text;
	public Button nextButton;
	string story;
	int page;

	public void Init() {
		nextButton.onClick.AddListener(Next);
		gameObject.SetActive(false);
	}

	public void ShowIntro() {
		Show("intro");
	}

	public void ShowOutro() {
		Show("outro");
	}

	void Show(string id) {
		story = id;
		page = 0;
		running = true;
		gameObject.SetActive(true);
		Next();
	}

	void Next() {
		page++;
		string s = Language.GetText(story + page);
		if (s != string.Empty) {
			text.text = s;
			return;
		}
		running = false;
		gameObject.SetActive(false);
		if (story == "intro") LevelSelect.instance.IntroComplete();
		else LevelSelect.instance.OutroComplete();
	}
}
