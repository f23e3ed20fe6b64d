/*
 * One list entry for a promoted game. SetData fills its header and image, and tapping either
 * button passes the stored game to MoreGamesWindow.OpenPromo.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoItem : MonoBehaviour
{
	public PromoGame data;
	public Text header;
	public RawImage image;
	public Button playNow;
	public Button imageButton;

	void Start ()
	{
		playNow.onClick.AddListener (Clicked);
		imageButton.onClick.AddListener (Clicked);
	}

	void Clicked ()
	{
		MoreGamesWindow.OpenPromo (data);
	}

	public void SetData (PromoGame game)
	{
		data = game;
		header.text = data.name;
		image.texture = data.sprite;
	}

}
