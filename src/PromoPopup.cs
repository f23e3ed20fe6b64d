using UnityEngine;

public class PromoPopup : MonoBehaviour {
	public bool shown;
	public void Init() { }
	public void Show() { }
	public void UpdatePromo() { }
}
