/*
 * Holds a lever back until the level reports three conditions: coordinates locked, pipe fixed and
 * engine started. Each setter stores its flag and runs the check again, so the reports can arrive
 * in any order. Once all three are true, the lever's second snap position becomes 1 and its hint
 * turns on. A lever snap at 1 disables it and reports LeverPushed.
 */
using UnityEngine;

public class Closeup15_6 : Closeup {
	public Slider lever;
	public static Closeup15_6 instance;

	
	bool coordinatesLocked = false;
	bool pipeFixed = false;
	bool engineStarted = false;
	public override void Init() { 
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if(component.gameObject.name == "lever") {
			if(action == "snap" && value == 1f) {
				component.Enable(false);
				level.CloseupAction("LeverPushed");
			}
		}
	}

	public void DroneReady() {
		if(coordinatesLocked && pipeFixed && engineStarted) {
			lever.snapPositions[1] = 1f;
			lever.hasHint = true;
		}
	}

	public void CoordinatesLocked() {
		this.coordinatesLocked = true;
		DroneReady();
	}

	public void PipeFixed() {
		this.pipeFixed = true;
		DroneReady();
	}

	public void EngineStarted() {
		this.engineStarted = true;
		DroneReady();
	}
}
