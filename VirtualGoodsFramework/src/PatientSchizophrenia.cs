/*
 * Runs a looping schizophrenic routine by chaining sprite animations. When each animation
 * completes the next one is played, and the patient speaks at three points of the loop. IsActable
 * reports whether the current animation allows interaction.
 */
using UnityEngine;
using static LocalizedTags;

[RequireComponent(typeof(Patient))]
[RequireComponent(typeof(PackedSprite))]
public class PatientSchizophrenia : MonoBehaviour {

	PackedSprite sprite;
	Patient patient;
	
	void Awake () {
        sprite = GetComponent<PackedSprite>();
        sprite.SetAnimCompleteDelegate(OnAnimationComplete);
        patient = GetComponent<Patient>();
	}
	
	/// <summary>
	/// False during animations 1, 9, 10, 11 and 13; true during 12 and any other index.
	/// </summary>
	public bool IsActable
	{
        get
        {
            int curAnim = sprite.CurAnimIndex;
            return (
                curAnim != 1 &&
                curAnim != 9 &&
                curAnim != 10 &&
                curAnim != 11 &&
                curAnim != 13
            );
        }
	}

	void OnAnimationComplete(SpriteBase sprite)
	{
        // The loop runs 1, 9, 10, 11, 12, 13 and back to 1. Any other index plays nothing next,
        // which ends the chain.
        switch (sprite.CurAnimIndex)
        {
            // idle
            case 1:
                sprite.PlayAnim(9);
                patient.Say(Text.T_TALK_P_SCHIZO2);
                break;
            // turns
            case 9:
                sprite.PlayAnim(10);
                break;
            // dance
            case 10:
                sprite.PlayAnim(11);
                patient.Say(Text.T_TALK_P_SCHIZO1);
                break;
            // turns back
            case 11:
                sprite.PlayAnim(12);
                break;
            // jumps down
            case 12:
                sprite.PlayAnim(13);
                patient.Say(Text.T_TALK_P_SCHIZO3);
                break;
            // idle
            case 13:
                sprite.PlayAnim(1);
                break;
        }
	}
}
