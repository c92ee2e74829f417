/*
 * Keeps a shadow under a followed transform at a set height, with about 0.1 units of random
 * vertical jitter each frame, and destroys itself once the target is gone.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour
{
    public Transform whatToFollow;
    Transform me;

    public float yPosition = 5f;

    void Awake()
    {
        me = transform;
    }
    
    void Update()
    {
        if (whatToFollow)
        {
            Vector3 pos = whatToFollow.position;
            pos.y = yPosition + Random.Range(-10f * 0.01f, 10f * 0.01f);
            me.position = pos;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
