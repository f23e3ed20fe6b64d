/*
 * Shown and hidden by its callers, with shown tracking which; the open button passes
 * Promo.fullscreenGame, read at the time of the tap, to MoreGamesWindow.OpenPromo.
 */
using UnityEngine;
using UnityEngine.UI;

// The full-screen promotion of another game (Promo.fullscreenGame).
public class PromoPopup : MonoBehaviour {
	public bool shown;
	public RawImage image;
	public Button openButton;
	public Button closeButton;

	public void Init() {
		openButton.onClick.AddListener(() => { MoreGamesWindow.OpenPromo(Promo.fullscreenGame); });
		closeButton.onClick.AddListener(Hide);
		gameObject.SetActive(false);
	}

	public void Show() {
		shown = true;
		gameObject.SetActive(true);
	}

	public void Hide() {
		shown = false;
		gameObject.SetActive(false);
	}

	public void UpdatePromo() {
		// Call again whenever Promo.fullscreenGame changes; the image does not follow it.
		image.texture = Promo.fullscreenGame.sprite;
	}
}
