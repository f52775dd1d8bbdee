// Stand-in for the app store's billing service: no store is reached here, so every purchase request answers unpaid.
namespace Billing
{
	public static class BillingService
	{
		// Asks the store to buy a product; true when it was paid.
		public static bool RequestPurchase(string productId)
		{
			return false;
		}
	}
}
