/*
 * Runs a closeup where tapping the door fades in the opened door and the button, and the button
 * becomes usable once that fade ends. A button press counts only after ChargeButton has run;
 * before that it plays a failure sound. UpdateDoor sets a rotator's z angle from other code, and
 * instance holds the closeup that initialized last.
 */
using UnityEngine;

public class Closeup11_1 : Closeup {
    public static Closeup11_1 instance;
    public GameObject openDoor;
    public GameObject rotator;
    public GameObject electricity;
    public Tappable button;

    /// <summary>
    /// Set only by ChargeButton and never cleared; ComponentAction reads it to decide whether a
    /// button tap counts.
    /// </summary>
    private bool buttonCharged;

    public override void Init() {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "door") {
            OpenDoor();
            component.Enable(false, true);
        }
        if (component.gameObject.name == "button") {
            if (buttonCharged) {
                CloseValve();
            } else {
                Sounds.instance.Play("electricityFail");
            }
        }
    }

    void CloseValve() {
        level.CloseupAction("ButtonPressed");
        button.Enable(false, true);
    }

    void OpenDoor() {
        level.CloseupAction("DoorOpened");
        // Enabling the button waits for the door's fade to finish, through DoorOpened.
        LeanTween.alpha(openDoor, 1f, 0.2f).setOnComplete(DoorOpened);
        LeanTween.alpha(button.gameObject, 1f, 0.2f);
    }

    void DoorOpened() {
        button.Enable(true, true);
    }

    public void ChargeButton() {
        electricity.SetActive(true);
        buttonCharged = true;
        button.hasHint = true;
    }

    public void UpdateDoor(float horizRotator) {
        rotator.transform.localRotation = Quaternion.Euler(0, 0, horizRotator);
    }
}
