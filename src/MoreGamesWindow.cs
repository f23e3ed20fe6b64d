/*
 * Window listing promoted games. Init sets the localized header, BuildList adds one PromoItem per
 * game under the grid, and OpenPromo opens a game's store link and plays a click.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoreGamesWindow : BaseWindow
{
	public Text headerText;
	public GameObject gamePrefab;
	public GameObject grid;

	public override void Init ()
	{
		base.Init ();
		headerText.font = Language.font2;
		string s = Language.GetText ("continueAdventure"); ;
		// Arabic text is shaped before it is uppercased. A non-default font gets size 29.
		if (Language.currentLanguage == Language.ARABIC) s = ArabicSupport.ArabicFixer.Fix (s, false, false);
		s = s.ToUpper ();
		headerText.text = s;
		if (!Language.isDefaultFont) headerText.fontSize = 29;
	}

	public static void OpenPromo (PromoGame data)
	{
		Application.OpenURL (data.googlePlayUrl);
		Sounds.instance.Play ("UIClick");
	}

	public void BuildList (List<PromoGame> promoGames)
	{
		// Each call appends items and keeps any existing children.
		foreach (PromoGame game in promoGames) {
			PromoItem item = Instantiate (gamePrefab, grid.transform).GetComponent <PromoItem> ();
			item.SetData (game);
		}
	}

	public override void Open ()
	{
		base.Open ();
		// Each opening resets the grid's local y and z to 0 and keeps x.
		grid.transform.localPosition = new Vector3 (grid.transform.localPosition.x, 0, 0);
	}
}
