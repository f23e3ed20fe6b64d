/*
 * Stores itself as the static instance on Init and reports "TicketTaken" to the level whenever
 * ticketGreen acts.
 */
using UnityEngine;

public class Closeup5_2 : Closeup {
    public static Closeup5_2 instance;

    public override void Init() {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "ticketGreen") {
            level.CloseupAction("TicketTaken");
        }
    }
}
