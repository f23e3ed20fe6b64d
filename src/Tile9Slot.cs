/*
 * Holds one tile in a puzzle grid, placing it on the slot and flagging whether its type and
 * rotation match the expected ones. A tap highlights the tile and hands this slot to main's
 * SelectSlot.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class Tile9Slot : BaseComponent
{
    public Tile9 tile;
    public bool slotCorrectFill;
    public int correctType;
    public int correctRotation;

    void OnMouseDown()
    {
        if (!isEnabled || IsPointerOverUIObject())
        {
            return;
        }

        tile.GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.9f, 0.83f); // #66E6D4
        Sounds.instance.Play("Click", 1);

        ((Closeup9_6)main).SelectSlot(this);
    }

    // Use this for initialization
    void Start()
    {
        // The slot first takes the tile's position, so the initial fill leaves the tile where it
        // already is.
        transform.localPosition = tile.transform.localPosition;
        FillSlot(tile);
    }

    public void FillSlot(Tile9 tile9)
    {
        tile = tile9;

        tile.transform.localPosition = transform.localPosition;
        // White clears the tap highlight whenever a tile is placed.
        tile.GetComponent<SpriteRenderer>().color = Color.white;

        if (tile.type == correctType && tile.rotation == correctRotation)
        {
            slotCorrectFill = true;
        }
        else
        {
            slotCorrectFill = false;
        }
    }
}
