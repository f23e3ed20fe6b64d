/*
 * A draggable puzzle piece that slides along one axis inside limits set by its Closeup10_8
 * controller. On mouse down it asks the controller through PickUpBlock, which frees its tile and
 * sends slide limits back through SetLimits. While dragging, Update locks the block to the first
 * axis the pointer moves along, clamps the target position to the limits, and eases the transform
 * toward it each frame. On mouse up, SnapBlock rounds the position to a tile.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	public Closeup10_8 main;
	public Vector2 tile;
	public int id;
	public bool active = true;
	public bool updatePosition = true;
	public SpriteRenderer image;
	public Sprite snappedSprite;
	public Sprite movableSprite;

	Vector3 offset;
	public Vector3 position;
	Vector3 velocity = Vector3.zero;
	public float smoothing = 0.1f;
	bool dragging;
	int direction = -1;
	/// <summary>
	/// Order is [min x, max y, max x, min y], as filled by Closeup10_8.UpdateBlockLimits.
	/// </summary>
	float[] limits;

	void Start () {
		position = gameObject.transform.localPosition;
	}

	public void SetLimits(float[] restrictions){
		limits = restrictions;
		DetermineDirection();
	}

	void DetermineDirection(){
		// Horizontal movement counts as possible unless min x and max x both equal the current x;
		// vertical works the same way with the y limits.
		bool horizontal = !(limits[0] == position.x && limits[2] == position.x);
		bool vertical = !(limits[1] == position.y && limits[3] == position.y);
		if (horizontal && !vertical) direction = 0;
		if (vertical && !horizontal) direction = 1;
	}

	public void SetOnTile(Vector2 t, Vector3 tilePosition, bool instant = true){
		tile = t;
		position = tilePosition;
		if(instant) gameObject.transform.position = position;
	}

	void OnMouseDown() {
		if(!main.PickUpBlock(this) || !active) return;
		// Keeps the grab offset so the block does not jump to the pointer; depth 10 is the
		// distance from the camera used for the conversion.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
		dragging = true;
		direction = -1;
	}

	void OnMouseUp() {
		dragging = false;
		main.SnapBlock(this);
	}

	void Update () {
		if (dragging){
			Vector3 mouse = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
			
			if(direction == -1){
				float dX = Mathf.Abs((mouse.x + offset.x) - position.x);
				float dY = Mathf.Abs((mouse.y + offset.y) - position.y);
				// No axis is chosen until the pointer moves 0.1 units; for example dX 0.3 and dY
				// 0.05 picks horizontal (0).
				if(dX < 0.1 && dY < 0.1) return;
				direction = dX > dY ? 0 : 1;
			}

			if(direction == 0){
				position.x = mouse.x + offset.x;
			}
			if(direction == 1){
				position.y = mouse.y + offset.y;
			}
			position.x = Mathf.Clamp(position.x, limits[0], limits[2]);
			// The y clamp uses limits[3] as the minimum and limits[1] as the maximum, because rows
			// run downward in world y.
			position.y = Mathf.Clamp(position.y, limits[3], limits[1]);
		}
		position.z = -5f;
		// The controller turns updatePosition off while the wheel rotates, so that SmoothDamp does
		// not pull against the parent rotation.
		if(updatePosition) transform.position = Vector3.SmoothDamp(transform.position, position, ref velocity, smoothing);
	}

	public void ChangeState(bool flag){
		image.sprite = flag ? snappedSprite : movableSprite;
	}
}
