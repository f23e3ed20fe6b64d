/*
 * Lets the player drag a block along one axis at a time within given limits, easing its transform
 * toward a target position each frame. A press records the pointer offset and clears the axis.
 * Update locks the axis once the pointer moves past 0.1, then writes and clamps the target, while
 * SetOnTile places it directly.
 */
using UnityEngine;

public class Block14 : BaseComponent {
    public Vector2 tile;
    public int id;
    public int type;
    public bool updatePosition = true;
    public bool enabled = true;

    private Vector3 offset;
    private Vector3 velocity = Vector3.zero;
    public Vector3 position;
    public float smoothing = .1f;
    private bool dragging;
    /// <summary>
    /// Read as [minX, maxY, maxX, minY], matching the clamps in Update; it must be set before
    /// dragging.
    /// </summary>
    private float[] limits;
    private int direction = -1;
    public bool canMove = true;

    // Start is called before the first frame update
    void Start() {
        tapArea = gameObject.GetComponent<BoxCollider2D>();
        position = gameObject.transform.localPosition;
    }

    public void SetLimits(float[] restrictions) {
        limits = restrictions;
        DetermineDirection();
    }

    void DetermineDirection() {
        // An axis counts as movable unless both of its limits equal the current coordinate; when
        // only one axis is movable, that axis is preset.
        bool horizontal = !(limits[0] == position.x && limits[2] == position.x);
        bool vertical = !(limits[1] == position.y && limits[3] == position.y);
        if (horizontal && !vertical) {
            direction = 0;
        }
        if (vertical && !horizontal) {
            direction = 1;
        }

    }

    public void SetOnTile(Vector2 t, Vector3 tilePosition, bool instant = true) {
        tile = t;
        position = tilePosition;
        if (instant) gameObject.transform.position = position;
    }

    void OnMouseDown() {
        if (!isEnabled || IsPointerOverUIObject()) { return; }
        // The offset keeps the grab point under the cursor instead of jumping the block's centre
        // to it.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        dragging = true;
        direction = -1;
        Sounds.instance.Play("Click", .3f, true);
    }

    void OnMouseUp() {
        dragging = false;
    }

    // Update is called once per frame
    void Update() {
        // With canMove false even the easing stops, so the block freezes where it is.
        if (!canMove) { return; }
        if (dragging) {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            if (direction == -1) {
                float xDif = Mathf.Abs(mousePos.x + offset.x - position.x);
                float yDif = Mathf.Abs(mousePos.y + offset.y - position.y);
                // Under 0.1 on both axes no axis is chosen yet, and this frame is skipped, easing
                // included.
                if (xDif < .1 && yDif < .1) { return; }
                direction = (xDif > yDif) ? 0 : 1;
            }
            if (direction == 0) {
                position.x = mousePos.x + offset.x;
            }
            if (direction == 1) {
                position.y = mousePos.y + offset.y;
            }
            position.x = Mathf.Clamp(position.x, limits[0], limits[2]);
            position.y = Mathf.Clamp(position.y, limits[3], limits[1]);
        }
        if (updatePosition) {
            transform.position = Vector3.SmoothDamp(transform.position, position, ref velocity, smoothing);
        }
    }
}
