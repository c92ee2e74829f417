/*
 * On OnMasterChefAward, gives one "title_masterchef_auto" good only when the player holds none, so
 * repeated awards never stack.
 */
using UnityEngine;
using VirtualGoodsFramework;

public class TriggerMasterChef : MonoBehaviour
{
    private void OnMasterChefAward() 
    {
        VirtualGood title = VirtualGoodsManager.instance.FindGoodByName("title_masterchef_auto");
        if (title != null)
        {
            if (title.quantity == 0)
            {
                title.Give(1);
            }
        }

    }
}
