/*
 * A draggable part that moves only along the line from startPosition to endPosition. On release it
 * snaps to the nearest of its snapPositions. A drag starts only if the component is enabled and
 * the owning Closeup15_10 allows it through CanMove. Each snap is reported to that closeup's
 * Snapped before the slider records it. Every frame the object eases toward its target with its x
 * held fixed.
 */
using UnityEngine;
using System;

public class GearSlider : BaseComponent {
	public int id;
	public Vector2 lastPosition;
	Vector3 offset;
	Vector3 targetPosition;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public Vector3 direction;
	float distance;
	[HideInInspector]
	public bool dragging = false;
	public float[] snapPositions;
	public float progress;
	Vector3 velocity = Vector3.zero;
	public float smoothing = 0.1f;
	
	public string soundId = "SnapWoosh";

	void Start () {
		this.targetPosition = transform.position;
		this.direction = this.endPosition - this.startPosition;
		// distance is the line length used to turn a projected drag point into progress.
		this.distance = this.direction.magnitude;
	}

	void OnMouseDown() {
		if(!isEnabled || !(main as Closeup15_10).CanMove(this)) {
			return;
		}
		this.dragging = true;
		// The offset keeps the grabbed point under the pointer instead of jumping the part's
		// origin to it.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
	}

	void OnMouseUp() {
		bool pressed = dragging;
		dragging = false;
		// Releasing snaps only if this drag began in OnMouseDown and the behaviour is still
		// enabled.
		if(!pressed || !enabled) {
			return;
		}
		DoSnap();
		
	}

	void DoSnap(){
		float closestPosition = 0;
		float closestDistance = 100f;

		// Picks the snap value nearest to progress. On a tie the first listed value wins, and an
		// empty list gives 0.
		foreach(float snapPos in this.snapPositions) {
			float newDistance = Math.Abs(progress - snapPos);
			if(newDistance < closestDistance) {
				closestDistance = newDistance;
				closestPosition = snapPos;
			}
		}
		(main as Closeup15_10).Snapped(this, closestPosition);
		lastPosition.y = closestPosition;
		
		SetPosition(closestPosition);

		if(this.soundId != "none" && this.soundId != null) {
		Sounds.instance.Play(soundId, 0.5f, true);
		}
	}

	public void SetPosition(float percent) {
		this.progress = percent;
		this.targetPosition = Vector3.Lerp(startPosition, endPosition, progress);
	}

	void Update () {
		
			if(this.dragging) {
			Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y,0);
			this.targetPosition = Camera.main.ScreenToWorldPoint(mousePosition) + offset;
			
			// project it to the line
			this.targetPosition = Vector3.Project(targetPosition - this.startPosition, this.endPosition - this.startPosition) + this.startPosition;
				
			float distanceFromStart = (this.targetPosition - this.startPosition).magnitude;
			float distanceFromEnd = (this.targetPosition - this.endPosition).magnitude;
			// Progress is a ratio of distances and is never negative, so the checks below clamp
			// points that lie beyond either end.
			progress = distanceFromStart / this.distance;

			// Example: with start (0,0), end (0,2) and a projected point (0,-1), distanceFromStart
			// is 1 and distanceFromEnd is 3. Since 3 is more than 2 and 1 is less than 3, progress
			// becomes 0 and the target moves to the start.
			if(distanceFromEnd > distance && distanceFromStart < distanceFromEnd) {
				progress = 0f;
				this.targetPosition = this.startPosition;	
			}

			if(progress > 1f && distanceFromEnd < distanceFromStart) {
				progress = 1f;
				this.targetPosition = this.endPosition;
			}
		}
		// Holding x at its current value limits motion to y and z. Outside a drag, the object
		// keeps easing toward the target set by SetPosition.
		this.targetPosition.x = this.transform.position.x;
		this.gameObject.transform.position = Vector3.SmoothDamp(this.transform.position, targetPosition, ref this.velocity, this.smoothing);
	}
}
