namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The gateway's answer to a card or eCheck authorization.
	/// </summary>
	public class AuthorizeDotNetAuthorizationEventArgs
	{
		public bool Approved = false;
		public string Errors = "";
		public string RefTransactionID = "";
		public string AuthCode = "";
		/// <summary>
		/// The eCheck was neither approved nor declined but held for review.
		/// </summary>
		public bool eChekonHold = false;

		public AuthorizeDotNetAuthorizationEventArgs()
		{
		}
	}

	/// <summary>
	/// Result of a card void or refund.
	/// </summary>
	public class AuthorizeDotNetVoidTransactionDetails
	{
		public decimal? Amount;
		public string CardNumber;
		public bool Success = false;
		public string ErrorText = "";
		public string RefTransactionID;

		public AuthorizeDotNetVoidTransactionDetails()
		{
		}
	}

	/// <summary>
	/// What the void/refund worker thread is to do.
	/// </summary>
	public class AuthorizeDotNetRefundContext
	{
		private string cardNumber;
		private string refTransactionID;
		private decimal? amount;
		private bool attemptVoidFirst;

		public AuthorizeDotNetRefundContext(string cardNumber, string refTransactionID, decimal? amount, bool attemptVoidFirst)
		{
			this.cardNumber = cardNumber;
			this.refTransactionID = refTransactionID;
			this.amount = amount;
			this.attemptVoidFirst = attemptVoidFirst;
		}

		public string CardNumber
		{
			get { return cardNumber; }
		}

		public string RefTransactionID
		{
			get { return refTransactionID; }
		}

		public decimal? Amount
		{
			get { return amount; }
		}

		public bool AttemptVoidFirst
		{
			get { return attemptVoidFirst; }
		}
	}
}
