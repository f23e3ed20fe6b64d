/*
 * Opens a box in two steps. Sliding the wood near either end (progress under 0.1 or over 0.9)
 * disables it, snaps it and fades it out, after which the box is enabled. Tapping the box fades in
 * its opened sprite and the ship part, then enables that part.
 */
using UnityEngine;

public class Closeup11_5 : Closeup {
    public static Closeup11_5 instance;
    public Slider wood;
    public Interactable shipPart;
    public Tappable box;
    public GameObject openedBox;
    public GameObject water;

    public override void Init() {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "box") {
            OpenBox();
            component.Enable(false, true);
        }
        // Wood actions tagged snap are skipped; the progress test runs only for other wood
        // actions.
        if (component.gameObject.name == "wood" && action != "snap") {
            if (wood.progress < 0.1f || wood.progress > 0.9f) {
                component.Enable(false, true);
                UnlockBox();
            }
        }
    }

    void UnlockBox() {
        level.CloseupAction("BoxUnlocked");
        wood.dragging = false;
        wood.snap = true;
        wood.DoSnap();
        LeanTween.alpha(wood.gameObject, 0f, 0.4f).setDelay(0.2f).setOnComplete(BoxUnlocked);
    }

    void BoxUnlocked() {
        box.Enable(true, true);
    }

    void OpenBox() {
        level.CloseupAction("BoxOpened");
        LeanTween.alpha(openedBox, 1f, 0.2f).setOnComplete(BoxOpened);
        LeanTween.alpha(shipPart.gameObject, 1f, 0.2f).setOnComplete(BoxOpened);
    }

    void BoxOpened() {
        shipPart.Enable(true, true);
    }

    public void CloseValve() {
        water.SetActive(false);
    }
}
