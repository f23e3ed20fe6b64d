/*
 * Marble ring puzzle. Slots sit in three rings, and exactly one slot is empty at a time, which is
 * either a ring slot or the separate emptyPad. Clicked finds a marble near the pointer, and
 * MoveToSlot moves it into the empty slot when IsInRange allows; the slot it left becomes the new
 * empty one. Ring rotation calls AdjustSlotPositions, which keeps the grid x values of slots and
 * marbles in step. CheckPuzzle completes the closeup once every slot reports correct.
 */
using UnityEngine;
using System.Linq;

public class Closeup10_7 : Closeup {

	public static Closeup10_7 instance;
	public Marble[] marbles;
	public MarbleSlot[] innerMarbleSlots;
	public MarbleSlot[] middleMarbleSlots;
	public MarbleSlot[] outerMarbleSlots;
	public MarbleSlot currentEmptySlot;
	public MarbleSlot emptyPad;
	public RingRotator[] rotators;
	public Tappable resetButton;

	/// <summary>
	/// Indexed by ring, where 0 is inner, 1 is middle and 2 is outer, and filled in Init. A grid y
	/// of -1 stands for emptyPad rather than a ring.
	/// </summary>
	public MarbleSlot[][] marbleSlots = new MarbleSlot[3][];

	float minimumClickDistance = 0.6f;

	public override void Init () {
		instance = this;

		marbleSlots[0] = innerMarbleSlots;
		marbleSlots[1] = middleMarbleSlots;
		marbleSlots[2] = outerMarbleSlots;

		// Sets each occupied slot's correct state from its starting marble's colour.
		CheckSlots();
	}

	public override void ComponentAction(BaseComponent component, float value, string action = ""){
		if(component.gameObject.name == "reset"){
			Sounds.instance.Play("click", 1f, false, false);
			ResetPuzzle();
			// After a reset, the pad is the empty slot.
			currentEmptySlot = emptyPad;
		}
	}

	void ResetPuzzle(){
		foreach(MarbleSlot[] ring in marbleSlots){
			foreach(MarbleSlot marbleSlot in ring){
				marbleSlot.ResetSlot();
			}
		}
		foreach(RingRotator rotator in rotators){
			rotator.targetAngle = 0f;
		}
	}

	void CheckSlots(){
		foreach(MarbleSlot[] ring in marbleSlots){
			foreach(MarbleSlot marbleSlot in ring){
				if(marbleSlot.transform.childCount > 0){
					marbleSlot.CheckIfCorrect(marbleSlot.GetComponentInChildren<Marble>().color);
				}
			}
		}
	}

	void PuzzleComplete(){
		OnComplete();
		level.CloseupAction("JewelryPuzzleSolved");
	}

	public void MoveToSlot(Marble marble){
		// The move is ignored unless the empty slot is in range of the marble and the marble's
		// previous move has finished.
		if(!currentEmptySlot.IsInRange(marble.gridPosition) || !marble.complete){
			return;
		}
		resetButton.Enable(false);
		Sounds.instance.Play("Click", 1f, false, false);
		// Rotators and reset stay off during the 0.3 second tween; the parameterless
		// EnableRotators restores them when it ends, unless the puzzle is complete.
		EnableRotators(false);
		marble.complete = false;
		Vector3 endPosition = currentEmptySlot.transform.position;
		endPosition.z = 5f;
		LeanTween.move(marble.gameObject, endPosition, 0.3f).setOnComplete(EnableRotators);
		LeanTween.delayedCall(0.3f, marble.MoveComplete);
		marble.transform.parent = currentEmptySlot.transform;
		// Saved because the marble takes the grid position of the slot it moves into.
		Vector2 oldSlotPosition = currentEmptySlot.gridPosition;
		currentEmptySlot.CheckIfCorrect(marble.color);
		// The marble's old grid position points to the slot it vacated: y -1 is the pad, otherwise
		// it is the ring y slot with the same x. First throws if no slot matches.
		if(marble.gridPosition.y == -1){
			currentEmptySlot = emptyPad;
		}
		else{
			currentEmptySlot = marbleSlots[(int)marble.gridPosition.y].First(s => s.gridPosition.x == marble.gridPosition.x);
		}
		// The vacated slot is judged against "none".
		currentEmptySlot.CheckIfCorrect("none");
		marble.gridPosition = oldSlotPosition;

		CheckPuzzle();
	}

	void CheckPuzzle(){
		foreach(MarbleSlot[] ring in marbleSlots){
			foreach(MarbleSlot slot in ring){
				// Any slot that is not correct stops the check.
				if(!slot.correct) return;
			}
		}

		EnableRotators(false);
		resetButton.Enable(false);
		Invoke("Unlock", 1f);
		PuzzleComplete ();
	}

	void Unlock(){
		Sounds.instance.Play("unlockDoor", 0.7f, false, false);
	}

	void EnableRotators(bool flag){
		foreach(RingRotator rotator in rotators){
			rotator.enabled = flag;
		}
	}

	void EnableRotators(){
		if (!isComplete) {
			resetButton.Enable (true);
			EnableRotators (true);
		}
	}

	public void AdjustSlotPositions(int snapAngleIndex, int ringId){
		foreach(MarbleSlot marbleSlot in marbleSlots[ringId]){
			// Wraps x into 0..7 with one correction; for example, x 6 plus 3 gives 9, which
			// becomes 1, and x 1 minus 2 gives -1, which becomes 7.
			marbleSlot.gridPosition.x += snapAngleIndex;
			if(marbleSlot.gridPosition.x > 7){
				marbleSlot.gridPosition.x -= 8;
			}
			if(marbleSlot.gridPosition.x < 0){
				marbleSlot.gridPosition.x += 8;
			}
			if(marbleSlot.transform.childCount > 0){
				// The marble's x is kept equal to its slot's x so that MoveToSlot's lookup still
				// finds the vacated slot.
				marbleSlot.GetComponentInChildren<Marble>().gridPosition.x = marbleSlot.gridPosition.x;
			}
		}
	}

	public void Clicked(Vector3 mousePos){
		// Takes the first marble within 0.6 units; the Vector2 conversion ignores z.
		Marble clickedMarble = marbles.FirstOrDefault(marble => Vector2.Distance(marble.transform.position, mousePos) < minimumClickDistance);
		if(clickedMarble != null){
			MoveToSlot(clickedMarble);
		}
	}

	public override void SkipPuzzle(){
		base.SkipPuzzle();
		EnableRotators(false);
		Invoke("FinishPuzzle", 0.8f);
	}

	void FinishPuzzle(){
		Sounds.instance.Play("click", 1f, false, false);
		ResetPuzzle();
		// After the reset, marbles 16 and 4 swap positions, and every slot is forced to correct so
		// that CheckPuzzle completes.
		Vector3 storedPosition = marbles[16].transform.position;
		marbles[16].transform.position = marbles[4].transform.position;
		marbles[4].transform.position = storedPosition;
		foreach(MarbleSlot[] ring in marbleSlots){
			foreach(MarbleSlot marbleSlot in ring){
				marbleSlot.correct = true;
			}
		}
		CheckPuzzle();
	}
}
