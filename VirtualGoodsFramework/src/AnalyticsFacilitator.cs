using System.Collections;

/// <summary>
/// An analytics back-end. A subclass's Initialize makes it the instance, so instance is null until
/// one has initialized.
/// </summary>
public abstract class AnalyticsFacilitator {

	protected static AnalyticsFacilitator facilitator;

	protected bool isEnabled = true;

	public static AnalyticsFacilitator instance {
		get {
			return facilitator;
		}
	}

	public abstract bool Initialize(Hashtable config);
	public abstract void LogEvent(string eventName, Hashtable parameters);

	public void LogEvent(string eventName) {
		LogEvent(eventName, null);
	}

	/// <summary>
	/// Events are dropped while disabled.
	/// </summary>
	public void Enable(bool enable) {
		isEnabled = enable;
	}
}

/// <summary>
/// Hands events to Flurry; Bootstrapper ends the session on pause and quit.
/// </summary>
public class AnalyticsFlurry : AnalyticsFacilitator {

	public override bool Initialize(Hashtable config) {
		AnalyticsFacilitator.facilitator = this;
		return true;
	}

	public override void LogEvent(string eventName, Hashtable parameters) {
		if (isEnabled) {
			FlurryAndroid.logEvent(eventName, parameters);
		}
	}
}
