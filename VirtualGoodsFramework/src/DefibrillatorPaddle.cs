/*
 * Plays a one-shot two-paddle animation and then destroys itself. Start records each paddle's
 * local position and scale and schedules Animate after delayStart. Animate queues two halves of
 * time/2 each, the first shifting and shrinking the paddles and the second returning them. The
 * object is removed delayStart + time + delayDestroy seconds after Start, 2 seconds with the
 * defaults.
 */
using UnityEngine;

public class DefibrillatorPaddle : MonoBehaviour
{
    public PackedSprite left, right;
    public float delayStart = 0.5f, time = 1f, delayDestroy = 0.5f;
    
    private Vector3 leftStartPosition, leftStartScale, rightStartPosition, rightStartScale;
    
    void Start()
    {
        leftStartPosition = left.transform.localPosition;
        leftStartScale = left.transform.localScale;
        rightStartPosition = right.transform.localPosition;
        rightStartScale = right.transform.localScale;
        Invoke("Animate", delayStart);
    }
    
    void Animate()
    {
        // First half: left shifts along +x and right along -x while both shrink to 75% of their
        // starting scale, over time/2.
        AnimatePosition.Do(left.gameObject, EZAnimation.ANIM_MODE.To, leftStartPosition+new Vector3(15.46f, 0, 0), EZAnimation.linear, time/2, 0, null, null);
        AnimateScale.Do(left.gameObject, EZAnimation.ANIM_MODE.To, leftStartScale*0.75f, EZAnimation.linear, time/2, 0, null, null);
        AnimatePosition.Do(right.gameObject, EZAnimation.ANIM_MODE.To, rightStartPosition+new Vector3(-13.14f, 0, 0), EZAnimation.linear, time/2, 0, null, null);
        AnimateScale.Do(right.gameObject, EZAnimation.ANIM_MODE.To, rightStartScale*0.75f, EZAnimation.linear, time/2, 0, null, null);
        // Second half starts after a time/2 delay and animates back to the recorded start values,
        // so the paddles end where they began.
        AnimatePosition.Do(left.gameObject, EZAnimation.ANIM_MODE.To, leftStartPosition, EZAnimation.linear, time/2, time/2, null, null);
        AnimateScale.Do(left.gameObject, EZAnimation.ANIM_MODE.To, leftStartScale, EZAnimation.linear, time/2, time/2, null, null);
        AnimatePosition.Do(right.gameObject, EZAnimation.ANIM_MODE.To, rightStartPosition, EZAnimation.linear, time/2, time/2, null, null);
        AnimateScale.Do(right.gameObject, EZAnimation.ANIM_MODE.To, rightStartScale, EZAnimation.linear, time/2, time/2, null, null);
        // Counted from Animate, not from Start.
        Destroy(gameObject, time+delayDestroy);
    }
}
