/*
 * Closeup whose only behaviour is storing itself as the static instance in Init.
 */
using UnityEngine;

public class Closeup10_6 : Closeup {

	public static Closeup10_6 instance;

	public override void Init () {
		instance = this;
	}

}
