/*
 * Carries the bank-account and check details of a payment, plus the authorization code and
 * transaction ID, as plain strings on a Payment subtype. Nothing here checks or sets them, and
 * every property starts as null.
 */
namespace SelneRen.Gardadex.Retail {
    using System.Windows.Forms;
    using SelneRen.Gardadex;
    using SelneRen.Gardadex.Retail;
    using ShellLib;

    public class AuthorizeeCheckPayment : Payment {
        public string PaymentMethod { get; set; }

        public string BankABACode { get; set; }

        public string BankAccountNumber { get; set; }

        public string BankAccountType { get; set; }

        public string BankName { get; set; }

        public string BankAccountName { get; set; }

        public string TransactionType { get; set; }

        public string BankCheckNumber { get; set; }

        public string AuthCode { get; set; }

        public string TransactionID { get; set; }
    }
}
