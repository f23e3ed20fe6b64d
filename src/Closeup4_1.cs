/*
 * Runs the door closeup as a three-step chain. Tapping the door fades the first lock in and
 * enables the lock target. Using that target swaps the first lock for the second. Tapping the exit
 * reports the door opened. Each handled component disables itself so it acts once.
 */
using UnityEngine;

public class Closeup4_1 : Closeup {

    public static Closeup4_1 instance;

    public GameObject lock1;

    public GameObject lock2;

    public UseTarget lockTarget;

    public Tappable exit;

	public override void Init() {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "door") {
            component.Enable(false);
            PutLockOn();
        }
        
        if (component.gameObject.name == "lockTarget") {
            component.Enable(false);
            ScrewInLock();
        }

        if (component.gameObject.name == "exit") {
            component.Enable(false);
            level.CloseupAction("DoorOpened");
        }
    }

    private void ScrewInLock() {
        level.CloseupAction("LockScrewedIn");
        LeanTween.alpha(lock1.gameObject, 0, 0.6f);
        // The exit becomes tappable only after the second lock has finished its 0.6-second fade
        // in.
        LeanTween.alpha(lock2, 1, 0.6f).setOnComplete(() => exit.Enable(true)); 
    }

    private void PutLockOn() {
        level.CloseupAction("LockPutOn");
        LeanTween.alpha(lock1.gameObject, 1, 0.6f);
        lockTarget.Enable(true);
    }

    
}
