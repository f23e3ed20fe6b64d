/*
 * A monitor arrow that, when clicked while the behaviour is enabled, plays a squeeze tap on its
 * arrow and moves the monitor to the next or previous camera according to its type.
 */
using UnityEngine;

public class MonitorButton : MonoBehaviour {

    public Monitor monitor;

    public Tappable arrow;

    public ButtonType type;

    public enum ButtonType {
        Previous,
        Next
    }

    void OnMouseDown() {
        if (!enabled) {
            return;
        }

        arrow.Tap(Tappable.TappableType.Squeeze);

        if (type == ButtonType.Next) {
            monitor.ShowNextCam();
        }

        if (type == ButtonType.Previous) {
            monitor.ShowPreviousCam();
        }
    }
}
