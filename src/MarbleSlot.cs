/*
 * A marble-grid slot: Start captures its child marble, which ResetSlot later moves back and
 * re-parents before re-checking the color match.
 */
using UnityEngine;

public class MarbleSlot : MonoBehaviour {
    public Vector2 gridPosition;
    public string type;
    public bool correct;
	private Marble initialMarble;

    // Use this for initialization
    void Start() {
        initialMarble = GetComponentInChildren<Marble>();
    }

	/// <summary>
	/// Returns true for the same column one row above or below, or for the (-1,-1) cell paired with
	/// any cell in row 0. For example, slot (2,3) accepts (2,2) and (2,4).
	/// </summary>
	public bool IsInRange(Vector2 marbleGridPosition) {
		// special case
		if (gridPosition.x == -1 && gridPosition.y == -1 && marbleGridPosition.y == 0 ||
			marbleGridPosition.y == -1 && marbleGridPosition.x == -1 && gridPosition.y == 0) {
			return true;
		}
		return (gridPosition.x == marbleGridPosition.x && (gridPosition.y == marbleGridPosition.y + 1 || gridPosition.y == marbleGridPosition.y - 1));
	}

    public void CheckIfCorrect(string color) {
        correct = (color == type);
    }

    public void ResetSlot() {
		initialMarble.transform.position = transform.position;
		initialMarble.transform.parent = transform;
		initialMarble.gridPosition = gridPosition;
        CheckIfCorrect(initialMarble.color);
    }
}
