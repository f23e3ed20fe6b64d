/*
 * Runs a sliding puzzle on seven slots whose angles come from the arrows' starting rotations, with
 * slot 3 free at the start. An arrow moves one or two slots into the free slot: left-pointing
 * arrows only to lower slots, right-pointing ones only to higher slots. The arrow's old slot then
 * becomes free. The puzzle is solved when arrows 0 to 2 point right and sit in slots 4 to 6, and
 * arrows 4 to 6 point left and sit in slots 0 to 2.
 */
using UnityEngine;

public class Closeup14_9 : Closeup {

	public static Closeup14_9 instance;
	public ArrowBtn[] arrows;
	private float[] grid = new float[7];
	private int currentFreeSlot = 3;
    public override void Init()
    {
        instance = this;
        for (int i = 0; i < grid.Length; i++)
        {
            grid[i] = arrows[i].transform.localRotation.eulerAngles.z;
        }

        foreach (ArrowBtn t in arrows){
	        t.main = this;
	    }
    }

	public override void Tapped(string tapId)
	{
		switch (tapId)
		{
			case "reset":
				ResetPuzzle();
				break;
		}
	}

	private void ResetPuzzle()
	{
		Sounds.instance.Play("Click", 1f, true);
		EnableArrows(false);
		EnableTapArea("reset", false);
		for (int i = 0; i < grid.Length; i++)
		{
			LeanTween.rotateZ(arrows[i].gameObject, grid[i], 0.3f).setEaseOutCirc();
			// Reset puts every arrow back in the slot matching its own index.
			arrows[i].order = i;
		}

	    LeanTween.delayedCall(0.3f, () =>
	    {
	        EnableArrows();
	        EnableTapArea("reset");
	    });

		currentFreeSlot = 3;
	}

    private void EnableArrows(bool flag = true)
	{
		foreach (ArrowBtn i in arrows)
		{
			i.Enable(flag);
		}
	}

    public void Clicked(ArrowBtn arrowBtn){
		if(!MoveIsValid(arrowBtn.order, arrowBtn.type)){
			return;
		}	

		int tempslot;
		tempslot = arrowBtn.order;

		arrowBtn.Enable(false);
		LeanTween.rotateZ(arrowBtn.gameObject, grid[currentFreeSlot], 0.2f).setOnComplete(()=>{
			arrowBtn.Enable();
			CheckPuzzle();
		});
		// Example: a right arrow in slot 1 with slot 3 free passes the check. It turns to slot 3's
		// angle, and slot 1 becomes free.
		arrowBtn.order = currentFreeSlot;
		currentFreeSlot = tempslot;
	}

	private void CheckPuzzle(){
		if(isComplete)
			return;

		for(int i = 0;i < 3;i++){
			if(arrows[i].order < 4 || arrows[i].type != ArrowBtn.ArrowType.Right){
				return;
			}
		}
		for(int i = 4;i < 7;i++){
			if(arrows[i].order > 2 || arrows[i].type != ArrowBtn.ArrowType.Left){
				return;
			}
		}

        PuzzleComplete();
    }

	private void PuzzleComplete(){
        Sounds.instance.Play("unlockDoor");
        OnComplete();
		level.CloseupAction("ShaftPuzzleSolved");
        EnableTapArea("reset", false);
        foreach (ArrowBtn arrowBtn in arrows)
        {
            arrowBtn.Enable(false);
        }
	}

	private bool MoveIsValid(int arrowBtnOrder, ArrowBtn.ArrowType type){
		if(type == ArrowBtn.ArrowType.Left){
			if(arrowBtnOrder - 1 >= 0 && arrowBtnOrder - 1 == currentFreeSlot) return true;
			if(arrowBtnOrder - 2 >= 0 && arrowBtnOrder - 2 == currentFreeSlot) return true;
		}
		else if(type == ArrowBtn.ArrowType.Right){
			if(arrowBtnOrder + 1 < grid.Length && arrowBtnOrder + 1 == currentFreeSlot) return true;
			if(arrowBtnOrder + 2 < grid.Length && arrowBtnOrder + 2 == currentFreeSlot) return true;
		}
		return false;
	}

	public override void SkipPuzzle()
	{
		base.SkipPuzzle();
        EnableArrows(false);
        EnableTapArea("reset", false);
        Invoke("FinishPuzzle",0.8f);
	}

	private void FinishPuzzle()
	{
		for (int i = 0; i < 3; i++)
		{
			// currentFreeSlot is left unchanged, since completion disables every arrow.
			arrows[i].order = i+4;
			LeanTween.rotateZ(arrows[i].gameObject, grid[i+4], 0.2f);
		}
		for (int i = 4; i < 7; i++)
		{
			arrows[i].order = i-4;
			LeanTween.rotateZ(arrows[i].gameObject, grid[i-4], 0.2f);
		}
		PuzzleComplete();
	}
}
