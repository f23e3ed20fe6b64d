/*
 * Runs a sliding-gear puzzle in which gears sit in a five-column grid and a sliding puzzle part
 * exposes a three-slot window of that grid. Only gears in the window may be dragged. Each gear
 * snap calls Snapped, which moves the gear between this closeup and the puzzle part and keeps the
 * grid slots up to date. The puzzle is solved when every gear is past halfway and the gears stand
 * in the right x order. Skipping places the gears directly and then runs the same completion.
 */
using UnityEngine;
using System;
using System.Linq;

public class Closeup15_12 : Closeup {
	public GearSlider2[] gears;
	public Slider puzzlePart;
	public UseTarget puzzlePartTarget1;
	public static Closeup15_12 instance;

	/// <summary>
	/// Slot values are indices into gears, and -1 means empty. Snapped writes a gear's id here, so
	/// each id must equal that gear's index in the array.
	/// </summary>
	int[] grid = new int[]{-1, 1, 2, 0, -1};

	float[] xPositions = new float[]{-3.15f,-1.56f,0.04f,1.63f,3.23f};

	/// <summary>
	/// First slot of the three-slot window that ActivateElements enables. The value 2 covers slots
	/// 2 to 4.
	/// </summary>
	int currentState = 2;

	public override void Init() { 
		instance = this;
		AssignPositions();
	}

	void AssignPositions() {
		foreach(GearSlider2 gearSlider in this.gears) {
			// Zero marks each gear as last snapped to its start, so the gear's first snap to 1
			// clears its grid slot in Snapped.
			gearSlider.lastPosition.y = 0;
		}
	}

	void PuzzleComplete() {
		OnComplete();
		level.CloseupAction("RightBagOpened");
		Sounds.instance.Play("keyLocking");
		puzzlePart.Enable(false);
		EnableGears(false);
	}

	void EnableGears(bool flag) {
		foreach(GearSlider2 gearSlider in this.gears) {
			gearSlider.Enable(flag);
		}
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if(component.gameObject.name.Contains("puzzlePartTarget")) {
				puzzlePartTarget1.Enable(false);
				puzzlePart.gameObject.SetActive(true);
				canSkip = true;
				ActivateElements();
		}

		if(component.gameObject.name == "elementTop" && action == "snap") {
			// A snap value of 0, 0.5 or 1 gives a window start of 0, 1 or 2. This keeps the
			// three-slot window inside the five slots.
			currentState = (int)(value * 2f);
			ActivateElements();
		}
	}

	void ActivateElements() {
		// Gears already at the work position (progress 1) keep their state. Every other gear is
		// disabled, and then only gears whose slots lie in the window are enabled again.
		foreach(GearSlider2 gearSlider in this.gears) {
			if(gearSlider.progress < 1f) {
				gearSlider.enabled = false;
			}
		}

		for(int i = currentState; i < currentState + 3; i++) {
			if (grid[i] != -1) {
				gears[grid[i]].enabled = true;
			}
		}
	}

	public void Snapped(GearSlider2 gearSlider, float snapValue) {
		int pos = GetPositionIndex(gearSlider.transform.position.x);
		if(snapValue == 1) {
			// snapped to work
			gearSlider.transform.parent = this.puzzlePart.transform;
			// lastPosition.y still holds the previous snap here, because DoSnap updates it only
			// after this call. A gear that was already at 1 has no slot left to clear.
			if(gearSlider.lastPosition.y != 1f) {
				grid[pos] = -1;
			}
			
			CheckPuzzle();
		}	else if(snapValue == 0) {
			// snapped back to 0
			gearSlider.transform.parent = this.transform;
			grid[pos] = gearSlider.id;
		}
	}

	void CheckPuzzle() {
		//if all gears are at the work space
		if(!this.gears.Any(g => g.progress <= 0.5f)) {
			if(gears[2].transform.position.x < gears[0].transform.position.x) {
				if(gears[0].transform.position.x < gears[1].transform.position.x) {
					this.PuzzleComplete();
				}
			}			
		}
	}

	int GetPositionIndex(float gearSliderPos) {
		for(int i = 0; i < xPositions.Length; i++) {
			float pos = xPositions[i];
			// Example: a gear at x 0.02 is within 0.05 of 0.04, so it maps to slot 2. A gear
			// matching no column returns -1.
			if(Mathf.Abs(gearSliderPos - (float)Math.Round(pos, 2, MidpointRounding.AwayFromZero)) < 0.05f) {
				return i;
			}
		}

		return -1;
	}

	public bool CanMove(GearSlider2 gear) {
		// Moving is allowed only while the puzzle part rests at its start, middle or end (progress
		// within 0.01 of 0, 0.5 or 1). No other gear may share this gear's x within 0.03.
		float progress = Mathf.InverseLerp(puzzlePart.startPosition.x, puzzlePart.endPosition.x, puzzlePart.transform.position.x);
		bool noOtherGearOnPosition = true;
		foreach(GearSlider2 other in this.gears) {
			if(other == gear) {
				continue;
			}
			if(Math.Abs(other.transform.position.x - gear.transform.position.x) < 0.03f) {
				noOtherGearOnPosition = false;
			}
		}
		return (Math.Abs(progress - 1) < 0.01f || Math.Abs(progress - 0.5f) < 0.01f || Math.Abs(progress) < 0.01f) && noOtherGearOnPosition; 

	}

	public override void SkipPuzzle() {
		base.SkipPuzzle();

		EnableGears(false);
		puzzlePart.Enable(false);
		// Gears and the puzzle part are disabled at once, and the placement follows 0.8 seconds
		// later.
		Invoke("FinishPuzzle", 0.8f);
	}

	void FinishPuzzle() {
		// These end x values put gears 2, 0 and 1 in left-to-right order, which is the order
		// CheckPuzzle requires.
		this.gears[2].endPosition.x = -1.7f;
		this.gears[0].endPosition.x = -0.13f;
		this.gears[1].endPosition.x = 1.47f;

		foreach(GearSlider2 gearSlider in this.gears) {
			// Disabling a gear stops its Update from easing it away from the local position set
			// below. The puzzle part's end y is subtracted before the gear is parented under the
			// part.
			gearSlider.enabled = false;
			gearSlider.endPosition.y -= puzzlePart.endPosition.y;
			gearSlider.transform.parent = this.puzzlePart.transform;
			gearSlider.transform.localPosition = gearSlider.endPosition;
		}

		PuzzleComplete();
	}
}
