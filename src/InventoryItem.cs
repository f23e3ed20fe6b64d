/*
 * One collected item's button. SetData records its type and slot and loads its sprite from a
 * folder named after the level. Clicks are passed to Inventory.instance. While active, the item
 * pulses in a loop of scale tweens that also switches the slot sprite between the normal and
 * selected states.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
public class InventoryItem : MonoBehaviour
{
    public string type;
    public int slot;
    public Image image;
    public Image slotImage;
    public Button button;
    private DateTime clicked;
    
	public bool active = false;
    public bool isEnabled = true;
    public float scale = 1.2f;
    public float startScale = 1f;
    public float scaleSpeed = 0.4f;

    public void SetData(string t, int s, Image slotImg)
    {
        type = t;
        slot = s;
        slotImage = slotImg;

        // With levelId 3 and type Level3Matches, the path is Level3/Level3Matches.
        Sprite sprite = Resources.Load<Sprite>("Level" + Level.instance.levelId + "/" + type);
        image.sprite = sprite;
        image.SetNativeSize();
    }

    public void Clicked()
    {
        Sounds.instance.Play("Click", 0.8f, true, false);
        Inventory.instance.ItemClicked(this);        
    }

    public void Released()
    {
        // Cancels the slot tooltip that Inventory queued on click.
        Inventory.instance.slots[slot].GetComponent<InventorySlot>().CancelShow();
    }  

    internal void Dispose()
    {
        Deactivate();
        // Removes the listeners so this button no longer reaches Inventory once it is removed.
        button.onClick.RemoveAllListeners();
        slotImage.sprite = Inventory.instance.slotNormalState;
    }

    internal void Activate()
    {
        active = true;
        ZoomIn();
    }

    internal void Deactivate()
    {
        active = false;

        // The selected item keeps its highlighted slot sprite.
        if (Inventory.instance.selectedItem != this)
        {
            slotImage.sprite = Inventory.instance.slotNormalState;
        }
    }

    private void ZoomIn()
    {
        // ZoomIn, ZoomOut and ZoomOutCompelte loop while active is set. Deactivate ends the loop
        // after the current cycle, with 0.4 s for each half.
        LeanTween.scale(this.gameObject, new Vector3(scale, scale, scale), scaleSpeed).setEase(LeanTweenType.easeOutCubic).setOnComplete(ZoomOut);

        if (Inventory.instance.selectedItem != this)
        {
            slotImage.sprite = Inventory.instance.slotNormalState;
        }
    }

    private void ZoomOut()
    {
        LeanTween.scale(this.gameObject, new Vector3(1, 1, 1), scaleSpeed).setEase(LeanTweenType.easeInCubic).setOnComplete(ZoomOutCompelte);

        if (active)
        {
            // Combined with the reset in ZoomIn, this makes the slot blink once per pulse.
            slotImage.sprite = Inventory.instance.slotSelectedlState;
        }
    }

    private void ZoomOutCompelte()
    {
        if (active)
        {
            ZoomIn();
        }
    }
}
