/*
 * Only registers itself as the static instance when initialised.
 */
using UnityEngine;
using UnityEngine.UI;

public class Closeup12_5 : Closeup
{
	public static Closeup12_5 instance;

	public override void Init ()
	{
		instance = this;
    }
	
	
}
