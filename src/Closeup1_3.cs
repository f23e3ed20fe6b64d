/*
 * Runs the branch sequence: tapping the tree fades in the ladder and enables the branch target,
 * and using the saw there plays a looping saw stroke. After four strokes, the branch fades and
 * drops while its cut version fades in.
 */
using UnityEngine;

public class Closeup1_3 : Closeup {

	public static Closeup1_3 instance;
	public GameObject ladder;
	public GameObject saw;
	public UseTarget branchTarget;
	public GameObject branch;
	public Interactable branchCut;
	public Eyes eyesInTree;

	int swipeCount;

	public override void Init() {
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action="") {
		if (component.gameObject.name == "tree") {
			PutOnLadder();
		}
		if (component.gameObject.name == "branch-1") {
			EnableSaw();
		}
	}

	void PutOnLadder() {
		level.CloseupAction("LadderPlaced");
		Utils.Fade(ladder, 1, 0.6f);
		branchTarget.Enable(true, true);
	}

	public void CutOffBranch() {
		level.CloseupAction("BranchCutOff");
		Sounds.instance.Play("branchBreaking");
		Sounds.instance.Play("branch");
		LeanTween.alpha(saw.gameObject, 0, 0.6f);
		LeanTween.alpha(branch.gameObject, 0, 0.6f);
		LeanTween.alpha(branchCut.gameObject, 1, 0.6f);
		LeanTween.moveLocal(branch.gameObject, new Vector2(-1.27f, -1.9f), 0.5f);
		branchTarget.Enable(false, true);
		branchCut.Enable(true, true);
	}

	void EnableSaw() {
		// Turning off the collider keeps the target from being hit again while the saw loop runs.
		branchTarget.GetComponent<Collider2D>().enabled = false;
		saw.gameObject.SetActive(true);
		Invoke("SawAnimation", 0.5f);
		level.CloseupAction("UseSaw");
	}

	void SawAnimation() {
		// Each call plays one stroke and calls itself again when the return move ends. swipeCount
		// starts at 0, so strokes run for counts 0 to 3, and the fifth call cuts the branch 0.5 s
		// later.
		if (swipeCount == 4) {
			Invoke("CutOffBranch", 0.5f);
		} else {
			Sounds.instance.Play("sawWood");
			swipeCount++;
			LeanTween.moveLocal(saw, new Vector3(-0.72f, 1.7f, 0), 0.3f).setOnComplete(()=>{
				LeanTween.moveLocal(saw, new Vector3(-0.18f, 1.7f, 0), 0.15f).setOnComplete(SawAnimation);
			});
		}
	}

}
