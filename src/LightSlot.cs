/*
 * A toggleable light slot for a Closeup7_2 puzzle. When enabled, a click is passed to the parent.
 * Toggle flips the sprite and reports a plus or minus one change in count. Activate lights the
 * slot without reporting any count change.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightSlot : BaseComponent
{
    public SpriteRenderer image;
    public Sprite activeBox;
    public Vector2 position;

    private void OnMouseDown()
    {
        if (!isEnabled)
            return;
        Sounds.instance.Play("UIClick", 10);
        ((Closeup7_2)main).Pressed(this);
    }

    public void Toggle()
    {
        if (image.sprite == activeBox)
        {
            image.sprite = null;
            ((Closeup7_2) main).UpdateCount(-1);
        }
        else
        {
            image.sprite = activeBox;
            ((Closeup7_2) main).UpdateCount(1);
        }
    }

    public void Activate()
    {
        image.sprite = activeBox;
    }
}
