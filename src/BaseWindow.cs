using UnityEngine;

public class BaseWindow : MonoBehaviour {
	public WindowManager manager;
	public virtual void Init() { }
	public virtual void Open() { }
	public void GoBack() { }
}
