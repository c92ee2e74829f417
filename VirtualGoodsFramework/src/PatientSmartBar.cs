/*
 * Extends the health bar with a timed progress bar, a fading status icon and a count of remaining
 * applications. StartProgress enables the component, and Update then advances the fill each frame.
 * Once the duration is reached, Update calls CancelProgress, which hides the bar and disables the
 * component again. The icon fades in on Start and then keeps fading out and back in while
 * fadingEnabled is set. Message handlers such as OnPatientStatusChanged and OnBedGivenCure switch
 * the icon's animation.
 */
using System.Collections;
using UnityEngine;


public class PatientSmartBar : PatientHealthBar
{
	public MeshRenderer progressBarRenderer;
	public Color progressBarColor;

	public MeshRenderer vipRenderer;

	public PackedSprite statusIcon;
	public SpriteText numApplicationsText;


	private Material progressBarMaterial;
	private float duration, timer;
	private bool inCardiacArrest;

	private bool fadingEnabled;

	private Vector2 progressOffset = Vector2.zero;

	/// <summary>
	/// Status restored on revival; it starts as needscheckup.
	/// </summary>
	private string previousStatus = "needscheckup";

	private static Color TRANSPARENT = new Color(1f, 1f, 1f, 0f);
	private static Color OPAQUE = new Color(1f, 1f, 1f, 1f);

	protected override void Awake()
	{
		base.Awake();

		if(progressBarRenderer != null)
		{
			progressBarMaterial = progressBarRenderer.material;
			progressBarMaterial.SetColor("_Color", progressBarColor);
			// The progress bar starts empty at the low offset.
			progressOffset.x = barLimitValues.x;
			progressBarMaterial.mainTextureOffset = progressOffset;
		}
	}
	
	private void Start()
	{
		StartCoroutine(FadeStatusIcon());
	}

	private void OnDestroy()
	{
		SortPointManager.instance.RemoveSortPoint(GetComponent<SortPoint>());
		
		fadingEnabled = true;

		StopCoroutine("FadeStatusIcon");
	}

	private void OnTemporalSmartBarEventBegin(float duration)
	{
		StartProgress(duration);
	}
	
	private void OnTemporalSmartBarEventCancelled()
	{
		CancelProgress();
	}
	
	public void StartProgress(float duration)
	{
		// The enabled flag doubles as the running state, so a call during a run is ignored rather
		// than restarting it.
		if(!this.enabled)
		{
			this.duration = duration;
			timer = 0f;
			progressOffset.x = barLimitValues.x;
			progressBarMaterial.mainTextureOffset = progressOffset;
			progressBarRenderer.enabled = true;
			this.enabled = true;
		}
	}
	
	public void CancelProgress()
	{
		progressBarRenderer.enabled = false;
		this.enabled = false;
	}
	
	void Update()
	{
		if(timer >= duration)
		{
			progressOffset.x = barLimitValues.x;
			CancelProgress();
		}
		else
		{
			// Example: limits (0, 0.5), duration 4 and timer 1 give an offset of 0.125.
			progressOffset.x = (barLimitValues.y - barLimitValues.x)*(timer/duration) + barLimitValues.x;
		}
		progressBarMaterial.mainTextureOffset = progressOffset;
		// The timer advances after the offset is set, so the first frame that finds it at or past
		// the duration resets the bar and stops it.
		timer += Time.deltaTime;
	}

	private void OnBedGivenCure(PocketableItem cure)
	{
		statusIcon.PlayAnim(cure.medicine.id);
	}
	
	private void OnHideStatusIcon()
	{
		statusIcon.gameObject.renderer.enabled = false;

		fadingEnabled = false;
		StopCoroutine("FadeStatusIcon");
	}
	
	private IEnumerator FadeStatusIcon()
	{
		statusIcon.SetColor(TRANSPARENT);
		FadeSprite.Do(statusIcon, EZAnimation.ANIM_MODE.To, OPAQUE, EZAnimation.linear, 1f);
		yield return new WaitForSeconds(1f);
		fadingEnabled = true;

		// Each cycle waits half a second, fades out over one second, fades back in over one, and
		// holds for two more before repeating.
		while(fadingEnabled)
		{
			yield return new WaitForSeconds(.5f);
			FadeSprite.Do(statusIcon, EZAnimation.ANIM_MODE.To, TRANSPARENT, EZAnimation.linear, 1f);
			yield return new WaitForSeconds(1f);
			FadeSprite.Do(statusIcon, EZAnimation.ANIM_MODE.To, OPAQUE, EZAnimation.sinusIn, 1f);
			yield return new WaitForSeconds(2f);
		}
	}
	
	private void OnNumApplicationsChanged(int numApplicationsRemaining)
	{
		// A count of one or less is hidden; only larger counts are shown.
		if(numApplicationsRemaining <= 1)
		{
			numApplicationsText.gameObject.renderer.enabled = false;
		}
		else
		{
			numApplicationsText.Text = numApplicationsRemaining.ToString();
			numApplicationsText.gameObject.renderer.enabled = true;
		}
	}
	
	private void OnPatientStatusChanged(string status)
	{
		if(status == "revived")
		{
			// Revival restores the icon of the last status stored before the arrest.
			statusIcon.PlayAnim("status-"+previousStatus);
			inCardiacArrest = false;
		}
		else
		{
			// During cardiac arrest the icon keeps the arrest animation for any other status,
			// though that status is still stored and clears the arrest flag.
			if (!inCardiacArrest)
			    statusIcon.PlayAnim("status-"+status);

			if(status == "cardiacarrest")
			{
				inCardiacArrest = true;
				statusIcon.PlayAnim ("status-cardiacarrest");
			}
			else
			{
				previousStatus = status;
				inCardiacArrest = false;
			}
		}
	}
}
