/*
 * Changes values through a list of effects and links itself to a bed. On Start it sends
 * OnBedUpgradeSpawned up the parent chain so an ancestor Bed can store it and set its Bed
 * reference. On Remove it sends OnBedUpgradeRemoved.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BedUpgrade : PhysicalObject {
	
	[Serializable]
	public class BedUpgradeEffect {
		public UpgradeEffect effect;
		public float amount;
		public ValueType amountType;
		
		/// <summary>
		/// For example, Add with amount 2 turns 5 into 7, and Multiply with amount 2 turns 5 into
		/// 10.
		/// </summary>
		public float NewValue(float value) {
			switch (amountType) {
				case ValueType.Add:
					value += amount;
					break;
				case ValueType.Multiply:
					value *= amount;
					break;
			}
			return value;
		}
	}
	
	public enum ValueType {
		Multiply,
		Add
	};
	
	public enum UpgradeEffect {
		None,
		DamageRate,
		DamageAmount,
		DirtTransfer,
		HealRate,
		HealAmount,
		Contagiousness,
		Immunity,
		CardiacArrestTime
	};
	
	public string id;
	
	// Effects
	public List<BedUpgradeEffect> effects;
	
	
	private Bed bed;
	
	protected override void Start() {
		base.Start();
		gameObject.SendMessageUpwards("OnBedUpgradeSpawned", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public override void Remove() {
		base.Remove();
		gameObject.SendMessageUpwards("OnBedUpgradeRemoved", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public Bed Bed {
		get {return bed;}
		set {bed = value;}
	}
	
	public override bool IsRemoveable {
		get {
			return bed == null || bed.IsRemoveable;
		}
	}
}
