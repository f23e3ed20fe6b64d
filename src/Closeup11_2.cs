/*
 * Runs a sliding-board puzzle where two tap areas step a board along X and Y over positions 0 to
 * 3, bouncing at each end, while matching rotator sprites turn. Each tap disables both tap areas
 * until the board move finishes. CheckComplete then re-enables them and enables the rotator target
 * only at position (2,1). Using the hole locks the board there and swaps the target for the lever.
 * Pulling the lever near its minimum angle completes the puzzle.
 */
using UnityEngine;

public class Closeup11_2 : Closeup {
    public static Closeup11_2 instance;
    public GameObject openedDoor;
    public GameObject board;
    public UseTarget rotatorTarget;
    public Rotator lever;
    public GameObject[] door;
    public GameObject exitOpened;
    public GameObject rotatorHorizontal;
    public GameObject rotatorVertical;
    public bool holeFound;
    public bool keepUpdatingRotators = true;

    private int boardPositionX;
    private int boardPositionY;
    /// <summary>
    /// World offset per board step: position (x, y) places the board at (-x*1.11, y*1.37).
    /// </summary>
    private Vector2 tileSize = new Vector2(1.11f, 1.37f);
    private int boardLength = 3;
    /// <summary>
    /// These start at -1 so the first tap, at position 0, flips the direction to +1 and moves to 1.
    /// </summary>
    private int xDirection = -1;
    private int yDirection = -1;
    private float angleIncrement = 72;

    public override void Init() {
        instance = this;
    }

    public override void Tapped(string tapId) {
        switch (tapId) {
            case "horizontal":
                UpdatePosition(ref boardPositionX, ref xDirection);
                LeanTween.rotateAroundLocal(rotatorHorizontal, new Vector3(0, 0, 1), xDirection * angleIncrement, 0.3f).setEaseOutCirc();
                UpdateBoard();
                break;
            case "vertical":
                UpdatePosition(ref boardPositionY, ref yDirection);
                LeanTween.rotateAroundLocal(rotatorVertical, new Vector3(0, 0, 1), yDirection * -angleIncrement, 0.3f).setEaseOutCirc();
                UpdateBoard();
                break;
        }
    }

    private void UpdatePosition(ref int position, ref int direction) {
        Sounds.instance.Play("click");
        EnableRotators(false);
        // Reversing at either end makes the position ping-pong: with direction +1, position 2 goes
        // to 3; on the next tap, 3 flips the direction to -1 and goes back to 2.
        if (position == boardLength || position == 0) {
            direction = -direction;
        }

        position += direction;
    }

    private void UpdateBoard() {
        LeanTween.moveLocal(board, new Vector3(-boardPositionX * tileSize.x, boardPositionY * tileSize.y), 0.3f)
            .setEaseOutCirc().setOnComplete(CheckComplete);
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "hole") {
            level.CloseupAction("LeverPut");
            // This stops CheckComplete from re-enabling the tap areas when a board tween that is
            // still running completes. The tween is also cancelled, and the board is placed at the
            // offset for position (2,1).
            keepUpdatingRotators = false;
            LeanTween.cancel(board);
            EnableRotators(false);
            board.transform.localPosition = new Vector3(-2 * tileSize.x, tileSize.y);
            lever.gameObject.SetActive(true);
            EnableComponent(rotatorTarget, false);
            EnableComponent(lever, true);
        }
        // The lever counts only within 3 degrees above its minimum angle.
        if (component.gameObject.name == "leverUsed" && lever.currentAngle <= lever.minAngle + 3) {
            component.Enable(false, false);
            PuzzleComplete();
        }
    }

    private void PuzzleComplete() {
        OnComplete();
        level.CloseupAction("ExitOpened");
    }

    public void EnableRotators(bool flag) {
        EnableTapArea("horizontal", flag);
        EnableTapArea("vertical", flag);
    }

    private void CheckComplete() {
        if (!keepUpdatingRotators) return;

        EnableRotators(true);

        // The hole lines up only at X=2, Y=1.
        holeFound = boardPositionX == 2 && boardPositionY == 1;
        EnableComponent(rotatorTarget, holeFound);
    }

    private void EnableComponent(BaseComponent component, bool flag) {
        component.Enable(flag, true);
        component.GetComponent<Collider2D>().enabled = flag;
    }

    public void OpenDoor() {
        openedDoor.SetActive(true);
    }

    public override void Close() {
        level.CloseupAction("UpdateLever");
    }

    public override void SkipPuzzle() {
        base.SkipPuzzle();
        boardPositionX = 2;
        boardPositionY = 1;
        LeanTween.moveLocal(board, new Vector3(-boardPositionX * tileSize.x, boardPositionY * tileSize.y), 0.4f).setEaseOutCirc();
        CheckComplete();
        EnableRotators(false);
    }

}
