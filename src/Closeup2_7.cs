/*
 * Barrel-dragging closeup. Every frame, each neighbouring barrel's drag limit is set so it keeps
 * 1.6 units from the next one. The axe is enabled only while every barrel is more than threshHold
 * away from it horizontally.
 */
using System.Linq;
using UnityEngine;

public class Closeup2_7 : Closeup {
	public static Closeup2_7 instance;

	public Draggable[] barrels;
	public Interactable axe;
	public float threshHold = 1f;

	public override void Init () {
		instance = this;
	}

	public override void UpdateChild () {
		// With barrel 1 at x = 2, barrel 0 may go up to 0.4. Barrels 2 and 3 get no mutual limit,
		// and the array needs at least five entries.
		barrels[0].maxX = barrels[1].transform.position.x - 1.6f;
		barrels[1].minX = barrels[0].transform.position.x + 1.6f;

		barrels[1].maxX = barrels[2].transform.position.x - 1.6f;
		barrels[2].minX = barrels[1].transform.position.x + 1.6f;

		barrels[3].maxX = barrels[4].transform.position.x - 1.6f;
		barrels[4].minX = barrels[3].transform.position.x + 1.6f;

		// The null check allows the axe to be gone while the barrel limits keep updating.
		if (axe == null) return;
		axe.Enable (barrels.All (b => Mathf.Abs (axe.transform.position.x - b.transform.position.x) > threshHold));
	}

	public override void Close () {
		foreach (Draggable b in barrels) {
			b.dragging = false;	
		}
	}

	public void CellUnlocked () {
		barrels [4].hasHint = true;
	}
}
