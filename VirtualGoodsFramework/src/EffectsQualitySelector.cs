/*
 * Applies one action per effects quality level to a single managed object. It can destroy the
 * object, enable or disable a script, or switch a Disableable. Awake registers for the second
 * initialization notification. The handler reads QualityManager's effects quality through the base
 * SetQuality(), maps it to the inspector Mode for that level, and then removes itself, so the
 * selection runs once.
 */
using UnityEngine;

public class EffectsQualitySelector : QualityManaged
{
	/// <summary>
	/// Read at notification time, so QualityManager must exist in the scene by then.
	/// </summary>
	public override QualityManager.Quality Quality
	{
		get{ return QualityManager.instance.EffectsQuality;}
	}
	
	public enum Mode
	{
		Disabled,
		ObjectDestroyer,
		ScriptDestroyer,
		ScriptEnabler,
		ScriptDisabler,
		BehaviourEnabler,
		BehaviourDisabler
	}
	
	public Mode lowQualityMode;
	public Mode mediumQualityMode;
	public Mode highQualityMode;
	
	/// <summary>
	/// Must match the chosen Mode. ObjectDestroyer needs a GameObject, the script modes need a
	/// MonoBehaviour, and the Behaviour modes need a Disableable. A mismatch only logs a warning.
	/// </summary>
	public Object managed;
	
	/// <summary>
	/// Do the init for the setting of effects quality once an instance
	/// is placed in the Scene.
	/// </summary>
	void Awake()
	{ 
		// Registers the GameObject, because NotificationCenter delivers by SendMessage to the
		// method named after the notification.
		NotificationCenter.instance.AddObserver(gameObject, NotificationCenter.InitializationSequence2);
	}
	
	/// <summary>
	/// Once the QualityManager has been initialized, set the quality of the effects.
	/// </summary>
	void InitializationSequence2()
	{
		SetQuality();
		// Destroys only this selector, not the managed object.
		Destroy(this);
	}
	
	public override void SetQuality(QualityManager.Quality quality)
	{
		// Stops edit-mode calls from destroying or toggling scene objects.
		if(Application.isEditor && !Application.isPlaying)
		{
			return;
		}
		// Unity's bool conversion treats an unassigned or destroyed object as false, so nothing
		// happens in that case.
		if(managed)
		{
			// Auto has no case, so a manager still set to Auto leaves the managed object
			// untouched.
			switch(quality)
			{
				case QualityManager.Quality.Low:
					ManageObject(lowQualityMode);
					break;
				case QualityManager.Quality.Medium:
					ManageObject(mediumQualityMode);
					break;
				case QualityManager.Quality.High:
					ManageObject(highQualityMode);
					break;
			}
		}
	}
	
	private void ManageObject(Mode mode)
	{
		switch(mode)
		{
			case Mode.Disabled:
				break;
			case Mode.ObjectDestroyer:
				if(managed is GameObject)
				{
					Destroy(managed);
				}
				else
				{
					Debug.LogWarning("object trying to destroy is not a GameObject");
				}
				break;
			case Mode.ScriptDestroyer:
				if(managed is MonoBehaviour)
				{
					Destroy(managed);
				}
				else
				{
					Debug.LogWarning("object trying to destroy is not a MonoBehaviour");
				}
				break;
			case Mode.ScriptEnabler:
				if(managed is MonoBehaviour)
				{
					((MonoBehaviour)managed).enabled = true;
				}
				else
				{
					Debug.LogWarning("object trying to destroy is not a MonoBehaviour");
				}
				break;
			case Mode.ScriptDisabler:
				if(managed is MonoBehaviour)
				{
					((MonoBehaviour)managed).enabled = false;
				}
				else
				{
					Debug.LogWarning("object trying to destroy is not a MonoBehaviour");
				}
				break;
			// Disable(false) clears the disabled flag. For a BehaviourEnabler, the object then
			// runs from its next OnBecameVisible.
			case Mode.BehaviourEnabler:
				if(managed is Disableable)
				{
					((Disableable)managed).Disable(false);
				}
				else
				{
					Debug.LogWarning("object trying to destroy is not a Disableable");
				}
				break;
			case Mode.BehaviourDisabler:
				if(managed is Disableable)
				{
					((Disableable)managed).Disable(true);
				}
				else
				{
					Debug.LogWarning("object trying to destroy is not a Disableable");
				}
				break;
		}
	}
}
