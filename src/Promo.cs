/*
 * Loads promotion data. Init starts LoadConfig, which downloads a config file; if that fails, it
 * uses a bundled Resources copy with local images and calls Main.instance.PromoReady right away.
 * On success, ParseSettings fills games and fullscreenGame, and LoadImage coroutines fetch each
 * image. PromoReady is then called once all of those coroutines finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#pragma warning disable CS0618 // Type or member is obsolete

public class Promo : MonoBehaviour
{
	static string BASE_URL = "https://promo.example/app-promotion/stranger-cases/";

	public List<PromoGame> games;
	public Texture2D defaultImage;

	/// <summary>
	/// Counters shared by all LoadImage coroutines; they are static, so they outlive any one
	/// instance.
	/// </summary>
	static int toLoad;
	static int loaded;
	public static bool imagesLoaded;
	public static PromoGame fullscreenGame;

	public void Init ()
	{
		games = new List<PromoGame> ();
		fullscreenGame = new PromoGame ();
		StartCoroutine (LoadConfig ());
	}

	IEnumerator LoadConfig ()
	{
		WWW www = new WWW (BASE_URL + "config.yaml");
		yield return www;
		if (www.error != null) {
			ParseSettings (((TextAsset)Resources.Load ("Promo/config")).text);
			GetLocalImages ();
			Main.instance.PromoReady ();
		} else {
			ParseSettings (www.text);
			LoadImages ();
		}
	}

	void GetLocalImages ()
	{
		for (int i = 0; i < games.Count; i++) {
			Texture2D tex = Resources.Load<Texture2D> ("Promo/" + games [i].spriteUrl);
			// A missing local image falls back to defaultImage.
			if (tex == null) tex = defaultImage;
			games [i].sprite = tex;
		}
	}

	void ParseSettings (string text)
	{
		// Each line has the form key_suffix: "value". The key is the text before the first colon,
		// and the value is the text between the first two double quotes, so a value may itself
		// contain colons. For example, name_0: "Foo" gives the parts name and 0 and sets
		// games[0].name. Lines with no colon or with an empty quoted value are skipped.
		string[] lines = text.Split ('\n');
		for (int i = 0; i < lines.Length; i++) {
			string[] split1 = lines [i].Split (':');
			if (split1.Length < 2) continue;
			string key = split1 [0];
			string[] split2 = lines [i].Split ('"');
			if (split2.Length < 2 || split2 [1] == string.Empty) continue;
			string value = split2 [1];
			string[] identifierParts = key.Split ('_');
			if (identifierParts [1] == "fullscreen") {
				if (identifierParts [0] == "name") fullscreenGame.name = value;
				if (identifierParts [0] == "image") fullscreenGame.spriteUrl = value;
				if (identifierParts [0] == "googlePlayUrl") {
					fullscreenGame.googlePlayUrl = value;
				}
				if (identifierParts [0] == "iTunesUrl") fullscreenGame.iTunesUrl = value;
			} else {
				int index = int.Parse (identifierParts [1]);
				// An entry is created only when its index equals the current count, so indices
				// must first appear in order from 0.
				if (games.Count == index) {
					games.Add (new PromoGame (index));
				}
				if (identifierParts [0] == "name")
					games [index].name = value;
				if (identifierParts [0] == "image")
					games [index].spriteUrl = value;
				if (identifierParts [0] == "googlePlayUrl") {
					games [index].googlePlayUrl = value;
				}

				if (identifierParts [0] == "iTunesUrl")
					games [index].iTunesUrl = value;
			}
		}

	}

	IEnumerator LoadImage (int id, string url)
	{
		// StartCoroutine runs a coroutine up to its first yield at once, and toLoad is incremented
		// before that yield. So LoadImages has counted every image before any download finishes.
		// With 3 games, toLoad reaches 4, counting the fullscreen image, and PromoReady fires on
		// the fourth completion. A failed download still counts and uses defaultImage.
		toLoad++;
		WWW www = new WWW (url);
		yield return www;

		// id -1 marks the fullscreen image.
		if (id > -1) {
			games [id].sprite = www.error == null ? www.texture : defaultImage;
		} else {
			fullscreenGame.sprite = www.error == null ? www.texture : defaultImage;
		}
		loaded++;
		if (loaded == toLoad) Main.instance.PromoReady ();
	}

	void LoadImages ()
	{
		StartCoroutine (LoadImage (-1, BASE_URL + fullscreenGame.spriteUrl));
		for (int i = 0; i < games.Count; i++) {
			PromoGame game = games [i];
			StartCoroutine (LoadImage (i, BASE_URL + game.spriteUrl));
		}
	}
}
