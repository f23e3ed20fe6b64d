/*
 * A knob that turns in 120-degree steps. A tap advances it and each knob in its connections by one
 * step. After every turn it asks the owning Closeup4_4 to check the puzzle. Taps on a knob are
 * ignored while its own turn is still animating.
 */
using UnityEngine;

public class ConnectedRotator : BaseComponent {
    
    public int state;

    public int targetState;

    public ConnectedRotator[] connections;

    public GameObject sprite;

    private bool canRotate = true;

    private void OnMouseDown() {
        if (!isEnabled || IsPointerOverUIObject() || !canRotate) {
            return;
        }

        Sounds.instance.Play("Click");
        state++;
        Rotate();
        RotateConnections();
    }

    public void SetRotation(int rot) {
        state = rot;
        Rotate();
    }

    private void Rotate() {
        canRotate = false;
        // The angle uses the state before wrapping, so going from 2 to 3 turns to 360 degrees,
        // which looks the same as state 0, instead of spinning back.
        LeanTween.rotateLocal(sprite.gameObject, new Vector3(0, 0, 120 * state), 0.2f).setEaseOutCirc().setOnComplete(() => {
            ((Closeup4_4)main).CheckPuzzle();
            canRotate = true;
        });

        // Only the value 3 wraps, so states stay 0 to 2 as long as SetRotation is given at most 3.
        if (state == 3) state = 0;
    }

    private void RotateConnections() {
        foreach (var c in connections) {
            c.SetRotation(c.state + 1);
        }
    }

}
