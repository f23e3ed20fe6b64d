using UnityEngine;

public class Closeup9_2 : Closeup {
	public static Closeup9_2 instance;
	public GameObject lidOpen;
	public void PlaceEngine() { }
}
