using System;

[Serializable]
public class GraveLootDef 
{
	public string id;			// identifier to know what to give to the player
	/// <summary>
	/// Relative weight; SortLoot normalises it against the sum of all items' points.
	/// </summary>
	public int points;			// points towards 100%
	public int qmin;			// quantity range to give 
	public int qmax;			// quantity range to give
	/// <summary>
	/// Not marked NonSerialized, so this field is still serialized.
	/// </summary>
	public float chanceBot;		// lower chance range, not serialized
	public float chanceTop;		// upper chance range, not serialized
	
	public GraveLootDef()
	{
	}
}
