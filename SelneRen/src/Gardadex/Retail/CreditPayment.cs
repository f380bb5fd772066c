namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// Represents a payment using credit.  Made into its own class to allow for more detail.
	/// </summary>
	public class CreditPayment : Payment
	{
		public string CreditCardNumber = "";
		///<summary> Month and year of expiration date </summary>
		public int ExpirationYear, ExpirationMonth;
		///<summary> Approval code </summary>
		public string ApprovalCode = "";
		public CreditPayment()
		{
			// Set here so every CreditPayment reports CreditCard without the caller assigning
			// PaymentType.
			PaymentType = Payment.Payments.CreditCard;
		}
	}
}
