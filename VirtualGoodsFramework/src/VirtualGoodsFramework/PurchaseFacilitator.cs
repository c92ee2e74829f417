using UnityEngine;
using System;

namespace VirtualGoodsFramework
{
	/// <summary>
	/// A store back-end that VirtualGoodsManager buys through instead of the billing plug-in (the editor
	/// sets a PurchaseFacilitatorStub). Subclasses report results only through the protected raisers,
	/// which forward them to the static events.
	/// </summary>
	public abstract class PurchaseFacilitator {

		public class ProductData {
		}

		public delegate void PurchaseHandler(string productId, string message);
		public delegate void ProductDataHandler(ProductData productData);

		public static event PurchaseHandler OnPurchaseSuccessful;
		public static event PurchaseHandler OnPurchaseFailed;
		public static event PurchaseHandler OnPurchaseRestored;
		public static event ProductDataHandler OnProductDataArrived;

		/// <summary>
		/// True when the product was paid for before this returns; the manager then credits it.
		/// </summary>
		public abstract bool Purchase(string productId);

		protected static void PurchaseFailed(string productId, string message) {
			if (OnPurchaseFailed != null) {
				OnPurchaseFailed(productId, message);
			}
		}
	}

	/// <summary>
	/// Purchases without a store. As billing does here, it answers unpaid: every purchase fails at
	/// once, inside the Purchase call.
	/// </summary>
	public class PurchaseFacilitatorStub : PurchaseFacilitator {

		public override bool Purchase(string productId) {
			Debug.Log("purchase stub: " + productId + " not paid");
			PurchaseFailed(productId, "no store");
			return false;
		}
	}
}
