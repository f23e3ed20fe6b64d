using UnityEngine;

public class ExitPopup : MonoBehaviour {
	public bool shown;
	public bool busy;
	public void Init() { }
	public void Show() { }
	public void Hide() { }
}
