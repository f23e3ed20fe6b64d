/*
 * Holds one promoted game's name, image and store links; id defaults to -1.
 */
using UnityEngine;

public class PromoGame
{
	public int id;
	public string name;
	public Texture2D sprite;
	public string spriteUrl;
	public string googlePlayUrl;
	public string iTunesUrl;

	public PromoGame (int id = -1)
	{
		this.id = id;
	}
}
