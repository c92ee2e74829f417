/*
 * Shows hospital cleanliness on a soap bar by shifting its material's texture offset. It follows
 * HospitalManager.OnCleanlinessChanged while enabled and starts at value 0.
 */
using UnityEngine;

public class SinkSoapBar : MonoBehaviour
{
	public MeshRenderer soapBarRenderer;
	public MeshRenderer soapBaseRenderer;
	private Material soapBarMaterial;
	private Vector2 offset = Vector2.zero;

	void Awake ()
	{
		if (soapBarRenderer != null) {
			soapBarMaterial = soapBarRenderer.sharedMaterial;
		}
		CommitCleanlinessValue(0);
	}

	void OnEnable()
	{
		HospitalManager.OnCleanlinessChanged += HandleGameDataOnCleanlinessChanged;
	}

	void OnDisable()
	{
		HospitalManager.OnCleanlinessChanged -= HandleGameDataOnCleanlinessChanged;
	}

	void HandleGameDataOnCleanlinessChanged (float value)
	{
		CommitCleanlinessValue(value);
	}

	public void CommitCleanlinessValue (float value)
	{
		if (soapBarMaterial) {
			// The offset runs from 0.5 at value 0 to 0 at value 1, e.g. 0.6 gives 0.2; the
			// material is shared, so every renderer using it shifts too.
			offset.y = (1 - value) / 2;
			soapBarMaterial.mainTextureOffset = offset;
		}
	}

	public void Show (bool show)
	{
		soapBarRenderer.enabled = show;
		soapBaseRenderer.enabled = show;
	}
}
