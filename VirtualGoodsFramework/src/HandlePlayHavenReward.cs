using UnityEngine;
using PlayHaven;

/// <summary>
/// Test class for play haven rewards controls
/// </summary>
public class HandlePlayHavenReward : MonoBehaviour {
	
    /// <summary>
    /// Actual test method that just proves the ability to receive rewards from play haven
    /// while checking for specific ones...
    /// </summary>
    private void OnPlayHavenRewardGiven( Reward reward )
    {
        // check whether it's one of our play haven hardcoded rewards
        if ( reward.name == "muffins" )
        {
            // Names match exactly and case-sensitively. The quantity is added as given, with no
            // checks.
            GameManager.instance.Muffins += reward.quantity;
        }
        else if ( reward.name == "coins" )
        {
            GameManager.instance.Currency += reward.quantity;
        }
        else if ( reward.name == "stars" )
        {
            GameManager.instance.Stars += reward.quantity;
        }
        // if it's not a hardcoded reward, make sure it's a product reward
        else if ( reward.name.StartsWith("product_") )
        {
            // convert the product id from the reward into something understandable by the virtual goods framework
            reward.name = reward.name.Replace( "product_", string.Empty );
            // Example: "product_big_hat" becomes "big_hat", then "big-hat". Every "product_" in
            // the name is removed, not just the leading one.
            reward.name = reward.name.Replace( "_", "-" );
            
            // Convert the non-consumable product id into a good we can award to the player
            VirtualGoodsFramework.VirtualGood good = VirtualGoodsManager.instance.FindGoodByName( reward.name );
            // A name with no matching good is ignored without any message.
            if ( good != null )
            {
                good.GiveNoLimit( reward.quantity );
            }
        }
    }
}
