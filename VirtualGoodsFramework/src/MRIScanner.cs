/*
 * Animated scanner arm: after a start delay it switches the arm sprite on and enables itself so
 * Update swings the arm along local z. Stop reverses this and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MRIScanner : MonoBehaviour {
    private Bed bed;
    public Transform arm;
    public float armZMin;
    public float armZMax;
    private Vector3 armLocalPosition;
    private float deltaZ;
    public float startDelay = 1f;

    public float armSpeed = 1f;

    public Bed Bed {
        get { return bed; }
        set {
            bed = value;
        }
    }

    private void Awake() {
        armLocalPosition = arm.localPosition;
        deltaZ = this.armZMax - this.armZMin;
        StartCoroutine("Run");
    }

    private IEnumerator Run() {
        yield return new WaitForSeconds(startDelay);
        
        arm.gameObject.GetComponent<PackedSprite>().PlayAnim(1);
        
        //give it time to turn on
        yield return new WaitForSeconds(.5f);

        enabled = true;
    }

    public void Stop() {
        StartCoroutine(_Stop());
    }

    /// <summary>
    /// Coroutines keep running after enabled is set false, so this still reaches Destroy.
    /// </summary>
    private IEnumerator _Stop() {
        arm.gameObject.GetComponent<PackedSprite>().PlayAnim(0);

        //give it time to turn off
        yield return new WaitForSeconds(.5f);

        enabled = false;

        yield return new WaitForSeconds(1.0f);

        Destroy(this.gameObject);        
    }

    // Update is called once per frame
    void Update() {
        //Move the arm back and forth
        armLocalPosition.z = armZMin + Mathf.PingPong(Time.time * armSpeed, deltaZ);

        // Time.time gives a global phase: with min 1, max 3 and speed 1 at time 2.5, PingPong
        // returns 1.5, so z is 2.5. X and y keep their Awake values.
        arm.localPosition = armLocalPosition;
    }
}
