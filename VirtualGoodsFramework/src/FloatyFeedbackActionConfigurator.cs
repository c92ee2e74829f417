/*
 * Sets a floaty's notation image from the action in its metadata, loading each action's localized
 * texture once and sharing it across all instances through a static cache.
 */
using UnityEngine;

public class FloatyFeedbackActionConfigurator : MonoBehaviour
{
    public enum ActionEnum { admit, analyze, cardiacarrest, checkup, cleaned, cured, diagnose, discharge, meds, perish, pickup, prescribe, recovering }
    public MeshRenderer notationRenderer;

    private Material notationMaterial;
    private static Texture2D[] notations;
    
    void Awake()
    {
        notationMaterial = notationRenderer.material;
    }

    void OnFloatyMetaDataApplied(object[] data)
    {
        // The cache is created on the first message and sized to the number of actions. Entries
        // load lazily and stay for the session, even if the language changes later.
        if ( notations == null ) { notations = new Texture2D[System.Enum.GetValues(typeof(ActionEnum)).Length]; }
        // data[0] must be a boxed int; for example, 5 gives cured, which loads from
        // localized/<language>/cured.
        ActionEnum action = (ActionEnum)(int)data[0];

        // lazy init each (might not use?)
        if ( notations[(int)action] == null ) { notations[(int)action] = (Texture2D)Resources.Load("localized/" + LocalizationManager.instance.Language + "/" + action); }
        
        // fallback to en in case something was wrong or missing
        if ( notations[(int)action] == null ) { notations[(int)action] = (Texture2D)Resources.Load("localized/en/" + action); }
            
        if ( notations[(int)action] != null )
        {
            Texture2D tex = notations[(int)action];
            
            notationMaterial.mainTexture = tex;
            // The quad is scaled to the texture's pixel size on X and Z, so a 128×64 texture gives
            // a scale of (128, 1, 64).
            notationRenderer.transform.localScale = new Vector3(tex.width, 1.0f, tex.height);
        }
    }
}
