/*
 * Serializable set of per-patient tuning values: tier, illness, medicine and resilience, cardiac
 * arrest limits, starting health and mood ranges, mood adjustments, score and reward amounts, the
 * deny penalty, and flags for fire and shock. Copy returns an independent instance whose illness,
 * medicine and resilience entries are their own copies.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PatientData {
    public Def.TierEnum tier;
    public Illness illness;
    public float defaultImmunity = 1f;
    public float defaultConstitution = 0.5f;
    public Medicine[] medicine;
    public List<Resilience> illnessResilience;

    //CardiacArrest
    public bool canCardiacArrest = true;
    public int maxCardiacArrestCount = 1;
    public float cardiacArrestTime = 5f;
    public float cardiacArrestHealAmount = 0.02f;

    //health/mood
    public float startingHealthMin = 0.5f;
    public float startingHealthMax = 0.95f;
    public float startingMoodMin = 0.25f;
    public float startingMoodMax = 0.6f;
    public bool maskMoodDecay;
    public float moodAdjustWaiting = -0.025f;
    public float moodAdjustBeforeRecovery = -0.01f;
    public float moodAdjustPerState = 0.2f;

    //scoreboard
    public float scorePerfBiasMin;
    public float scorePerfBiasMax;
    public int pointsAward = 10;
    public int xpAward;
    public int currencyAward;

    //failure
    public bool canDeny = true;
    public int denyPointsPenalty = 100;

    //machine interactables
    public bool flammable = true;
    public bool shockable = true;

    /// <summary>
    /// Copy deep-copies illness, resilience and medicine.
    /// </summary>
    public PatientData Copy() {
        // Every field is assigned below, so a new field must be added here too, or copies will
        // carry its default.
        PatientData copy = new PatientData();

        copy.tier = this.tier;
        // No null guard: a null illness throws NullReferenceException.
        copy.illness = this.illness.Copy();
        copy.defaultImmunity = this.defaultImmunity;
        copy.defaultConstitution = this.defaultConstitution;
        
        // A null or empty source list leaves the copy's illnessResilience null rather than an
        // empty list, so readers of copies must allow null.
        if (illnessResilience != null && illnessResilience.Count > 0) {
            copy.illnessResilience = new List<Resilience>(illnessResilience.Count);
            for(int i = 0, count = illnessResilience.Count; i < count; i++) {
                copy.illnessResilience.Add(illnessResilience[i].Copy());
            }
        }
       
        // Unlike resilience, medicine is required: a null array or a null element throws.
        copy.medicine = new Medicine[this.medicine.Length];
        for (int i = 0; i < this.medicine.Length; i++) {
            copy.medicine[i] = this.medicine[i].Copy();
        }

        copy.canCardiacArrest = this.canCardiacArrest;
        copy.maxCardiacArrestCount = this.maxCardiacArrestCount;
        copy.cardiacArrestTime = this.cardiacArrestTime;
        copy.cardiacArrestHealAmount = this.cardiacArrestHealAmount;

        // Min and max pairs are copied as given; nothing here checks that min does not exceed max.
        copy.startingHealthMin = this.startingHealthMin;
        copy.startingHealthMax = this.startingHealthMax;
        copy.startingMoodMin = this.startingMoodMin;
        copy.startingMoodMax = this.startingMoodMax;
        copy.maskMoodDecay = this.maskMoodDecay;
        copy.moodAdjustWaiting = moodAdjustWaiting;
        copy.moodAdjustBeforeRecovery = moodAdjustBeforeRecovery;
        copy.moodAdjustPerState = moodAdjustPerState;

        copy.scorePerfBiasMin = this.scorePerfBiasMin;
        copy.scorePerfBiasMax = this.scorePerfBiasMax;
        copy.pointsAward = this.pointsAward;
        copy.xpAward = this.xpAward;
        copy.currencyAward = this.currencyAward;

        copy.canDeny = this.canDeny;
        copy.denyPointsPenalty = this.denyPointsPenalty;

        copy.flammable = this.flammable;
        copy.shockable = this.shockable;
        
        return copy;
    }
}
