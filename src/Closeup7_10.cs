/*
 * Runs a closeup puzzle in which dragging the unicorn slider past 0.65 progress makes the carpet
 * tappable, and tapping the carpet unfolds it and reveals the disc. Closing the closeup stores the
 * slider's progress and then notifies the level.
 */
using UnityEngine;

public class Closeup7_10 : Closeup {
	public static Closeup7_10 instance;
	public GameObject carpetOpen;

	[HideInInspector]
	public float unicornProgress;
	public Interactable disc;
	public Slider unicorn;

	public Tappable carpet;
	
	public override void Init(){
		instance = this;
	}
	
	/// <summary>
	/// Shows and enables the disc along with the unfolded carpet, then sets its local z to -5.
	/// </summary>
	private void UnfoldCarpet(){
		level.CloseupAction("CarpetUnfolded");
		Sounds.instance.Play("Fabric");
		carpetOpen.SetActive(true);
		disc.gameObject.SetActive(true);
		disc.Enable();
		Vector3 pos = disc.transform.localPosition;
		pos.z = -5;
		disc.transform.localPosition = pos;
	}
	
	public override void Close () {
		//Saving puzzle state on exiting closeup
		unicorn.dragging = false;
		unicornProgress = unicorn.progress;
		level.CloseupAction("UpdateUnicornPosition");
	}
	
	public override void ComponentAction(BaseComponent component, float value, string action = ""){
		if(component.gameObject.name == "unicorn"){
			// With progress 0.7 the carpet is enabled; at exactly 0.65 it stays disabled and the
			// hint is off.
			carpet.Enable(unicorn.progress > 0.65f && !carpetOpen.activeSelf);
			unicorn.hasHint = unicorn.progress < 0.65f;
			if(action == "release") Sounds.instance.Play("robotMove",0.8f);
		}
		if(component.gameObject.name == "carpet"){
			// The carpet disables itself before unfolding, so a second tap cannot unfold it again.
			component.Enable(false);
			UnfoldCarpet();
		}
		if(component.gameObject.name == "disc"){
			unicorn.hasHint = false;
		}
	}
}
