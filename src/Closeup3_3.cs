/*
 * Runs a close-up where tapping a bear swaps it for open jaw halves and reveals a rag slider.
 * Finishing the drag collects the rag into the inventory, and later calls show detector water or
 * sweep the floor water away.
 */
using UnityEngine;

public class Closeup3_3 : Closeup 
{
	public static Closeup3_3 instance;

	public GameObject bearTop;
	public GameObject bearBottom;
	public GameObject bear;

	public Slider rag;

	public GameObject water;
	public GameObject detectorWater;

	public override void Init()
	{
		instance = this;
	}

	void OpenBearMouth()
	{
		level.CloseupAction("BearMouthOpened");
		bearTop.SetActive(true);
		bearBottom.SetActive(true);
		bear.SetActive(false);

		rag.gameObject.SetActive(true);
		rag.Enable(true, true);
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "")
	{
		if (component.gameObject.name == "rag")
		{
			// Only a fully dragged rag, with progress of 1 or more, is taken, and it is disabled
			// before the delayed TakeRag.
			if (rag.progress >= 1)
			{
				rag.Enable(false, true);
				Invoke("TakeRag", 0.3f);
			}
		}

		if (component.gameObject.name == "bear")
		{
			component.Enable(false, true);
			OpenBearMouth();
		}
	}

	void TakeRag()
	{
		level.CloseupAction("RagTaken");
		rag.gameObject.SetActive(false);

		// The world position is read after the rag is hidden so the inventory item starts its
		// flight from where the rag was.
		Vector2 canvasPosition = Utils.WorldToCanvasPosition(rag.gameObject.transform.position);
		Inventory.instance.CollectItem("Level3Rag", canvasPosition, false);
	}

	public void SprayWater()
	{
		detectorWater.SetActive(true);
	}

	public void SweepWater()
	{
		water.SetActive(false);
	}
}
