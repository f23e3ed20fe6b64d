/*
 * When powerButton is tapped, its hint is cleared and LaserActivated is reported to the level 0.3
 * seconds later.
 */
using UnityEngine;

public class Closeup7_11 : Closeup {
	public static Closeup7_11 instance;
	public Tappable button;

	public override void Init(){
		instance = this;
	}
	
	
	private void DelayedActionComplete(){
		level.CloseupAction("LaserActivated");
	}

	public override void ComponentAction(BaseComponent component,float value,string action=""){
		if(component.gameObject.name == "powerButton"){
			component.hasHint = false;
			// Invoke looks the method up by its name string, so renaming DelayedActionComplete
			// breaks this call without a compile error.
			Invoke("DelayedActionComplete",0.3f);
		}
	}
	
	public void UpdateButtoHint(bool puzzleState){
		button.hasHint = puzzleState;
	}
}
