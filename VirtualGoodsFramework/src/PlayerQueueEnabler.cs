/*
 * Sets a player's queue capacity from a persisted mechanics string and runs a one-second countdown
 * for a timed capacity. The string stored under doctor-queue or nurse-queue is "size,duration" or
 * "size,0,modifier,duration", and an empty string means the default size of 2. EnableQueue sets
 * queueSize to size plus modifier. EvaporateRemainingTime rewrites the remaining seconds each
 * tick, restores the size when time runs out, and raises the start, update and end events.
 */
using UnityEngine;

public class PlayerQueueEnabler : MonoBehaviour 
{
    public delegate void PlayerQueueEnablerHandler(Player player, int remainingTime);
    public static event PlayerQueueEnablerHandler OnPlayerQueueEnablerTimerStart;
    public static event PlayerQueueEnablerHandler OnPlayerQueueEnablerTimerUpdated;
    public static event PlayerQueueEnablerHandler OnPlayerQueueEnablerTimerEnded;

    Player player;
    DataManager dm;
    public int remainingTime = 0;
    string key;
    int size;
    int sizeModifier;

    bool writeToPersisenceEnabled = true;
        
    void Awake()
    {
        dm = DataManager.instance;
        player = GetComponent(typeof(Player)) as Player;

        key = (player.playerType == Player.PlayerType.Doctor) ? "doctor-queue" : "nurse-queue";

        EnableQueue();
    }

    public bool WriteToPersisenceEnabled
    {
        set
        {
            writeToPersisenceEnabled = value;
        }
    }

    public void EnableQueue()
    {
        string data = dm.Player.GetMechanicsData(key);
        if (data.Length > 0)
        {
            // Example: "4,0,2,30" gives size 4, modifier 2 and duration 0 + 30, so queueSize is 6.
            // Data with fewer than two parts changes nothing, and loading passes doPersist false
            // so the stored value is not rewritten.
            string [] dataParts = data.Split(","[0]);
            if (dataParts.Length >= 2)
            {
                size = System.Convert.ToInt32(dataParts[0]);

                int duration = System.Convert.ToInt32(dataParts[1]);
                if (dataParts.Length == 4)
                {
                    // size is temporarily bumped
                    sizeModifier = System.Convert.ToInt32(dataParts[2]);
                    duration += System.Convert.ToInt32(dataParts[3]);
                }
                else
                {
                    sizeModifier = 0;
                }
                EnableQueue(size, sizeModifier, duration, false);
            }
        }
        else
        {
            player.hasQueue = true;
            player.queueSize = 2;
        }
    }

    public void EnableQueue(int size, int sizeModifier, int duration, bool doPersist)
    {
        // if a time-shortened queue is in effect, we must prematurely interupt it's end procedure
        if (IsInvoking("EvaporateRemainingTime"))
        {
            if (OnPlayerQueueEnablerTimerEnded != null)
            {
                OnPlayerQueueEnablerTimerEnded(player, remainingTime);
            }
            CancelInvoke("EvaporateRemainingTime");
        }

        this.size = size;
        this.sizeModifier = sizeModifier;
        if ((doPersist) && (writeToPersisenceEnabled))
        {
            // persist queue settings
            if (sizeModifier > 0)
            {
                dm.Player.SetMechanicsData(key, size + ",0," + sizeModifier + "," + duration);
            }
            else
            {
                dm.Player.SetMechanicsData(key, size + "," + duration);
            }
        }
        
        player.hasQueue = true;
        player.queueSize = size + sizeModifier;

        if (duration > 0)
        {
            // start time-shortened queue countdown.
            remainingTime = duration;
            Invoke("EvaporateRemainingTime", 1f);
            if (OnPlayerQueueEnablerTimerStart != null)
            {
                OnPlayerQueueEnablerTimerStart(player, duration);
            }
        }
    }

    void EvaporateRemainingTime()
    {
        // The countdown ends when the value drops below zero: a duration of 3 ticks through 2, 1
        // and 0, then ends at -1, about four seconds after starting.
        remainingTime--;

        if (remainingTime < 0)
        {
            // Without a modifier the timed size falls back to the default of 2 and the record is
            // cleared; with one it falls back to the base size.
            if (sizeModifier == 0)
            {
                player.hasQueue = true;
                player.queueSize = 2;
                if (writeToPersisenceEnabled)
                {
                    dm.Player.SetMechanicsData(key, string.Empty);
                }
            }
            else
            {
                player.queueSize = size;
                if (writeToPersisenceEnabled)
                {
                    dm.Player.SetMechanicsData(key, size + ",0");
                }
            }
            if (OnPlayerQueueEnablerTimerEnded != null)
            {
                OnPlayerQueueEnablerTimerEnded(player, remainingTime);
            }
        }
        else
        {
            if (sizeModifier == 0)
            {
                if (writeToPersisenceEnabled)
                {
                    dm.Player.SetMechanicsData(key, size + "," + remainingTime);
                }
            }
            else
            {
                if (writeToPersisenceEnabled)
                {
                    dm.Player.SetMechanicsData(key, size + ",0," + sizeModifier + "," + remainingTime);
                }
            }
            if (OnPlayerQueueEnablerTimerUpdated != null)
            {
                OnPlayerQueueEnablerTimerUpdated(player, remainingTime);
            }
            Invoke("EvaporateRemainingTime", 1f);
        }
    }
}
