/*
 * Handles the wrench on a set of bolts. Tapping a bolt attaches it under the wrench, which starts
 * at -180 degrees. Once the wrench has been turned to -2 degrees or more and the "frenchKey2"
 * component acts, that bolt is removed and the key goes back to the inventory at the bolt's screen
 * position. currentBolt links the bolt choice to the later removal. The name checks are
 * independent ifs, so one component can trigger more than one branch.
 */
using UnityEngine;

public class Closeup7_5 : Closeup
{
    public static Closeup7_5 instance;
    public Rotator wrench;
    public Interactable opener;
    public Bolt[] bolts;
    /// <summary>
    /// Holds the Bolt id, which is used as an index into bolts, so ids must match the array order.
    /// </summary>
    int currentBolt;

    public override void Init()
    {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "tile5")
        {
            opener.Enable(true);
        }

        if (component.gameObject.name == "opener")
        {
            // Hides and disables the wrench after removing the key from the inventory.
            Inventory.instance.RemoveItemOfType("Level7FrenchKey");
            wrench.gameObject.SetActive(false);
            wrench.Enable(false);
        }

        if (component.gameObject.name.Contains("bolt"))
        {
            component.Enable(false);
            PutWrench(component.gameObject);
            currentBolt = component.gameObject.GetComponent<Bolt>().id;
        }

        if (component.gameObject.name == "frenchKey2" && wrench.currentAngle >= -2)
        {
            wrench.dragging = false;
            wrench.gameObject.SetActive(false);
            wrench.Enable(false);
            bolts[currentBolt].Remove();
            var pos = Utils.WorldToCanvasPosition(bolts[currentBolt].transform.position);
            Inventory.instance.CollectItem("Level7FrenchKey", pos);

        }
    }

    void PutWrench(GameObject bolt)
    {
        wrench.SetRotation(-180f);
        // Places the wrench on the bolt, at z -5 so it sits in front of the bolt.
        wrench.transform.localPosition = new Vector3(bolt.transform.localPosition.x, bolt.transform.localPosition.y, -5);
        // Making the bolt a child of the wrench means it turns with the wrench.
        bolt.transform.parent = wrench.transform;
        wrench.gameObject.SetActive(true);
        wrench.Enable();
    }
}
