using UnityEngine;

public class Intro : MonoBehaviour {
	public bool running;
	public void Init() { }
	public void ShowIntro() { }
	public void ShowOutro() { }
}
