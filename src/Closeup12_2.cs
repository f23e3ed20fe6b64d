/*
 * Tapping the lock while the lockpick is the selected item reports LockPicked to the level.
 * OpenBox then cross-fades the lid and, once it is open, lets the tokens be collected into the
 * inventory. TokenUsed makes the tokens tappable again and drops their hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class Closeup12_2 : Closeup
{
	public static Closeup12_2 instance;
    public GameObject lidClosed;
    public GameObject lidOpen;
    public Tappable tokens;

    public override void Init ()
	{
        instance = this;
    }

    public override void Tapped(string tapId)
    {
        if (tapId == "lock" && Inventory.instance.GetSelectedItemType() == "Level12Lockpick")
            level.CloseupAction("LockPicked");
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "tokens")
        {
            tokens.Enable(false);
            // A fixed world point is converted to canvas space before being passed as the
            // collection position.
            Vector2 position = Utils.WorldToCanvasPosition(new Vector3(-2.32f, 1.44f), null);
            Inventory.instance.CollectItem("Level12Token", position);
        }
    }

    public void OpenBox()
    {
        EnableTapArea("lock", false);
        LeanTween.delayedCall(0.25f, BoxSound);
        LeanTween.alpha(lidClosed, 0, 0.5f).setDelay(1);
        // The tokens stay disabled until the lid fade ends, 1.5 s after the call.
        LeanTween.alpha(lidOpen, 1, 0.5f).setDelay(1)
            .setOnComplete(LidOpened);
    }

    void LidOpened()
    {
        tokens.Enable(true);
    }

    void BoxSound()
    {
        Sounds.instance.Play("OpenDoor2");
    }

    public void TokenUsed()
    {
        tokens.Enable(true);
        EnableTokenHint(false);
    }

    public void EnableTokenHint(bool flag)
    {
        tokens.hasHint = flag;
    }
}
