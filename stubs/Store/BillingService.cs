// Stand-in for the device store's billing service. No store is here: every purchase answers unpaid;
// only a test's own call may set it otherwise.
namespace Store
{
	public static class BillingService
	{
		static bool s_answerPaid = false;

		/// <summary>For tests only: whether later purchases answer paid.</summary>
		public static void SetAnswerPaid(bool paid) { s_answerPaid = paid; }

		/// <summary>Asks the store to buy a product; onResult gets whether it was paid.</summary>
		public static void Purchase(string productId, System.Action<bool> onResult)
		{
			if (onResult != null) onResult(s_answerPaid);
		}
	}
}
