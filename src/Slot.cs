/*
 * A grid slot holding Empty, O or X that reports clicks to the owning Closeup3_8 unless disabled,
 * under a UI element or already holding O.
 */
using UnityEngine;

public class Slot : BaseComponent {

    public enum SlotState {
        Empty,
        O,
        X
    }

    public SlotState state;

    public Vector2 position;

    public SpriteRenderer image;
    public Sprite X;
    public Sprite O;

    void OnMouseDown() {
        if (state == SlotState.O || !isEnabled || IsPointerOverUIObject()) {
            return;    
        }
        ((Closeup3_8)main).SlotClicked(this);
    }

    public void SetState(SlotState s) {
        state = s;
        UpdateSprite();
    }

    public void UpdateSprite() {
        var color = image.color;
        // The zero-alpha colour is applied only for X, so an X slot's image becomes transparent
        // while O keeps whatever colour it already had.
        color.a = 0;
        if (state == SlotState.X) {
            image.color = color;
        }
        image.enabled = state != SlotState.Empty;
        // Empty hides the image, though its sprite is still set to O.
        image.sprite = state == SlotState.X ? X : O;
    }

    public void Erase() {
        // Erase changes only the state; the image stays as it was until SetState or UpdateSprite
        // runs.
        state = SlotState.Empty;
    }
}
