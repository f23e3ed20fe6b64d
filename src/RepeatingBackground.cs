/*
 * Wraps a sprite horizontally: once it is more than its own width past x = 0 in either direction,
 * it jumps two widths back.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour
{
	private float groundHorizontalLength;

	private void Awake()
	{
		groundHorizontalLength = GetComponent<SpriteRenderer>().bounds.size.x;
	}

	private void Update()
	{
		if (transform.position.x < -groundHorizontalLength)
		{
			RepositionBackground(1);
		}
		else if (transform.position.x > groundHorizontalLength) {
			RepositionBackground(-1);
		}
	}

	private void RepositionBackground (int direction)
	{
		// With a width of 10, a sprite at x = -10.5 moves to 9.5.
		Vector2 groundOffSet = new Vector2(groundHorizontalLength * direction * 2, 0);
		transform.position = (Vector2)transform.position + groundOffSet;
	}
}
