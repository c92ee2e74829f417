/*
 * Moves this object toward target each frame by at most speed world units, stopping exactly on it;
 * nothing moves while target is unset or speed is 0.
 */
using UnityEngine;

public class TravelToTransform : MonoBehaviour
{
    public float speed = 0f;
    public Transform target;
    private Transform me;

    void Awake()
    {
        me = transform;
    }

    void Update()
    {
        if (target)
        {
            me.position = Vector3.MoveTowards(me.position, target.position, speed);
        }
    }
}
