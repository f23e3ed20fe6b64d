/*
 * When the robotArm component acts, closeup 12 is disabled on the level; other components are
 * ignored.
 */
using UnityEngine;

public class Closeup7_12 : Closeup {
	public static Closeup7_12 instance;

	public override void Init(){
		instance = this;
	}
	
	public override void ComponentAction(BaseComponent component,float value,string action=""){
		if(component.gameObject.name == "robotArm"){
			level.EnableCloseup(12,false);
		}
	}
}
