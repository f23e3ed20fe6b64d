/*
 * A pencil control with a direction that reports clicks to the owning Closeup3_8. It can be placed
 * onto a Slot's position; given null, it only hides and keeps its previous slot.
 */
using UnityEngine;

public class PencilButton : BaseComponent {

    public Vector2 direction;

    public Slot slot; 

    void OnMouseDown() {
        if (!isEnabled || IsPointerOverUIObject()) {
            return;
        }
        ((Closeup3_8)main).PencilClicked(this);
    }

    public void SetOnSlot(Slot s) {
        if (s == null) {
            gameObject.SetActive(false);
            return;
        }
        slot = s;
        transform.position = s.transform.position;
        gameObject.SetActive(true);
    }
}
