/*
 * Shop window. Init prepares each ShopItem and the popup. Buy and Restore show a wait popup and
 * hand off to Payments, which reports back through PurchaseResult or RestoreResult. While the
 * popup is up, WindowManager.instance.busy is set and the popup button is disabled. On failure,
 * the button is re-enabled under an error text so Tapped can close it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Shop : BaseWindow
{
	public static Shop instance;
	public ShopItem[] items;
	public GameObject popup;
	public Text popupText;
	public Text paidText;
	public Text paidTextAmazon;
	public Button popupButton;
	public Button restoreButton;
	int id;

	public override void Init ()
	{
		base.Init ();
		instance = this;
		for (int i = 0; i < items.Length; i++) {
			items [i].Init ();
		}
		popupButton.onClick.AddListener (()=> {Tapped ();});
		restoreButton.onClick.AddListener (()=> {Restore();});
		restoreButton.gameObject.SetActive (false);
		// When Main.is_amazon is set, item 3 and restore are hidden and the alternative paid text
		// is shown.
		if(Main.is_amazon)
		{
			items [3].gameObject.SetActive (false);
			restoreButton.gameObject.SetActive (false);
			paidTextAmazon.gameObject.SetActive (true);
			paidText.gameObject.SetActive (false);
		}
		UpdateItems ();
		HidePopup ();

	}

	void Restore()
	{
		ShowPopup (Language.GetText ("pleaseWaitText"));
		Payments.instance.DoRestore ();
	}

	void Tapped ()
	{
		HidePopup ();
		Sounds.instance.Play ("UIClick");
	}

	public void UpdateItems ()
	{
		// Index order is three level packs, remove ads, then all-in; each item's tick follows its
		// Model flag.
		items [0].UpdateControls (Model.haveLevelPack1);
		items [1].UpdateControls (Model.haveLevelPack2);
		items [2].UpdateControls (Model.haveLevelPack3);
		items [3].UpdateControls (Model.haveRemoveAds);
		items [4].UpdateControls (Model.haveAllIn);
	}

	internal void ClickedOwnedItem (int id)
	{
	}

	internal void Buy (int itemId)
	{
		ShowPopup (Language.GetText ("pleaseWaitText"));
		Payments.instance.DoPurchase (itemId);
		Sounds.instance.Play ("UIClick");
	}

	void MockPurchase ()
	{
		Model.PurchaseComplete (Payments.instance.shopItems [id]);
		PurchaseResult ();
	}

	void ShowPopup (string text)
	{
		WindowManager.instance.busy = true;
		popupButton.enabled = false;
		popup.SetActive (true);
		SetPopupText (text);
	}

	void HidePopup ()
	{
		WindowManager.instance.busy = false;
		popupButton.enabled = false;
		popup.SetActive (false);
	}

	void SetPopupText (string text)
	{
		popupText.text = text;
	}

	public void PurchaseResult (bool success = true)
	{
		UpdateItems ();
		// A purchase also refreshes LevelSelect; a restore refreshes only the shop.
		LevelSelect.instance.UpdateItems ();
		if (success) {
			HidePopup ();
		} else {
			SetPopupText (Language.GetText ("somethingWrong"));
			popupButton.enabled = true;
		}
	}

	public void RestoreResult (bool success = true)
	{
		UpdateItems ();
		if (success) {
			HidePopup ();
		} else {
			SetPopupText (Language.GetText ("somethingWrong"));
			popupButton.enabled = true;
		}
	}

}
