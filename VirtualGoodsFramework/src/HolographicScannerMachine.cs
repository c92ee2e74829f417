/*
 * Shows a holographic projection of the diagnosed illness. When an order is accepted, the hidden
 * sprite is shown, plays the animation named by the illness id and fades to opaque over one
 * second. When a prescription is created, it fades to transparent, and DoneFadingAway then stops
 * it, restores full opacity and hides it.
 */
using UnityEngine;

public class HolographicScannerMachine : MonoBehaviour
{   
    public PackedSprite projections = null;    
    
    private static Color OPAQUE = new Color( 1f, 1f, 1f, 1f );
    private static Color TRANSPARENT = new Color( 1f, 1f, 1f, 0f );
    
    private void OnMachineAcceptedDiagnosisOrder( PocketableItem order ) 
    {
        // An order that arrives while the projection is already visible does not change the
        // animation.
        if( !projections.renderer.enabled )
        {
            projections.renderer.enabled = true;
            projections.PlayAnim( order.illness.id );            
            FadeSprite.Do( projections, EZAnimation.ANIM_MODE.To, OPAQUE, EZAnimation.linear, 1f, 0f, null, null );
        }
    }
    
    private void OnMachineCreatedPrescription( PocketableItem order )
    {
        if( projections.renderer.enabled ) 
        {
            FadeSprite.Do( projections, EZAnimation.ANIM_MODE.To, TRANSPARENT, EZAnimation.linear, 1f, 0f, null, DoneFadingAway );            
        }  
    }
    
    private void DoneFadingAway( EZAnimation animation )
    {
        projections.StopAnim();
        projections.SetColor( OPAQUE );
        projections.renderer.enabled = false;
    }   
}
