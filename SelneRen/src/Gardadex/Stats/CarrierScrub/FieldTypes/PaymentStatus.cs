/*
 * Wraps a raw payment status string. OriginalStatus keeps the input as given, and Status holds it
 * only when it exactly matches an entry of PaymentStatuses; otherwise Status is null.
 */
using System.Data.SqlClient;

namespace SelneRen.Gardadex.Stats.CarrierScrub.FieldTypes
{
	/// <summary>
	/// contains column type references for the files.
	/// </summary>
	public class PaymentStatus
	{
		public static string[] PaymentStatuses = new string[]{"", "paid", "nonpaid", "same month deactivation", "return", "deactivated", "reactivated", "duplicate"};
		
		private string status;
		private string originalStatus;

		public string Status {
			get {
				return status;
			}
		}

		public string OriginalStatus {
			get {
				return originalStatus;
			}
			// The comparison is exact and case-sensitive: "paid" passes, but "Paid" or " paid"
			// leaves Status null. An empty string passes because "" is in the list, while null
			// does not.
			set {
				originalStatus = value;
				foreach(string s in PaymentStatuses)
					if(value == s) {
						status = value;
						return;
					}

				status = null;
			}
		}

		public PaymentStatus(string StatusIn) {
			OriginalStatus = StatusIn;
		}

		public override string ToString() {
			return status;
		}
	}
}
