/*
 * Holds one pipe in a puzzle slot and turns it 60 degrees per click. After every placement or turn
 * it flags whether the pipe's id and rotation match the expected ones, then asks main to recheck
 * the whole puzzle.
 */
using UnityEngine;

public class PipeSlot : MonoBehaviour {
	public Closeup9_9 main;
	public Pipe pipe;
	public int correctId;
	public int correctRotation;
	public bool PipeInCorrectSlot;

	// Use this for initialization
	void Start () {
		// Reads the pipe's starting angle as whole degrees so later 60-degree steps can match
		// correctRotation exactly.
		pipe.rotation =  Mathf.RoundToInt(pipe.transform.localRotation.eulerAngles.z) % 360;

		transform.localPosition = pipe.transform.localPosition;
		PutPipeInSlot (pipe);
	}

	public void PutPipeInSlot(Pipe pipeOther){
		pipe = pipeOther;

		LeanTween.moveLocal (pipe.gameObject, transform.localPosition, 0.3f);

		CheckSlot ();
	}

	void OnMouseDown() {
		if (!enabled) {
			return;
		}  

		UpdateAngle ();
		RotatePipe ();
	}

	void RotatePipe(){
		Sounds.instance.Play ("Click", 1);

		LeanTween.rotateLocal (pipe.gameObject, new Vector3 (0f, 0f, pipe.rotation), 0.2f);

		CheckSlot ();
	}

	void UpdateAngle(){
		// The rotation cycles 0, 60, ... 300. From 300 the sum reaches 360 and resets to exactly
		// 0.
		pipe.rotation += 60;

		if (pipe.rotation >= 360) {
			pipe.rotation = 0;
		}
	}

	public void CheckSlot(){
		if (pipe.id == correctId && pipe.rotation == correctRotation) {
			PipeInCorrectSlot = true;
		}
		else {
			PipeInCorrectSlot = false;
		}

		main.CheckPuzzle ();
	}

}
