/*
 * A single memory-puzzle switch. A click on an enabled switch flips the lever, marks the light
 * active, fades it in and reports to Closeup15_11. TurnOff fades the light out after 0.75 s and
 * only then re-enables clicks and restores the lever.
 */
using UnityEngine;

public class MemoryLight : BaseComponent {
	public GameObject memoryLight;
	public GameObject lever;
	[HideInInspector]
	public bool lightActive;
	public int memoryId;
	[HideInInspector]
	public int gridId;

	void OnMouseDown () 
	{
		// The user pressed the mouse button.
		if (!isEnabled || IsPointerOverUIObject ()) return;

		Sounds.instance.Play ("MotorClicking");
		lever.transform.localScale = new Vector3 (1f, -1f, 1f);
		lightActive = true;
		LeanTween.alpha (memoryLight, 1f, 0.3f);
		((Closeup15_11)main).Clicked (this);
	}

	public void TurnOff () {
		// Clicks stay blocked until the delayed fade-out completes.
		isEnabled = false;
		lightActive = false;
		LeanTween.alpha (memoryLight, 0, 0.3f).setDelay (0.75f).setOnComplete (()=>{
			isEnabled = true;
			lever.transform.localScale = new Vector3 (1f, 1f, 1f);
		});
	}
}
