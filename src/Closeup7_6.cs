/*
 * Fits an opener onto its target and carries the heart plate along as its child. Once the opener
 * has been turned to -5 degrees or more, the heart is detached and the opener slides down. When
 * the slide ends, the heart is hidden and added to the inventory. heartCollected stops a second
 * removal. On close, the current angle is stored for the level to read.
 */
using UnityEngine;

public class Closeup7_6 : Closeup
{
    public static Closeup7_6 instance;
    public UseTarget openerTarget;
    public Rotator opener;
    public GameObject heartMetal;
    public float openerAngle;
    bool heartCollected;

    public override void Init()
    {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "openerTarget")
        {
            PutOnOpener();
        }

        if (component.gameObject.name == "openerUsable" && !heartCollected && opener.currentAngle >= -5f)
        {
            heartCollected = true;
            opener.Enable(false);
            // Making the heart a child of the closeup keeps it in place while the opener slides
            // away.
            heartMetal.transform.parent = gameObject.transform;
            LeanTween.moveLocalY(opener.gameObject, -5.85f, 0.5f).setOnComplete(CollectHeart).setEaseInCirc();
        }
    }

    void PutOnOpener()
    {
        level.CloseupAction("openerPutOn");
        openerTarget.Enable(false);
        openerTarget.gameObject.SetActive(false);
        opener.Enable();
        opener.gameObject.SetActive(true);
        heartMetal.transform.parent = opener.gameObject.transform;
    }

    void CollectHeart()
    {
        level.CloseupAction("bearHeartRemoved");
        Sounds.instance.Play("dropMetal3", 0.5f);
        heartMetal.SetActive(false);
        var canvasPos = Utils.WorldToCanvasPosition(new Vector3(0, -1.08f));
        Inventory.instance.CollectItem("Level7Heart", canvasPos);
    }

    public override void Close()
    {
        // Saved before notifying the level, so "UpdateOpener" handlers can read the latest angle.
        openerAngle = opener.currentAngle;
        level.CloseupAction("UpdateOpener");
    }
}
