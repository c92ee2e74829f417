/*
 * Awards random prizes when a virtual good whose id starts with "gift-" is bought. Per-box prize
 * tables are read once, in Awake, from an XML text asset in Resources. A purchase draws prizes
 * into a queue (muffins, then coins, then items) and enables the component. Update then pops one
 * prize every delayPerItemNotify seconds of real time, shows it with a spawned award prefab,
 * raises the matching static event and credits it through VirtualGoodsManager. When the queue runs
 * out, the end event fires and the component disables itself, so the enabled flag marks a
 * notification run in progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Globalization;

public class GiftBoxPurchaseListener : MonoBehaviour 
{
    /// <summary>
    /// One drawn prize waiting to be shown and credited; quantity is already rolled.
    /// </summary>
    [System.Serializable]
    public class PrizeItem
    {
        public enum Type
        {
            Coin,
            Muffin,
            Item,
        };
        public Type type;
        /// <summary>
        /// id is read only for Item prizes; Coin and Muffin prizes leave it null.
        /// </summary>
        public string id; // for item
        public int quantity;
    };

	/// <summary>
	/// Listeners get the final rolled quantity, raised just before the same amount is credited.
	/// </summary>
	public delegate void AwardCurrencyHandler(int amount);
	public delegate void AwardGoodsHandler(string id, int amount);
	public delegate void AwardHandler();

	/// <summary>
	/// The spawned prefab must carry a GiftBoxAwardUI component, because NotifyGoodsWon reads it
	/// without a null check.
	/// </summary>
	public GameObject giftBoxAwardPrefab;

	/// <summary>
	/// Name of the TextAsset under a Resources folder, given without its ".xml" extension.
	/// </summary>
	public string configFile = "giftboxes";

	/// <summary>
	/// Seconds of real time each prize popup stays up before the next one is shown.
	/// </summary>
	public float delayPerItemNotify = 3.0f;
	
	/// <summary>
	/// Begin fires once per gift purchase. End fires when the queue is emptied, either straight
	/// away when nothing was won or after the last popup.
	/// </summary>
	public static event AwardHandler OnGiftBoxPrizeAwardBegin;
	public static event AwardHandler OnGiftBoxPrizeAwardEnd;

	
	public static event AwardCurrencyHandler OnMuffinsAwarded;
	public static event AwardCurrencyHandler OnCoinsAwarded;
	public static event AwardGoodsHandler OnGoodsAwarded;

	/// <summary>
	/// Parsed tables for one box, keyed by the box's id in prizeTables; a section the XML leaves
	/// out stays null.
	/// </summary>
	[System.Serializable]
	public class PrizeAllocationData
	{
		public CurrencyData muffins;
		public CurrencyData coins;
		public GoodsData goods;
		public ItemTableData table;
	}

	/// <summary>
	/// In each list below, the entries' chance values act as consecutive slices of the 0..1 range
	/// and are picked cumulatively. Example: chances 0.5, 0.3 and 0.2 with a roll of 0.65 skip the
	/// first entry and stop at the second, because the running total reaches 0.8.
	/// </summary>
	[System.Serializable]
	public class CurrencyData
	{
		public string id;
		public float baseChance;
		public List<CurrencyQuantityData> quantityData = new List<CurrencyQuantityData>(8);
	}

	[System.Serializable]
	public class CurrencyQuantityData
	{
		public float chance;
		public int qmin;
		public int qmax;
	}
	
	[System.Serializable]
	public class GoodsData
	{
		public float baseChance;
		public List<GoodsAmountData> amountData = new List<GoodsAmountData>(8);
	}
	
	[System.Serializable]
	public class GoodsAmountData
	{
		public float chance;
		public int qmin;
		public int qmax;
	}
	
	/// <summary>
	/// Groups are picked first by cumulative chance, then one item inside the chosen group is
	/// picked the same way.
	/// </summary>
	[System.Serializable]
	public class ItemTableData
	{
		public List<ItemTableGroupData> groups = new List<ItemTableGroupData>(4);
	}
	
	[System.Serializable]
	public class ItemTableGroupData
	{
		public float chance;
		public List<ItemData> items = new List<ItemData>(8);
	}
	

	
	[System.Serializable]
	public class ItemData
	{
		public string id;
		public float chance;
		public int qmin;
		public int qmax;
	}
	
	/// <summary>
	/// FIFO queue of prizes still to show; NotifyGoodsWon always takes index 0.
	/// </summary>
	private List<PrizeItem> goodsWon = new List<PrizeItem>(8);
	private Dictionary<string, PrizeAllocationData> prizeTables = new Dictionary<string, PrizeAllocationData>(4);

	/// <summary>
	/// Seconds left before the next popup. At zero or below, Update shows the next prize or
	/// finishes the run.
	/// </summary>
	private float timer;
	/// <summary>
	/// Real-time stamp of the previous Update, used to get a frame delta that ignores
	/// Time.timeScale.
	/// </summary>
	private float lastRealTime;
	/// <summary>
	/// The popup currently on screen, destroyed before the next one is spawned or when the run
	/// ends.
	/// </summary>
	private GameObject prizeInstantiation;
	
	private void Awake()
	{
		InitializeFromXML();

        // The purchase subscription spans Awake to OnDestroy, so purchases are caught even while
        // the component is disabled between runs.
        VirtualGoodsFramework.VirtualGood.OnVirtualGoodBought += HandleVirtualGoodOnVirtualGoodBought;
    }

	private void OnDestroy()
	{
        VirtualGoodsFramework.VirtualGood.OnVirtualGoodBought -= HandleVirtualGoodOnVirtualGoodBought;
    }

	private void OnEnable()
	{
		// Without this reset, the first frame after re-enabling would subtract all the time spent
		// disabled from the timer.
		this.lastRealTime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Expects box elements with an id attribute, holding currency (id, optional chance), goods
	/// (optional chance) and table elements. Currency and goods hold amount children with chance,
	/// qmin and qmax; table holds tablegroup children (optional chance) with item children (id,
	/// chance, qmin, qmax). A required attribute that is missing raises an exception while reading,
	/// and a repeated box id makes Dictionary.Add throw.
	/// </summary>
	private void InitializeFromXML()
	{
        prizeTables.Clear();

        TextAsset configXML = (TextAsset)Resources.Load(configFile, typeof(TextAsset));
        // With no asset, prizeTables stays empty, so every later purchase takes the "gift box data
        // not found" path in DrawPrizes.
        if (configXML == null)
        {
            if (Application.isEditor == true)
            {
                Debug.LogError("unable to locate " + configFile + ".xml for gift box configuration");
            }
            return;
        }

        TextReader tr = new StringReader(configXML.text);
        XmlDocument doc = new XmlDocument();
        doc.Load(tr);

	    XmlNodeList boxes = doc.GetElementsByTagName("box");
	    foreach (XmlNode box in boxes)
	    {
	        PrizeAllocationData prizeData = new PrizeAllocationData();
	
	        XmlAttribute attr = box.Attributes["id"];
	        string boxid = attr.Value;
	
	        foreach (XmlNode node in box.ChildNodes)
	        {
	            if (node.Name == "currency") 
	            {
	                CurrencyData currencyData = new CurrencyData();
	
	                attr = node.Attributes["id"];
	                currencyData.id = attr.Value;
	
	                attr = node.Attributes["chance"];
	                if (attr != null) 
					{
	                    // Read with the invariant culture, so a decimal point also parses under a
	                    // comma-decimal locale.
	                    currencyData.baseChance = System.Convert.ToSingle(attr.Value, CultureInfo.InvariantCulture);
	                } 
					else 
					{
	                    // A missing chance gives 1.0, which always passes the Random.value <=
	                    // baseChance roll, since Random.value never exceeds 1.
	                    currencyData.baseChance = 1.0f;
	                }
	
	                foreach(XmlNode amount in node.ChildNodes)
	                {
	                    if (amount.Name == "amount") 
	                    {
	                        CurrencyQuantityData quantityData = new CurrencyQuantityData();
	
	                        attr = amount.Attributes["chance"];
	                        quantityData.chance = System.Convert.ToSingle(attr.Value, CultureInfo.InvariantCulture);
	
	                        attr = amount.Attributes["qmin"];
	                        quantityData.qmin = System.Convert.ToInt32(attr.Value);
	
	                        attr = amount.Attributes["qmax"];
	                        quantityData.qmax = System.Convert.ToInt32(attr.Value);
	
	                        currencyData.quantityData.Add(quantityData);
	                    }
	                }
	
	                // Any currency id other than "muffins" is stored as coins. A second currency
	                // element of the same kind replaces the first.
	                if (currencyData.id == "muffins") 
	                {
	                    prizeData.muffins = currencyData;
	                } 
	                else 
	                {
	                    prizeData.coins = currencyData;
	                }
	
	            } else if (node.Name == "goods") 
	            {
	                GoodsData goods = new GoodsData();
	
	                attr = node.Attributes["chance"];
	                if (attr != null) {
	                    goods.baseChance = System.Convert.ToSingle(attr.Value, CultureInfo.InvariantCulture);
	                } else {
	                    goods.baseChance = 1.0f;
	                }
	
	                foreach(XmlNode amount in node.ChildNodes) {
	                    if (amount.Name == "amount") {
	                        GoodsAmountData amountData = new GoodsAmountData();
	
	                        attr = amount.Attributes["chance"];
	                        amountData.chance = System.Convert.ToSingle(attr.Value, CultureInfo.InvariantCulture);
	
	                        attr = amount.Attributes["qmin"];
	                        amountData.qmin = System.Convert.ToInt32(attr.Value);
	
	                        attr = amount.Attributes["qmax"];
	                        amountData.qmax = System.Convert.ToInt32(attr.Value);
	
	                        goods.amountData.Add(amountData);
	                    }
	                }
	
	                prizeData.goods = goods;
	            } else if (node.Name == "table") {
	                ItemTableData table = new ItemTableData();
	
	                foreach(XmlNode group in node.ChildNodes) {
	                    if (group.Name == "tablegroup") {
	                        ItemTableGroupData tableGroup = new ItemTableGroupData();
	
	                        attr = group.Attributes["chance"];
	                        if (attr != null) {
	                            tableGroup.chance = System.Convert.ToSingle(attr.Value, CultureInfo.InvariantCulture);
	                        } else {
	                            tableGroup.chance = 1.0f;
	                        }
	
	                        foreach(XmlNode item in group.ChildNodes) {
	                            if (item.Name == "item") {
	                                ItemData itemData = new ItemData();
	
	                                attr = item.Attributes["id"];
	                                itemData.id = attr.Value;
	
	                                attr = item.Attributes["chance"];
	                                itemData.chance = System.Convert.ToSingle(attr.Value, CultureInfo.InvariantCulture);
	
	                                attr = item.Attributes["qmin"];
	                                itemData.qmin = System.Convert.ToInt32(attr.Value);
	
	                                attr = item.Attributes["qmax"];
	                                itemData.qmax = System.Convert.ToInt32(attr.Value);
	
	                                tableGroup.items.Add(itemData);
	                            }
	                        }

	                        table.groups.Add(tableGroup);
	                    }
	                }
	
	                prizeData.table = table;
	            }
	        }

	        // Boxes are stored even when some sections are absent; the draw code later reads
	        // muffins, coins and goods directly.
	        prizeTables.Add(boxid, prizeData);
	    }
		
		tr.Close();
	}

    private void HandleVirtualGoodOnVirtualGoodBought(VirtualGoodsFramework.VirtualGood virtualGood)
	{
        // Goods without the "gift-" prefix are ignored by this listener.
        if (virtualGood.id.StartsWith("gift-"))
        {
			if(OnGiftBoxPrizeAwardBegin != null)
			{
				OnGiftBoxPrizeAwardBegin();
			}
			
			// A disabled component means no run is in progress, so leftovers are cleared. During a
			// run, new prizes are appended behind the ones still queued.
			if(!enabled)
			{
				ResetPrizes();
			}
            DrawPrizes(virtualGood.id);
			
			bool completeAndBail = true;
			// Enabling starts Update, which shows the first prize on its next frame because the
			// timer is already at or below zero.
			if(goodsWon.Count > 0)
			{
				enabled = true;
				
				completeAndBail = false;
			}
			
			if(completeAndBail == true)
			{
				CompleteNotification();
			}
        }
    }
	
	/// <summary>
	/// Each of muffins, coins and goods first passes its own baseChance roll, then picks an amount
	/// bracket by cumulative chance. Goods then repeat a group pick and an item pick once per pull.
	/// Prizes are appended to goodsWon in that order.
	/// </summary>
	private void DrawPrizes(string giftboxid)
	{
		if(prizeTables.ContainsKey(giftboxid))
		{
			PrizeAllocationData allocdata = prizeTables[giftboxid];

            if (UnityEngine.Random.value <= allocdata.muffins.baseChance)
            {
                float val = UnityEngine.Random.value;
				int ix = 0;
				CurrencyQuantityData cq = allocdata.muffins.quantityData[ix];
				float cutoff = cq.chance;
                while (val > cutoff)
                {   
					ix++;
                    cq = allocdata.muffins.quantityData[ix];
                    cutoff += cq.chance;
                }
				
                PrizeItem item = new PrizeItem();
                item.type = PrizeItem.Type.Muffin;
                // The int overload of Random.Range excludes its upper bound, hence qmax + 1. For
                // example, qmin 2 and qmax 4 give 2, 3 or 4.
                item.quantity = UnityEngine.Random.Range(cq.qmin, cq.qmax + 1);
				
				goodsWon.Add(item);
            }

            if (UnityEngine.Random.value <= allocdata.coins.baseChance)
            {
                float val = UnityEngine.Random.value;
				int ix = 0;
				CurrencyQuantityData cq = allocdata.coins.quantityData[ix];
				float cutoff = cq.chance;
                while (val > cutoff)
                {   
					ix++;
                    cq = allocdata.coins.quantityData[ix];
                    cutoff += cq.chance;
                }
				
                PrizeItem item = new PrizeItem();
                item.type = PrizeItem.Type.Coin;
                item.quantity = UnityEngine.Random.Range(cq.qmin, cq.qmax + 1);
				
				goodsWon.Add(item);
            }

            // roll for goods
            if (UnityEngine.Random.value <= allocdata.goods.baseChance)
            {
                // get amount
                float val = UnityEngine.Random.value;
				int ix = 0;
				GoodsAmountData ga = allocdata.goods.amountData[ix];
				float cutoff = ga.chance;
                while (val > cutoff)
                {   
					ix++;
                    ga = allocdata.goods.amountData[ix];
                    cutoff += ga.chance;
                }
				
                // The rolled amount is a number of pulls from the item table, not a quantity. Each
                // pull rolls its own item quantity below, so a pull count of 3 adds three separate
                // item prizes.
                for (int pullCnt = UnityEngine.Random.Range(ga.qmin, ga.qmax + 1), i = 0; i < pullCnt; i++)
                {
                    // pick group
                    val = UnityEngine.Random.value;
					ix = 0;
					ItemTableGroupData tg = allocdata.table.groups[ix];
					cutoff = tg.chance;
                    while (val > cutoff)
                    {   
						ix++;
                        tg = allocdata.table.groups[ix];
                        cutoff += tg.chance;
                    }
					
                    // pick item
                    val = UnityEngine.Random.value;
					ix = 0;
					ItemData item = tg.items[ix];
					cutoff = item.chance;
                    while (val > cutoff)
                    {   
						ix++;
                        item = tg.items[ix];
                        cutoff += item.chance;
                    }

                    PrizeItem wonitem = new PrizeItem();
                    wonitem.type = PrizeItem.Type.Item;
                    wonitem.id = item.id;
                    wonitem.quantity = UnityEngine.Random.Range(item.qmin, item.qmax + 1);
					
					goodsWon.Add(wonitem);
                }
            }
        }
		else
		{
            Debug.LogError("gift box data not found");
        }
	}

	private void ResetPrizes()
	{
		goodsWon.Clear();
	}

    /// <summary>
    /// Runs only while enabled. It counts down in real-time deltas and, once the timer reaches zero
    /// or below, calls NotifyGoodsWon on that frame.
    /// </summary>
    private void Update()
    {
        if (timer <= 0.0f)
        {
            NotifyGoodsWon();
        }
        else
        {
            timer -= Time.realtimeSinceStartup - lastRealTime;
        }

        // Updated every frame, including frames that call NotifyGoodsWon, so the next countdown
        // starts from this frame.
        lastRealTime = Time.realtimeSinceStartup;
    }
	
	/// <summary>
	/// Shows and credits the front prize and restarts the timer. When the queue is empty it ends
	/// the run instead and disables the component, which stops Update.
	/// </summary>
	private void NotifyGoodsWon()
	{
		// Called once per prize and once more at the end, so the last popup is removed only after
		// its full delay.
		if (prizeInstantiation)
		{
			Destroy(prizeInstantiation);
		}
			
		if(goodsWon.Count > 0)
		{
			PrizeItem item = goodsWon[0];
			goodsWon.RemoveAt(0);

            prizeInstantiation = Instantiate(giftBoxAwardPrefab) as GameObject;
            GiftBoxAwardUI awardUI = prizeInstantiation.GetComponent(typeof(GiftBoxAwardUI)) as GiftBoxAwardUI;
			// Placed at the world origin on x and z, at the height the prefab's own component
			// defines.
			prizeInstantiation.transform.position = new Vector3(0.0f, awardUI.yPlane, 0.0f);
            
			switch (item.type)
			{
			case PrizeItem.Type.Muffin:
				if(OnMuffinsAwarded != null)
				{
					OnMuffinsAwarded(item.quantity);
				}
				awardUI.Set("muffins", item.quantity);
				VirtualGoodsFramework.VirtualCurrency muffins = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
				muffins.Award(item.quantity);
				if(Application.isEditor == true)
				{
					Debug.Log("muffins won: " + item.quantity);
				}
				break;
			case PrizeItem.Type.Coin:
				if(OnCoinsAwarded != null)
				{
					OnCoinsAwarded(item.quantity);
				}
				awardUI.Set("coins", item.quantity);
				VirtualGoodsFramework.VirtualCurrency coins = VirtualGoodsManager.instance.FindCurrencyByName("coins");
				coins.Award(item.quantity);
				if(Application.isEditor == true)
				{
					Debug.Log("coins won: " + item.quantity);
				}
				break;
			case PrizeItem.Type.Item:
				if(OnGoodsAwarded != null)
				{
					OnGoodsAwarded(item.id, item.quantity);
				}
                awardUI.Set(item.id, item.quantity);
                // Item prizes are credited with GiveNoLimit, so quantities are not held to the
                // good's usual limit by this call. An id with no matching good is logged, yet the
                // popup and event have already happened.
                VirtualGoodsFramework.VirtualGood good = VirtualGoodsManager.instance.FindGoodByName(item.id);
                if (good != null)
                {
					good.GiveNoLimit(item.quantity);
                }
                else
                {
                    Debug.LogError("invalid gift specified: " + item.id);
                }
				if(Application.isEditor == true)
				{
					Debug.Log("goods won: " + item.id + " (" + item.quantity + ")");
				}
				break;
			}

            // Starts the display time for this popup; the next prize waits for it to run out.
            this.timer = delayPerItemNotify;
        }
        else
        {
			CompleteNotification();
	        enabled = false;
        }
	}
	
	/// <summary>
	/// Clears the queue first, so listeners of the end event see no pending prizes.
	/// </summary>
	private void CompleteNotification()
	{
		ResetPrizes();
		
        if (OnGiftBoxPrizeAwardEnd != null)
        {
            OnGiftBoxPrizeAwardEnd();
        }
	}
}
