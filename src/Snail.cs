/*
 * Walks a snail between random points on the start-end segment and pauses two seconds, animating,
 * after each move. A tap, or every hideTime seconds when hide is set, switches it to the hide
 * state, so its next trip goes to hidePosition. MoveComplete then sets look, and walking resumes.
 */
using UnityEngine;

public class Snail : MonoBehaviour {
	public enum State {walk, look, hide}
	public SpriteAnim animator;
	Vector3 nextPoint;
	public Vector3 endPosition;
	public Vector3 startPosition;
	public Vector3 hidePosition;
	public float speed;
	public float hideTime;
	public bool hide;
	float lastTime;
	public State state;
	public Vector3 scale = new Vector3 (0.25f, 0.25f, 1f);

	void OnMouseDown()
	{
		if (!enabled)
		{
			return;
		}

		state = State.hide;
		lastTime = Time.time;
		LeanTween.cancel (gameObject);
		GoToNextPoint ();
	}

	// Use this for initialization
	void Start () {
		GoToNextPoint ();
	}

	void GoToNextPoint(){
		if (state != State.hide) {
			state = State.walk;
		}
		nextPoint = (state != State.hide) ? Vector3.Lerp (startPosition, endPosition, Random.Range (0f, 1f)) : hidePosition;
		Move ();

	}
	
	// Update is called once per frame
	void Update () {
		if (state == State.walk) {
			animator.Stop (-1);
		}

		if (state == State.look) {
			animator.Play ();
		}

		// This only changes state; the snail heads to hidePosition at its next GoToNextPoint.
		if (Time.time-lastTime > hideTime && hide) {
			lastTime = Time.time;
			state = State.hide;
		}

	}

	void Move(){
		// Flips the sprite horizontally so it faces the way it is moving.
		transform.localScale = (nextPoint.x >= transform.localPosition.x) ? new Vector3 (scale.x, scale.y, 1f) : new Vector3 (-scale.x, scale.y, 1f); ;
		LeanTween.moveLocal (gameObject, nextPoint, speed).setOnComplete (MoveComplete);
	}

	void MoveComplete(){
		state = State.look;
		Invoke ("GoToNextPoint", 2f);
	}
}
