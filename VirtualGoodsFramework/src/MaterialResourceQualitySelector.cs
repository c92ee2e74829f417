/*
 * Loads only the chosen quality's material from Resources, puts it in the matching slot and nulls
 * the other two slots. It then lets the base selector choose from those slots, which keeps the
 * unused materials out of memory.
 */
using UnityEngine;

/// <summary>
/// Acts as the MaterialQualitySelector, but loads the material of the selected quality level
/// with Unity's Resources when SetQuality() is called.
/// </summary>
public class MaterialResourceQualitySelector : MaterialQualitySelector
{
	public string lowQualityResource;
	public string mediumQualityResource;
	public string highQualityResource;

	public override void SetQuality(QualityManager.Quality quality)
	{
		string selected = string.Empty;
		// Records which slot selected came from, so only that resource is loaded.
		QualityManager.Quality fallbackQuality = QualityManager.Quality.Low;
		switch(quality)
		{
		case QualityManager.Quality.Low:
			selected = lowQualityResource;
			break;
		case QualityManager.Quality.Medium:
			if(mediumQualityResource != string.Empty)
			{
				selected = mediumQualityResource;
				fallbackQuality = QualityManager.Quality.Medium;
			}
			else if(fallback)
			{
				selected = lowQualityResource;
			}
			break;
		case QualityManager.Quality.High:
			// Example: High is requested, highQualityResource is empty, fallback is on and
			// mediumQualityResource is set. Then selected takes the medium path and only
			// mediumQuality is loaded. The base class then finds highQuality null and picks
			// mediumQuality through its own fallback.
			if(highQualityResource != string.Empty)
			{
				selected = highQualityResource;
				fallbackQuality = QualityManager.Quality.High;
			}
			else if(fallback && mediumQualityResource != string.Empty)
			{
				selected = mediumQualityResource;
				fallbackQuality = QualityManager.Quality.Medium;
			}
			else if(fallback)
			{
				selected = lowQualityResource;
			}
			break;
		}
		
		// If nothing was selected, the slots keep their earlier materials. The base call then
		// works on those.
		if(selected != string.Empty)
		{
			switch(fallbackQuality)
			{
			case QualityManager.Quality.Low:
				lowQuality = 		Resources.Load(lowQualityResource) as Material;
				mediumQuality = 	null;
				highQuality =  		null;
				break;
			case QualityManager.Quality.Medium:
				lowQuality = 		null;
				mediumQuality = 	Resources.Load(mediumQualityResource) as Material;
				highQuality = 		null;
				break;
			case QualityManager.Quality.High:
				lowQuality = 		null;
				mediumQuality = 	null;
				highQuality =  		Resources.Load(highQualityResource) as Material;
				break;
			}
		}
		
		base.SetQuality(quality);
	}
	
	public override void UnsetMeshMaterial()
	{
		base.UnsetMeshMaterial();
		// Clears the slots so they no longer reference the loaded materials.
		lowQuality = null;
		mediumQuality = null;
		highQuality = null;
	}
}
