/*
 * Accepts the inventory item whose type matches id. On tap it records the item's slot, disables
 * itself and animates the item on the canvas toward this object. Every animation ends in
 * RemoveItem. RemoveItem re-enables the target, removes the item if remove is set, sends id to
 * main as the action and plays the use sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseTarget : BaseComponent {
	public enum AnimationType {Dragging, Default, Fade, Sweep, Break}
	[Header("Sweep")]
	public Vector3 SweepStartPosition;
	public Vector3 SweepEndPosition;
	public int SweepRows;

	[Header("Generic")]
	public string id;
	public AnimationType Animation;
	int selectedItemSlot;


	[Header("Break")]
	public float angleBack = 20;
	public float angleForward = 90;

	public string soundId = "Use";

	public bool remove = true;

	public void Init(){
	} 

	void OnMouseDown(){
		if (!isEnabled || IsPointerOverUIObject())
		{
			return;
		}

		if (Inventory.instance.GetSelectedItemType () == id) {
			
			// Recorded now and used by RemoveItem once the animation finishes.
			selectedItemSlot = Inventory.instance.GetSelectedItemSlot ();

			// RemoveItem reverses this with Enable(true, true).
			Enable (false, true);

			switch (Animation) {

			case AnimationType.Dragging:
				Dragging ();
				break;
			
			case AnimationType.Default:
				RemoveItem ();
				break;

			case AnimationType.Fade:
				Fade ();
				break;

			case AnimationType.Sweep:
				Sweep ();
				break;

			case AnimationType.Break:
				Break ();
				break;

			}

			Level.instance.HintEvent (this);
		}
	}

	void Break(){
		Vector2 screenPosition = Utils.WorldToCanvasPosition(this.gameObject.transform.position);
		InventoryItem selectedItem = Inventory.instance.selectedItem;
		LeanTween.move (selectedItem.gameObject, screenPosition, 0.3f);
		// Timeline: move from 0 to 0.3 s, tilt back by angleBack from 0.2 to 0.4 s, then turn
		// forward by angleForward from 0.4 to 0.6 s, ending in RemoveItem.
		LeanTween.rotateAroundLocal (selectedItem.gameObject, Vector3.back, angleBack, 0.2f).setDelay (0.2f).setEaseOutCirc ();
		LeanTween.rotateAroundLocal (selectedItem.gameObject, Vector3.forward, angleForward, 0.2f).setDelay (0.4f).setOnComplete (RemoveItem).setEaseOutCubic ();
	}

	void Fade(){
		Vector2 screenPosition = Utils.WorldToCanvasPosition(this.gameObject.transform.position);

		InventoryItem selectedItem = Inventory.instance.selectedItem;
		LeanTween.cancel (selectedItem.gameObject);
		selectedItem.gameObject.transform.position = screenPosition;
		// Alpha drops to zero at once. The item then fades in over 0.3 s and, after a 0.1 s delay,
		// shrinks from double size, so RemoveItem runs about 0.4 s in.
		LeanTween.alpha (selectedItem.image.rectTransform, 0, 0f);
		selectedItem.gameObject.transform.localScale = new Vector3 (2f, 2f, 2f);
		LeanTween.alpha (selectedItem.image.rectTransform, 1f, 0.3f);
		LeanTween.scale (selectedItem.gameObject, new Vector3 (1f, 1f, 1f), 0.3f).setDelay(0.1f).setOnComplete (RemoveItem);
	}

	void Dragging(){
		Vector2 screenPosition = Utils.WorldToCanvasPosition(this.gameObject.transform.position);
		InventoryItem selectedItem = Inventory.instance.selectedItem;
		LeanTween.move (selectedItem.gameObject, screenPosition, 0.3f).setOnComplete (RemoveItem);
	}

	void Sweep(){
		InventoryItem selectedItem = Inventory.instance.selectedItem;
		List<Vector3> positions = new List<Vector3>();
		Vector3 sweepStart = SweepStartPosition, sweepEnd = SweepEndPosition;

		// The item's current position is added twice as the path's opening points.
		positions.Add (selectedItem.transform.position);
		positions.Add (selectedItem.transform.position);

		// Adds SweepRows - 2 rows, each as start then end converted to canvas space, one world
		// unit lower per row. SweepRows 4 gives two rows and six points in all; 2 or less adds
		// none.
		for (int j = 1; j < SweepRows-1; j++) {
			positions.Add(Utils.WorldToCanvasPosition(sweepStart));
			positions.Add(Utils.WorldToCanvasPosition(sweepEnd));

			sweepStart.y--;
			sweepEnd.y--;
		}

		LeanTween.moveSpline (selectedItem.gameObject, positions.ToArray(), 0.5f).setOnComplete (RemoveItem);

	}

	void RemoveItem(){		
		Enable (true, true);

		if (remove) {
			Inventory.instance.RemoveItemBySlotPosition (selectedItemSlot);
		}

		if (main != null)
        {
			main.ComponentAction(this, 0f, id);
		}
			
		if (soundId != "none") {
			Sounds.instance.Play (soundId, 1f, true);
		}
	}

	public void SetId(string i){
		id = i;
	}
}
