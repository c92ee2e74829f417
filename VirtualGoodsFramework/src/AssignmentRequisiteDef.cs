/*
 * Requisite record: minCount applies to bed, chair and giftmachine, and id applies to patient.
 */
using UnityEngine;

[System.Serializable]
public class AssignmentRequisiteDef
{
	public enum TypeEnum
	{
		bed,
		chair,
		patient,
		giftmachine,
	}
	
	public TypeEnum type;
	
	public string id;

	public int minCount;

}
