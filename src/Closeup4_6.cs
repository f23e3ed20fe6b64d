/*
 * Closeup with no behaviour of its own beyond registering its static instance in Init.
 */
using UnityEngine;

public class Closeup4_6 : Closeup {

    public static Closeup4_6 instance;

	public override void Init() {
        instance = this;
    }
}
