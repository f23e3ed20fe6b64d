/*
 * Holds up to five collected items, each a spawned prefab placed in the first free slot, and lets
 * the player select one and then click another to merge them through a table of ItemCombination
 * recipes. InventoryItem.Clicked calls ItemClicked, which selects, deselects, or finds a recipe;
 * on a match both ingredients are removed and each result is collected into the freed slots. The
 * state shared with InventoryItem and InventorySlot is the static instance, the items array
 * indexed like slots, the selected item, and an optional focus type that limits which item
 * responds. Start must run first, because Init builds the recipe list and the empty items array.
 * Each change is reported through EventManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; InventoryItem reads it for the selection and the slot sprites, so items
    /// depend on Start having run.
    /// </summary>
    public static Inventory instance;
    /// <summary>
    /// Indexed like slots: items[i] is the object in slot i, or null when the slot is free.
    /// </summary>
    public GameObject[] items;
    public GameObject[] slots;
    public Vector2 slotStart = new Vector2(8, 265);
    public Vector2 slotSize = new Vector2(100, 100);

    /// <summary>
    /// Fixed capacity; sets the length of items in Init.
    /// </summary>
    private int numSlots = 5;

    public GameObject itemPrefab;
    public GameObject background;
    public Sprite slotNormalState;
    public Sprite slotSelectedlState;
    /// <summary>
    /// Init replaces this list, so entries set in the inspector are discarded.
    /// </summary>
    public List<ItemCombination> combinations;

    [HideInInspector]
    public InventoryItem selectedItem;
    
    [HideInInspector]
	public bool isEnabled = true;

    /// <summary>
    /// When not null, only an item of this type reacts to clicks, and clicking it again does not
    /// deselect it.
    /// </summary>
    private string itemOnFocus;


    // Use this for initialization
    void Start()
    {
        instance = this;
        Init();
    }

    public void Init()
    {
        combinations = new List<ItemCombination>();
        // CheckCombination returns the first recipe that matches in either order. A recipe may
        // have several results: Level15Gum with Level15Key yields Level15Keyprint and also gives
        // Level15Key back.
        combinations.Add(new ItemCombination("Level1Kinky", "Level1Branch", new string[] { "Level1KinkyBranch" }));
        combinations.Add(new ItemCombination("Level3Muffin2", "Level3Matches", new string[] { "Level3Muffin1" }));
        combinations.Add(new ItemCombination("Level4Bathrobe1", "Level4Soap", new string[] { "Level4Bathrobe2" }));
        combinations.Add(new ItemCombination("Level10Glass", "Level10Egg", new string[] { "Level10GlassFull" }));
        combinations.Add(new ItemCombination("Level10GlassFull", "Level10Spoon", new string[] { "Level10GlassStirred" }));
        
        // Both glue routes lead to Level11Ship, whichever ship half is glued first.
        combinations.Add(new ItemCombination("Level11Glue", "Level11Ship1", new string[] { "Level11GluedShip1" }));
        combinations.Add(new ItemCombination("Level11Glue", "Level11Ship2", new string[] { "Level11GluedShip2" }));
        combinations.Add(new ItemCombination("Level11GluedShip1", "Level11Ship2", new string[] { "Level11Ship" }));
        combinations.Add(new ItemCombination("Level11GluedShip2", "Level11Ship1", new string[] { "Level11Ship" }));

        combinations.Add(new ItemCombination("Level12LockpickElements", "Level12Pliers", new string[] { "Level12Lockpick" }));
        combinations.Add(new ItemCombination("Level13Rope", "Level13Wood", new string[] { "Level13Ladder" }));
        combinations.Add(new ItemCombination("Level15Gum", "Level15Key", new string[] { "Level15Keyprint", "Level15Key" }));
        combinations.Add(new ItemCombination("Level15Keyprint", "Level15Water", new string[] { "Level15KeyprintFull" }));
        combinations.Add(new ItemCombination("Level15FrozenKeyprint", "Level15Knife", new string[] { "Level15FrozenKey" }));

        // Starts with every slot free.
        items = new GameObject[numSlots];
        
        if (ScaleManager.screenType == ScaleManager.RatioType.Narrow)
        {
            SetNarrowState();
        }
    }

    private void SetNarrowState()
    {
        // Turns the background a quarter turn and places the slots in one horizontal row at local
        // y -690.
        background.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
        background.transform.localPosition = new Vector3(-500, -679, 0);
        background.transform.localScale = new Vector3(0.95f, 1.34f, 1);

        float startX = -740;
        float space = 100;

        // One entry per slot, so this layout assumes at most five slots. Negative factors mirror a
        // slot's graphic.
        float[] scaleX = { -0.9f, 0.9f, -0.9f, 0.9f, -0.9f };
        float[] scaleY = { 0.9f, 0.9f, -0.9f, 0.9f, -0.9f };

        float[] offsetY = { 0, 0, -6, -6, -12 };


        for (int i = 0; i < slots.Length; i++)
        {
            // Despite its name, offsetY shifts x. Slot 2 lands at -740 + 2*100 - 6 = -546.
            float x = startX + i * space + offsetY[i];

            slots[i].transform.localPosition = new Vector3(x, -690, 0);
            slots[i].transform.localScale = new Vector3(scaleX[i], scaleY[i], 1f);
        }
    }

    /// <summary>
    /// Returns the recipes whose two ingredient types are both held right now.
    /// </summary>
    public List<ItemCombination> GetAvailableCombinations()
    {
        List<ItemCombination> list = new List<ItemCombination>();
        for (int i = 0; i < combinations.Count; i++)
        {
            if (GetSlotPositionOfType(combinations[i].itemId1) > -1 && GetSlotPositionOfType(combinations[i].itemId2) > -1)
            {
                list.Add(combinations[i]);
            }
        }
        return list;
    }

    public void ItemClicked(InventoryItem item)
    {
        // Blocks clicks while a collect animation runs.
        if (!isEnabled) return;
        if (itemOnFocus != null && item.type != itemOnFocus) return;

        if (selectedItem != null)
        {
            if (item == selectedItem)
            {                
                // Queues the tooltip after 0.5 s; if Released runs sooner, CancelShow drops it.
                slots[item.slot].GetComponent<InventorySlot>().Show(item.type, 0.5f);
                if (itemOnFocus != null) return;
                DeselectItem();
            }
            else
            {
                ItemCombination comb = CheckCombination(selectedItem, item);
                if (comb != null)
                {
                    // The results fly out of whichever of the two slots has the higher index: with
                    // the selection in slot 1 and the click in slot 3, they start at slot 3.
                    Vector2 startPos = slots[selectedItem.slot].transform.position;
                    if (item.slot > selectedItem.slot)
                    {
                        startPos = slots[item.slot].transform.position;
                    }

                    // Both ingredients are removed before the results are collected, so the
                    // results can reuse the freed slots, lowest index first. RemoveItemOfType
                    // removes every item of the given type.
                    RemoveItemOfType(selectedItem.type);
                    RemoveItemOfType(item.type);
                    string[] result = comb.result;
                    foreach (string res in result)
                    {
                        CollectItem(res, startPos);
                    }

                    EventManager.FireInventoryEvent(EventManager.InventoryEventType.Combine, null);
                }
                else
                {
                    // No recipe matches, so the selection moves to the clicked item.
                    slots[item.slot].GetComponent<InventorySlot>().Show(item.type, 0.5f);
                    DeselectItem();
                    SelectItem(item);
                }
            }
        }
        else
        {
            slots[item.slot].GetComponent<InventorySlot>().Show(item.type, 0.5f);
            SelectItem(item);
        }        
    }

    internal void Clear()
    {
        // Destroys every item, resets all slot sprites, then drops focus and selection.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                InventoryItem item = items[i].GetComponent(typeof(InventoryItem)) as InventoryItem;
                item.Dispose();
                DestroyObject(items[i]);
                items[i] = null;
            }
        }

        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] != null)
            {
                Image img = slots[i].GetComponent<Image>();
                if (img != null) img.sprite = slotNormalState;
            }
        }

        Unfocus();
        DeselectItem();
    }

    //===================================================================================

    // COMBINATIONS

    private ItemCombination CheckCombination(InventoryItem item1, InventoryItem item2)
    {
        // The order of the arguments does not matter, and the first match wins.
        for (int i = 0; i < combinations.Count; i++)
        {
            if ((combinations[i].itemId1 == item1.type && combinations[i].itemId2 == item2.type) ||
                (combinations[i].itemId1 == item2.type && combinations[i].itemId2 == item1.type))
            {
                return combinations[i];
            }
        }

        return null;
    }

    //===================================================================================

    // SELECT AND DESELECT

    public void SelectItem(InventoryItem item)
    {
        // Deactivate stops the pulse loop before selectedItem is set; the slot is then marked with
        // the selected sprite.
        item.Deactivate();
        var img = slots[item.slot].GetComponent<Image>();
        img.sprite = slotSelectedlState;
        selectedItem = item;

        Sounds.instance.Play("Click", 0.6f, true, false);

        EventManager.FireInventoryEvent(EventManager.InventoryEventType.Select, item);
    }

    public string GetSelectedItemType()
    {
        if (selectedItem != null)
        {
            return selectedItem.type;
        }
        else
        {
            // Returns "none" instead of null, so callers compare strings.
            return "none";
        }
    }

    public void DeselectItem()
    {
        // Does nothing when nothing is selected. The event fires before the field is cleared, so
        // listeners still receive the item.
        if (selectedItem == null) return;
        var img = slots[selectedItem.slot].GetComponent<Image>();
        img.sprite = slotNormalState;

        EventManager.FireInventoryEvent(EventManager.InventoryEventType.Deselect, selectedItem);

        selectedItem = null;

    }

    //===================================================================================

    // ITEMS

    public GameObject CollectItem(string type, Vector2 startPosition = new Vector2(), bool instant = false)
    {
        int slotPosition = FindFirstFreeSlot();
        GameObject newItem = null;
        // When every slot is taken, nothing is spawned, no event fires, and null is returned.
        if (slotPosition > -1)
        {
            newItem = Instantiate(itemPrefab);
            items[slotPosition] = newItem;

            // Parented to the inventory with unit scale so the slot's local position can be used
            // as the target.
            newItem.transform.SetParent(gameObject.transform);
            newItem.transform.localScale = Vector3.one;

            InventoryItem invItem = newItem.GetComponent(typeof(InventoryItem)) as InventoryItem;
            invItem.SetData(type, slotPosition, slots[slotPosition].GetComponent<Image>());

            // animation from click position to inventory slot position
            newItem.transform.position = startPosition;

            EventManager.FireInventoryEvent(EventManager.InventoryEventType.Collect, invItem);

            if (!instant)
            {
                // CollectionComplete turns the inventory back on when the move ends. The move
                // starts after 0.6 s and lasts 0.8 s, so clicks are blocked for about 1.4 s.
                Enable(false); // disable inventory so the user can not select any item wile item is moving
                iTween.PunchScale(newItem, new Vector3(1.35f, 1.35f, 1.35f), 0.9f);

                LeanTween.moveLocal(newItem, slots[slotPosition].transform.localPosition, 0.8f).setDelay(0.6f).setEase(LeanTweenType.linear).setOnComplete(CollectionComplete);

                Sounds.instance.Play("Woosh", 0.8f, true, false);

            }
            else
            {
                // An instant collect skips the animation, the lock and the sound.
                newItem.transform.localPosition = slots[slotPosition].transform.localPosition;
            }
        }

        return newItem;
    }

    public void CollectionComplete()
    {
        Enable(true);
    }

    public void RemoveItemOfType(string type) // use this functions for removing items which were actvated from script
    {
        // Removes every item of this type: it deselects the item first, hides the slot's tooltip
        // and frees the slot.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                InventoryItem item = items[i].GetComponent(typeof(InventoryItem)) as InventoryItem;

                if (item.type == type)
                {
                    if (item == selectedItem)
                    {                        
                        DeselectItem();
                    }
                    slots[item.slot].GetComponent<InventorySlot>().Deactivate();

                    item.Dispose();

                    DestroyObject(items[i]);
                    items[i] = null;
                }
            }
        }
    }

    public int GetSlotPositionOfType(string type)
    {
        // Returns the first slot holding this type, or -1.
        int slotPosition = -1;
        for (int i = 0; i < slots.Length; i++)
        {
            if (items[i] != null && items[i].GetComponent<InventoryItem>().type == type)
            {
                slotPosition = i;
                break;
            }
        }
        return slotPosition;
    }

    private int FindFirstFreeSlot()
    {
        // Returns the lowest free slot index, or -1 when all are taken.
        int slotPosition = -1;
        for (int i = 0; i < slots.Length; i++)
        {
            if (items[i] == null)
            {
                slotPosition = i;
                break;
            }
        }
        return slotPosition;
    }

    public void RemoveItemBySlotPosition(int slotPosition)
    {
        // The slot must hold an item; the null check only covers a missing InventoryItem
        // component.
        InventoryItem item = items[slotPosition].GetComponent(typeof(InventoryItem)) as InventoryItem;

        if (item != null)
        {
            if (item == selectedItem)
            {                
                DeselectItem();
            }
            slots[item.slot].GetComponent<InventorySlot>().Deactivate();

            item.Dispose();

            DestroyObject(items[slotPosition]);
            items[slotPosition] = null;
        }
    }

    public int GetSelectedItemSlot()
    {
        // Requires a selection.
        return selectedItem.slot;
    }

    //===================================================================================

    // ENABLE ITEMS

    public void Enable(bool flag)
    {
        isEnabled = flag;
    }

    internal void ActivateItem(string itemId, bool flag = true)
    {
        // Null or empty ids are ignored. An active item pulses until it is deactivated.
        if (itemId == null || itemId == String.Empty) return;

        int slotPosition = GetSlotPositionOfType(itemId);
        if (slotPosition != -1)
        {
            if (flag)
            {
                // The selected item is never set pulsing.
                if (items[slotPosition].GetComponent<InventoryItem>() == selectedItem) return;

                items[slotPosition].GetComponent<InventoryItem>().Activate();
            }
            else
            {
                items[slotPosition].GetComponent<InventoryItem>().Deactivate();
            }
        }
    }

    public void FocusOnItem(string itemId, bool deselect = true)
    {
        // Does nothing if the type is not held. Otherwise clicks are limited to that type and the
        // item pulses until Unfocus.
        if (itemId == null) return;

        int slotPosition = GetSlotPositionOfType(itemId);

        if (slotPosition != -1)
        {
            itemOnFocus = itemId;
            items[slotPosition].GetComponent<InventoryItem>().Activate();

            if (deselect)
            {
                DeselectItem();
            }
        }
    }

    public void Unfocus()
    {
        itemOnFocus = null;
    }
}
