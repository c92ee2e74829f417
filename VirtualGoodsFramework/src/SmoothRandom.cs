/*
 * Produces noise values that change with game time, sampling one lazily created FractalNoise
 * shared by all callers at a position set by Time.time scaled by 0.01 and by speed.
 */
using UnityEngine;

public class SmoothRandom {
    static FractalNoise s_Noise;

    static public Vector3 GetVector3( float speed ) {
        float tt = Time.time * 0.01f * speed;
        return new Vector3( Get().HybridMultifractal( tt, 15.73f, 0.58f ), Get().HybridMultifractal( tt, 63.94f, 0.58f ), Get().HybridMultifractal( tt, 0.2f, 0.58f ) );
    }

    static public float Get( float speed ) {
        float tt = Time.time * 0.01f * speed;
        // Scales the position by another 0.01, so speed 100 samples at Time.time * 0.01.
        return Get().HybridMultifractal( tt * 0.01f, 15.7f, 0.65f );
    }

    static private FractalNoise Get() {
        if( s_Noise == null )
            s_Noise = new FractalNoise( 1.27f, 2.04f, 8.36f );
        return s_Noise;
    }
}
