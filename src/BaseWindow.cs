/*
 * Base of the manager's windows: Init hides the window, Open raises it above its siblings, and
 * GoBack defers to the manager.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour {
	public WindowManager manager;

	public virtual void Init() {
		gameObject.SetActive(false);
	}

	public virtual void Open() {
		transform.SetAsLastSibling();
	}

	public void GoBack() {
		manager.GoBack();
	}
}
