/*
 * Handles a disc slot and a power button. Inserting the disc tweens it into place and tells the
 * level "DiscPutIn". Pressing power fades the covering hiders out one after another and sends
 * "powerButtonPressed" after 0.8 seconds. Each control disables itself on use.
 */
using UnityEngine;

public class Closeup7_9 : Closeup
{
    public static Closeup7_9 instance;
    public GameObject[] hiders;
    public GameObject powerButton;
    public GameObject disc;
    /// <summary>
    /// Grows by 0.1 for each hider. Example: with three hiders, the fades start at 0.1, 0.2 and 0.3
    /// seconds. The value is never reset.
    /// </summary>
    float lightsDelay = 0.1f;

    public override void Init()
    {
        instance = this;
    }


    void TurnOnPc()
    {
        foreach (var hider in hiders)
        {
            LeanTween.alpha(hider, 0f, 0.6f).setDelay(lightsDelay);
            lightsDelay += 0.1f;
        }

        Invoke("DelayedActionComplete", 0.8f);
    }

    void DelayedActionComplete()
    {
        level.CloseupAction("powerButtonPressed");
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "discTarget")
        {
            component.Enable(false);
            InsertDisc();
        }

        if(component.gameObject.name == "powerButton")
        {
            component.Enable(false);
            TurnOnPc();
        }
    }

    private void InsertDisc()
    {
        disc.SetActive(true);
        // Waits 0.3 seconds before sliding in for 0.4 seconds. The sound and the level message
        // come only after the slide ends.
        LeanTween.moveLocal(disc, new Vector3(-0.21f, -0.72f), 0.4f).setDelay(0.3f).setEaseInOutBack().setOnComplete(DiscActionComplete);
    }

    private void DiscActionComplete()
    {
        Sounds.instance.Play("unlockDoor");
        level.CloseupAction("DiscPutIn");
    }

}
