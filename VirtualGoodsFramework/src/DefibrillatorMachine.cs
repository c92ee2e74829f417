/*
 * A machine whose Shock sets a patient's health to a fixed effectiveness value and spawns a paddle
 * effect at the patient's bed, if the paddle prefab was found during Awake.
 */
using UnityEngine;

public class DefibrillatorMachine : Machine
{
    public float effectiveness = 0.15f;
    public Vector3 defibrillatorPaddleOffset = Vector3.zero;
    
    private GameObject paddlePrefab;

    protected override void Awake()
    {
        base.Awake();

        paddlePrefab = PrefabManager.instance.Find("defibrillator-paddle");
    }
    
    public void Shock(Patient patient)
    {
        // Assigns rather than adds, so health becomes 0.15 by default whatever it was before.
        patient.Health = effectiveness;
        
        if (paddlePrefab)
        {
            Instantiate(paddlePrefab, patient.Bed.transform.position+defibrillatorPaddleOffset, Quaternion.identity);
        }
    }
}
