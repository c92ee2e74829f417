// Stands in for the PlayHaven SDK's manager and content requester: a service with nothing to show
// (no badge, no content, no rewards; a purchase offer only when a test presents one). Calls are logged.
using System;
using UnityEngine;
using PlayHaven;

public class PlayHavenManager : MonoBehaviour
{
	static PlayHavenManager s_instance;
	static int lastRequestId;

	public event Action<int> OnSuccessOpenRequest;
	public event Action<int, string> OnBadgeUpdate;
	public event PurchasePresentedTriggerHandler OnPurchasePresented;

	public static PlayHavenManager instance
	{
		get {
			if (!s_instance) s_instance = FindObjectOfType(typeof(PlayHavenManager)) as PlayHavenManager;
			if (!s_instance) s_instance = new GameObject("PlayHavenManager").AddComponent<PlayHavenManager>();
			return s_instance;
		}
	}

	// No badge to show.
	public string Badge { get { return ""; } }

	// The open request succeeds on the next frame.
	public void OpenNotification()
	{
		int id = ++lastRequestId;
		Debug.Log("PlayHaven: open request " + id);
		EngineLoop.Post(() => { if (this && OnSuccessOpenRequest != null) OnSuccessOpenRequest(id); });
	}

	// Answered on the next frame with an empty badge.
	public void BadgeRequest()
	{
		int id = ++lastRequestId;
		Debug.Log("PlayHaven: badge request " + id);
		EngineLoop.Post(() => { if (this && OnBadgeUpdate != null) OnBadgeUpdate(id, ""); });
	}

	// Stand-in setter: the service presents this purchase offer on the next frame.
	public void PresentPurchase(Purchase purchase)
	{
		int id = ++lastRequestId;
		EngineLoop.Post(() => { if (this && OnPurchasePresented != null) OnPurchasePresented(id, purchase); });
	}

	public void ShowCrossPromotionWidget()
	{
		Debug.Log("PlayHaven: cross-promotion widget (no content)");
	}

	public void ProductPurchaseResolutionRequest(PurchaseResolution resolution)
	{
		Debug.Log("PlayHaven: purchase resolution " + resolution);
	}

	public void ProductPurchaseTrackingRequest(Purchase purchase, PurchaseResolution resolution)
	{
		Debug.Log("PlayHaven: purchase tracking " + (purchase != null ? purchase.productIdentifier : "") + " " + resolution);
	}
}

public class PlayHavenContentRequester : MonoBehaviour
{
	public string placement;

	public void Request()
	{
		Debug.Log("PlayHaven: content request for placement '" + placement + "' (no content)");
	}
}
