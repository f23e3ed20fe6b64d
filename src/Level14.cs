/*
 * Level 14 sends the item in hand to Closeup14_6, and on each update action copies Closeup14_6's
 * machine, slider and flask state to Closeup14_5.
 */
using UnityEngine;

public class Level14 : Level {

	public override void InitLevel() {
		levelId = 14;
	}

	public override void ItemSelected(string itemType) {
		Closeup14_6.instance.ChangeTarget(itemType);
	}

	public override void CloseupAction(string action) {
		switch (action) {
			case "UpdateMachine":
				// Closeup14_6's values are read at the moment of the action, so it must raise the
				// action after changing them.
				Closeup14_5.instance.UpdateMachine(Closeup14_6.instance.currentActive, Closeup14_6.instance.flaskSliderPosition);
				Closeup14_5.instance.UpdateSlider(Closeup14_6.instance.slider.progress);
				break;
			case "UpdateFlasks":
				Closeup14_5.instance.UpdateFlasks(Closeup14_6.instance.flasks);
				break;
			case "FlaskFilled":
				Closeup14_5.instance.FillFlask();
				break;
			case "CaseUnlocked":
				Closeup14_5.instance.OpenCase();
				break;
			case "ShaftOpened":
				Closeup14_5.instance.OpenShaft();
				break;
			case "ShaftPuzzleSolved":
				OpenCloseup(5, 0);
				Closeup14_5.instance.ShowTable();
				break;
			case "PowerTurnedOn":
				Closeup14_7.instance.ChargeComputer();
				break;
		}
	}
}
