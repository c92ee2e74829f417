/*
 * Keeps a HUD in step with game events. OnEnable subscribes to static events on several game
 * classes and OnDisable removes the same handlers, so the board only reacts while it is enabled.
 * Points and multiplier events rewrite the score text and the multiplier animation, and end-of-day
 * events hide and show the panel. Each timed boost start instantiates an icon under
 * referenceActiveBuffHook, records it with a string id, passes its timer details to the icon's
 * ActiveBuffTimerUpdater, and lays the row out again. Each end event finds the first icon with the
 * matching id, removes it from both lists, destroys it and lays the row out again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows score, multiplier and one icon per active timed boost. activeBuffs and activeBuffIds are
/// parallel lists and must be added to and removed from together.
/// </summary>
public class Scoreboard : UIBaseWithPanel {
    public SpriteText scoreText; // show the score
    public PackedSprite multiplierSprite; // show the multiplier

    /// <summary>
    /// Instantiated once per boost start. It must carry a PackedSprite and an
    /// ActiveBuffTimerUpdater, because the start handlers use both without null checks.
    /// </summary>
    public GameObject activeBuffIconPrefab;
    /// <summary>
    /// Parent of every icon. Icons are placed by localPosition, so the row starts at this
    /// transform's origin.
    /// </summary>
    public Transform referenceActiveBuffHook;
    /// <summary>
    /// Horizontal gap between icons, in the hook's local space.
    /// </summary>
    public float buffIconOffsetX = 32.0f;

    /// <summary>
    /// Entry i here pairs with activeBuffIds[i]. The order is start order, which RealignActiveBuffs
    /// uses for placement.
    /// </summary>
    private List<GameObject> activeBuffs = new List<GameObject>(8);
    /// <summary>
    /// Ids are not unique: two starts of the same kind add two entries with the same id.
    /// </summary>
    private List<string> activeBuffIds = new List<string>(8);


    /// <summary>
    /// Sets the display before any points event arrives; the first points event replaces this text.
    /// </summary>
    private void Awake() {
        scoreText.Text = "0";
    }

    /// <summary>
    /// Every handler added here has a matching removal in OnDisable; keep the two lists in step.
    /// </summary>
    private void OnEnable() {
        HospitalManager.OnPointsChanged += HandleHospitalManagerOnPointsChanged;
        PlayerQueueEnabler.OnPlayerQueueEnablerTimerStart += HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerStart;
        PlayerQueueEnabler.OnPlayerQueueEnablerTimerEnded += HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerEnded;
        DoctorBuffEnabler.OnDoctorBuffEnablerTimerStart += HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerStart;
        DoctorBuffEnabler.OnDoctorBuffEnablerTimerEnded += HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerEnded;
        WaitingRoomAutomator.OnWaitingRoomAutomatorTimerStart += HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerStart;
        WaitingRoomAutomator.OnWaitingRoomAutomatorTimerEnded += HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerEnded;
        NurseAutomator.OnNurseAutomatorTimerStart += this.OnNurseAutomatorTimerStart;
        NurseAutomator.OnNurseAutomatorTimerEnded += this.OnNurseAutomatorTimerEnded;
        EndOfDayUI.OnEndOfDayUIShown += OnEndOfDayUIShown;
        EndOfDayUI.OnEndOfDayUIHidden += OnEndOfDayUIHidden;

        ScoreMultiplier.OnMultiplierChanged += HandleScoreMultiplierOnMultiplierChanged;
    }
    
    /// <summary>
    /// Leaves no handler on the static events, so a disabled board gets no callbacks. Icons already
    /// created are left in place.
    /// </summary>
    private void OnDisable() {
        HospitalManager.OnPointsChanged -= HandleHospitalManagerOnPointsChanged;
        PlayerQueueEnabler.OnPlayerQueueEnablerTimerStart -= HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerStart;
        PlayerQueueEnabler.OnPlayerQueueEnablerTimerEnded -= HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerEnded;
        DoctorBuffEnabler.OnDoctorBuffEnablerTimerStart -= HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerStart;
        DoctorBuffEnabler.OnDoctorBuffEnablerTimerEnded -= HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerEnded;
        WaitingRoomAutomator.OnWaitingRoomAutomatorTimerStart -= HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerStart;
        WaitingRoomAutomator.OnWaitingRoomAutomatorTimerEnded -= HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerEnded;
        NurseAutomator.OnNurseAutomatorTimerStart -= this.OnNurseAutomatorTimerStart;
        NurseAutomator.OnNurseAutomatorTimerEnded -= this.OnNurseAutomatorTimerEnded;
        EndOfDayUI.OnEndOfDayUIShown -= OnEndOfDayUIShown;
        EndOfDayUI.OnEndOfDayUIHidden -= OnEndOfDayUIHidden;

        ScoreMultiplier.OnMultiplierChanged -= HandleScoreMultiplierOnMultiplierChanged;
    }

    /// <summary>
    /// The index and duration arguments are not used here.
    /// </summary>
    void HandleScoreMultiplierOnMultiplierChanged (float multiplier, int index, float duration)
    {
        // Multiplier 1 maps to animation 0; the value is truncated to an int first.
        multiplierSprite.PlayAnim((int)multiplier - 1);
    }
    
    /// <summary>
    /// Hide and Show come from UIBaseWithPanel, so the board stays hidden while the end-of-day UI
    /// is up.
    /// </summary>
    private void OnEndOfDayUIShown() {
        Hide();
    }
    
    private void OnEndOfDayUIHidden() {
        Show();
    }
    
    /// <summary>
    /// Shows the raw value with no formatting, so 1500 becomes "1500".
    /// </summary>
    private void HandleHospitalManagerOnPointsChanged(int value) {
        scoreText.Text = value.ToString();
    }



    /// <summary>
    /// Lines icons up from the hook, buffIconOffsetX apart, in the order they started. With 32, the
    /// third icon sits at x = 64.
    /// </summary>
    private void RealignActiveBuffs() {
        // Starts at the hook's origin, and y and z stay 0 for every icon.
        Vector3 pos = Vector3.zero;
        
        foreach(GameObject active in activeBuffs) {
            active.transform.localPosition = pos;
            pos.x += buffIconOffsetX;
        }
    }
    
    /// <summary>
    /// The id is "doctor-queue" or "nurse-queue"; the Ended handler looks for the same string.
    /// </summary>
    void HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerStart (Player player, int remainingTime)
    {
        // Created at the world origin and then re-parented; RealignActiveBuffs sets its final
        // local position.
        GameObject activeBuffObject = Instantiate(activeBuffIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        activeBuffObject.transform.parent = referenceActiveBuffHook;
        PackedSprite spr = activeBuffObject.GetComponent(typeof(PackedSprite)) as PackedSprite;
        // Doctors get animation 9, and every other player type gets 12.
        spr.PlayAnim( (player.playerType == Player.PlayerType.Doctor) ? 9 : 12);
        activeBuffs.Add(activeBuffObject);
        // The id is added right after the icon so the two lists keep the same length and the same
        // indices.
        activeBuffIds.Add((player.playerType == Player.PlayerType.Doctor) ? "doctor-queue" : "nurse-queue");
        
        ActiveBuffTimerUpdater activeBuffTimer = activeBuffObject.GetComponent<ActiveBuffTimerUpdater>();
        activeBuffTimer.SetBuffTimerType(BuffTimerType.PlayerQueueEnabler);
        activeBuffTimer.SetPlayer(player);
        activeBuffTimer.SetTime(remainingTime);
        activeBuffTimer.CommitDelegation();
        // Lays out every icon again, which puts the new one at the end of the row.
        RealignActiveBuffs();
    }
    
    /// <summary>
    /// Removes only the first icon with the id, so two starts need two ends. If none is found
    /// nothing happens.
    /// </summary>
    void HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerEnded (Player player, int remainingTime)
    {
        int index;
        // Must match the id built in the Start handler for the same player type.
        string searchName = ((player.playerType == Player.PlayerType.Doctor) ? "doctor-queue" : "nurse-queue");
        bool found = false;
        // Linear scan. On a match, break leaves index at that entry; with no match, index ends
        // equal to Count.
        for(index = 0; index < activeBuffIds.Count; index++)
        {
            if(activeBuffIds[index] == searchName)
        {
                found = true;
                    break;
            }
        }
        
        // With no match, index equals Count, so reading or removing at it would be out of range.
        if( found )
            {
            GameObject ourBuffObject = activeBuffs[index];
            // Both lists lose the same index, so their pairing holds.
            activeBuffs.RemoveAt(index);
            activeBuffIds.RemoveAt(index);
            Destroy(ourBuffObject);
            // Closes the gap left by the removed icon, shifting each later icon left by
            // buffIconOffsetX.
            RealignActiveBuffs();
        }
    }
    
    /// <summary>
    /// The id is built the same way as in the Start handler, e.g. Coin gives "buff-coin".
    /// </summary>
    void HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerEnded (DoctorBuffEnabler.BuffType type, int remainingTime)
    {
        int index;
        // ToLower is applied to the enum name, so XP gives "buff-xp".
        string searchName = "buff-"+type.ToString().ToLower();
        bool found = false;
        for(index = 0; index < activeBuffIds.Count; index++)
        {
            if(activeBuffIds[index] == searchName)
        {
                found = true;
                    break;
            }
        }
        
        if( found )
            {
            GameObject ourBuffObject = activeBuffs[index];
            activeBuffs.RemoveAt(index);
            activeBuffIds.RemoveAt(index);
            Destroy(ourBuffObject);
            RealignActiveBuffs();
        }
    }
    
    void HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerStart (DoctorBuffEnabler.BuffType type, int remainingTime)
    {
        GameObject activeBuffObject = Instantiate(activeBuffIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        activeBuffObject.transform.parent = referenceActiveBuffHook;
        PackedSprite spr = activeBuffObject.GetComponent(typeof(PackedSprite)) as PackedSprite;
        // Any buff type not listed keeps animation 0.
        int anim = 0;
        switch(type)
            {
            case DoctorBuffEnabler.BuffType.Checkup: anim = 6; break;
            case DoctorBuffEnabler.BuffType.Coin: anim = 7; break;
            case DoctorBuffEnabler.BuffType.Cure: anim = 8; break;
            case DoctorBuffEnabler.BuffType.XP: anim = 15; break;
            }
        spr.PlayAnim(anim);
        activeBuffs.Add(activeBuffObject);
        // Same formula as the Ended handler's search string; changing one means changing the
        // other.
        activeBuffIds.Add("buff-"+type.ToString().ToLower());
        
        ActiveBuffTimerUpdater activeBuffTimer = activeBuffObject.GetComponent<ActiveBuffTimerUpdater>();
        activeBuffTimer.SetBuffTimerType(BuffTimerType.DoctorBuffEnabler);
        // Unlike the queue handler, this passes the buff type instead of a player.
        activeBuffTimer.SetDoctorBuffType(type);
        activeBuffTimer.SetTime(remainingTime);
        activeBuffTimer.CommitDelegation();
        RealignActiveBuffs();
    }
    
    /// <summary>
    /// Ids are shared with the purchase handlers' save keys; removes the first "robot-wr" icon
    /// only.
    /// </summary>
    void HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerEnded (bool isPerpetual, int remainingTime)
    {
        int index;
        // Same literal the Start handler adds. Perpetual and timed robots share it, so an end
        // event removes whichever icon started first.
        string searchName = "robot-wr";
        bool found = false;
        for(index = 0; index < activeBuffIds.Count; index++)
        {
            if(activeBuffIds[index] == searchName)
        {
                found = true;
                    break;
            }
        }
        
        if( found )
            {
            GameObject ourBuffObject = activeBuffs[index];
            activeBuffs.RemoveAt(index);
            activeBuffIds.RemoveAt(index);
            Destroy(ourBuffObject);
            RealignActiveBuffs();
        }
    }
    
    void HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerStart (bool isPerpetual, int remainingTime)
    {
        GameObject activeBuffObject = Instantiate(activeBuffIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        activeBuffObject.transform.parent = referenceActiveBuffHook;
        PackedSprite spr = activeBuffObject.GetComponent(typeof(PackedSprite)) as PackedSprite;
        // Perpetual automation uses a different icon from the timed one.
        spr.PlayAnim((isPerpetual) ? 4 : 5);
        activeBuffs.Add(activeBuffObject);
        // The id ignores isPerpetual, so the icon an end event removes depends only on start
        // order.
        activeBuffIds.Add("robot-wr");
        
        ActiveBuffTimerUpdater activeBuffTimer = activeBuffObject.GetComponent<ActiveBuffTimerUpdater>();
        // For this timer kind only the timer type and the time are set, with no player or buff
        // type.
        activeBuffTimer.SetBuffTimerType(BuffTimerType.WaitingRoomAutomator);
        activeBuffTimer.SetTime(remainingTime);
        activeBuffTimer.CommitDelegation();
        RealignActiveBuffs();
        
    }
    
    void OnNurseAutomatorTimerStart (bool isPerpetual, int remainingTime)
    {
        GameObject activeBuffObject = Instantiate(activeBuffIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        activeBuffObject.transform.parent = referenceActiveBuffHook;
        PackedSprite spr = activeBuffObject.GetComponent(typeof(PackedSprite)) as PackedSprite;
        // Same pattern as the waiting-room handler: perpetual gets 2 and timed gets 3.
        spr.PlayAnim((isPerpetual) ? 2 : 3);
        activeBuffs.Add(activeBuffObject);
        // OnNurseAutomatorTimerEnded searches for this exact string.
        activeBuffIds.Add("robot-nurse");
        
        ActiveBuffTimerUpdater activeBuffTimer = activeBuffObject.GetComponent<ActiveBuffTimerUpdater>();
        activeBuffTimer.SetBuffTimerType(BuffTimerType.NurseAutomator);
        activeBuffTimer.SetTime(remainingTime);
        activeBuffTimer.CommitDelegation();
        RealignActiveBuffs();
        
    }
    
    
    /// <summary>
    /// Removes the first "robot-nurse" icon only, and ignores the event when there is none.
    /// </summary>
    void OnNurseAutomatorTimerEnded (bool isPerpetual, int remainingTime)
    {
        int index;
        // Like the waiting-room id, this one does not depend on isPerpetual.
        string searchName = "robot-nurse";
        bool found = false;
        for(index = 0; index < activeBuffIds.Count; index++)
        {
            if(activeBuffIds[index] == searchName)
        {
                found = true;
                    break;
            }
        }
        
        if( found )
            {
            // Read before RemoveAt, so the object can still be destroyed after its list entry is
            // gone.
            GameObject ourBuffObject = activeBuffs[index];
            activeBuffs.RemoveAt(index);
            activeBuffIds.RemoveAt(index);
            Destroy(ourBuffObject);
            RealignActiveBuffs();
        }
    }
}
