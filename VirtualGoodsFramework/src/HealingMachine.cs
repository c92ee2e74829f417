/*
 * A machine from which a nurse grabs adrenaline. When it finishes, it tells the nurse to attend to
 * it and raises OnNurseGrabbedAdrenaline. If chargeTime is positive, it also starts a charge that
 * IsCharging reports until ChargingDone runs chargeTime seconds later. It can be removed only when
 * no nurse has it queued and it is not pulsing.
 */
using UnityEngine;

public class HealingMachine : Machine
{   
    public Adrenaline adrenaline = null;
    
    public float chargeTime = 0.0f;
    
    private bool isCharging = false;
    
    public static event HealingMachineEvent OnNurseGrabbedAdrenaline;
    
    protected override void Done()
    {
        Nurse nurse = who.GetComponent( typeof( Nurse ) ) as Nurse;
        nurse.AttendToHealingMachine( this );
        if ( OnNurseGrabbedAdrenaline != null )
        {
            OnNurseGrabbedAdrenaline( this );
        }
        // With chargeTime 0, no charge starts and IsCharging stays false.
        if ( chargeTime > 0f )
        {
            isCharging = true;
            // Other components on this object receive the charge length; DontRequireReceiver
            // avoids an error when none of them handles it.
            SendMessage("OnChargeEventBegin" , chargeTime, SendMessageOptions.DontRequireReceiver );
            Invoke( "ChargingDone", chargeTime );
        }
        base.Done();
    }
    
    public bool IsCharging 
    {
        get
        {
            return isCharging;
        }
    }
    
    private void ChargingDone()
    {
        isCharging = false;
    }
    
    public override bool IsRemoveable
    {        
        get
        {
            return !Nurse.HasMachineInActionQueue( this ) && !IsPulsating;
        }
    }
    
    public delegate void HealingMachineEvent( HealingMachine machine );
}

[System.Serializable]
public class Adrenaline
{    
    public string id;    
    public Adrenaline.Type type;
    public float effectiveness;
    public float lifeTime;
    public float tickTime;
    public bool instantApply = true;
    public float effectivenessDecay = 0.5f;  

    public enum Type
    {
        Once = 0,
        Repeat = 1
    }
}
