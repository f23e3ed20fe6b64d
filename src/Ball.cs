/*
 * Drives a draggable ball that slides between five-by-five grid snap points inside a wheel, one
 * axis at a time. A press records the pointer and picks the allowed axis. Update then moves a
 * target by the pointer's change, kept inside raycast walls and the grid ends. A release snaps the
 * target to the nearest indices and asks the Closeup5_8 owner to unlock pins for grid edges
 * reached. Motion lags twice: slider eases toward the target each frame, then SmoothDamp moves the
 * transform toward slider.
 */
using System;
using UnityEngine;

public class Ball : BaseComponent {

    private Vector3 mousePos;
    private Vector3 initialPos;
    /// <summary>
    /// SmoothDamp carries this between frames, so it must keep its value across Update calls.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    public float easing = 6f;

    /// <summary>
    /// Holds grid indices, not world coordinates; (2,2) is the centre slot, whose world value is 0
    /// on both axes.
    /// </summary>
    public Vector3 sliderPosition;
    private Vector3 sliderStartPosition;
    private Vector3 sliderDirection;

    /// <summary>
    /// World-space point the ball eases toward; its z stays -5 from Start because Update only
    /// changes x and y.
    /// </summary>
    private Vector3 slider;
    private Boundarie boundaries;
    /// <summary>
    /// World-space drag target; it starts at zero, matching the centre slot value.
    /// </summary>
    private Vector3 sliderTarget;

    private bool dragging;

    /// <summary>
    /// Grid indices 0 to 4 map to these world coordinates, so index 2 is 0.
    /// </summary>
    public readonly float[] sliderHorizontalPositions = new float[] { -2.66f, -1.325f, 0, 1.325f, 2.66f };
    public readonly float[] sliderVerticalPositions = new float[] { -2.66f, -1.325f, 0, 1.325f, 2.66f };

    private GameObject wheel;
    private CircleCollider2D wheelCollider;
    /// <summary>
    /// World-unit distance between press and release under which a release counts as a tap.
    /// </summary>
    private float tapThreshHold = .2f;

    // Start is called before the first frame update
    void Start() {
        slider = new Vector3(0f, 0f, -5f);
        wheel = FindObjectOfType<Wheel>().gameObject;
        wheelCollider = wheel.GetComponent<CircleCollider2D>();
        sliderPosition = new Vector3(2, 2, 0);
        sliderStartPosition = new Vector3(2, 2, 0);
        SnapSliderToPoint(sliderStartPosition);
    }

    void SnapSliderToPoint(Vector3 point) {
        sliderPosition = point;
    }

    void SnapSliderToPoint() {
        // Turns the dragged world target into nearest indices, then writes the snapped world
        // values back so the ball settles on them; for example, x 0.7 is 0.625 from 1.325 but 0.7
        // from 0, giving index 3.
        sliderPosition = new Vector3(FindClosestPoint(sliderTarget.x, sliderHorizontalPositions), FindClosestPoint(sliderTarget.y, sliderVerticalPositions));
        sliderTarget.x = sliderHorizontalPositions[(int)sliderPosition.x];
        sliderTarget.y = sliderVerticalPositions[(int)sliderPosition.y];
        Sounds.instance.Play("SnapWoosh");
        CheckForComplete();
    }

    void CheckForComplete() {
        // y index 0 unlocks pin 0, the last x index pin 1, the last y index pin 2, and x index 0
        // pin 3; main must be a Closeup5_8 or the cast throws.
        if (sliderPosition.y == 0) {
            ((Closeup5_8)main).UnlockPin(0);
        }
        if (sliderPosition.x == sliderHorizontalPositions.Length - 1) {
            ((Closeup5_8)main).UnlockPin(1);
        }
        if (sliderPosition.y == sliderVerticalPositions.Length - 1) {
            ((Closeup5_8)main).UnlockPin(2);
        }
        if (sliderPosition.x == 0) {
            ((Closeup5_8)main).UnlockPin(3);
        }
    }

    int FindClosestPoint(float number, float[] snapPositions) {
        // Starts at index 0 with range 100, and the strict less-than keeps the lower index on
        // ties, so a value exactly midway snaps to the lower slot.
        int position = 0;
        float range = 100;
        for (int i = 0; i < snapPositions.Length; i++) {
            float curRange = Mathf.Abs(number - snapPositions[i]);
            if (curRange < range) {
                position = i;
                range = curRange;
            }
        }
        return position;
    }

    void OnMouseDown() {
        if (!isEnabled || IsPointerOverUIObject()) { return; }
        StartSliderDrag();
    }

    void OnMouseUp() {
        if (!isEnabled || IsPointerOverUIObject()) { return; }
        dragging = false;
        SnapSliderToPoint();
        // Compares the pointer's world position at depth 10 with the press point; under 0.2 units
        // counts as a tap and pops the scale to 1.2 and back, 0.15 s each way, while the snap
        // above runs either way.
        if (Vector3.Distance(initialPos, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10))) < tapThreshHold) {
            LeanTween.scale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), .15f).setEaseOutCubic().setOnComplete(() => {
                LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), .15f).setEaseInCubic();
            });
        }
    }

    void StartSliderDrag() {
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        initialPos = mousePos;
        dragging = true;
        // From the centre slot either axis is allowed and Update picks it; off centre in x only x
        // moves, otherwise only y, so the ball stays on the row and column through the centre.
        if (sliderPosition.x == sliderStartPosition.x && sliderPosition.y == sliderStartPosition.y) {
            sliderDirection = new Vector3(0, 0);
        }
        else if (sliderPosition.x != sliderStartPosition.x) {
            sliderDirection = new Vector3(1, 0);
        }
        else {
            sliderDirection = new Vector3(0, 1);
        }
        boundaries = GetWheelBoundaries();
    }

    private Boundarie GetWheelBoundaries() {
        Boundarie bounds = new Boundarie();
        var collider = GetComponent<Collider2D>();
        // Both colliders are switched off so the four rays from the ball's current point hit only
        // the surrounding walls, then switched back on.
        collider.enabled = false;
        wheelCollider.enabled = false;
        Vector3 pos = new Vector3(slider.x, slider.y);
        var hitLeft = Physics2D.Raycast(pos, new Vector3(-1, 0));
        var hitRight = Physics2D.Raycast(pos, new Vector3(1, 0));
        var hitBottom = Physics2D.Raycast(pos, new Vector3(0, -1));
        var hitTop = Physics2D.Raycast(pos, new Vector3(0, 1));
        collider.enabled = true;
        wheelCollider.enabled = true;
        bounds.MinX = hitLeft.point.x;
        bounds.MaxX = hitRight.point.x;
        bounds.MinY = hitBottom.point.y;
        bounds.MaxY = hitTop.point.y;
        // Off centre in x, the x walls are pulled in by 0.25; otherwise, off centre in y, the y
        // walls are; at the centre slot there is no inset.
        if (sliderPosition.x == 3 || sliderPosition.x == 4 || sliderPosition.x == 1 || sliderPosition.x == 0) {
            bounds.MinX = hitLeft.point.x + 0.25f;
            bounds.MaxX = hitRight.point.x - 0.25f;
        } else if (sliderPosition.y == 3 || sliderPosition.y == 4 || sliderPosition.y == 1 || sliderPosition.y == 0) {
            bounds.MaxY = hitTop.point.y - 0.25f;
            bounds.MinY = hitBottom.point.y + 0.25f;
        }
        return bounds;
    }

    void Update() {
        if (dragging) {
            Vector3 mousePosWorld = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            float xAmount = mousePosWorld.x - mousePos.x;
            float yAmount = mousePosWorld.y - mousePos.y;
            // A free direction locks to whichever axis moved more in the first frame with any
            // movement.
            if (sliderDirection == new Vector3(0,0) && (xAmount != 0 || yAmount != 0)) {
                sliderDirection = Mathf.Abs(xAmount) > Mathf.Abs(yAmount) ? new Vector3(1, 0) : new Vector3(0, 1);
            }
            // Multiplying by the 0/1 direction drops movement on the locked-out axis.
            sliderTarget.x += xAmount * sliderDirection.x;
            sliderTarget.y += yAmount * sliderDirection.y;
            sliderTarget.x = Math.Min(boundaries.MaxX, Math.Max(boundaries.MinX, sliderTarget.x));
            sliderTarget.y = Math.Min(boundaries.MaxY, Math.Max(boundaries.MinY, sliderTarget.y));
            // The second clamp keeps the target within the outer slots at plus or minus 2.66.
            sliderTarget.x = Math.Min(sliderHorizontalPositions[sliderHorizontalPositions.Length - 1], Math.Max(sliderTarget.x, sliderHorizontalPositions[0]));
            sliderTarget.y = Math.Min(sliderVerticalPositions[sliderVerticalPositions.Length - 1], Math.Max(sliderTarget.y, sliderVerticalPositions[0]));
            // Stores this frame's pointer so the next frame adds only new movement.
            mousePos.x = mousePosWorld.x;
            mousePos.y = mousePosWorld.y;
        }
        // At easing 6 this closes a sixth of the remaining gap per frame; for example, a gap of
        // 1.2 closes by 0.2.
        slider.x += (sliderTarget.x - slider.x) / easing;
        slider.y += (sliderTarget.y - slider.y) / easing;
        gameObject.transform.position = Vector3.SmoothDamp(transform.position, slider, ref velocity, .1f);
    }
}

/// <summary>
/// Holds the drag limits in world units; GetWheelBoundaries builds a new one on every press.
/// </summary>
class Boundarie {
    public float MinX { get; set; }
    public float MaxX { get; set; }
    public float MinY { get; set; }
    public float MaxY { get; set; }
}
