/*
 * Serializable pairing of a machine id with its diagnosis time; Copy returns a new instance with
 * both fields set.
 */
using System;

[Serializable]
public class RequiredMachineDef
{
    public string machineId;
    public float diagnosisTime;

    public RequiredMachineDef()
    {
    }

    public RequiredMachineDef Copy()
    {
        RequiredMachineDef rmd = new RequiredMachineDef();
        rmd.machineId = machineId;
        rmd.diagnosisTime = diagnosisTime;

        return rmd;
    }
}
