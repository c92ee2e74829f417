/*
 * Keeps one named, persisted currency balance with an optional cap, a count of free amounts given
 * and timed auto-acquisition. Every balance change goes through Award or Spend, which log
 * analytics, save when the manager asks and raise the static events, so Manager must be set first.
 * Load sets defaults, reads the stored record under the manager key plus the name (writing a
 * default record first if none exists) and can start auto-acquisition. StepAutoAcquisition has to
 * be called every frame, because it accrues Time.deltaTime. Persist and Unpersist store the fields
 * with a hash that is checked when they are read back.
 */
using UnityEngine;
using System.Collections;
using System;

namespace VirtualGoodsFramework
{

	[Serializable]
	public class VirtualCurrency: Persistable {

		public enum AcquisitionUnit {
			RealTime,
			GameTime
		}

		public enum StartAutoAquisition {
			Manual,
			OnLoad
		}

		/// <summary>
		/// File times count 100-nanosecond ticks, so dividing a tick difference by ten million
		/// gives seconds.
		/// </summary>
		private const float UTCCONV = 10000000.0f;

		private const int xmlVersion = 1;

		public string name;
		public string displayName;

		public int startAmount;
		public int absoluteMax;

		public bool clearOnLoad;

		/// <summary>
		/// Free giving is tracked only while this is positive; see Give.
		/// </summary>
		public int maxPermittedForFree = -1;

		public StartAutoAquisition startAutoAquisition;

		public AcquisitionUnit acquisitionUnit;
		public float acquisitionInterval;
		public int autoAcquisitionAmount;
		public int maxAwardsOnLoad;

		public bool enableAwardAnalytics = true;
		public bool enableSpendAnalytics = true;

		private bool autoAcquiring;
		/// <summary>
		/// Seconds accrued toward the next automatic award.
		/// </summary>
		private double autoAcquireTimer;

		private VirtualGoodsManager manager;

		private int amount;
		private int amountGivenForFree;

		private double  lastSyncedOn;
		private int amountGainedSinceLastSync;
		private int amountLostSinceLastSync;

		/// <summary>
		/// File time of the last RealTime award, persisted so that time spent away counts; 0 means
		/// none.
		/// </summary>
		private double whenLastAutoAcquired;

		/// <summary>
		/// Set when Unpersist rejects stored data; it blocks auto-acquisition in Load and is what
		/// Load returns.
		/// </summary>
		private bool crcErrorOnLoad;

		public delegate void VirtualCurrencyDeltaHandler(VirtualCurrency currency, int amount);
		public delegate void VirtualCurrencyHandler(VirtualCurrency currency);
		
		public static event VirtualCurrencyHandler        OnVirtualCurrencyChange;
		public static event VirtualCurrencyDeltaHandler   OnVirtualCurrencyEarned;
		public static event VirtualCurrencyDeltaHandler   OnVirtualCurrencySpent;

		public void Initialize() {
			amount = startAmount;

			whenLastAutoAcquired = DateTime.Now.ToFileTimeUtc();
		}

		public VirtualGoodsManager Manager
		{
			set
			{
				manager = value;
			}
		}

		/// <summary>
		/// A zero whenLastAutoAcquired makes a later RealTime StartAutoAcquire count from zero;
		/// amountGivenForFree keeps its value.
		/// </summary>
		public void Reset()
		{
			amount = startAmount;

			lastSyncedOn = 0;
			amountGainedSinceLastSync = 0;

			amountLostSinceLastSync = 0;

			whenLastAutoAcquired = 0;
		}

		public double SecondsUntilAutoAquire {
			get {
				if (acquisitionInterval > 0) {
					return acquisitionInterval - autoAcquireTimer;
				} else {
					return 0;
				}
			}
		}

		public int Amount {
			get {
				return amount;
			}
			// Setting the current value awards 0, which still logs, saves and raises the events.
			set	{
				// Award takes the absolute value, so a lower balance goes through Spend.
				if (value < amount) Spend(amount - value); else Award(value - amount);
			}
		}

		/// <summary>
		/// With a limit of 100 and 30 given this is 70; with the default of -1 and nothing given it
		/// is -1.
		/// </summary>
		public int RemainingThatIsFree {
			get {
				return maxPermittedForFree - amountGivenForFree;
			}
		}

		public void Give(int amount) {
			if (maxPermittedForFree > 0) {
				amountGivenForFree += amount;
			}

			Award(amount);
		}

		/// <summary>
		/// The cap applies to the balance, but analytics and the earned event report the requested
		/// amount: with a cap of 10 and a balance of 8, Award(5) leaves 10 and reports 5.
		/// </summary>
		public void Award(int amount)	{
			amount = Mathf.Abs(amount);
			amountGainedSinceLastSync += amount;
			this.amount += amount;

			if (absoluteMax > 0) {
				this.amount = Mathf.Min(absoluteMax, this.amount);
			}

			if (enableAwardAnalytics && manager.AnalyticsFacilitator != null) {
				Hashtable attr = new Hashtable();

				attr.Add(VirtualGoodsManager.AEVT_KEY_CURRENCY, name);
				attr.Add(VirtualGoodsManager.AEVT_KEY_QUANTITY, amount.ToString());

				manager.AnalyticsFacilitator.LogEvent(VirtualGoodsManager.AEVT_CURRENCY_AWARDED, attr);
			}

			if (manager.autoSaveKeysOnChange) {
				Save();
			}

			if (OnVirtualCurrencyChange != null) {
				OnVirtualCurrencyChange(this);
			}

			if (OnVirtualCurrencyEarned != null) {
				OnVirtualCurrencyEarned(this, amount);
			}

		}

		/// <summary>
		/// The balance stops at 0 while the loss counter and event take the full amount: spending 8
		/// from 5 leaves 0 and reports 8.
		/// </summary>
		public void Spend(int amount) {
			amount = Mathf.Abs(amount);
			amountLostSinceLastSync += amount;
			this.amount -= amount;

			if (this.amount < 0) { 
				this.amount = 0;
			}

			if (enableSpendAnalytics && manager.AnalyticsFacilitator != null) {
				Hashtable attr = new Hashtable();

				attr.Add(VirtualGoodsManager.AEVT_KEY_CURRENCY, name);
				attr.Add(VirtualGoodsManager.AEVT_KEY_QUANTITY, amount.ToString());

				manager.AnalyticsFacilitator.LogEvent(VirtualGoodsManager.AEVT_CURRENCY_SPENT, attr);
			}

			if (manager.autoSaveKeysOnChange) {
				Save();
			}

			if (OnVirtualCurrencyChange != null) {
				OnVirtualCurrencyChange(this);
			}

			if (OnVirtualCurrencySpent != null) {
				OnVirtualCurrencySpent(this, amount);
			}
		}

		/// <summary>
		/// In RealTime mode the timer starts from the seconds since the last award, so time while
		/// not running counts; GameTime starts from zero. An interval of 0 or less leaves
		/// auto-acquisition off.
		/// </summary>
		public void StartAutoAcquire() {
			if (acquisitionInterval > 0) {

				switch (acquisitionUnit) {
					case AcquisitionUnit.GameTime:
						autoAcquireTimer = 0;					
						break;
					case AcquisitionUnit.RealTime:
						if (whenLastAutoAcquired != 0) {
							autoAcquireTimer = (DateTime.Now.ToFileTimeUtc() - whenLastAutoAcquired) / UTCCONV;
						} else {
							autoAcquireTimer = 0;
						}
						break;
				}

				autoAcquiring = true;
			}
		}

		public void StopAutoAcquire() {
			autoAcquiring = false;
		}

		public bool IsAutoAcquiring {
			get {
				return autoAcquiring;
			}
		}

		/// <summary>
		/// GameTime awards autoAcquisitionAmount once per interval; RealTime multiplies it by the
		/// whole intervals elapsed, capped by maxAwardsOnLoad when positive. For an interval of 60,
		/// an amount of 5 and a timer of 250, that is 4 intervals and 20 awarded, or 15 with a cap
		/// of 3. The remainder of the timer is dropped.
		/// </summary>
		public void StepAutoAcquisition() {
			if (autoAcquiring) {
				autoAcquireTimer += Time.deltaTime;
				if (autoAcquireTimer >= acquisitionInterval) {
					int howMuch = autoAcquisitionAmount;
					switch (acquisitionUnit) {
						case AcquisitionUnit.GameTime:
							whenLastAutoAcquired = 0;
							break;
						case AcquisitionUnit.RealTime:
							whenLastAutoAcquired = DateTime.Now.ToFileTimeUtc();

							if (maxAwardsOnLoad > 0) {
								howMuch *= Mathf.Min(maxAwardsOnLoad, (int) (autoAcquireTimer / acquisitionInterval));
							} else {
								howMuch *= (int) (autoAcquireTimer / acquisitionInterval);
							}
							break;
					}

					Award(howMuch);
					autoAcquireTimer = 0;
				}
			}
		}

		/// <summary>
		/// Returns true when the stored record failed its check and was reset, not when loading
		/// succeeded; false also comes back if the default record cannot be read after writing.
		/// </summary>
		public bool Load() {
			Initialize();

			var k = VirtualGoodsManager.PKEY + name;
			if (!Unpersister.Read(this, k)) {
				Persister.Write(this, k);

				if (Application.isEditor) {
					Debug.Log("wrote initial " + k + " data to persistence.");
				}

				if (!Unpersister.Read(this, k)) {
					Debug.LogError("critical error with creating and loading initial currency data!");
					return false;
				} else {
					if (!crcErrorOnLoad && startAutoAquisition == StartAutoAquisition.OnLoad) {
						StartAutoAcquire();
					}
				}
			} else {
				if (Application.isEditor) {
					Debug.Log("read " + k + " data from persistence.");
				}
				if (!crcErrorOnLoad && startAutoAquisition == StartAutoAquisition.OnLoad) {
					StartAutoAcquire();
				}
			}

			// The cleared balance is not saved here; it is stored at the next save.
			if (clearOnLoad) {
				amount = 0;
			}

			return crcErrorOnLoad;
		}

		public bool HadCRCErrorOnLoad {
			get {
				return crcErrorOnLoad;
			}
		}

		public void Save() {
			if (!Persister.Write(this, VirtualGoodsManager.PKEY + name)) {
				Debug.LogError("critical error with saving currency data!");
			}
		}

		/// <summary>
		/// The persisted object id is this instance's hash code.
		/// </summary>
		public string GetId()
		{
			return this.GetHashCode().ToString();
		}

		/// <summary>
		/// The hash covers every persisted field; Unpersist reads them back in the same order and
		/// recomputes it.
		/// </summary>
		public void Persist(Persister persister)
		{
			persister.WriteStartObject(GetId(), typeof(VirtualCurrency));
			persister.WriteIntValue("version", xmlVersion);
			
			double baseVal = ((amount + amountGivenForFree ^ (0x49)) << 3) + lastSyncedOn + amountGainedSinceLastSync + amountLostSinceLastSync + whenLastAutoAcquired + (0x2F);
			persister.WriteValue("hash", CRC32.Secure(baseVal));
			persister.WriteIntValue("amount", amount);
			persister.WriteIntValue("amountGivenForFree", amountGivenForFree);
			persister.WriteDoubleValue("lastSyncedOn", lastSyncedOn);
			persister.WriteIntValue("amountGainedSinceLastSync", amountGainedSinceLastSync);
			
			persister.WriteIntValue("amountLostSinceLastSync", amountLostSinceLastSync);
			persister.WriteDoubleValue("whenLastAutoAcquired", whenLastAutoAcquired);
			persister.WriteEndObject();
		}
		
		/// <summary>
		/// Records of another version are skipped, keeping the Initialize values. Any exception,
		/// including a hash mismatch, resets the currency and sets crcErrorOnLoad.
		/// </summary>
		public void Unpersist(Unpersister unpersister)
		{
			unpersister.ReadStartObject(typeof(VirtualCurrency));

			int lastReadVersion = unpersister.ReadIntValue("version");
			if (lastReadVersion == xmlVersion) { // currently, the only version we care about
				try {
					var hash = unpersister.ReadValue("hash");
					amount = unpersister.ReadIntValue("amount");
					amountGivenForFree = unpersister.ReadIntValue("amountGivenForFree");
					lastSyncedOn = unpersister.ReadDoubleValue("lastSyncedOn");
					amountGainedSinceLastSync = unpersister.ReadIntValue("amountGainedSinceLastSync");
					
					amountLostSinceLastSync = unpersister.ReadIntValue("amountLostSinceLastSync");				
					whenLastAutoAcquired = unpersister.ReadDoubleValue("whenLastAutoAcquired");

					double baseVal = ((amount + amountGivenForFree ^ (0x49)) << 3) + lastSyncedOn + amountGainedSinceLastSync + amountLostSinceLastSync + whenLastAutoAcquired + (0x2F);
					if (CRC32.Secure(baseVal) != hash) {
						throw new Exception();
					}

					// just to account for hand editing errors
					if (absoluteMax > 0 && amount > absoluteMax) {
						amount = absoluteMax;
					}
				} catch (Exception e) {
					Reset();
					crcErrorOnLoad = true;

					Debug.LogError(e.Message);
				}
			}
		}


	}

}
