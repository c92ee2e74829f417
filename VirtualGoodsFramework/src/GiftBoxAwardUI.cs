/*
 * Fills a gift box award: sizes the picture for the given id, plays the animation of the same
 * name, and shows the quantity or hides the amount label when it is zero or less.
 */
using System;
using UnityEngine;
using System.Globalization;

public class GiftBoxAwardUI : MonoBehaviour
{
	public PackedSprite picture;
	public SpriteText amount;
	public float life = 2.5f;
	public float yPlane = 110f;

	public void Set ( string pictureId, int quantity )
	{
		if ( pictureId == "muffins" )
		{
			picture.SetSize( 106f, 111f );
		}
		else if ( pictureId == "coins" )
		{
			picture.SetSize( 106f, 112f );
		}
		else
		{
			VirtualGoodsFramework.VirtualGood vg = VirtualGoodsManager.instance.FindGoodByName( pictureId );
			if ( vg != null )
			{
				object dimensions = vg.GetResourceByName( "catolog-dimensions" );
				if ( dimensions!=null )
				{
					// The resource string holds WIDTHxHEIGHT, parsed with the invariant culture so
					// decimals read the same in every locale; e.g. "106x111" gives 106 by 111.
					string[] parts = ((string)dimensions).Split( 'x' );
					picture.SetSize( System.Convert.ToSingle(parts[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture) );
				}
			}
			else
			{
				if ( Application.isEditor ) Debug.LogError( "invalid gift specified: " + pictureId );
			}
		}

		picture.PlayAnim( pictureId );
	
		if ( quantity > 0 )
		{
			amount.Text = quantity.ToString();
		}
		else
		{
			amount.gameObject.active = false;
		}
	}
}
