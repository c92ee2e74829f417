/*
 * A machine from which a nurse grabs a gift. When it finishes, it tells the nurse to attend to it
 * and raises OnNurseGrabbedGift, both before the base Done runs. It can be removed only when no
 * nurse has it queued and it is not pulsing.
 */
using UnityEngine;

public class GiftMachine : Machine
{   
    public Gift gift = null;
    
    public static event GiftMachineEvent OnNurseGrabbedGift;
    
    protected override void Done()
    {
        // The machine's user is taken to be a nurse, and its Nurse component receives the gift
        // handling.
        Nurse nurse = who.GetComponent( typeof( Nurse ) ) as Nurse;
        nurse.AttendToGiftMachine( this );
        if ( OnNurseGrabbedGift != null )
        {
            OnNurseGrabbedGift( this );
        }
        base.Done();
    }
    
    public override bool IsRemoveable
    {        
        get
        {
            return !Nurse.HasMachineInActionQueue( this ) && !IsPulsating;
        }
    }
    
    public delegate void GiftMachineEvent( GiftMachine machine );
}

[System.Serializable]
public class Gift
{    
    public string id;    
    public Gift.Type type;
    public float effectiveness;
    public float lifeTime;
    public float tickTime;
    public bool instantApply = true;
    public float effectivenessDecay = 0.5f;  

    public enum Type
    {
        Once = 0,
        Repeat = 1,
        Area = 2,
        AreaRepeat = 3     
    }
}
