using UnityEngine;

[System.Serializable]
public class Illness {

	public string id;
	
	// the amount of damage to hospital enrichment
	public float damage;
	
	public float damageRate;

	// amount of dirt the illness produces once healed
	public float dirt;

	// the amount of time the ducor must remain with a checked patient to diagnose it
	public float checkupTime;
	
	// the amount of time the ducor must remain with a patient to cure it after being prescribed by machine
	public float cureTime;
	
	// list of tests that must be performed with no interuptions to prescribe correct cure
	// if this is null or empty then we rely on the doctor to know without testing what the cure is
	public RequiredMachineDef[] requiredMachines;
	
	// if this contains a key of N:n, and a player checks on N or the immediate surroundings of N, N has a N% chance of
	// becoming sick with illness n (withing the 'sim of the patient not the enrichment of the hospital)
	public Contagion contagion;
	
	/// <summary>
	/// Returns null when requiredMachines is null or no entry matches.
	/// </summary>
	public RequiredMachineDef MachineById(string id)
	{
		if(requiredMachines == null)
			return null;
		foreach(RequiredMachineDef rm in requiredMachines)
		{
			if(rm.machineId == id)
				return rm;
		}
		return null;
	}

	/// <summary>
	/// Returns false on a null requiredMachines, a case Copy also allows.
	/// </summary>
	public bool DoesRequireMachine(string id)
	{
		if(requiredMachines == null)
			return false;
		foreach(RequiredMachineDef machine in requiredMachines)
		{
			if(machine.machineId == id)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Deep copy of machine defs and contagion. The contagion's illness is forced to this id so its
	/// particle lookup key matches.
	/// </summary>
	public Illness Copy()
	{
		Illness illness = new Illness();
		illness.id = this.id;
		illness.damage = this.damage;
		illness.damageRate = this.damageRate;
		illness.dirt = this.dirt;
		illness.checkupTime = this.checkupTime;
		illness.cureTime = this.cureTime;
		
		if(requiredMachines != null)
		{
			illness.requiredMachines = new RequiredMachineDef[requiredMachines.Length];
		    for(int i = 0; i < requiredMachines.Length; i++)
			{
				illness.requiredMachines[i] = requiredMachines[i].Copy();
			}
		}
		
		if(contagion != null)
		{
			illness.contagion = contagion.Copy();
			illness.contagion.illness = illness.id;
		}
		
		return illness;
	}
}
