using UnityEngine;

public class Payments : MonoBehaviour {
	public static Payments instance;
	public string[] shopItems;
	public void DoRestore() { }
	public void DoPurchase(int itemId) { }
}
