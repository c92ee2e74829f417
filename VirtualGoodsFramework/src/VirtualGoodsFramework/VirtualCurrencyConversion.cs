/*
 * Moves value from one currency to another, both looked up by name on the VirtualGoodsManager
 * instance, and returns whether anything was moved.
 */
using UnityEngine;
using System;

namespace VirtualGoodsFramework
{
	[Serializable]
	public class VirtualCurrencyConversion {
		public enum Mode {
			Variable,
			Fixed
		}

		public string name;
		public string displayName;
		public string description;
		public string fromCurrency;
		public string toCurrency;
		public Mode mode;

		public int fixedFrom;
		public int fixedTo;

		public float variableRate = 1.0f;

		public bool Convert(int amount) {
			VirtualCurrency from = VirtualGoodsManager.instance.FindCurrencyByName(fromCurrency);
			VirtualCurrency to   = VirtualGoodsManager.instance.FindCurrencyByName(toCurrency);

			if (from == null) {
				Debug.LogError("unknown FROM currency: " + fromCurrency);
				return false;
			}
			if (to == null) {
				Debug.LogError("unknown TO currency: " + toCurrency);
				return false;
			}

			switch (mode) {
				case Mode.Fixed:

					// Fixed mode ignores the amount argument. The cap test is strict, so for a cap
					// of 100, a balance of 90 plus 10 is refused.
					if (from.Amount >= fixedFrom) {
						if (to.absoluteMax <= 0 || to.Amount + fixedTo < to.absoluteMax) {
							from.Spend(fixedFrom);
							to.Award(fixedTo);

							return true;
						}
					}

					break;

				case Mode.Variable:
					// The award is truncated and the spend is recomputed from it: an amount of 7
					// at a rate of 0.5 awards 3 and spends 6.
					if (from.Amount >= amount) {
						float adjusted = amount * variableRate;
						int actualTo = (int) adjusted;
						int actualAmount = (int) (actualTo / variableRate);

						if (Application.isEditor) { 
							Debug.Log("amount: " + amount + ", to: " + adjusted + ", actualTo: " + actualTo + ", actualAmount: " + actualAmount);
						}

						if (actualAmount > 0) {
							if (to.absoluteMax <= 0 || to.Amount + actualTo < to.absoluteMax) {
								from.Spend(actualAmount);
								to.Award(actualTo);

								return true;
							}
						}
					}

					break;
			}

			return false;
		}
	}
}
