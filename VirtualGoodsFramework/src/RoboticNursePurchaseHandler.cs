/*
 * Adds automation time for the nurse when a catalogue product whose id starts with robot-nurse is
 * bought, listening only while enabled.
 */
using UnityEngine;

public class RoboticNursePurchaseHandler : MonoBehaviour {
    private void OnEnable() {
        CatologueCategory.OnItemPurchased += HandleCatologueCategoryOnItemPurchased;
    }
    
    private void OnDisable() {
        CatologueCategory.OnItemPurchased -= HandleCatologueCategoryOnItemPurchased;
    }

    void HandleCatologueCategoryOnItemPurchased (string productId)
    {
        if( productId.StartsWith("robot-nurse") == true)
        {
            // Each purchase adds 600 to any saved total: a saved 300 becomes 900, which is stored
            // and also passed to the automator if a nurse exists now.
            int addedTime = 600;
            DataManager manager = DataManager.instance;
            string savedTimeString = manager.Player.GetMechanicsData("robot-nurse");
            // An empty saved value adds nothing, so only the 600 is used.
            if (savedTimeString.Length > 0)
            {
                addedTime += System.Convert.ToInt32(savedTimeString);
            }
        
            manager.Player.SetMechanicsData("robot-nurse", addedTime.ToString());
            
            Nurse nurse = Nurse.instance;
            if(nurse != null)
            {
                     NurseAutomator na = nurse.GetComponent(typeof(NurseAutomator)) as NurseAutomator;
                     na.StartToAutomate(addedTime);
            }
        }
    
    }
    
}
