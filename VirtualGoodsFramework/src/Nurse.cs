/*
 * Holds the carer's pockets of cures, a gift and adrenaline, and decides and performs what happens
 * at each tagged object. ObjectOfInterestIsActable filters which objects may be acted on and, for
 * beds, binds a carried gift or adrenaline to the bed being checked. Act and AttendToBed then
 * clean beds or deliver the cure and items bound to that bed. AttendToPharmacy moves every
 * prepared cure into pockets, and the gift and healing machines each add one item while none of
 * that type is carried. Every scoring path awards the score multiplier bonus separately and shows
 * the sum as floating feedback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(Seeker))]
[RequireComponent(typeof(PathFollower))]
[RequireComponent(typeof(PackedSprite))]

public class Nurse : Player
{
	static Nurse _instance;
	/// <summary>
	/// Found once with FindObjectOfType and cached; while no Nurse exists it returns null and
	/// searches again on the next call.
	/// </summary>
	public static Nurse instance
	{
		get
		{
			if (_instance == null)
				 _instance = GameObject.FindObjectOfType(typeof(Nurse)) as Nurse;
			return _instance;
		}
	}

	public bool isAutomatic = false;
	public AudioSource bedCleanAudioSource;
	public AudioSource bedCleanDoneAudioSource;

	protected override bool ObjectOfInterestIsActable(GameObject objectOfInterest)
	{
		// A null target counts as actable.
		if (objectOfInterest == null) return true;
		if (objectOfInterest.tag == "Bed")
		{
			Bed b = objectOfInterest.GetComponent(typeof(Bed)) as Bed;
			PocketableItem pocketableItem = Gift;
			// Runs before the state switch, so a bed that can take the carried gift is actable and
			// gets the gift bound to it, even when it is neither dirty nor holding a patient with
			// a cure. A gift already bound to another bed is rebound here.
			if (pocketableItem != null)
			{
				if (pocketableItem.bed == b)
				{
					return true;
				}
				else if (b.CanAcceptGift)
				{
					pocketableItem.bed = b;
					return true;
				}
			}

			pocketableItem = Adrenaline;
			if (pocketableItem != null)
			{
				if (pocketableItem.bed == b)
				{
					return true;
				}
				else if (b.CanAcceptAdrenaline)
				{
					pocketableItem.bed = b;
					return true;
				}
			}

			// With no item for this bed, dirty beds need cleaning and full beds need a carried
			// cure for them. Any other state is not actable.
			switch (b.State)
			{
				case Bed.States.Dirty: return true;
				case Bed.States.Full: return HasCureFor(b);
				default: return false;
			}
		}
		else if (objectOfInterest.tag == "Pharmacy")
		{
			Pharmacy p = objectOfInterest.GetComponent(typeof(Pharmacy)) as Pharmacy;
			if (p.HasPreparedCures == true)
			{
				return true;
			}
			return false;
		}
		else if (objectOfInterest.tag == "Trash")
		{
			return TrashCan.instance.IsFull;
		}
		else if (objectOfInterest.tag == "GiftMachine")
		{
			GiftMachine gm = objectOfInterest.GetComponent(typeof(GiftMachine)) as GiftMachine;
			if (gm != null)
			{
				if (gm.HasCharges == false)
				{
					return false;
				}
				// A gift is fetched only when some bed in the scene can accept one and no gift is
				// carried, since AttendToGiftMachine holds at most one.
				UnityEngine.Object[] beds = GameObject.FindObjectsOfType(typeof(Bed));
				bool anyBedCanAcceptGifts = false;
				foreach (object bed in beds)
				{
					Bed b = bed as Bed;
					if (b.CanAcceptGift)
					{
						anyBedCanAcceptGifts = true;
						break;
					}
				}
				return anyBedCanAcceptGifts && HasGift == false;
			}
			return false;
		}
		else if (objectOfInterest.tag == "HealingMachine")
		{
			HealingMachine hm = objectOfInterest.GetComponent(typeof(HealingMachine)) as HealingMachine;
			if (hm != null)
			{
				// Same rule as the gift machine, but also refused while the machine is charging.
				if (hm.HasCharges == false || hm.IsCharging == true)
				{
					return false;
				}
				UnityEngine.Object[] beds = GameObject.FindObjectsOfType(typeof(Bed));
				bool anyBedCanAcceptAdrenaline = false;
				foreach (object bed in beds)
				{
					Bed b = bed as Bed;
					if (b.CanAcceptAdrenaline)
					{
						anyBedCanAcceptAdrenaline = true;
						break;
					}
				}
				return anyBedCanAcceptAdrenaline && HasAdrenaline == false;
			}
			return false;
		}
		return false;
	}

	protected override void GoTo(GameObject objectOfInterest)
	{
		base.GoTo(objectOfInterest);
		
		if (objectOfInterest != null && objectOfInterest.tag == "Bed")
		{
			// Heading to a bed while carrying a gift or adrenaline stops the pulsing hint on every
			// bed.
			if (HasGift || HasAdrenaline)
			{
				UnityEngine.Object[] beds = GameObject.FindObjectsOfType(typeof(Bed));
				foreach (object bed in beds)
				{
					Bed b = bed as Bed;
					b.StopPulsate();
				}
			}
		}
	}

	/// <summary>
	/// A dirty empty bed is cleaned for 10 base points; a full bed gets its matching cure, then a
	/// carried gift and adrenaline bound to that bed.
	/// </summary>
	public override void AttendToBed(Bed bed)
	{
		Patient patient = bed.Occupant;

		if (patient == null && bed.State == Bed.States.Dirty)
		{
			bed.OnCleaned();
			
			if (bedCleanDoneAudioSource != null)
			{
				bedCleanDoneAudioSource.Play();
			}
			
			// AwardPoints returns the points it counted, and the multiplier bonus is truncated and
			// awarded in a second call. With 10 points and a bonus of 0.5 the extra award is 5 and
			// the feedback shows 15. A bonus under one point awards nothing extra.
			int points = HospitalManager.instance.AwardPoints(10);
			
			float multiplier = scoreMultiplier.CurrentMultiplierBonus;
			float floatPointsWithMultiplierBonus = points * multiplier;
			int awardPoints = (int)floatPointsWithMultiplierBonus;
			if (awardPoints > 0)
			{
				points += awardPoints;
				HospitalManager.instance.AwardPoints(awardPoints);
			}

			FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Points, gameObject, bed.gameObject);
			if (ff != null)
			{
				ff.SetText(points.ToString());
				// The multiplier level is cast straight to the feedback power enum.
				ff.Power = (FloatyFeedback.PowerEnum)scoreMultiplier.CurrentLevel;
			}
		}
		else if (patient != null && bed.State == Bed.States.Full)
		{
			// The cure leaves the pockets before scoring. The gift and adrenaline below are
			// delivered whether or not a cure was found.
			PocketableItem cure = CureFor(bed);
			if (cure != null)
			{
				bed.OnGivenCure(cure);
				pockets.Remove(cure);

				int points = HospitalManager.instance.AwardPoints(patient.pointsAward, patient.LowestHealthReached);

				float multiplier = scoreMultiplier.CurrentMultiplierBonus;
				float floatPointsWithMultiplierBonus = points * multiplier;
				int awardPoints = (int)floatPointsWithMultiplierBonus;
				if (awardPoints > 0)
				{
					points += awardPoints;
					HospitalManager.instance.AwardPoints(awardPoints);
				}

				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Points, gameObject, patient.gameObject);
				if (ff != null)
				{
					ff.SetText(points.ToString());
					ff.Power = (FloatyFeedback.PowerEnum)scoreMultiplier.CurrentLevel;
				}

				// The occupant is credited with the shown total, bonus included.
				bed.Occupant.RegisterPoints(points);
			}

			// Deliver gift
			PocketableItem gift = Gift;
			if (gift != null && gift.bed == bed)
			{
				// Ask the bed to process the gift.
				bed.OnGivenGift(gift.gift);
				// Remove the pocketable item corresponding to this bed.
				RemoveGiftItem(gift);
			}
			
			// Deliver adrenaline
			PocketableItem adrenaline = Adrenaline;
			if (adrenaline != null && adrenaline.bed == bed)
			{
				// Ask the bed to process the adrenaline.
				bed.OnGivenAdrenaline(adrenaline.adrenaline);
				// Remove the pocketable item corresponding to this bed.
				RemoveAdrenalineItem(adrenaline);
			}
			
			// Turn off gift/adrenaline pulsate on all beds
			UnityEngine.Object[] beds = GameObject.FindObjectsOfType(typeof(Bed));
			foreach (object b in beds)
			{
				Bed bd = b as Bed;
				// Only full beds stop pulsating here.
				if (bd.IsFull)
				{
					bd.StopPulsate();
				}
			}
		}
	}
	
	protected override void Act(GameObject objectOfInterest)
	{
		// The clean sound plays as acting starts, before base.Act; the done sound plays later in
		// AttendToBed.
		if (objectOfInterest != null && bedCleanAudioSource != null)
		{
			if (objectOfInterest.tag == "Bed")
			{
				Bed bed = objectOfInterest.GetComponent(typeof(Bed)) as Bed;
				if (bed.State == Bed.States.Dirty)
				{
					bedCleanAudioSource.Play();
				}
			}
		}
		
		base.Act(objectOfInterest);
	}
	
	public void AttendToPharmacy(Pharmacy pharmacy)
	{
		int cures = 0;
		
		PocketableItem[] preparedCures = pharmacy.PreparedCures;
		// The array is read before the pharmacy is cleared, and every cure in it goes into pockets
		// in this one visit.
		pharmacy.ClearPreparedCures();
		
		List<int> awards = new List<int>(preparedCures.Length);
		List<float> lowestHealths = new List<float>(preparedCures.Length);
		List<Patient> patients = new List<Patient>(preparedCures.Length);
		
		foreach (PocketableItem cure in preparedCures)
		{
			if (cure != null && cure.type == PocketableItem.TypeEnum.Cure)
			{
				patients.Add(cure.bed.Occupant);
				pockets.Add(cure);
				cures++;
				
				awards.Add(cure.bed.Occupant.pointsAward);
				lowestHealths.Add(cure.bed.Occupant.LowestHealthReached);
				
				// Pulsate bed
				if (HasBedInActionQueue(cure.bed) == false)
				{
					cure.bed.Pulsate();
				}
			}
		}
		
		if (cures > 0)
		{
			// All cures are scored in one call with parallel arrays of awards and lowest health,
			// and the bonus is added once on the total.
			int totalPoints = HospitalManager.instance.AwardPoints(awards.ToArray(), lowestHealths.ToArray());
			
			float multiplier = scoreMultiplier.CurrentMultiplierBonus;
			float floatPointsWithMultiplierBonus = totalPoints * multiplier;
			int awardPoints = (int)floatPointsWithMultiplierBonus;
			
			if (awardPoints > 0)
			{
				totalPoints += awardPoints;
				HospitalManager.instance.AwardPoints(awardPoints);
			}

			// Action feedback (pickup)
			FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Action, pharmacy.gameObject, pharmacy.gameObject);
			if (ff != null)
			{
				ff.ApplyMetaData(new object[]{FloatyFeedbackActionConfigurator.ActionEnum.pickup});
			}

			// Text feedback (points)
			ff = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Points, gameObject, pharmacy.gameObject);
			if (ff != null)
			{
				ff.SetText(totalPoints.ToString());
				ff.Power = (FloatyFeedback.PowerEnum)scoreMultiplier.CurrentLevel;
			}

			// Per-patient share of the total, bonus included: 45 points over 3 cures registers 15
			// with each patient. The cures > 0 check above keeps this division from running with
			// zero.
			float awardPointsPerCure = (float)totalPoints / (float)cures;

			// Evenly distribute the total points that were provided to this nurse, among the patients
			// served.
			foreach (Patient patient in patients)
			{
				patient.RegisterPoints(awardPointsPerCure);
			}
		}
	}
	
	public bool HasCureFor(Bed bed)
	{
		// Matches on type and bed. CureFor and ClearCureFor use the same test and act on the first
		// match only.
		foreach (PocketableItem item in pockets)
		{
			if ((item.type == PocketableItem.TypeEnum.Cure) && (item.bed == bed))
			{
				return true;
			}
		}
		return false;
	}

	public void ClearCureFor(Bed bed)
	{
		PocketableItem theItem = null;
		foreach (PocketableItem item in pockets)
		{
			if ((item.type == PocketableItem.TypeEnum.Cure) && (item.bed == bed))
			{
				theItem = item;
				break;
			}
		}
		
		if (theItem != null)
		{
			pockets.Remove(theItem);
		}
	}
	
	public PocketableItem CureFor(Bed bed)
	{
		foreach (PocketableItem item in pockets)
		{
			if ((item.type == PocketableItem.TypeEnum.Cure) && (item.bed == bed))
			{
				return item;
			}
		}
		return null;
	}

	public int NumCures
	{
		get
		{
			int cures = 0;
			foreach (PocketableItem item in pockets)
			{
				if (item.type == PocketableItem.TypeEnum.Cure)
				{
					cures++;
				}
			}
			return cures;
		}
	}

	public bool HasGift
	{
		get
		{
			foreach (PocketableItem item in pockets)
			{
				if (item.type == PocketableItem.TypeEnum.Gift)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool HasAdrenaline
	{
		get
		{
			foreach (PocketableItem item in pockets)
			{
				if (item.type == PocketableItem.TypeEnum.Adrenaline)
				{
					return true;
				}
			}
			return false;
		}
	}

	public PocketableItem Gift
	{
		get
		{
			foreach (PocketableItem item in pockets)
			{
				if (item.type == PocketableItem.TypeEnum.Gift)
				{
					return item;
				}
			}
			return null;
		}
	}

	public PocketableItem Adrenaline
	{
		get
		{
			foreach (PocketableItem item in pockets)
			{
				if (item.type == PocketableItem.TypeEnum.Adrenaline)
				{
					return item;
				}
			}
			return null;
		}
	}

	public bool HasGiftFor(Bed bed)
	{
		foreach (PocketableItem item in pockets)
		{
			if ((item.type == PocketableItem.TypeEnum.Gift) && (item.bed == bed))
			{
				return true;
			}
		}
		
		return false;
	}

	public PocketableItem GiftFor(Bed bed)
	{
		foreach (PocketableItem item in pockets)
		{
			if ((item.type == PocketableItem.TypeEnum.Gift) && (item.bed == bed))
			{
				return item;
			}
		}
		return null;
	}

	public void AttendToGiftMachine(GiftMachine machine)
	{
		// At most one gift is carried, so a visit while carrying one takes nothing and uses no
		// charge. No bed is set on the new item here; ObjectOfInterestIsActable binds it to a bed
		// later.
		if (HasGift == false)
		{
			PocketableItem pi = new PocketableItem();
			pi.id = machine.gift.id;
			pi.type = PocketableItem.TypeEnum.Gift;
			pi.gift = machine.gift;
			pockets.Add(pi);
			machine.CurrentCharges--;
		}

	}

	public void AttendToHealingMachine(HealingMachine machine)
	{
		// Same single-item rule for adrenaline.
		if (HasAdrenaline == false)
		{
			PocketableItem pi = new PocketableItem();
			pi.id = machine.adrenaline.id;
			pi.type = PocketableItem.TypeEnum.Adrenaline;
			pi.adrenaline = machine.adrenaline;
			pockets.Add(pi);
			machine.CurrentCharges--;
		}
		
	}

	public void RemoveGift()
	{
		PocketableItem theItem = null;
		// Removes only the first gift found. RemoveGiftItem instead removes a given item, as
		// AttendToBed does for the gift bound to that bed.
		foreach (PocketableItem item in pockets)
		{
			if (item.type == PocketableItem.TypeEnum.Gift)
			{
				theItem = item;
				break;
			}
		}
		pockets.Remove(theItem);
	}

	public void RemoveAdrenaline()
	{
		PocketableItem theItem = null;
		foreach (PocketableItem item in pockets)
		{
			if (item.type == PocketableItem.TypeEnum.Adrenaline)
			{
				theItem = item;
				break;
			}
		}
		pockets.Remove(theItem);
	}

	public void RemoveGiftItem(PocketableItem item)
	{
		pockets.Remove(item);
	}

	public void RemoveAdrenalineItem(PocketableItem item)
	{
		pockets.Remove(item);
	}
}
