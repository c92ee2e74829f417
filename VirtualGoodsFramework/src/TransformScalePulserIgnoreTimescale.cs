/*
 * Plays the same counted grow-and-shrink pulses and ping-pong pulsation as TransformScalePulser,
 * but builds every tween with iTween's ignoretimescale flag, so tween timing follows real time and
 * not Time.timeScale. Start captures the base position, normal scale and pulse scale that later
 * tweens rely on, so it must run before Pulse or Pulsate. Completion callbacks are delivered by
 * method name through oncompletetarget: RelievePulseLoop follows each counted grow and
 * ClearRelieving follows each shrink. The props table is shared and every step rebuilds it.
 */
using System.Collections;
using UnityEngine;

public class TransformScalePulserIgnoreTimescale : MonoBehaviour
{
    public Transform transformToScale = null;
    private GameObject go = null;
    
    private Vector3 basePosition;
    /// <summary>
    /// Captured in Start; OnDisable, Pause and StopPulsate restore this scale.
    /// </summary>
    private Vector3 normalScale = Vector3.one;
    private Vector3 pulseScale;

    private bool isPulsating = false;
    private int totalPulseCount = 0;
    private int pulseCount = 0;
    private bool isRelieving = false;

    public float widthDeltaPercentage = 0.25f;
    public float heightDeltaPercentage = 0.25f;

    public float growSpeed = 0.1f;
    public iTween.EaseType growEasing = iTween.EaseType.easeInOutQuad;
    public float shrinkSpeed = 0.1f;
    public iTween.EaseType shrinkEasing = iTween.EaseType.easeInOutQuad;
    public float pulsateSpeedModifier = 1.0f;

    public float layerDeltaWhilePulsating = 1.0f;
    public bool permitPulseWhenPulsating = true;
    public bool moveUpLayerWhenPulsating = true;
    public float delayBetweenMultiPulse = 0.25f;

    /// <summary>
    /// Shared by all steps. When a grow is delayed with Invoke, GrowPulseDelayed starts the tween
    /// with whatever props holds at that moment.
    /// </summary>
    Hashtable props = new Hashtable(6);

    private bool hasCollider = false;

	// Use this for initialization
	void Start ()
    {
	    if (transformToScale == null)
	    {
	        transformToScale = this.transform;
	    }

	    go = transformToScale.gameObject;

        iTween.Init(go);
	    basePosition = transformToScale.localPosition;
		normalScale = transformToScale.localScale;
		
        // For example, width 0.5 and height 0.1 on scale (1, 1, 1) give (1.5, 1, 1.1); y stays
        // fixed at 1.
        pulseScale.x = normalScale.x * (1 + widthDeltaPercentage);
        pulseScale.y = 1;
        pulseScale.z = normalScale.z * (1 + heightDeltaPercentage);

        hasCollider = transformToScale.gameObject.GetComponentsInChildren<Collider>().Length > 0;
	}

    public void Pause(bool returnToNormalImmediate, bool ifHasCollider)
    {
        if (isPulsating)
        {
            // Passes when ifHasCollider is false, or when Start found a collider among the
            // children.
            if (!ifHasCollider || (ifHasCollider && hasCollider))
            {
                if (go != null && go.active)
                {
                    // With the object as target, iTween.Stop stops only this object's tweens.
                    iTween.Stop(go);
                    if (returnToNormalImmediate)
                    {
                        transformToScale.localScale = normalScale;
                        transformToScale.localPosition = basePosition;
                    }
                }
            }
        }
    }

    public void Resume()
    {
        if (isPulsating)
        {
            // Restarts the ping-pong from the current scale with no delay; isPulsating is still
            // true from before the pause.
            GrowPulsate(0);
        }
    }

    void OnDisable()
    {
        isPulsating = false;
        totalPulseCount = 0;
        pulseCount = 0;
        if (transformToScale != null)
        {
            transformToScale.localScale = normalScale;
        }
    }

    public void Pulse()
    {
        Pulse(1);
    }

    public void Pulse(int count)
    {
        // permit pulsing when pulsating, but stop actually pulsating while pulsing
        if ((isPulsating && permitPulseWhenPulsating) || (!isPulsating))
        {
            if (go != null && go.active)
            {
                // A count of 2 gives two pulses. pulseCount reaches 1 when the first shrink
                // starts, which schedules a second grow, and reaches 2 after the second grow,
                // which ends the chain.
                totalPulseCount = count;
                pulseCount = 0;
                if (isPulsating)
                {
                    StopPulsate();
                }

                if (moveUpLayerWhenPulsating)
                {
                    // The raise is measured from basePosition, so the y offset stays at
                    // layerDeltaWhilePulsating however often this runs.
                    Vector3 pos = basePosition;
                    pos.y += layerDeltaWhilePulsating;
                    transformToScale.localPosition = pos;
                }

                GrowPulse(0);
            }
        }
    }

    private void GrowPulse(float delay)
    {
        props.Clear();
        props.Add("scale", pulseScale);
        props.Add("time", growSpeed);
        props.Add("easetype", growEasing);
        props.Add("oncomplete", "RelievePulseLoop");
        props.Add("oncompletetarget", this.gameObject);
        // Lets the tween advance in real time, so pulses still play while Time.timeScale is 0.
        props.Add("ignoretimescale", true);

        if (delay > 0)
        {
            Invoke("GrowPulseDelayed", delay);
        }
        else
        {
            iTween.ScaleTo(go, props);
        }
    }

    private void GrowPulseDelayed()
    {
        iTween.ScaleTo(go, props);
    }

    private void RelievePulseLoop()
    {
        isRelieving = true;
        props.Clear();
        props.Add("scale", normalScale);
        props.Add("time", shrinkSpeed);
        props.Add("easetype", shrinkEasing);
        props.Add("oncomplete", "ClearRelieving");
        props.Add("oncompletetarget", this.gameObject);
        props.Add("ignoretimescale", true);

        iTween.ScaleTo(go, props);

        // Counts finished grows and compares them against totalPulseCount.
        pulseCount++;
        if (pulseCount < totalPulseCount)
        {
            GrowPulse(delayBetweenMultiPulse);
        }
    }

    private void ClearRelieving()
    {
        isRelieving = false;
        // Moves the object back down from the raised layer once its shrink has finished.
        transformToScale.localPosition = basePosition;
    }

    public bool IsPulsating
    {
        get
        {
            return isPulsating;
        }
    }

    public void Pulsate()
    {
        Pulsate(0);
    }

    public void Pulsate(float delay)
    {
        // Ignored when already pulsating, when Start hasn't set go yet, or when the object is
        // inactive.
        if (!isPulsating && go != null && go.active)
        {
            isPulsating = true;

            
            if (moveUpLayerWhenPulsating)
            {
                Vector3 pos = basePosition;
                pos.y += layerDeltaWhilePulsating;
                transformToScale.localPosition = pos;
            }

            GrowPulsate(delay);
        }
    }

    private void GrowPulsate(float delay)
    {
        props.Clear();
        props.Add("scale", pulseScale);
        props.Add("time", growSpeed * pulsateSpeedModifier);
        props.Add("easetype", growEasing);
        // The tween cycles between the current scale and pulseScale until StopPulsate or Pause
        // stops it.
        props.Add("looptype", iTween.LoopType.pingPong);
        props.Add("ignoretimescale", true);

        if (isRelieving)
        {
            // need to wait until shrink has completed
            delay = Mathf.Max(delay, growSpeed * pulsateSpeedModifier);
        }

        // For example, growSpeed 0.2 with modifier 0.5 makes the minimum wait 0.1 s while a shrink
        // runs.
        if (delay > 0)
        {
            Invoke("GrowPulsateDelayed", delay);
        }
        else
        {
            iTween.ScaleTo(go, props);
        }
    }

    private void GrowPulsateDelayed()
    {
        iTween.ScaleTo(go, props);
    }

    private void RelievePulsate()
    {
        isRelieving = true;
        props.Clear();
        props.Add("scale", normalScale);
        props.Add("time", shrinkSpeed * pulsateSpeedModifier);
        props.Add("easetype", shrinkEasing);
        props.Add("oncomplete", "ClearRelieving");
        props.Add("oncompletetarget", this.gameObject);
        props.Add("ignoretimescale", true);

        iTween.ScaleTo(go, props);
    }

    public void StopPulsate()
    {
        StopPulsate(true);
    }

    /// <summary>
    /// Clears isPulsating in both branches. In the relieve branch, ClearRelieving restores the
    /// position once the shrink tween completes.
    /// </summary>
    public void StopPulsate(bool relieve)
    {
        if (go != null)
        {
            iTween.Stop(go);
        }
        if (relieve)
        {
            RelievePulsate();
        }
        else
        {
            if (transformToScale != null)
            {
                transformToScale.localPosition = basePosition;
                transformToScale.localScale = normalScale;
            }
        }
        isPulsating = false;
    }
}
