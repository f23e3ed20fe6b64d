/*
 * Runs the toilet closeup. Tapping the boot flies it out along a spline, drains the water half a
 * second later and shows the snapper target. Placing the snapper swaps that target for the
 * tappable snapper. Seven taps on the centered snapper unclog the toilet, send the snapper away
 * and make the second lock interactive after a delay. Delayed steps go through Invoke by method
 * name, so those strings must match the method names.
 */
using UnityEngine;

public class Closeup4_3 : Closeup {

    public static Closeup4_3 instance;

    public UseTarget snapperTarget;

    public Tappable snapper;

    public GameObject boot;

    public GameObject bootShadow;

    public GameObject water;

    public GameObject lock1;

    public Interactable lock2;

    private readonly Vector3[] path = new Vector3[] {
        new Vector3(-1.03f, -0.21f),
        new Vector3(-0.37f, 0.12f),
        new Vector3(0.67f, 0.44f),
        new Vector3(1.86f, 1.17f),
        new Vector3(3.22f, 2.38f),
        new Vector3(5.32f, 3.81f),
        new Vector3(7.24f, 4.51f),
        new Vector3(8.24f, 6f),
        new Vector3(9.14f, 7.25f),
        new Vector3(10.5f, 8.63f),
        new Vector3(10.5f, 8.63f),
    };

    private readonly Vector3[] bootPath = new Vector3[] {
        new Vector3(0.81f, 1.08f),
        new Vector3(1.65f, 1.81f),
        new Vector3(4.4f, 3.15f),
        new Vector3(4.98f, 7.38f),
        new Vector3(4.98f, 7.38f),
    };

    /// <summary>
    /// Counts taps on the centered snapper; only the seventh triggers the unclog, and it is never
    /// reset, so later taps pass seven and do nothing more.
    /// </summary>
    private int pumpCount;

	public override void Init() {
        instance = this;
    }

    private void EnableSnapper() {
        snapper.Enable(true);
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "snapperTarget") {
            level.CloseupAction("SnapperPlaced");
            snapperTarget.gameObject.SetActive(false);
            snapper.gameObject.SetActive(true);
            // The snapper is activated at once but enabled only 0.1 seconds later.
            Invoke("EnableSnapper", 0.1f);
        }

        if (component.gameObject.name == "centeredSnapper") {
            pumpCount++;
            if (pumpCount == 7) ToiletUncloged();
        }

        if (component.gameObject.name == "boot") {
            component.Enable(false);
            RemoveBoot();
        }
    }

    private void RemoveBoot() {
        level.CloseupAction("BootRemoved");
        LeanTween.moveSplineLocal(boot, bootPath, 0.5f);
        // 650 degrees makes the boot turn almost twice during its half-second flight.
        LeanTween.rotateLocal(boot, new Vector3(0, 0, 650), 0.5f);
        LeanTween.alpha(bootShadow, 0, 0.3f);
        // The water starts shrinking 0.5 seconds later, just as the boot's 0.5-second spline ends.
        Invoke("RemoveToiletWater", 0.5f);
        snapperTarget.gameObject.SetActive(true);
    }

    private void RemoveToiletWater() {
        Sounds.instance.Play("flush", 2f, true);
        LeanTween.scale(water, new Vector3(0, 0, 0), 1);
    }

    private void ToiletUncloged() {
        level.CloseupAction("SnapperRemoved");
        snapper.Enable(false);
        lock1.SetActive(false);
        lock2.gameObject.SetActive(true);
        Sounds.instance.Play("unclog");
        LeanTween.moveSplineLocal(snapper.gameObject, path, 1);
        LeanTween.rotateLocal(snapper.gameObject, new Vector3(0, 0, 180), 0.8f);
        LeanTween.alpha(snapper.gameObject, 0, 0.6f).setDelay(0.8f);
        // lock2 is shown immediately but enabled 0.5 seconds later, while the snapper is still
        // flying off along its 1-second path.
        Invoke("DelayedEnableLock", 0.5f);
    }

    private void DelayedEnableLock() {
        lock2.Enable(true);
    }
}
