/*
 * Shows a patient's health by sliding the bar texture and tints it by whether health is falling,
 * rising or full; assigning Patient subscribes to health changes and redraws at once.
 */
using UnityEngine;

public class PatientHealthBar : MonoBehaviour
{
	/// <summary>
	/// Texture offsets for empty (x) and full (y) health; health is mapped linearly between them.
	/// </summary>
	public Vector2 barLimitValues;
	public MeshRenderer healthBarRenderer;
	public Color normalColor;
	public Color healingColor;
	public Color fullyHealedColor;

	protected Patient patient;
	protected Material healthBarMaterial;
	protected Vector2 offset = Vector2.zero;
	protected float health = 1f;

	protected virtual void Awake()
	{
		if(healthBarRenderer != null)
		{
			healthBarMaterial = healthBarRenderer.material;
			healthBarMaterial.SetColor("_Color", normalColor);
		}
	}

	public Patient Patient
	{
		set
		{
			patient = value;
			if(healthBarMaterial != null) 
			{
				// Change events are subscribed only when the bar has a material.
				patient.OnPatientHealthChanged += new Patient.PatientActionHandler(HandlePatientOnPatientHealthChanged);
			}
			CommitHealthValue();
		}
	}
	
	private void HandlePatientOnPatientHealthChanged(Patient patient)
	{
		CommitHealthValue();
	}
	
	public virtual void CommitHealthValue()
	{
		// Compared before health is overwritten: an equal or lower value counts as not healing,
		// while a rise selects the healing color.
		bool notHealing = (patient.Health <= health);
		health = patient.Health;
		// Example: limits (0, 0.5) and health 0.4 give an offset of 0.2.
		offset.x = (barLimitValues.y - barLimitValues.x)*health + barLimitValues.x;
		healthBarMaterial.mainTextureOffset = offset;

		if(health >= 1f)
		{
			healthBarMaterial.SetColor("_Color", fullyHealedColor);
		}
		else if(notHealing)
		{
			healthBarMaterial.SetColor("_Color", normalColor);
		}
		else
		{
			healthBarMaterial.SetColor("_Color", healingColor);
		}
	}
}
