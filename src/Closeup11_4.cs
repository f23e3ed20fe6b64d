/*
 * Shows the mouse and reports MousePut to the level when the mouseTarget component acts; instance
 * holds the closeup that initialized last.
 */
using UnityEngine;

public class Closeup11_4 : Closeup {
    public static Closeup11_4 instance;
    public GameObject mouse;

    public override void Init() {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "mouseTarget") {
            PutOnMouse();
        }
    }

    void PutOnMouse() {
        level.CloseupAction("MousePut");
        mouse.gameObject.SetActive(true);
    }
}
