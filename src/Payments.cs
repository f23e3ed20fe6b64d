/*
 * Registers the shop's items with Unity IAP on Awake, buys or restores them on request, and saves
 * each purchase through Model before telling Shop the result.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Payments : MonoBehaviour, IStoreListener {
	public static Payments instance;
	// in Shop's order: Shop.items[i] buys shopItems[i]
	public string[] shopItems = { Model.LEVEL_PACK_1, Model.LEVEL_PACK_2, Model.LEVEL_PACK_3, Model.REMOVE_ADS, Model.ALL_IN };

	IStoreController store;

	void Awake() {
		instance = this;
		ConfigurationBuilder builder = new ConfigurationBuilder();
		// Non-consumable: bought once, and restorable later.
		foreach (string item in shopItems) builder.AddProduct(item, ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController controller) {
		store = controller;
	}

	public void DoPurchase(int itemId) {
		// The index follows shopItems' order, and store is only set once OnInitialized has run.
		store.InitiatePurchase(shopItems[itemId]);
	}

	public void DoRestore() {
		store.RestoreTransactions(RestoreFinished);
	}

	void RestoreFinished(bool success) {
		Shop.instance.RestoreResult(success);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
		Model.PurchaseComplete(e.purchasedProduct.definition.id);
		Shop.instance.PurchaseResult(true);
		// Complete tells the store the purchase is recorded, since Model has already saved it.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
		Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
		Shop.instance.PurchaseResult(false);
	}
}
