// Stand-in for the app store's billing service: it answers every purchase request unpaid, unless a test sets AnswerPaid.
namespace Billing
{
	public static class BillingService
	{
		// Only a test sets this; the game never does.
		public static bool AnswerPaid { get; set; }

		// Asks the store to buy a product; true when it was paid.
		public static bool RequestPurchase(string productId)
		{
			return AnswerPaid;
		}
	}
}
