/*
 * Registers itself as the singleton, and SprayWater switches on its particles.
 */
using UnityEngine;

public class Closeup3_2 : Closeup
{
	public static Closeup3_2 instance;
	public GameObject particles;

	public override void Init()
	{
		instance = this;
	}

	public void SprayWater()
	{
		particles.SetActive(true);
	}
}
