/*
 * Exponential low-pass smoothing: each call moves the caller's stored value a fraction coefficient
 * toward the new sample, writes it back through ref and returns it. The angle forms use LerpAngle
 * so they wrap across 360 degrees. The class holds no state, so the caller keeps the running value
 * between calls.
 */
using UnityEngine;

public class DiscreteFilter {

	public const float ExpectedFrameRate = 0.03333333333333333f;
	public const float AccelerometerUpdateInterval = 0.01666666666666667f;

	public DiscreteFilter() {
	}

	public static float LowPass(ref float lowPassValue, float newSample, float coefficient) {
		// For example, value 0, sample 10 and coefficient 0.2 give 2, then 3.6 on the next call
		// with the same sample; Mathf.Lerp clamps the coefficient to 0..1.
		lowPassValue = Mathf.Lerp(lowPassValue, newSample, coefficient);
	    return lowPassValue;
	}

	public static Vector3 LowPass(ref Vector3 lowPassValue, Vector3 newSample, float coefficient) {
		lowPassValue = Vector3.Lerp(lowPassValue, newSample, coefficient);
	    return lowPassValue;
	}
	
	public static float LowPassAngle(ref float lowPassValue, float newSample, float coefficient) {
		lowPassValue = Mathf.LerpAngle(lowPassValue, newSample, coefficient);
	    return lowPassValue;
	}
	
	public static Vector3 LowPassAngle(ref Vector3 lowPassValue, Vector3 newSample, float coefficient) {
		lowPassValue.x = Mathf.LerpAngle(lowPassValue.x, newSample.x, coefficient);
		lowPassValue.y = Mathf.LerpAngle(lowPassValue.y, newSample.y, coefficient);
		lowPassValue.z = Mathf.LerpAngle(lowPassValue.z, newSample.z, coefficient);
	    return lowPassValue;
	}
	
}
