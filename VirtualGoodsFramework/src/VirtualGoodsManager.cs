using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using VirtualGoodsFramework;

/// <summary>
/// Holds the virtual goods catalogue: currencies, goods (a child object each), currency products,
/// non-consumable products and conversions. The catalogue is the XML TextAsset configFile in
/// Resources, or the document fetched from remoteConfigUrl by Initialize. Its attributes are the
/// public field names of the classes they fill.
/// </summary>
public class VirtualGoodsManager : MonoBehaviour {

	public const string PKEY = "vgf-";

	public const string AEVT_CURRENCY_AWARDED = "currency_awarded";
	public const string AEVT_CURRENCY_SPENT = "currency_spent";
	public const string AEVT_KEY_CURRENCY = "currency";
	public const string AEVT_KEY_QUANTITY = "quantity";

	public delegate void VirtualGoodsManagerHandler(VirtualGoodsManager manager);
	public delegate void VirtualGoodsManagerErrorHandler(VirtualGoodsManager manager, string error);
	public delegate void CurrencyPurchasedHandler(VirtualCurrency currency, int amount);

	public static event VirtualGoodsManagerHandler OnRemoteXMLDataFetchDone;
	public static event VirtualGoodsManagerErrorHandler OnRemoteXMLDataFetchError;
	public static event CurrencyPurchasedHandler OnCurrencyPurchased;

	public string configFile = "virtualgoods";
	public string remoteConfigUrl = "";
	public bool autoSaveKeysOnChange = true;

	public List<VirtualCurrencyProduct> currencyProducts = new List<VirtualCurrencyProduct>();
	public List<NonConsumableProduct> nonConsumableProducts = new List<NonConsumableProduct>();
	public List<VirtualCurrencyConversion> conversions = new List<VirtualCurrencyConversion>();

	private List<VirtualCurrency> currencies = new List<VirtualCurrency>();
	private List<VirtualGood> goods = new List<VirtualGood>();

	private string remoteXml;
	private string customData = string.Empty;
	private bool currencyProductsForFree;

	private static VirtualGoodsManager _instance;
	public static VirtualGoodsManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(VirtualGoodsManager)) as VirtualGoodsManager;
				if (_instance == null) {
					GameObject go = new GameObject("VirtualGoods");
					go.tag = "VirtualGoods";
					_instance = go.AddComponent(typeof(VirtualGoodsManager)) as VirtualGoodsManager;
				}
			}
			return _instance;
		}
	}

	public AnalyticsFacilitator AnalyticsFacilitator { get; set; }

	/// <summary>
	/// When set, purchases go through it instead of the billing plug-in.
	/// </summary>
	public PurchaseFacilitator PurchaseFacilitator { get; set; }

	public bool IsBillingAvailable { get; set; }

	/// <summary>
	/// "key=value,key=value" from the catalogue's customData attribute.
	/// </summary>
	public string CustomData {
		get { return customData; }
	}

	/// <summary>
	/// Cheat: currency packs are credited without billing.
	/// </summary>
	public bool CurrencyProductsForFree {
		set { currencyProductsForFree = value; }
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable() {
		IABAndroidManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
	}

	void OnDisable() {
		IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
	}

	void Update() {
		foreach (VirtualCurrency currency in currencies) {
			currency.StepAutoAcquisition();
		}
	}

	/// <summary>
	/// Starts fetching the remote catalogue and returns true while it runs; OnRemoteXMLDataFetchDone or
	/// OnRemoteXMLDataFetchError ends it. Without a remote address it returns false.
	/// </summary>
	public bool Initialize() {
		if (remoteConfigUrl.Length == 0) {
			return false;
		}
		StartCoroutine(FetchRemoteXML());
		return true;
	}

	IEnumerator FetchRemoteXML() {
		WWW www = new WWW(remoteConfigUrl);
		yield return www;

		string error = www.error;
		if (string.IsNullOrEmpty(error)) {
			try {
				new XmlDocument().LoadXml(www.text);
				remoteXml = www.text;
			} catch (Exception e) {
				error = e.Message;
			}
		}

		if (string.IsNullOrEmpty(error)) {
			if (OnRemoteXMLDataFetchDone != null) {
				OnRemoteXMLDataFetchDone(this);
			}
		} else if (OnRemoteXMLDataFetchError != null) {
			OnRemoteXMLDataFetchError(this, error);
		}
	}

	/// <summary>
	/// Builds the catalogue from the fetched remote document, else from Resources configFile, and
	/// loads the saved currency balances and owned quantities.
	/// </summary>
	public void LoadFromLocal() {
		string xml = remoteXml;
		if (string.IsNullOrEmpty(xml)) {
			TextAsset asset = Resources.Load(configFile) as TextAsset;
			if (asset == null) {
				Debug.LogError("unable to locate " + configFile + ".xml for the virtual goods catalogue");
				return;
			}
			xml = asset.text;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		customData = doc.DocumentElement.GetAttribute("customData");

		currencies.Clear();
		currencyProducts.Clear();
		nonConsumableProducts.Clear();
		conversions.Clear();
		foreach (VirtualGood good in goods) {
			if (good) {
				Destroy(good.gameObject);
			}
		}
		goods.Clear();

		foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
			XmlElement e = node as XmlElement;
			if (e == null) {
				continue;
			}
			switch (e.Name) {
			case "currency":
				VirtualCurrency currency = Fill(new VirtualCurrency(), e);
				currency.Manager = this;
				currency.Load();
				currencies.Add(currency);
				break;
			case "currencyProduct":
				currencyProducts.Add(Fill(new VirtualCurrencyProduct(), e));
				break;
			case "nonConsumableProduct":
				nonConsumableProducts.Add(Fill(new NonConsumableProduct(), e));
				break;
			case "conversion":
				conversions.Add(Fill(new VirtualCurrencyConversion(), e));
				break;
			case "good":
				goods.Add(CreateGood(e));
				break;
			default:
				Debug.LogWarning("unknown virtual goods element: " + e.Name);
				break;
			}
		}
	}

	/// <summary>
	/// A good is a VirtualGoodLocal on a child object named by its id, with price and resource
	/// children.
	/// </summary>
	private VirtualGood CreateGood(XmlElement e) {
		GameObject go = new GameObject(e.GetAttribute("id"));
		go.transform.parent = transform;

		VirtualGoodLocal good = go.AddComponent(typeof(VirtualGoodLocal)) as VirtualGoodLocal;
		Fill(good, e);
		good.prices = new List<Price>();
		good.resources = new List<LocalResource>();
		foreach (XmlElement child in e.GetElementsByTagName("price")) {
			good.prices.Add(Fill(new Price(), child));
		}
		foreach (XmlElement child in e.GetElementsByTagName("resource")) {
			good.resources.Add(Fill(new LocalResource(), child));
		}

		good.Load();
		return good;
	}

	/// <summary>
	/// Sets each attribute on the public field of the same name.
	/// </summary>
	private static T Fill<T>(T target, XmlElement e) {
		foreach (XmlAttribute a in e.Attributes) {
			FieldInfo field = target.GetType().GetField(a.Name);
			if (field == null) {
				Debug.LogWarning("unknown virtual goods attribute: " + e.Name + "." + a.Name);
				continue;
			}
			field.SetValue(target, field.FieldType.IsEnum
				? Enum.Parse(field.FieldType, a.Value)
				: Convert.ChangeType(a.Value, field.FieldType, CultureInfo.InvariantCulture));
		}
		return target;
	}

	public VirtualCurrency FindCurrencyByName(string currencyName) {
		foreach (VirtualCurrency currency in currencies) {
			if (currency.name == currencyName) {
				return currency;
			}
		}
		return null;
	}

	public VirtualGood FindGoodByName(string id) {
		foreach (VirtualGood good in goods) {
			if (good.id == id) {
				return good;
			}
		}
		return null;
	}

	public List<VirtualGood> FindGoodsByCategory(string category, bool ownedOnly) {
		return FindGoods(category, null, ownedOnly);
	}

	public List<VirtualGood> FindGoodsBySubcategory(string subcategory, bool ownedOnly) {
		return FindGoods(null, subcategory, ownedOnly);
	}

	private List<VirtualGood> FindGoods(string category, string subcategory, bool ownedOnly) {
		List<VirtualGood> found = new List<VirtualGood>();
		foreach (VirtualGood good in goods) {
			if ((category == null || good.category == category)
				&& (subcategory == null || good.subcategory == subcategory)
				&& (!ownedOnly || good.quantity > 0)) {
				found.Add(good);
			}
		}
		return found;
	}

	public VirtualCurrencyConversion FindConversionByName(string conversionName) {
		foreach (VirtualCurrencyConversion conversion in conversions) {
			if (conversion.name == conversionName) {
				return conversion;
			}
		}
		return null;
	}

	public NonConsumableProduct FindNonConsumableProductById(string productId) {
		foreach (NonConsumableProduct product in nonConsumableProducts) {
			if (product.productId == productId) {
				return product;
			}
		}
		return null;
	}

	private VirtualCurrencyProduct FindCurrencyProductById(string productId) {
		foreach (VirtualCurrencyProduct product in currencyProducts) {
			if (product.productId == productId) {
				return product;
			}
		}
		return null;
	}

	/// <summary>
	/// The prefab a good holds under the resource name key, or null.
	/// </summary>
	public GameObject FindGameObjectResourceByName(string id, string key) {
		VirtualGood good = FindGoodByName(id);
		if (good != null && good.ResourceExists(key)) {
			return good.GetResourceByName(key) as GameObject;
		}
		return null;
	}

	/// <summary>
	/// True when the pack was credited at once (CurrencyProductsForFree, or a facilitator that answers
	/// paid). False when it cannot start or when the billing plug-in answers later through its
	/// events; its purchaseSucceededEvent credits the pack.
	/// </summary>
	public bool PurchaseCurrency(string sku) {
		if (FindCurrencyProductById(sku) == null) {
			Debug.LogError("unknown currency product: " + sku);
			return false;
		}
		if (currencyProductsForFree) {
			CreditProduct(sku);
			return true;
		}
		return Purchase(sku);
	}

	/// <summary>
	/// As PurchaseCurrency, for a product that gives its good once.
	/// </summary>
	public bool PurchaseNonConsumableProduct(string productId) {
		if (FindNonConsumableProductById(productId) == null) {
			Debug.LogError("unknown non-consumable product: " + productId);
			return false;
		}
		return Purchase(productId);
	}

	/// <summary>
	/// A product the store reports as already bought: its good is owned again.
	/// </summary>
	public void RestoreNonConsumableProduct(string productId) {
		if (FindNonConsumableProductById(productId) != null) {
			CreditProduct(productId);
		}
	}

	private bool Purchase(string productId) {
		if (PurchaseFacilitator != null) {
			if (PurchaseFacilitator.Purchase(productId)) {
				CreditProduct(productId);
				return true;
			}
			return false;
		}

		IABAndroid.purchaseProduct(productId);
		return false;
	}

	private void HandleIABAndroidManagerpurchaseSucceededEvent(string productId) {
		CreditProduct(productId);
	}

	/// <summary>
	/// A currency pack awards its quantity and raises OnCurrencyPurchased; a non-consumable product
	/// gives its good unless it is owned already.
	/// </summary>
	private void CreditProduct(string productId) {
		VirtualCurrencyProduct pack = FindCurrencyProductById(productId);
		if (pack != null) {
			VirtualCurrency currency = FindCurrencyByName(pack.currencyName);
			currency.Award(pack.quantity);
			if (OnCurrencyPurchased != null) {
				OnCurrencyPurchased(currency, pack.quantity);
			}
			return;
		}

		NonConsumableProduct product = FindNonConsumableProductById(productId);
		VirtualGood good = product != null ? FindGoodByName(product.goodId) : null;
		if (good != null && good.quantity < 1) {
			good.GiveAsBought(1);
		}
	}
}
