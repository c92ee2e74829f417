using UnityEngine;
using System;
using System.Collections.Generic;

namespace VirtualGoodsFramework
{
	/// <summary>
	/// One catalogue item. The manager fills its fields from the catalogue data; the owned quantity is
	/// saved per id under VirtualGoodsManager.PKEY with a hash, as VirtualCurrency saves its balance.
	/// </summary>
	public abstract class VirtualGood : MonoBehaviour, IComparable, Persistable {

		private const int xmlVersion = 1;

		public delegate void VirtualGoodHandler(VirtualGood good);

		public static event VirtualGoodHandler OnVirtualGoodBought;
		public static event VirtualGoodHandler OnVirtualGoodSpent;
		public static event VirtualGoodHandler OnFreeVirtualGoodGiven;

		public string id;
		public string displayName;
		public string description;
		public string category;
		public string subcategory;

		public int quantity;
		/// <summary>
		/// 0 means no limit.
		/// </summary>
		public int maxQuantity;
		public int sortOrder;

		public bool appearsInStore = true;
		public bool isCurrency;
		public bool isConverter;

		public string nonConsumableProductId;

		/// <summary>
		/// Id of a good that must be owned before this one can be acquired; empty for none.
		/// </summary>
		public string requires;

		public List<Price> prices;

		protected virtual void Awake() {
		}

		protected virtual void Start() {
		}

		public virtual bool ResourceExists(string name) {
			return false;
		}

		public virtual object GetResourceByName(string name) {
			return null;
		}

		/// <summary>
		/// A resource as text, or "" when the good has none by that name.
		/// </summary>
		public string GetDataResourceByName(string name) {
			object resource = ResourceExists(name) ? GetResourceByName(name) : null;
			return resource != null ? resource.ToString() : string.Empty;
		}

		public Price FindPriceByCurrency(string currency) {
			foreach (Price price in prices) {
				if (price.currency == currency) {
					return price;
				}
			}
			return null;
		}

		public int GetPrice(string currency) {
			Price price = FindPriceByCurrency(currency);
			return price != null ? price.cost : 0;
		}

		public bool IsANonConsumableProduct {
			get { return !string.IsNullOrEmpty(nonConsumableProductId); }
		}

		public NonConsumableProduct NonConsumableProduct {
			get { return VirtualGoodsManager.instance.FindNonConsumableProductById(nonConsumableProductId); }
		}

		public bool DoesMeetRequirements {
			get {
				if (string.IsNullOrEmpty(requires)) {
					return true;
				}
				VirtualGood required = VirtualGoodsManager.instance.FindGoodByName(requires);
				return required != null && required.quantity > 0;
			}
		}

		public bool CanAcquire {
			get { return DoesMeetRequirements && (maxQuantity <= 0 || quantity < maxQuantity); }
		}

		/// <summary>
		/// Adds what the price in currency buys (up to maxQuantity) and returns its cost; the caller
		/// spends the currency. Without a price in that currency nothing is bought and 0 returned.
		/// </summary>
		public int Buy(string currency) {
			Price price = FindPriceByCurrency(currency);
			if (price == null) {
				Debug.LogError("virtual good " + id + " has no price in " + currency);
				return 0;
			}

			Add(price.quanity, true);

			if (OnVirtualGoodBought != null) {
				OnVirtualGoodBought(this);
			}
			return price.cost;
		}

		/// <summary>
		/// A good bought with real money (non-consumable product) or restored.
		/// </summary>
		internal void GiveAsBought(int amount) {
			Add(amount, false);

			if (OnVirtualGoodBought != null) {
				OnVirtualGoodBought(this);
			}
		}

		public void Give(int amount) {
			Add(amount, true);

			if (OnFreeVirtualGoodGiven != null) {
				OnFreeVirtualGoodGiven(this);
			}
		}

		public void GiveNoLimit(int amount) {
			GiveNoLimit(amount, true);
		}

		/// <summary>
		/// Gives past maxQuantity; with notify false OnFreeVirtualGoodGiven is not raised.
		/// </summary>
		public void GiveNoLimit(int amount, bool notify) {
			Add(amount, false);

			if (notify && OnFreeVirtualGoodGiven != null) {
				OnFreeVirtualGoodGiven(this);
			}
		}

		/// <summary>
		/// Spends up to amount and returns the quantity left.
		/// </summary>
		public int Spend(int amount) {
			int spent = Mathf.Min(Mathf.Abs(amount), quantity);
			if (spent > 0) {
				quantity -= spent;
				Changed();

				if (OnVirtualGoodSpent != null) {
					OnVirtualGoodSpent(this);
				}
			}
			return quantity;
		}

		private void Add(int amount, bool capped) {
			quantity += Mathf.Abs(amount);
			if (capped && maxQuantity > 0 && quantity > maxQuantity) {
				quantity = maxQuantity;
			}
			Changed();
		}

		private void Changed() {
			if (VirtualGoodsManager.instance.autoSaveKeysOnChange) {
				Save();
			}
		}

		/// <summary>
		/// Goods sort by sortOrder, then by id.
		/// </summary>
		public int CompareTo(object other) {
			VirtualGood good = other as VirtualGood;
			if (good == null) {
				return 1;
			}
			return sortOrder != good.sortOrder ? sortOrder.CompareTo(good.sortOrder) : string.CompareOrdinal(id, good.id);
		}

		private string Key {
			get { return VirtualGoodsManager.PKEY + "good-" + id; }
		}

		/// <summary>
		/// Reads the saved quantity. Without a record the catalogue quantity is written; a record whose
		/// hash does not match is logged and the catalogue quantity kept.
		/// </summary>
		public void Load() {
			if (!Unpersister.Read(this, Key)) {
				Save();
			}
		}

		public void Save() {
			if (!Persister.Write(this, Key)) {
				Debug.LogError("critical error with saving virtual good data!");
			}
		}

		public string GetId() {
			return id;
		}

		public void Persist(Persister persister) {
			persister.WriteStartObject(GetId(), typeof(VirtualGood));
			persister.WriteIntValue("version", xmlVersion);
			persister.WriteValue("hash", CRC32.Secure(id + ":" + quantity));
			persister.WriteIntValue("quantity", quantity);
			persister.WriteEndObject();
		}

		public void Unpersist(Unpersister unpersister) {
			unpersister.ReadStartObject(typeof(VirtualGood));
			unpersister.ReadIntValue("version");

			string hash = unpersister.ReadValue("hash");
			int saved = unpersister.ReadIntValue("quantity");
			if (CRC32.Secure(id + ":" + saved) == hash) {
				quantity = saved;
			} else {
				Debug.LogError("virtual good data failed its hash check: " + id);
			}
		}
	}
}
