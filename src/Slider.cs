/*
 * Moves an object along the segment from startPosition to endPosition by dragging. Its position
 * becomes progress from 0 to 1, and progress is mapped onto minValue..maxValue as value. Pointer
 * input is projected onto the segment and clamped at its ends, and the object follows through
 * SmoothDamp. A release without movement plays a small nudge; a moved release can snap to the
 * nearest preset. Init must run first, because it sets direction and distance for the progress
 * math.
 */
using UnityEngine;

public class Slider : BaseComponent {
	Vector3 offset;
	Vector3 screenPoint;
	Vector3 targetPosition;
	Vector3 velocity = Vector3.zero;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public Vector3 direction;
	[HideInInspector]
	public bool dragging;
	public float smoothing= 0.1f;
	public bool snap;
	public float[] snapPositions;
	float distance;
	public float minValue;
	public float maxValue;
	public float progress;
	public float value;
	[HideInInspector]
	public bool reactToTap;
	bool moved;
	public Vector3 tapEndPosition;
	Vector3 tapStartPosition;

	public float reactionSize = 0.04f;
	float reactionSpeed = 0.2f;
	float progressThreshold = 0.01f;
	float startProgress;
	float tapSmoothing;
	public string soundId = "SnapWoosh";

	public override void Init(){
		targetPosition = transform.position;
		direction = endPosition - startPosition;
		distance = direction.magnitude;
		UpdateProgress ();
	}

	void OnMouseDown()
	{
		if (!isEnabled)
		{
			return;
		}

		dragging = true;
		moved = false;
		startProgress = progress;

		// Keeps the pointer's offset from the object, at depth 10, so the object does not jump
		// under the pointer when the drag begins.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

		if (main != null)
		{
			main.ComponentAction(this, value, "startDrag");
		}

		try
		{
			Level.instance.HintEvent(this);
		}
		catch (System.Exception ex)
		{

		}
	}

	public override void Finish()
	{
	}

	void OnMouseUp() {
		dragging = false;

		if (!isEnabled)
		{
			return;
		}

		if(!moved){
			OnTap ();
		}

		if (main)
		{
			main.ComponentAction (this, value, "release");
		}


		if (moved && snap)
		{
			DoSnap ();
		}

		moved = false;
	}

	public void DoSnap()
	{
		if (snapPositions == null || snapPositions.Length == 0)
		{
			return;
		}

		float snappedPos = 0f;
		// Distances are in progress units, so 100 is larger than any real distance and the first
		// preset always replaces it.
		float minDist = 100;

		foreach(float i in snapPositions){
			float dist = System.Math.Abs (progress - i);
			if (dist < minDist) {
				minDist = dist;
				snappedPos = i;
			}

		}

		SetPosition (snappedPos);
		UpdateValue ();

		if (main != null)
		{
			// Reports the snapped progress, not the mapped value.
			main.ComponentAction(this, snappedPos, "snap");
		}

		if (soundId != "none" && soundId != null)
		{
			Sounds.instance.Play(soundId, 0.5f, true);
		}
	}

	public void OnTap(){
		if (!doUpdate)
		{
			return;
		}

		doUpdate = false;
		// Smoothing is saved here and restored in ReactionComplete. Turning doUpdate off keeps
		// Update from fighting the tween.
		tapSmoothing = smoothing;
		smoothing = 0f;
		tapStartPosition = transform.position;
		// Nudges toward the middle so the tween stays on the segment. Progress 0.8 with
		// reactionSize 0.04 targets 0.76.
		float tapEndProgress = progress > 0.5f ? progress - reactionSize : progress + reactionSize;

		tapEndPosition = Vector3.Lerp (startPosition, endPosition, tapEndProgress);

		LeanTween.move (gameObject, tapEndPosition, reactionSpeed)
			.setEase (LeanTweenType.easeOutCubic).setOnUpdate (UpdateTapReaction).setOnComplete(GoBack);

	}


	void UpdateTapReaction(float obj){
		// Recomputes progress and value from the tweened position, so main sees the nudge.
		smoothing = 0f;
		UpdateProgress ();
	}

	void UpdateProgress(){
		progress = (gameObject.transform.position - startPosition).magnitude/direction.magnitude;
		UpdateValue ();
	}

	void GoBack()
	{
		LeanTween.move (gameObject, tapStartPosition, reactionSpeed)
			.setEase (LeanTweenType.easeInCubic).setOnUpdate (UpdateTapReaction).setOnComplete(ReactionComplete);
	}

	void ReactionComplete()
	{
		doUpdate = true;
		smoothing = tapSmoothing;
	}


	public void SetPosition(float percent){
		progress = percent;
		targetPosition = Vector3.Lerp (startPosition, endPosition, progress);
	}

	void Update()
	{
		if (!doUpdate)
		{
			return;
		}

		if (dragging)
		{
			Vector3 curPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
			targetPosition = Camera.main.ScreenToWorldPoint (curPos) + offset;

			targetPosition = Vector3.Project (targetPosition - startPosition, endPosition - startPosition) + startPosition;

			float d1 = (targetPosition - startPosition).magnitude;
			float d2 = (targetPosition - endPosition).magnitude;

			progress = d1/ distance;

			// d1 is a length, so a point before the start would still read as positive progress.
			// Example with start (0,0) and end (2,0): at (-1,0), d1 is 1 and d2 is 3, so it clamps
			// to the start. At (3,0), progress is 1.5 and d2 (1) is less than d1 (3), so it clamps
			// to the end.
			if (d2 > distance && d1 < d2) {
				progress = 0f;
				targetPosition = startPosition;
			}

			if (progress > 1.0f && d2 < d1) {
				progress = 1.0f;
				targetPosition = endPosition;
			}

			// startProgress moves forward each time this fires, so moved is set once progress
			// shifts by more than 0.01 from the last marked point.
			if (System.Math.Abs (progress - startProgress) > progressThreshold) {
				startProgress = progress;
				moved = true;
			}

			UpdateValue ();

		}

		gameObject.transform.position = Vector3.SmoothDamp (transform.position, targetPosition, ref velocity, smoothing);
	}

	public void ResetPosition(){
		dragging = false;
		transform.position = startPosition;
		targetPosition = startPosition;
		progress = 0f;
		// Setting value directly sends no "update" action to main.
		value = 0.0f;
	}

	void UpdateValue()
	{
		// Example: minValue 0, maxValue 10 and progress 0.3 give 3.
		value = minValue + (maxValue - minValue) * progress;
		value = Mathf.Clamp(value, minValue, maxValue);

		if (main != null && isEnabled)
		{
			main.ComponentAction(this, value, "update");
		}
	}
}
