/*
 * Registers this closeup as the static instance when Init runs.
 */
using UnityEngine;

public class Closeup15_13 : Closeup {
	public static Closeup15_13 instance;
	public override void Init() { 
		instance = this;
	}
}
