using System;

/// <summary>
/// applicationCount is runtime state and is not carried over by Copy, so copies start at zero
/// applications.
/// </summary>
[Serializable]
public class Medicine {
    public string id;

    // the amount of time it takes to prepare (different than time it takes to heal)
    public float preparationTime;

    // number of applications of cure required to heal
    public int numRequiredApplications = 1;

    // diminishing health loss for application of cure
    public float instantHealAmount; // percent health gained
    public float periodicHealAmount; // percent of remaining health to heal over time
    public float healRate; // hurw often to apply 'periodicHealAmount'

    private int applicationCount = 0;
    public int ApplicationCount
    {
        get { return applicationCount; }
        set { applicationCount = value; }
    }

    public Medicine Copy()
    {
        Medicine medicine = new Medicine();
        medicine.id = id;
        medicine.preparationTime = preparationTime;
        medicine.numRequiredApplications = numRequiredApplications;
        medicine.instantHealAmount = instantHealAmount;
        medicine.periodicHealAmount = periodicHealAmount;
        medicine.healRate = healRate;

        return medicine;
    }
}
