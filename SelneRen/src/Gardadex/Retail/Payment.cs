namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// One tender of a sale, or money handed back (a negative amount): change, or a refund of a
	/// returned item.
	/// </summary>
	public class Payment
	{
		public enum Payments
		{
			Cash,
			GiftCertificate,
			Check,
			CreditCard,
			AuthCreditCard,
			eCheck,
			Invoice,
			CashBack,
			CheckBack,
			ChargeBack,
			AuthChargeBack,
			eCheckBack,
			Debit
		}

		public decimal Amount = 0m;
		public Payments PaymentType = Payments.Cash;
		/// <summary>
		/// The store's own name for a cash-like tender; empty for plain cash.
		/// </summary>
		public string UserDefinePaymentType = "";

		public Payment()
		{
		}
	}
}
