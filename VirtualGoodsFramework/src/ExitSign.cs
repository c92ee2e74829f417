/*
 * Drives the exit sign, which pulses according to the hospital's pulsate mode. When the sign is
 * interacted with, it turns away the patient in the currently selected chair if that patient can
 * be denied. Denying costs the patient's deny penalty in points, clears the chair selection,
 * destroys and removes the patient, and stops the pulse on every empty bed.
 */
using UnityEngine;

public class ExitSign : MonoBehaviour
{
    
    private HospitalManager hm = null;
    
    private TransformScalePulser pulser = null;

    private void Awake()
    {
        hm = HospitalManager.instance;
        pulser = GetComponent<TransformScalePulser>();
    }
    
    public void Pulsate()
    {
        // With no HospitalManager the sign always pulses. Otherwise it pulses only when the mode
        // is Full.
        if( hm == null || ( hm != null && hm.objectPulsateMode == HospitalManager.PulsateMode.Full ) )
        {
            pulser.Pulsate();
        }
    }

    public virtual void StopPulsate()
    {        
        pulser.StopPulsate();
    }    
    
    
    private void ObjectInteracted(GameObject gameObject)
    {
        Chair chair = Chair.CurrentlySelectedChair;
        // The manager is looked up again in case none existed when Awake ran.
        HospitalManager manager = hm != null ? hm : HospitalManager.instance;
        
        if( chair != null && chair.Patient != null )
        {            
            // A patient that cannot be denied leaves the sign without effect.
            if( chair.Patient.canDeny )
            {
                if( manager != null )
                {
                    manager.Points -= chair.Patient.denyPointsPenalty;
                }
                
                Chair.ClearCurrentlySelectedChair();
                
                Destroy( chair.Patient.gameObject );
                chair.RemovePatient();
                                
                if( manager != null )
                {
                    // If there is no manager, the points penalty and the bed updates are both
                    // skipped, but the patient is still removed.
                    foreach( Bed bed in manager.Beds ) 
                    {
                        if( bed.IsEmpty )
                        {
                            bed.StopPulsate();
                        }
                    }
                }
            }
        }
    } 
}
