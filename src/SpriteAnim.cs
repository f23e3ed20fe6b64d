using UnityEngine;

// Plays its frames in a loop on the SpriteRenderer, frameTime seconds each, from the start.
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnim : MonoBehaviour {
	public Sprite[] frames;
	public float frameTime = 0.1f;
	int frame = -1;
	float nextFrameTime;
	bool playing = true;
	bool fullStopped;

	void Update() {
		if (!playing || Time.time < nextFrameTime) {
			return;
		}

		ShowFrame((frame + 1) % frames.Length);
		nextFrameTime = Time.time + frameTime;
	}

	public void Play() {
		if (fullStopped) {
			return;
		}

		playing = true;
	}

	// Stops on the given frame; -1 stops on the frame shown.
	public void Stop(int frame) {
		playing = false;

		if (frame >= 0) {
			ShowFrame(frame);
		}
	}

	// Stops on the first frame for good: Play no longer starts it.
	public void FullStop() {
		fullStopped = true;
		Stop(0);
	}

	void ShowFrame(int frame) {
		this.frame = frame;
		GetComponent<SpriteRenderer>().sprite = frames[frame];
	}
}
