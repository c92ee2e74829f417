/*
 * Combines everything under staticBatchRoot into static batches once, then removes itself. The
 * combine happens during Awake or Start as chosen by when, or in a call to Batch when when is
 * Manual.
 */
using UnityEngine;

public class StaticBatchSetup : MonoBehaviour
{
    public bool disabled = false;
    public GameObject staticBatchRoot;
    public enum When { Awake, Start, Manual };
    public When when = When.Awake;

    public bool destroyIPodTouch1Gen = false;
    public bool destroyIPodTouch2Gen = false;
    public bool destroyIPodTouch3Gen = false;
    public bool destroyIPhone = false;
    public bool destroyIPhone3G = false;
    public bool destroyIPhone3GS = false;
    
	public bool destroyBetter = false;
	
    void Awake()
    {
        if (staticBatchRoot == null)
        {
            // With no root assigned, this object's own hierarchy is batched.
            staticBatchRoot = gameObject;
        }
        if (when == When.Awake)
        {
            Batch();
        }
    }
    void Start()
    {
        if (when == When.Start)
        {
            Batch();
        }
    }
    public void Batch()
    {
        if (disabled == false)
        {
            bool destroyed = false;

            if (!destroyed)
            {
                StaticBatchingUtility.Combine(staticBatchRoot);
            }
        }
        // The component is destroyed even when disabled is set, so it tries to batch at most once.
        Destroy(this);
    }
}
