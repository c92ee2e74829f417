/// <summary>
/// Per-illness resistance values; both fields are expected in 0..1.
/// </summary>
[System.Serializable]
public class Resilience {

	public string illness;
	public float immunity; // chance of infection 0-1
	public float constitution; // percent of total health before death 0-1
	
	public Resilience Copy()
	{
		Resilience res = new Resilience();
		res.illness = illness;
		res.immunity = immunity;
		res.constitution = constitution;
		return res;
	}
}
