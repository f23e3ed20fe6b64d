/*
 * Runs the gas knob puzzle. Init links every ConnectedRotator knob back to this closeup, and each
 * finished knob turn calls CheckPuzzle. Checks count only after the gas bottle is placed. Once
 * every knob's state equals its target state, the knobs are disabled and completion is reported to
 * the level. Skipping disables the knobs and turns them all to their targets a second later.
 */
using UnityEngine;
using System.Linq;

public class Closeup4_4 : Closeup {

    public static Closeup4_4 instance;

    public GameObject gasBottle;

    public GameObject bucket;

    public GameObject bucket2;

    public GameObject fire;

    private bool puzzleEnabled;

    public ConnectedRotator[] cnobs;

	public override void Init() {
        instance = this;

        // Knobs call back through main, so this link must be set before any knob is tapped.
        foreach (var c in cnobs) {
            c.main = this;
        }
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "gasBottleTarget") {
            level.CloseupAction("BottlePlaced");
            PlaceBottle();
            component.gameObject.SetActive(false);
        }
    }

    public void PuzzleComplete() {
        OnComplete();
        level.CloseupAction("GasPuzzleCompleted");
    }

    public void LightFire() {
        fire.SetActive(true);
        Sounds.instance.Play("LightMatch");
    }

    public void PlaceBottle() {
        gasBottle.SetActive(true);
        puzzleEnabled = true;
        CheckPuzzle();
    }

    public void PlaceBucket() {
        bucket.SetActive(true);
    }

    public void CheckPuzzle() {
        if (!puzzleEnabled) return;
        // PlaceBottle also calls this check, so knobs already at their targets complete the puzzle
        // as soon as the bottle is placed.
        if (cnobs.Any(c => c.state!=c.targetState)) return;

        EnableCnobs(false);
        PuzzleComplete();
    }

    public void BoilWater() {
        bucket.SetActive(false);
        bucket2.SetActive(true);
    }

    public override void SkipPuzzle() {
        base.SkipPuzzle();
        EnableCnobs(false);
        Invoke("FinishPuzzle", 1f);
    }

    private void FinishPuzzle() {
        Sounds.instance.Play("Click");
        foreach (var c in cnobs) {
            c.SetRotation(c.targetState);
        }
    }

    private void EnableCnobs(bool flag) {
        foreach (var c in cnobs) {
            c.Enable(flag);
        }
    }
}
