/*
 * Adds automation time for the waiting room when a catalogue product whose id starts with robot-wr
 * is bought, listening only while enabled.
 */
using UnityEngine;

public class RoboticWaitingRoomPurchaseHandler : MonoBehaviour {
    private void OnEnable() {
        CatologueCategory.OnItemPurchased += HandleCatologueCategoryOnItemPurchased;
    }
    
    private void OnDisable() {
        CatologueCategory.OnItemPurchased -= HandleCatologueCategoryOnItemPurchased;
    }

    void HandleCatologueCategoryOnItemPurchased (string productId)
    {
        if( productId.StartsWith("robot-wr") == true)
        {
            // 600 is added to the saved total, if any: a saved 600 becomes 1200, which is stored
            // as text under robot-wr.
            int addedTime = 600;
            DataManager manager = DataManager.instance;
            string savedTimeString = manager.Player.GetMechanicsData("robot-wr");
            if (savedTimeString.Length > 0)
            {
                addedTime += System.Convert.ToInt32(savedTimeString);
            }
        
            manager.Player.SetMechanicsData("robot-wr", addedTime.ToString());
            
            WaitingRoom waitingRoom = WaitingRoom.instance;
            // With no waiting room or automator in the scene, the time is only saved, not started.
            if(waitingRoom != null)
            {
                     WaitingRoomAutomator wra = waitingRoom.GetComponent(typeof(WaitingRoomAutomator)) as WaitingRoomAutomator;
                    if( wra != null)
                        wra.StartToAutomate(addedTime);
            }
        }
    
    }
    
}
