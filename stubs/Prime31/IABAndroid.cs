// Stands in for the Prime31 Android In-App Billing plug-in. It answers unpaid: billing is not supported,
// a purchase fails, a restore fails; each answer is raised as an IABAndroidManager event on the next frame.
// Only a test may switch it to paid answers with IABAndroid.AnswerPaid(true).
using System;
using UnityEngine;

public static class IABAndroid
{
	static bool paid;

	// Test-only: true makes billing supported and purchases and restores succeed; false (the default) resets it.
	public static void AnswerPaid(bool answerPaid) { paid = answerPaid; }

	public static void init(string publicKey)
	{
		Debug.Log("IABAndroid: init");
	}

	public static void startCheckBillingAvailableRequest()
	{
		Debug.Log("IABAndroid: check billing available");
		bool supported = paid;
		EngineLoop.Post(() => IABAndroidManager.RaiseBillingSupported(supported));
	}

	public static void purchaseProduct(string productId)
	{
		Debug.Log("IABAndroid: purchase " + productId);
		bool succeed = paid;
		EngineLoop.Post(() => IABAndroidManager.RaisePurchase(productId, succeed));
	}

	public static void restoreTransactions()
	{
		Debug.Log("IABAndroid: restore transactions");
		bool succeed = paid;
		EngineLoop.Post(() => IABAndroidManager.RaiseRestore(succeed));
	}

	public static void stopBillingService()
	{
		Debug.Log("IABAndroid: stop billing service");
	}
}

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	internal static void RaiseBillingSupported(bool supported)
	{
		if (billingSupportedEvent != null) billingSupportedEvent(supported);
	}

	internal static void RaisePurchase(string productId, bool succeeded)
	{
		Action<string> e = succeeded ? purchaseSucceededEvent : purchaseFailedEvent;
		if (e != null) e(productId);
	}

	internal static void RaiseRestore(bool succeeded)
	{
		if (succeeded) {
			if (transactionsRestoredEvent != null) transactionsRestoredEvent();
		} else if (transactionRestoreFailedEvent != null) {
			transactionRestoreFailedEvent("billing not supported");
		}
	}
}
