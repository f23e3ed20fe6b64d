/*
 * Closeup whose CutRope makes the egg usable and shows the platform; Init stores the static
 * instance.
 */
using UnityEngine;

public class Closeup10_2 : Closeup {

	public static Closeup10_2 instance;
	public GameObject platform;
	public Interactable egg;

	public override void Init () {
		instance = this;
	}

	public void CutRope(){
		egg.Enable(true);
		platform.SetActive(true);
	}

}
