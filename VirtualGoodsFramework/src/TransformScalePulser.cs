/*
 * Animates a transform's scale with iTween in two ways: a counted pulse that grows, shrinks back
 * and repeats, or an endless ping-pong pulsation. While either runs, the transform's local y is
 * raised. Start must run first, because it records the base position, the normal scale and the
 * enlarged pulse scale that every tween uses. Tween callbacks reach this component by method name:
 * RelievePulseLoop chains the counted pulses, and ClearRelieving resets the position after each
 * shrink. Every step rebuilds the shared props table before starting its tween.
 */
using System.Collections;
using UnityEngine;

public class TransformScalePulser : MonoBehaviour
{
    public Transform transformToScale = null;
    private GameObject go = null;
    
    private Vector3 basePosition;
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
    /// Every tween step rebuilds this table. A start delayed with Invoke reads it when the invoke
    /// fires, so that tween gets whatever was written last.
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

        // Only x and z grow, and y is set to 1 instead of being scaled. Normal scale (2, 1, 2)
        // with the 0.25 defaults gives (2.5, 1, 2.5).
        pulseScale.x = normalScale.x * (1 + widthDeltaPercentage);
        pulseScale.y = 1;
        pulseScale.z = normalScale.z * (1 + heightDeltaPercentage);

        // Records whether any child has a collider, so that Pause can be limited to such objects.
        hasCollider = transformToScale.gameObject.GetComponentsInChildren<Collider>().Length > 0;
	}

    /// <summary>
    /// Stops the tweens but leaves isPulsating true, so that Resume can restart the loop. With
    /// ifHasCollider set, it acts only when hasCollider is true.
    /// </summary>
    public void Pause(bool returnToNormalImmediate, bool ifHasCollider)
    {
        if (isPulsating)
        {
            if (!ifHasCollider || (ifHasCollider && hasCollider))
            {
                if (go != null && go.active)
                {
                    // iTween.Stop with the object as argument stops only this object's tweens,
                    // not every tween in the scene.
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
            GrowPulsate(0);
        }
    }

    /// <summary>
    /// Clears all pulse state and snaps the scale back to normal; the position is left unchanged.
    /// </summary>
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
                // Restarts the count. Even a count of 0 gives one pulse, because GrowPulse always
                // runs once and RelievePulseLoop then stops at pulseCount 1.
                totalPulseCount = count;
                pulseCount = 0;
                if (isPulsating)
                {
                    // Starts a shrink back to normal scale and clears isPulsating before the new
                    // pulse begins.
                    StopPulsate();
                }

                if (moveUpLayerWhenPulsating)
                {
                    // The offset is taken from basePosition, not the current position, so repeated
                    // calls don't stack.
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
        // iTween calls RelievePulseLoop on this game object when the grow finishes.
        props.Add("oncomplete", "RelievePulseLoop");
        props.Add("oncompletetarget", this.gameObject);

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
        iTween.ScaleTo(go, props);

        // Example with count 3: the three relieve calls raise pulseCount to 1, 2 and 3. The first
        // two each schedule another grow delayBetweenMultiPulse later, so exactly three pulses
        // run.
        pulseCount++;
        if (pulseCount < totalPulseCount)
        {
            GrowPulse(delayBetweenMultiPulse);
        }
    }

    private void ClearRelieving()
    {
        isRelieving = false;
        // Runs when a shrink completes and undoes the layer raise.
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
        // Ping-pong keeps cycling between the current scale and pulseScale until it is stopped, so
        // no oncomplete is set; StopPulsate or Pause ends it.
        props.Add("looptype", iTween.LoopType.pingPong);

        if (isRelieving)
        {
            // need to wait until shrink has completed
            delay = Mathf.Max(delay, growSpeed * pulsateSpeedModifier);
        }

        // With the defaults (growSpeed 0.1, modifier 1), a zero delay during a shrink becomes 0.1
        // s.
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
        iTween.ScaleTo(go, props);
    }

    public void StopPulsate()
    {
        StopPulsate(true);
    }

    /// <summary>
    /// With relieve, the object shrinks back over shrinkSpeed × pulsateSpeedModifier, and its
    /// position resets when that tween ends. Without it, scale and position snap back at once.
    /// isPulsating is cleared either way.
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
