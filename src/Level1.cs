/*
 * Level 1 reacts to two closeup actions: Closeup1_5 removes its cover, or the closeupBtn4 areas
 * are enabled.
 */
using UnityEngine;

public class Level1 : Level {

	public override void InitLevel() {
		levelId = 1;
	}

	public override void CloseupAction(string action) {
		switch (action) {
			case "CoverRemoved":
				Closeup1_5.instance.RemoveCover();
				break;
			case "DogIsHappy":
				EnableCloseup(4);
				break;
		}
	}
}
