/*
 * Holds one glory's stored value, its award flag and two UTC timestamps, and turns them into a
 * colon-separated string in which each number is followed by the MD5 hex digest of its decimal
 * text. Decode reads such a string back and returns false when a digest does not match or a field
 * fails to parse. The stale flag caches the encoded string: Update and Award set it, and Encode
 * rebuilds persist only while it is set. The two subclasses add a long bitmask, one bit per flag
 * or tier, as an extra hashed field right after the award flag.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GloryTracker
{
	[Serializable]
	public class GloryData 
	{
		public string id;
		public bool awarded = false;
		public long data = 0;
		public long updatedOn = 0;
		public long awardedOn = 0;
		
		protected string persist;
		public bool stale = true;
		
		
		/// <summary>
		/// Hashes the ASCII bytes of the value's decimal text, so 5 hashes the single character
		/// "5", and appends each byte as two lowercase hex digits, giving 32 characters.
		/// </summary>
		protected static string Secure(long data)
		{
			MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
	        byte[] hashed = ASCIIEncoding.ASCII.GetBytes(data.ToString());
	        hashed = md5Hasher.ComputeHash(hashed);
 
			string secureStr = string.Empty;
	        for(int i = 0; i < hashed.Length; i++)
	        {
	            secureStr += hashed[i].ToString("x2").ToLower();
	        }
			
			return secureStr;
		}
		
		protected static bool IsValidData(long data, string security)
		{
			// The comparison is exact and case-sensitive, so a stored digest passes only if it
			// matches Secure's lowercase hex.
			string localHash = Secure(data);
			
			// Compare the received hash with a newly calculated hash from the same string
			// The two results should be identical, otherwise the string has been altered
			return localHash == security;
		}		
				
		public virtual void Update(long data)
		{
			this.data = data;
			// Timestamps are UTC file time, counted in 100-nanosecond ticks since 1601.
			this.updatedOn = DateTime.Now.ToFileTimeUtc();
			stale = true;
		}
		
		public virtual void Award()
		{
			awarded = true;
			awardedOn = DateTime.Now.ToFileTimeUtc();
			stale = true;
		}
		
		public virtual string Encode()
		{
			if(stale)
			{
				// Seven fields: awarded, data, hash, updatedOn, hash, awardedOn, hash. A bool
				// prints as "True" or "False", which Convert.ToBoolean in Decode reads back.
				persist = awarded+":"+data+":"+Secure(data)+":"+updatedOn+":"+Secure(updatedOn)+":"+awardedOn+":"+Secure(awardedOn);
				stale = false;
			}
			return persist;
		}
		
		public virtual bool Decode(string str)
		{
			string[] split = str.Split(new char[] {':'});
			
			// A string with too few fields returns false before any field is touched.
			if(split.Length < 7)
				return false;
			
			try
			{
				persist = str;

				bool isValid = true;
				
				// Fields are assigned as they are parsed, so a digest mismatch still leaves the
				// parsed values in place and returns false. A parse or overflow exception also
				// returns false.
				awarded = Convert.ToBoolean(split[0]);
	
				data = Convert.ToInt64(split[1]);
				isValid &= IsValidData(data, split[2]);
			
				updatedOn = Convert.ToInt64(split[3]);
				isValid &= IsValidData(updatedOn, split[4]);
			
				awardedOn = Convert.ToInt64(split[5]);
				isValid &= IsValidData(awardedOn, split[6]);
				
				// Stale is cleared only on success, so Encode then returns the decoded input
				// string unchanged.
				if(isValid)
					stale = false;
				
				return isValid;
			}
			catch(Exception ex)
			{
				return false;
			}
		}
	}

	[Serializable]
	public class MultiFlaggedGloryData : GloryData
	{
		public long flaggedAwarded = 0;

		/// <summary>
		/// Flags the Award at the given index.
		/// </summary>
		/// <param name="index">Index.</param>
		public virtual void Award(int index)
		{
			//data is received from outside and inserted into the flagged array at the location specified by index
			flaggedAwarded = flaggedAwarded | (uint)(1 << index);

			// Sets only bit index in the mask, so index 2 ORs in 4. The int shift uses only the
			// low five bits of index. The overall awarded flag is left for the caller to set
			// through Award().
			awardedOn = DateTime.Now.ToFileTimeUtc();
			stale = true;
		}
		
		public override string Encode()
		{
			if(stale)
			{
				// Nine fields: the mask and its hash come before the data field, so this layout
				// differs from the base class layout.
				persist = awarded+":"+flaggedAwarded+":"+GloryData.Secure(flaggedAwarded)+":"+data+":"+GloryData.Secure(data)+":"+updatedOn+":"+GloryData.Secure(updatedOn)+":"+awardedOn+":"+GloryData.Secure(awardedOn);
				stale = false;
			}
			
			return persist;
		}
		
		public override bool Decode(string str)
		{
			string[] split = str.Split(new char[] {':'});
			
			if(split.Length < 7)
				return false;
			
			try
			{
				persist = str;

				bool isValid = true;
				
				awarded = Convert.ToBoolean(split[0]);
				
				flaggedAwarded = Convert.ToInt64(split[1]);
				isValid &= GloryData.IsValidData(flaggedAwarded, split[2]);
				
				data = Convert.ToInt64(split[3]);
				isValid &= GloryData.IsValidData(data, split[4]);
			
				updatedOn = Convert.ToInt64(split[5]);
				isValid &= GloryData.IsValidData(updatedOn, split[6]);
			
				awardedOn = Convert.ToInt64(split[7]);
				isValid &= GloryData.IsValidData(awardedOn, split[8]);
				
				if(isValid)
					stale = false;
				
				return isValid;
			}
			catch(Exception ex)
			{
				return false;
			}
		}
	}

	[Serializable]
	public class TieredAchievementData
	{
		/// <summary>
		/// AchievementTiered keys a SortedList by target, and SortedList.Add throws on a duplicate
		/// key, so each tier needs a distinct target.
		/// </summary>
		public int target;
		public string cloudPlatformId;
		public string displayName;
		public UnityEngine.Texture icon;
		public string description;
		public int score = 0;
		public string messageToSendOnAward;
		
		public override string ToString()
		{
			return displayName;
		}
	}

	[Serializable]
	public class TieredGloryData : GloryData
	{
		/// <summary>
		/// Bit i marks the tier at index i of the achievements array as awarded.
		/// </summary>
		public long tierAwarded = 0;

		/// <summary>
		/// Flags the Award at the given index.
		/// </summary>
		/// <param name="index">Index.</param>
		public virtual void Award(int index)
		{
			//data is received from outside and inserted into the flagged array at the location specified by index
			tierAwarded = tierAwarded | (uint)(1 << index);

			awardedOn = DateTime.Now.ToFileTimeUtc();
			stale = true;
		}
		
		public override string Encode()
		{
			if(stale)
			{
				persist = awarded+":"+tierAwarded+":"+GloryData.Secure(tierAwarded)+":"+data+":"+GloryData.Secure(data)+":"+updatedOn+":"+GloryData.Secure(updatedOn)+":"+awardedOn+":"+GloryData.Secure(awardedOn);
				stale = false;
			}
			
			return persist;
		}
		
		public override bool Decode(string str)
		{
			string[] split = str.Split(new char[] {':'});
			
			if(split.Length < 7)
				return false;
			
			try
			{
				persist = str;

				bool isValid = true;
				
				awarded = Convert.ToBoolean(split[0]);
				
				tierAwarded = Convert.ToInt64(split[1]);
				isValid &= GloryData.IsValidData(tierAwarded, split[2]);
				
				data = Convert.ToInt64(split[3]);
				isValid &= GloryData.IsValidData(data, split[4]);
			
				updatedOn = Convert.ToInt64(split[5]);
				isValid &= GloryData.IsValidData(updatedOn, split[6]);
			
				awardedOn = Convert.ToInt64(split[7]);
				isValid &= GloryData.IsValidData(awardedOn, split[8]);
				
				if(isValid)
					stale = false;
				
				return isValid;
			}
			catch(Exception ex)
			{
				return false;
			}
		}
	}
}
