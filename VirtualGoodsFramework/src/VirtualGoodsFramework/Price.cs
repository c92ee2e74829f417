/*
 * Holds a cost in a named currency for a quantity that defaults to one.
 */
using UnityEngine;
using System;

namespace VirtualGoodsFramework{ 
	[Serializable]
	public class Price{
		public string currency;
		public int cost;
		public int quanity = 1;
	}

}
