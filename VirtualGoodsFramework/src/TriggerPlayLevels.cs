/*
 * Requests PlayHaven content on level-up when the player owns none of a given product's good.
 * Awake resolves productId to a non-consumable product and then to its good, and subscribes to
 * level-ups only when both are found, so requester and good are set for every handled event.
 */
using UnityEngine;
using VirtualGoodsFramework;

[RequireComponent( typeof( PlayHavenContentRequester ) )]
public class TriggerPlayLevels : MonoBehaviour {
    public int minLevel;
    public string productId;

    private PlayHavenContentRequester requester;
    private VirtualGood good;

    public float odds = 0.25f;
    public int maxLevel = 100;

    void Awake()
    {
        VirtualGoodsManager vgm = VirtualGoodsManager.instance;
        NonConsumableProduct product = vgm.FindNonConsumableProductById(productId);

        if (product != null)
        {
            good = vgm.FindGoodByName(product.goodId);
            if( good != null )
            {
                requester = GetComponent<PlayHavenContentRequester>();
                GameManager.OnLeveledUp += HandleGameManagerOnLeveledUp;
            }
        }
    }

    void OnDestroy()
    {
        GameManager.OnLeveledUp -= HandleGameManagerOnLeveledUp;
    }

    private void HandleGameManagerOnLeveledUp(int value)
    {
        // Both level bounds are inclusive, so level 3 passes with minLevel 3, and odds 0.25 lets
        // about a quarter of the rolls through.
        if ( Random.value <= odds && good.quantity <= 0 && value >= minLevel && value <= maxLevel )
        {
            requester.Request();
        }
    }   
}
