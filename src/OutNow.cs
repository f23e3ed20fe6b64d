/*
 * Cycles promo images in a banner. Every SCROLL_INTERVAL seconds, ShowNext puts the next game's
 * texture into image2 and slides the container to END_POSITION over SCROLL_SPEED seconds.
 * ScrollFinished then snaps the container back and copies that texture into image1, so the banner
 * rests on image1 again. The index wraps to 0 after the last game.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutNow : MonoBehaviour
{
	public static OutNow instance;
	public static float END_POSITION = 205f;
	public static float SCROLL_SPEED = 1f;
	public static float SCROLL_INTERVAL = 5f;

	public Button promoButton;
	public GameObject container;
	public RawImage image1;
	public RawImage image2;
	int currentIndex = 0;

	void Start ()
	{
		instance = this;
		promoButton.onClick.AddListener (OpenMoreGames);
		// Starts only if the images are already loaded and no repeating ShowNext is running.
		// StartSlideShow is public, so other code can start it later.
		if (Promo.imagesLoaded && !IsInvoking ("ShowNext")) StartSlideShow ();
	}

	void ScrollFinished ()
	{
		container.transform.localPosition = new Vector3 (0, 0, 0);
		image1.texture = image2.texture;
	}

	void ShowNext ()
	{
		if (Main.instance.promo.games == null) return;
		currentIndex++;
		if (currentIndex >= Main.instance.promo.games.Count) currentIndex = 0;
		image2.texture = Main.instance.promo.games [currentIndex].sprite;
		LeanTween.moveLocalX (container, END_POSITION, SCROLL_SPEED).setEaseInOutCubic ().setOnComplete (ScrollFinished);
	}

	void OpenMoreGames ()
	{
		Main.instance.OpenWindow (WindowManager.WindowType.MORE, false);
		Sounds.instance.Play ("UIClick");
	}

	public void StartSlideShow ()
	{
		// Requires at least one game in the list.
		image1.texture = Main.instance.promo.games [0].sprite;
		InvokeRepeating ("ShowNext", SCROLL_INTERVAL, SCROLL_INTERVAL);
	}
}
