/*
 * Plays one tap effect: a squeeze to scale and back, a lift then a drop between two local
 * positions, or only the sound. effectOver blocks new taps until the effect ends. Main is told on
 * each tap and when a removed item starts dropping.
 */
using UnityEngine;

public class Tappable : BaseComponent {
	public enum TappableType {Squeeze, Remove, Tap}
	public TappableType Animation;

	[Header("Squeeze")]
	public Vector3 scale;
	Vector3 startScale;

	[Header("Remove")]
	public Vector3 topPosition;
	public Vector3 bottomPosition;
	public bool Rotate;
	public float rotation;

	[Header("Generic")]
	public float effectTime;
	public string soundDropId = "none";
	public float dropVolume = 1;
	public bool DisableOnComplete = true;
	public string soundId = "whooshFast";
	public float volume = 1;
	 [HideInInspector]
	public bool effectOver = true;

	void OnMouseDown() {
		if(!isEnabled || !effectOver || IsPointerOverUIObject()){
			return;
		}

		Tap (Animation);

		try
		{
			Level.instance.HintEvent(this);
		}
		catch (System.Exception ex)
		{

		}

		if (main != null)
		{
			main.ComponentAction(this, 0f, "tapped");
		}
	}



	public void Tap(TappableType animationType){
		if (!effectOver) {
			return;
		}


		effectOver = false;

		if(soundId != null && soundId != "none"){
			Sounds.instance.Play (soundId, volume);
		}		

		switch (animationType) {
		case TappableType.Squeeze:
			Sqeeze ();
			break;

		case TappableType.Remove:
			Remove ();
			break;

		case TappableType.Tap:
			// There is no animation, so taps are accepted again at once.
			effectOver = true;
			break;
		}

	}

	void Remove(){
		if (Rotate) {
			LeanTween.rotateLocal (gameObject, new Vector3 (0, 0, rotation), 0.5f).setEaseOutCubic ();
		}

		LeanTween.moveLocal (gameObject, topPosition, effectTime).setEaseOutCirc ();

		// Starts the drop just before the lift tween ends, so the two moves follow without a
		// pause.
		Invoke ("DropItemDown", effectTime-0.01f);
	}

	void DropItemDown(){

		if (main != null) {
			main.ComponentAction (this, 0f, "dropping");
		}

		LeanTween.moveLocal (gameObject, bottomPosition, effectTime + 0.1f).setEaseInOutCubic ().setOnComplete (PlayDropSound);
	}

	void PlayDropSound(){

		if(soundDropId != null  && soundDropId != "none"){
			Sounds.instance.Play (soundDropId, dropVolume);
		}

		// With DisableOnComplete set, effectOver stays false and later taps are ignored.
		if (!DisableOnComplete) {
			EffectComplete ();
		}
	}

	void Sqeeze(){
		// Saved on each squeeze so SqeezeBack returns to the scale from before it.
		startScale = transform.localScale;
		LeanTween.scale (gameObject, scale, effectTime).setOnComplete(SqeezeBack);
	}

	void SqeezeBack(){		
		LeanTween.scale(gameObject, startScale, effectTime).setOnComplete(EffectComplete);
	}

	void EffectComplete(){
		effectOver = true;
	}

}
