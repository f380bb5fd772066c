/*
 * Settable properties describing an eChek refund: a success flag, error text, the referenced
 * transaction id, an optional Amount, and the bank account number and ABA code.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using SelneRen.Gardadex.GeneralPurposeClasses;
using ShellLib;

namespace SelneRen.Gardadex.Retail
{
	#region eCheck Classes
	public class eChekRefundTransDetails
	{
		public bool Success { get; set; }
		public string ErrorText { get; set; }
		public string RefTransactionID { get; set; }
		public decimal? Amount { get; set; }
		public string BankAccountNumber { get; set; }
		public string BankABACode { get; set; }

		public eChekRefundTransDetails()
		{
		}
	}
	#endregion
}
