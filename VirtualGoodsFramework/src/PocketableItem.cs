/*
 * Serializable holder of an item's id, type, hook id and references to a Bed, Illness, Medicine,
 * Gift and Adrenaline; Copy returns a new holder with the same field values.
 */
using UnityEngine;

[System.Serializable]
public class PocketableItem
{
    public string id;
    public TypeEnum type;
    public string hookId;
    public Bed bed;
    public Illness illness;
    public Medicine medicine;
    public Gift gift;
    public Adrenaline adrenaline;
	
	public PocketableItem Copy()
	{
		return new PocketableItem() { id = id, type = type, hookId = hookId, bed = bed, illness = illness, medicine = medicine, gift = gift, adrenaline = adrenaline };
	}
	
    public enum TypeEnum
    {
        Unspecified,
        Prescription,
        Cure,
        Gift,
        DiagnosisOrder,
        Adrenaline
    }
}
