/*
 * Runs several level-9 closeups and the scene objects they control. Nails free boards, boards free
 * crates, and both go by digits at the end of the object names. A pour animation fills a tube, and
 * a tile-swap puzzle leads to three keys that must be turned. A zip slides to reveal keys, and a
 * three-slot pipe rotation puzzle is solved or skipped. A crane-like machine, steered by
 * press-and-hold buttons, carries an engine from the left end of its track to the right. Each
 * closeup stores itself in a static instance on Init and reports progress to the level through
 * CloseupAction strings.
 */
using System.Linq;
using UnityEngine;

public class Closeup9_4 : Closeup
{
	public static Closeup9_4 instance;
	public GameObject openCap, tape, liquid;
	public Nail[] nails;
	public CrateBoard[] boards;
	public Crate[] crates;
	public UseTarget[] boardTargets, crateTargets;
	/// <summary>
	/// Counts crates opened in this closeup; the inventory item is removed on the second one.
	/// </summary>
	private int openedCrates = 0;

	public override void Init()
	{
		instance = this;
	}

	public void OpenCap(bool flag)
	{
		openCap.SetActive(flag);
	}

	public void PutTape()
	{
		liquid.SetActive(false);
		tape.SetActive(true);
	}

	/// <summary>
	/// The last character of the target name is the index into nails, boards or crates, so
	/// "boardTarget2" acts on boards[2].
	/// </summary>
	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		if (component.gameObject.name.Contains("nailTarget"))
		{
			component.Enable(false);
			int id = GetId(component.gameObject.name);
			if (id == 1)
				level.CloseupAction("RemoveNail");
			TakeOutNail(id);
		}

		if (component.gameObject.name.Contains("boardTarget"))
		{
			int id = GetId(component.gameObject.name);
			if (id == 0)
				level.CloseupAction("RemoveBoard");
			// Tapping board 0 or 2 puts a hint on its partner target, 1 or 3.
			if (id == 0 || id == 2)
				boardTargets[id + 1].hasHint = true;
			// A crate starts with 2 boards and counts down, so the board with orderId 2 must come
			// off first and then orderId 1. A board tapped out of order stays enabled and nothing
			// is removed.
			if (boards[id].orderId == crates[boards[id].crateId].boards)
			{
				component.Enable(false);
				TakeOutBoard(id);
			}
		}

		if (component.gameObject.name.Contains("crateTarget"))
		{
			component.Enable(false);
			int id = GetId(component.gameObject.name);
			crates[id].TakeOut();
			level.CloseupAction(crates[id].gameObject.name + "Opened");
			openedCrates++;
			if (openedCrates == 2)
				Inventory.instance.RemoveItemOfType("Level9Tesla");
		}
	}

	/// <summary>
	/// Removes the board and lowers its crate's count; once that count reaches zero the crate's
	/// target becomes tappable.
	/// </summary>
	private void TakeOutBoard(int boardId)
	{
		CrateBoard board = boards[boardId];
		board.TakeOut();
		crates[board.crateId].RemoveBoard();
		if (crates[board.crateId].CanRemove())
			crateTargets[board.crateId].Enable(true);
	}

	/// <summary>
	/// A board's target turns on only after both of its nails have been taken out.
	/// </summary>
	private void TakeOutNail(int nailId)
	{
		Nail nail = nails[nailId];
		nail.TakeOut();
		boards[nail.boardId].RemoveNail();
		if (!boards[nail.boardId].hasNails)
			boardTargets[nail.boardId].Enable(true);
	}

	/// <summary>
	/// Reads only one trailing digit, so ids run from 0 to 9; int.Parse throws a FormatException if
	/// the name doesn't end in a digit.
	/// </summary>
	private int GetId(string componentName)
	{
		return (int.Parse(componentName.Substring(componentName.Length - 1)));
	}
}

public class Closeup9_5 : Closeup
{
	public static Closeup9_5 instance;
	public GameObject hose, tube, tubeMask;
	public Interactable fullTube;
	public GameObject door1, door2;

	public override void Init()
	{
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		switch (component.gameObject.name)
		{
			case "barrelPosition":
				component.Enable(false);
				hose.gameObject.SetActive(true);
				level.CloseupAction("HosePut");
				FillTube();
				break;
			case "tubeFull":
				level.CloseupAction("TubeTaken");
				LeanTween.moveLocalY(hose, -10, 0.5f).setDelay(0.4f).setEaseInCirc();
				tube.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// The mask tween starts after 0.4s and lasts 2s, so the full tube becomes tappable at about
	/// 2.4s. The pour sound comes in at 1.35s, partway through the fill.
	/// </summary>
	private void FillTube()
	{
		level.CloseupAction("TubeFilled");
		Invoke("PlaySound", 1.35f);
		LeanTween.moveLocalY(tubeMask, 0.62f, 2f).setDelay(0.4f).setOnComplete(EnableTube).setEaseInOutCirc();
	}

	private void EnableTube()
	{
		fullTube.Enable(true);
	}

	private void PlaySound()
	{
		Sounds.instance.Play("Pour", 0.5f);
	}

	public void OpenDoors()
	{
		door1.SetActive(false);
		door2.SetActive(false);
	}
}

public class Closeup9_6 : Closeup
{
	public static Closeup9_6 instance;
	public GameObject[] keys;
	public GameObject[] keysRotated;
	public Tappable[] keyTapAreas;
	public Tile9Slot[] Slots;
	public Tile9[] tiles;

	private Tile9Slot slot1;
	private Tile9Slot slot2;
	public UseTarget keysTarget;
	private int tapAreasIndex;

	public override void Init()
	{
		instance = this;
	}

	/// <summary>
	/// The first tap stores slot1 and a second, different tap stores slot2; tapping slot1 again is
	/// ignored. The swap runs only once both are set.
	/// </summary>
	public void SelectSlot(Tile9Slot slot)
	{
		if (slot1 == null)
		{
			slot1 = slot;
		}
		else if (slot2 == null && slot != slot1)
		{
			slot2 = slot;
		}

		if (slot1 && slot2)
			SwapSlotTiles(slot1, slot2);
	}

	private void SwapSlotTiles(Tile9Slot s1, Tile9Slot s2)
	{
		// The first tile is held here because s1.FillSlot replaces s1.tile before s2 can receive
		// it.
		Tile9 tile = s1.tile;
		s1.FillSlot(s2.tile);
		s2.FillSlot(tile);

		// The selection is cleared before the check, so the next tap starts a new pair.
		slot1 = null;
		slot2 = null;
		CheckPuzzle();
	}

	private void CheckPuzzle()
	{
		// Only slots with correctType 0 are checked; the puzzle completes when none of them
		// reports a wrong fill.
		if (Slots.Any(slot => slot.correctType == 0 && !slot.slotCorrectFill))
			return;

		PuzzleComplete();
	}

	private void PuzzleComplete()
	{
		OnComplete();
		level.CloseupAction("DoorPuzzleSolved");
		keysTarget.gameObject.SetActive(true);
		keysTarget.Enable(true);
		EnableSlots(false);
	}

	private void EnableSlots(bool flag)
	{
		foreach (Tile9Slot slot in Slots)
		{
			slot.gameObject.SetActive(flag);
		}
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		if (component.gameObject.name == "keyTarget")
		{
			component.Enable(false);
			component.gameObject.SetActive(false);
			UseKeys();
		}

		if (component.gameObject.name == "key1")
		{
			RotateKey(0);
		}

		if (component.gameObject.name == "key2")
		{
			RotateKey(1);
		}

		if (component.gameObject.name == "key3")
		{
			RotateKey(2);
		}
	}

	/// <summary>
	/// Keys fade and scale in with delays of 0, 0.3 and 0.6s. They all take the same duration, so
	/// they finish in array order and EnableKey turns on the matching tap areas one by one.
	/// </summary>
	private void UseKeys()
	{
		float d = 0;
		foreach (GameObject key in keys)
		{
			LeanTween.alpha(key, 1, 0.5f).setDelay(d);
			LeanTween.scale(key, new Vector3(1, 1, 1), 0.5f).setDelay(d).setOnComplete(EnableKey);
			d += 0.3f;
		}
	}

	private void EnableKey()
	{
		Sounds.instance.Play("insertKey", 5f);
		keyTapAreas[tapAreasIndex].Enable(true);
		tapAreasIndex++;
	}

	private void RotateKey(int index)
	{
		Sounds.instance.Play("unlockDoor");
		keys[index].SetActive(false);
		keysRotated[index].SetActive(true);
		keyTapAreas[index].Enable(false);
		// The door opens 1s after the last key is turned, that is, once no unrotated key is
		// active.
		if (keys.Any(key => key.activeSelf)) return;
		Invoke("DelayedActionComplete", 1);
	}

	private void DelayedActionComplete()
	{
		level.CloseupAction("OpenDoor");
	}

	public override void SkipPuzzle()
	{
		base.SkipPuzzle();
		EnableSlots(false);
		Invoke("FinishPuzzle", 0.8f);
	}

	/// <summary>
	/// Puts each tile into the slot with the same index and then runs the normal check, so skipping
	/// ends through PuzzleComplete too.
	/// </summary>
	private void FinishPuzzle()
	{
		Sounds.instance.Play("Click");
		for (int i = 0; i < Slots.Length; i++)
		{
			Slots[i].FillSlot(tiles[i]);
		}

		CheckPuzzle();
	}
}

public class Closeup9_7 : Closeup
{
	public static Closeup9_7 instance;
	public GameObject zip, keys, nail, board, crate, bagOpen;

	private readonly Vector3 zipEndPosition = new Vector3(-0.478f, 1.684f);

	public override void Init()
	{
		instance = this;
	}


	public void ShowKeys()
	{
		keys.SetActive(true);
		bagOpen.SetActive(true);
		zip.transform.localPosition = zipEndPosition;
	}
}

public class Closeup9_8 : Closeup
{
	public static Closeup9_8 instance;
	public Slider zip;
	public Interactable keys;

	public override void Init()
	{
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		// The zip counts only when it snaps at the end of its range (value 1).
		if (component.gameObject.name == "zip" && action == "snap" && value == 1f)
		{
			ShowKeys();
		}

		if (component.gameObject.name == "keys")
		{
			level.EnableCloseup(8, false);
		}
	}

	private void ShowKeys()
	{
		level.CloseupAction("ShowKeys");
		zip.Enable(false);
		// The keys slide to local y 0.07 after a 0.3s delay and become tappable only when the
		// slide ends.
		LeanTween.moveLocalY(keys.gameObject, 0.07f, 0.4f).setEaseOutCirc().setDelay(0.3f).setOnComplete(EnableKeys);
	}

	private void EnableKeys()
	{
		keys.Enable(true);
	}
}

public class Closeup9_9 : Closeup
{
	public static Closeup9_9 instance;
	public PipeRotator[] rotators;
	public PipeSlot[] pipeSlots;
	public Pipe[] pipes;

	public override void Init()
	{
		instance = this;
	}

	/// <summary>
	/// Cycles the rotator's three slots: pipes A, B, C become B, C, A. All rotators stay off for
	/// 0.3s so a second tap can't start during the move.
	/// </summary>
	public void RotatePipes(PipeRotator rotator)
	{
		EnableRotators(false);
		Pipe temp = rotator.pipeSlots[0].pipe;
		rotator.pipeSlots[0].PutPipeInSlot(rotator.pipeSlots[1].pipe);
		rotator.pipeSlots[1].PutPipeInSlot(rotator.pipeSlots[2].pipe);
		rotator.pipeSlots[2].PutPipeInSlot(temp);
		LeanTween.delayedCall(0.3f, EnableRotators);
	}

	private void EnableRotators()
	{
		EnableRotators(true);
	}

	/// <summary>
	/// Succeeds only when every slot holds its correct pipe; rotators and slots are then switched
	/// off so the solved state can't be changed.
	/// </summary>
	public void CheckPuzzle()
	{
		foreach (PipeSlot slot in pipeSlots)
		{
			if (!slot.PipeInCorrectSlot)
			{
				return;
			}
		}

		Sounds.instance.Play("engineStart");
		EnableRotators(false);
		EnableSlots(false);
		PuzzleComplete();
	}

	private void PuzzleComplete()
	{
		OnComplete();
		level.CloseupAction("EnginePuzzleSolved");
	}

	private void EnableSlots(bool flag)
	{
		foreach (PipeSlot slot in pipeSlots)
		{
			slot.enabled = flag;
		}
	}

	private void EnableRotators(bool flag)
	{
		foreach (PipeRotator rotator in rotators)
		{
			rotator.enabled = flag;
		}
	}

	public override void SkipPuzzle()
	{
		base.SkipPuzzle();
		EnableRotators(false);
		EnableSlots(false);
		Invoke("FinishPuzzle", 0.7f);
	}

	/// <summary>
	/// Moves each pipe to the slot whose correctId matches its id and turns it to that slot's
	/// rotation. First throws InvalidOperationException if any id has no match.
	/// </summary>
	private void FinishPuzzle()
	{
		Sounds.instance.Play("Click");
		foreach (Pipe pipe in pipes)
		{
			Vector3 pos = pipeSlots.First(p => p.correctId == pipe.id).transform.position;
			LeanTween.move(pipe.gameObject, pos, 0.3f);
		}

		foreach (PipeSlot slot in pipeSlots)
		{
			LeanTween.rotateZ(pipes.First(p => p.id == slot.correctId).gameObject, slot.correctRotation, 0.2f);
		}
		PuzzleComplete();
	}

	/// <summary>
	/// A positive source is kept as parentId.
	/// </summary>
	public override void Open(int source = 0)
	{
		base.Open(source);
		if (source > 0)
			parentId = source;
	}
}

public class ControllerButton : MonoBehaviour
{
	public enum Type
	{
		steady,
		move,
		hook,
		grab
	}

	public Type type;
	public int direction;
	public MachineController controller;

	/// <summary>
	/// The enabled check lets scripts switch a button off. Grab acts on press only; other types
	/// pass their direction and type to the controller.
	/// </summary>
	private void OnMouseDown()
	{
		if (!enabled)
			return;
		if (type == Type.grab)
		{
			controller.Grab();
		}
		else
		{
			Sounds.instance.Play("machineMovement3");
			controller.SetState(direction, type);
		}
	}

	void OnMouseUp()
	{
		if (!enabled)
			return;
		// Release sends direction 0 with the same type, so holding a button moves the machine and
		// letting go stops it.
		controller.SetState(0, type);
	}
}

public class Crate : MonoBehaviour
{
	public Interactable item;
	/// <summary>
	/// Boards still attached; CanRemove is true at zero.
	/// </summary>
	public int boards = 2;

	public void RemoveBoard()
	{
		boards--;
	}

	public void TakeOut()
	{
		Sounds.instance.Play("creakWeak");
		LeanTween.alpha(gameObject, 1, 0.4f);
		LeanTween.alpha(item.gameObject, 1, 0.4f).setOnComplete(() =>
		{
			item.Enable(true);
		});
	}

	public bool CanRemove()
	{
		return boards == 0;
	}
}

public class CrateBoard : MonoBehaviour
{
	public int crateId;
	public GameObject mainCameraBoard;
	public int orderId;

	/// <summary>
	/// Each board starts with two nails; hasNails turns false when the second is removed.
	/// </summary>
	private int nails = 2;
	public bool hasNails = true;
	public Tappable obj;

	public void RemoveNail()
	{
		nails--;
		if (nails == 0)
			hasNails = false;
	}

	public void TakeOut()
	{
		mainCameraBoard.SetActive(false);
		// Sorting order 30 draws the removed board above sprites with a lower order.
		obj.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 30;
		obj.Tap(Tappable.TappableType.Remove);
	}
}

public class MachineController : MonoBehaviour
{
	public GameObject machine, hook, hookClosed, hookOpen, engine, plane, grabButton;
	public GameObject[] moveButtons;
	public Vector3 targetPosition, hookPosition;
	private Vector3 hookVelocity, machineVelocity;
	private int currentDirection;
	private ControllerButton.Type action;
	public bool engineTaken;
	private bool enginePlaced;
	private float smoothing = 0.1f;
	public float speed = 0.2f;
	public float hookSpeed = 0.2f;
	private bool hookState = true;
	public float hookMin = 1.25f, hookMax = 2.645f, machineMin = -3.91f, machineMax = 0.46f;
	public bool checkAction = true;

	void Start()
	{
		targetPosition = machine.transform.position;
		hookPosition = hook.transform.position;
	}


	/// <summary>
	/// Once the engine is placed, Update stops, which leaves the hook tween in Grab free from
	/// SmoothDamp.
	/// </summary>
	void Update()
	{
		if (enginePlaced)
			return;
		if (checkAction)
		{
			switch (action)
			{
				case ControllerButton.Type.move:
					// The machine moves only while the hook is fully raised. The exact comparison
					// works because Clamp returns the bound itself, for example when 2.6 + 0.2 is
					// clamped to 2.645.
					if (hookPosition.y == 2.645f)
					{
						targetPosition.x += speed * currentDirection;
						targetPosition.x = Mathf.Clamp(targetPosition.x, machineMin, machineMax);
					}

					break;
				case ControllerButton.Type.hook:
					// The hook can drop only at either end of the track. At the right end with the
					// lid closed, hookMin becomes 2.645, so the hook cannot go down.
					if (targetPosition.x <= -3.9f || targetPosition.x >= 0.45f)
					{
						hookMin = 1.25f;
						if (targetPosition.x >= 0.45f && !Closeup9_2.instance.lidOpen.activeSelf)
						{
							hookMin = 2.645f;
						}

						hookPosition.y += hookSpeed * currentDirection;
						hookPosition.y = Mathf.Clamp(hookPosition.y, hookMin, hookMax);
					}

					break;
			}
		}

		// The hook keeps the machine's x; both ease toward their targets over about 0.1s.
		hookPosition.x = targetPosition.x;
		hook.transform.position = Vector3.SmoothDamp(hook.transform.position, hookPosition, ref hookVelocity, smoothing);
		machine.transform.position = Vector3.SmoothDamp(machine.transform.position, targetPosition, ref machineVelocity, smoothing);
	}

	public void SetState(int direction, ControllerButton.Type type)
	{
		action = type;
		currentDirection = direction;
	}

	/// <summary>
	/// hookState flips on every call, so the closed and open sprites alternate.
	/// </summary>
	public void Grab()
	{
		if (!engineTaken)
		{
			Sounds.instance.Play("grab");
			hookClosed.SetActive(hookState);
			hookOpen.SetActive(!hookState);
			// An engine is picked up only with the hook closed, fully lowered (y 1.25), and within
			// 0.02 of the left limit. It is then parented to the hook and lifted to hookMax.
			if (hookClosed.activeSelf && hookPosition.y == 1.25f && targetPosition.x <= machineMin + 0.02f)
			{
				engine.transform.parent = hook.transform;
				engineTaken = true;
				hookPosition = new Vector3(targetPosition.x, hookMax);
				currentDirection = 0;
				Closeup9_1.instance.ToggleEngine(false);
			}
		}
		else if (hookPosition.y == 1.25f && targetPosition.x >= machineMax - 0.02f && !enginePlaced)
		{
			Sounds.instance.Play("grab");
			hookClosed.SetActive(false);
			hookOpen.SetActive(true);
			LeanTween.moveLocalY(hook, 2.645f, 0.4f).setOnComplete(ActionComplete);
			enginePlaced = true;
			engine.transform.parent = plane.transform;
		}

		hookState = !hookState;
	}

	private void ActionComplete()
	{
		Closeup9_2.instance.PlaceEngine();
	}

	/// <summary>
	/// Snaps the hook straight to the top above the machine and stops any motion in progress.
	/// </summary>
	public void ResetHook()
	{
		hook.transform.position = new Vector3(targetPosition.x, hookMax);
		hookPosition = hook.transform.position;
		currentDirection = 0;
	}
}

public class Nail : MonoBehaviour
{
	public int boardId;
	public GameObject mainCameraNail;
	public Tappable obj;

	public void TakeOut()
	{
		obj.Tap(Tappable.TappableType.Remove);
		mainCameraNail.SetActive(false);
	}
}

public class Pipe : MonoBehaviour
{
	public int rotation;
	public int id;
}

public class PipeRotator : MonoBehaviour
{
	public PipeSlot[] pipeSlots;
	public Closeup9_9 main;

	void OnMouseDown()
	{
		// RotatePipes and EnableRotators switch this flag, so taps are ignored while the pipes
		// move or after the puzzle is done.
		if (!enabled)
			return;
		Sounds.instance.Play("Click");
		main.RotatePipes(this);
	}
}
