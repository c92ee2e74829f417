/*
 * Two serializable data holders for store products, one granting a quantity of a named currency
 * and the other a good by id.
 */
using UnityEngine;
using System;

namespace VirtualGoodsFramework
{
	[Serializable]
	public class VirtualCurrencyProduct {
		public string productId;
		public string currencyName;
		public string description;
		public int quantity;
		public string realLifePrice;

		public bool clearedForSale;

	}

	[Serializable]
	public class NonConsumableProduct {
		public string productId;
		public string goodId;
		public string description;
		public string realLifePrice;

		public bool clearedForSale;
	}

}
