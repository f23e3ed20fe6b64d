// SKELETON (to be replaced): stand-in for the billing service (Unity IAP).
namespace UnityEngine.Purchasing {
	public enum ProductType { NonConsumable }
}
