using UnityEngine;

[System.Serializable]
public class PatientScorePerformance {
    // min points that could be earned for the patient
    public float minExpectantPoints;

    // max points that could be earned for the patient
    public float maxExpectantPoints;

    // actual points earned for the patient
    public float actualPoints;

    public void Add(float amount) {
        actualPoints += amount;
    }
}
