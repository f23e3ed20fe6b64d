using UnityEngine;

public class SpriteAnim : MonoBehaviour {
	public void Play() { }
	public void Stop(int frame) { }
	public void FullStop() { }
}
