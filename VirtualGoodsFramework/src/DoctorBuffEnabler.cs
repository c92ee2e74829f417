/*
 * Runs a once-per-second countdown for one buff on a Doctor and pushes a summed multiplier onto
 * that doctor. It saves the remaining seconds under persistenceKey in the player's mechanics data,
 * so the timer resumes on the next Awake. Several enablers of the same BuffType can sit on one
 * object, and starting one adds in the multipliers of the others still running. Static events
 * report the start, each tick and the end, with the buff type and the seconds left.
 */
using UnityEngine;

[RequireComponent(typeof(Doctor))]
public class DoctorBuffEnabler : MonoBehaviour {
    public enum BuffType {
        XP,
        Coin,
        Checkup,
        Cure
    }

    public delegate void DoctorBuffEnablerHandler(BuffType type, int remainingTime);

    public static event DoctorBuffEnablerHandler OnDoctorBuffEnablerTimerStart;
    public static event DoctorBuffEnablerHandler OnDoctorBuffEnablerTimerUpdated;
    public static event DoctorBuffEnablerHandler OnDoctorBuffEnablerTimerEnded;

    public BuffType type;
    public string persistenceKey;

    private Doctor doctor;
    private DataManager dm;
    public int remainingTime; 
    public float buffMultiplier = 1.0f;

    void Awake() {
        dm = DataManager.instance;
        doctor = GetComponent(typeof(Doctor)) as Doctor;

        // Awake resumes any saved timer, so dm and doctor must be assigned first.
        EnableBuff();
    }

    public void EnableBuff() {
        // An empty or non-positive stored value starts nothing. A resumed value is not persisted
        // again, since it just came from storage.
        string value = dm.Player.GetMechanicsData(persistenceKey);
        if (value.Length > 0) {
            int duration = System.Convert.ToInt32(value);
            if (duration > 0) {
                EnableBuff(duration, false);
            }
        }
    }

    public int RemainingDuration {
        get {
            return remainingTime;
        }
    }

    public void EnableBuff(int duration, bool doPersist) {
        // Restarting while a countdown runs first reports the old timer as ended and cancels its
        // pending tick, so each enabler has only one tick chain.
        if (IsInvoking("EvaporateRemainingTime")) {
            if (OnDoctorBuffEnablerTimerEnded != null) {
                OnDoctorBuffEnablerTimerEnded(type, remainingTime);
            }

            CancelInvoke("EvaporateRemainingTime");
        }

        if (doPersist) {
            dm.Player.SetMechanicsData(persistenceKey, duration);
        }

        if (duration > 0) {
            // The total is this multiplier plus those of same-type enablers still counting.
            // Example: this 1.5 with another running at 1.0 gives 2.5.
            float total = buffMultiplier;

            foreach (DoctorBuffEnabler buff in gameObject.GetComponents<DoctorBuffEnabler>()) {
                if (buff != this && buff.type == type && buff.RemainingDuration > 0) {
                    total += buff.buffMultiplier;
                }
            }

            // The doctor field is chosen by text inside persistenceKey, not by type. A key
            // containing none of the four words sets no multiplier.
            if (persistenceKey.Contains("xp")) {
                doctor.XPBuffMultiplier = total;
            }
            else if (persistenceKey.Contains("coin")) {
                doctor.CoinBuffMultiplier = total;
            }
            else if (persistenceKey.Contains("checkup")) {
                doctor.CheckupBuffMultiplier = total;
            }
            else if (persistenceKey.Contains("cure")) {
                doctor.CureBuffMultiplier = total;
            }

            remainingTime = duration;
            // Each tick schedules the next one, forming a one-second chain.
            Invoke("EvaporateRemainingTime", 1f);

            if (OnDoctorBuffEnablerTimerStart != null) {
                OnDoctorBuffEnablerTimerStart(type, duration);
            }
        }
    }

    private void EvaporateRemainingTime() {
        --remainingTime;

        // The timer ends only when the count drops below zero. A duration of 3 ticks through 2, 1
        // and 0, then ends on the fourth second.
        if (remainingTime < 0) {
            float fixTotal = 0;
            foreach (DoctorBuffEnabler buff in gameObject.GetComponents<DoctorBuffEnabler>()) {
                if (buff != this && buff.type == type && buff.RemainingDuration > 0) {
                    fixTotal += buff.buffMultiplier;
                }
            }

            if (persistenceKey.Contains("xp")) {
                doctor.XPBuffMultiplier = fixTotal; ;
            }
            else if (persistenceKey.Contains("coin")) {
                doctor.CoinBuffMultiplier = fixTotal; ;
            }
            else if (persistenceKey.Contains("checkup")) {
                doctor.CheckupBuffMultiplier = 1.0f;
            }
            else if (persistenceKey.Contains("cure")) {
                doctor.CureBuffMultiplier = 1.0f;
            }

            // Storing "0" keeps a later EnableBuff() on load from restarting the timer.
            dm.Player.SetMechanicsData(persistenceKey, "0");

            if (OnDoctorBuffEnablerTimerEnded != null) {
                OnDoctorBuffEnablerTimerEnded(type, remainingTime);
            }
        } else {
            dm.Player.SetMechanicsData(persistenceKey, remainingTime);

            if (OnDoctorBuffEnablerTimerUpdated != null) {
                OnDoctorBuffEnablerTimerUpdated(type, remainingTime);
            }

            Invoke("EvaporateRemainingTime", 1f);
        }
    }
}
