/*
 * A diagnosis machine for patients whose id is fire. It pulses when such a patient is placed in a
 * bed in its room, and only a doctor can use it, only while some sick fire patient lies in any
 * hospital bed. When it finishes, it sends OnFireHydrantUsed to each sick fire patient in the beds
 * of its own room. Prepared prescriptions are always reported as available, and Update does
 * nothing.
 */
using UnityEngine;

public class FireHydrantMachine : DiagnosisMachine
{
    protected override void OnEnable()
    {
        base.OnEnable();
        
        Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
        Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
    }
    
    private void HandlePatientOnPatientPlacedInBed (Patient patient, Bed bed)
    {
        if( patient.id == "fire" && bed.Room == Room )
        {
            Pulsate();
        }
    }
    
    public override bool IsInteractable(Player requester)
    {
        if( requester is Doctor )
        {
            // The check covers every bed in the hospital, but Done reaches only the beds in this
            // machine's room.
            foreach( Bed bed in HospitalManager.instance.Beds )
            {
                if( bed.Occupant != null && bed.Occupant.id == "fire" && bed.Occupant.State == Patient.StateEnum.Sick )
                {
                    return true;
                }
            }    
        }
        
        return false;            
    }
    
    public override bool HasPreparedPrescriptions
    {
        get
        {
            return true;
        }
    }
    
    protected override void Done()
    {
        base.Done();
        
        Room room = Room;        
        foreach( PhysicalObject obj in room.ObjectsInRoom )
        {
            if( obj is Bed ) 
            {            
                Bed bed = ( Bed )obj;
                
                if( bed.Occupant != null && bed.Occupant.id == "fire" && bed.Occupant.State == Patient.StateEnum.Sick )
                {
                    // SendMessage names the receiving method as a string, so the patient must have
                    // a method with exactly this name.
                    bed.Occupant.SendMessage( "OnFireHydrantUsed" );
                }
            }           
        }
    }

    protected override void Update()
    {
        // skip
    }
}
