/*
 * Grants free chairs and beds when a healing center building is bought. OnEnable subscribes to
 * VirtualGood.OnVirtualGoodBought only while some building is still unowned, or when the manager
 * or "docoffice" cannot be found; otherwise the component destroys itself. OnDisable removes the
 * subscription.
 */
using UnityEngine;
using VirtualGoodsFramework;

public class HealingCenterPurchaseHandler : MonoBehaviour
{
	private void OnEnable()
	{
		VirtualGoodsManager vgm = VirtualGoodsManager.instance;

		bool hasUnboughtItem;
		if ( vgm != null )
		{
			hasUnboughtItem = false;
			VirtualGood vg = vgm.FindGoodByName( "docoffice" );
			if ( vg == null )
			{
				hasUnboughtItem = true;
			}
			else
			{
				// vg is non-null on this branch; quantity 0 means not yet bought. Buildings that
				// cannot be found count as owned.
				hasUnboughtItem |= vg!=null && vg.quantity==0;

				vg = vgm.FindGoodByName( "localclinic" );
				hasUnboughtItem |= vg!=null && vg.quantity==0;

				vg = vgm.FindGoodByName( "metrohospital" );
				hasUnboughtItem |= vg!=null && vg.quantity==0;

				vg = vgm.FindGoodByName( "researchcenter" );
				hasUnboughtItem |= vg!=null && vg.quantity==0;
			}
		}
		else
		{
			hasUnboughtItem = true;
		}

		if ( hasUnboughtItem )
		{
			VirtualGood.OnVirtualGoodBought += HandleVirtualGoodOnVirtualGoodBought;
		}
		else
		{
			Destroy( this );
		}
	}

	private void OnDisable()
	{
		VirtualGood.OnVirtualGoodBought -= HandleVirtualGoodOnVirtualGoodBought;
	}

	private void HandleVirtualGoodOnVirtualGoodBought( VirtualGood virtualGood )
	{
		if ( virtualGood.id == "docoffice" )
		{
			VirtualGoodsManager vgm = VirtualGoodsManager.instance;

			VirtualGood chair = vgm.FindGoodByName( "chair" );
			VirtualGood bed = vgm.FindGoodByName( "bed" );

			// "docoffice" gives 1 chair and 2 beds; the other three buildings each give 2 of both.
			chair.GiveNoLimit( 1, false );
			bed.GiveNoLimit( 2, false );
		}
		else if (	virtualGood.id == "localclinic" || 
					virtualGood.id == "metrohospital" || 
					virtualGood.id == "researchcenter" )
		{
			VirtualGoodsManager vgm = VirtualGoodsManager.instance;
			
			VirtualGood chair = vgm.FindGoodByName( "chair" );
			VirtualGood bed = vgm.FindGoodByName( "bed" );
			
			chair.GiveNoLimit( 2, false );
			bed.GiveNoLimit( 2, false );
		}
	}
}
