// Stand-in for Unity IAP (namespace UnityEngine.Purchasing), the billing service. No store can
// be reached here: every purchase is answered as not paid (OnPurchaseFailed) and a restore finds
// nothing owned. Only a test's own call to UnityPurchasing.PayNextPurchase() (the game never
// calls it) makes the next purchase be paid; a product paid that way is owned from then on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, PaymentDeclined, Unknown }

	public class ProductDefinition
	{
		public string id { get; }
		public ProductType type { get; }
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public bool hasReceipt => UnityPurchasing.owned.Contains(definition.id);
		public Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	// What the game implements to hear from the store.
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		Product[] products { get; }
		void InitiatePurchase(string productId);
		// Calls ProcessPurchase for every owned product, then callback(success).
		void RestoreTransactions(Action<bool> callback);
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		internal static readonly HashSet<string> owned = new HashSet<string>();
		static bool payNext;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new Store(listener, builder.products.Select(d => new Product(d)).ToArray()));
		}

		// For tests only: the next purchase is paid.
		public static void PayNextPurchase() { payNext = true; }

		// For tests only: the store forgets what was paid and answers unpaid again.
		public static void ResetStore()
		{
			owned.Clear();
			payNext = false;
		}

		class Store : IStoreController
		{
			readonly IStoreListener listener;
			public Product[] products { get; }

			public Store(IStoreListener listener, Product[] products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(string productId)
			{
				Product product = products.FirstOrDefault(p => p.definition.id == productId);
				if (!payNext)
				{
					Debug.Log("Purchasing: " + productId + " not paid");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
					return;
				}
				payNext = false;
				owned.Add(productId);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				foreach (Product product in products.Where(p => p.hasReceipt)) listener.ProcessPurchase(new PurchaseEventArgs(product));
				callback(true);
			}
		}
	}
}
