/*
 * Runs the bathtub closeup, where a duck bobs on the water from Init onward. Removing the cat
 * flushes the water away and enables the clean target. Cleaning fades both sets of dirty spots and
 * enables the bucket target. Using the bucket reports the bath filled. Each step disables the
 * component that triggered it and reports progress to the level through CloseupAction.
 */
using UnityEngine;

public class Closeup4_2 : Closeup {

    public static Closeup4_2 instance;

    public GameObject water;

    public GameObject duck;

    public GameObject cat;

    public UseTarget clean;

    public UseTarget bucketTarget;

    public GameObject dirtyspots1;

    public GameObject dirtyspots2;

    /// <summary>
    /// Local spline points the cat follows as it is flushed away, heading up and to the left; the
    /// last point is listed twice.
    /// </summary>
    private readonly Vector3[] path = new Vector3[] {
        new Vector3(-1.195f, 1.145f),
        new Vector3(-1.64f, 1.95f),
        new Vector3(-2.55f, 2.51f),
        new Vector3(-3.45f, 3f),
        new Vector3(-4.28f, 3.55f),
        new Vector3(-5.91f, 4.8f),
        new Vector3(-7.91f, 7.8f),
        new Vector3(-7.91f, 7.8f)
    };

    public override void Init() {
        instance = this;
        FloatDuck();
    }

    /// <summary>
    /// Tweens the duck to local y 2 over 2 seconds, then to 2.17, then calls itself again, so the
    /// bob loops until RemoveCat cancels the duck's tweens.
    /// </summary>
    private void FloatDuck() {
        LeanTween.moveLocalY(duck, 2f, 2f).setOnComplete(() => {
            LeanTween.moveLocalY(duck, 2.17f, 2).setOnComplete(FloatDuck);
        });
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "clean") {
            component.Enable(false);
            CleanBathtub();
        }

        if (component.gameObject.name == "bucketTarget") {
            component.Enable(false);
            level.CloseupAction("BathFilled");
        }

        if (component.gameObject.name == "cat") {
            component.Enable(false);
            RemoveCat();
        }
    }

    private void CleanBathtub() {
        level.CloseupAction("BathCleaned");
        bucketTarget.Enable(true);
        LeanTween.alpha(dirtyspots1, 0, 0.6f);
        LeanTween.alpha(dirtyspots2, 0, 0.6f);
    }

    private void RemoveCat() {
        level.CloseupAction("WaterRemoved");
        Sounds.instance.Play("cat", 0.6f);
        Sounds.instance.Play("flush");
        // The bobbing loop is stopped first; otherwise its pending completion callbacks would keep
        // starting new vertical tweens while the duck is being moved down.
        LeanTween.cancel(duck);
        LeanTween.moveSplineLocal(cat, path, 0.5f);
        LeanTween.rotateLocal(cat, new Vector3(0, 0, 180), 0.3f);
        LeanTween.alpha(cat, 0, 0.6f).setDelay(0.47f);
        LeanTween.alpha(water, 0, 0.6f).setDelay(0.7f);
        LeanTween.moveLocal(water, new Vector3(0, -1.6f, 0), 0.8f);
        LeanTween.moveLocal(duck, new Vector3(0.12f, 0.08f, -5), 0.8f);
        clean.Enable(true);
    }
}
