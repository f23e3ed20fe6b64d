/*
 * Shows the open bucket in place of the closed one when its cover is removed.
 */
using UnityEngine;

public class Closeup1_5 : Closeup {

	public static Closeup1_5 instance;
	public GameObject bucketOpen;
	public GameObject bucketAll;

	public override void Init() {
		instance = this;
	}

	public void RemoveCover() {
		bucketAll.SetActive(false);
		bucketOpen.SetActive(true);
	}

}
