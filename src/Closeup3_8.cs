using UnityEngine;

public class Closeup3_8 : Closeup {
	public void PencilClicked(PencilButton button) { }
	public void SlotClicked(Slot slot) { }
}
