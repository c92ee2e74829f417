// Stands in for the PlayHaven SDK's purchase and reward types (namespace PlayHaven).
namespace PlayHaven
{
	public class Purchase
	{
		public string productIdentifier = "";
	}

	public class Reward
	{
		public string name = "";
		public int quantity;
	}

	public enum PurchaseResolution { Success, Cancel, Generic_Error }

	public delegate void PurchasePresentedTriggerHandler(int requestId, Purchase purchase);
}
