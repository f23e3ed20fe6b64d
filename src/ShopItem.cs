/*
 * One shop entry. UpdateControls stores ownership, shows either the tick or the buy button, and
 * refreshes the localized header. Clicked sends owned items to Shop.ClickedOwnedItem and the rest
 * to Shop.Buy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	public int id;
	public string headerTextId;
	public Button buyButton;
	public Button bigButton;
	public Text headerText;
	public GameObject tick;

	bool ownIt;

	public void Init ()
	{
		headerText.font = Language.font1;
		buyButton.onClick.AddListener (()=>{Clicked ();});
		bigButton.onClick.AddListener (()=>{Clicked ();});
	}

	void Clicked ()
	{
		if (ownIt) {
			Shop.instance.ClickedOwnedItem (id);
		} else {
			Shop.instance.Buy (id);
		}
	}

	public void UpdateControls (bool haveIt = false)
	{
		ownIt = haveIt;
		tick.SetActive (ownIt);
		buyButton.gameObject.SetActive (!ownIt);

		string s = Language.GetText (headerTextId);
		if (Language.currentLanguage == Language.ARABIC) s = ArabicSupport.ArabicFixer.Fix (s, false, false);
		headerText.text = s;
	}
}
