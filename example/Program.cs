using UnityEngine;

// The host's part: builds the scene, runs frames, and plays as a player would on a first run:
// Play on the main menu, through the intro, level select, then level 1, where it takes the ladder.
PlayerPrefs.DeleteAll();
Main main = Scene.Build();
Host.Step();
Debug.Log("Main menu shown: " + main.mainMenu.gameObject.activeInHierarchy);

Host.Press(main.mainMenu.playButton);
Intro intro = main.levelSelect.intro;
while (intro.running) {
	Debug.Log("Intro: " + intro.text.text);
	Host.Press(intro.nextButton);
}
Host.Run(2);
Debug.Log("Level select: " + main.levelSelect.levelName.text);
Host.Press(main.levelSelect.nextLevelButton);
Host.Run(2);
Debug.Log("Next level: " + main.levelSelect.levelName.text + ", play button enabled: " + main.levelSelect.playButton.enabled);
Host.Press(main.levelSelect.previousLevelButton);
Host.Run(2);
Host.Press(main.levelSelect.playButton);
Host.Step(2);
Debug.Log("Playing level " + Level.instance.levelId);

Host.Click(GameObject.Find("closeupBtn6"));
Host.Click(GameObject.Find("ladder"));
Host.Run(2);
Debug.Log("Inventory holds: " + Inventory.instance.GetSelectedItemType() + ", slot 0 " + (Inventory.instance.items[0] != null ? Inventory.instance.items[0].GetComponent<InventoryItem>().type : "empty"));
Host.Press(main.levelUI.backButton.GetComponent<UnityEngine.UI.Button>());
Debug.Log("Back in the main view: " + Level.instance.mainView.activeSelf);
