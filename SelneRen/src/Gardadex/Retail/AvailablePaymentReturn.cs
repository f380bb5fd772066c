/*
 * Holds one payment that can be reused and turns its string type code into a
 * PaymentOptions.PaymentType. Its IsAvailableAs flags say which kinds of tender the payment can be
 * applied as. The constructor fixes the type once, while PastSunset can be set afterwards and
 * changes the cash and charge answers. ToString lists the identifiers and amount for display.
 */
using System;

namespace SelneRen.Gardadex.Retail
{
    public class AvailablePaymentReturn
    {
        public string TransactionID;
        public string PaymentID;
        public string RefTransactionID;
        public string DisplayText;
        public decimal AmountAvailable;
        public PaymentOptions.PaymentType paymentType;
        /// <summary>
        /// Starts false; setting it later takes cash out of IsAvailableAsCash and adds charge to
        /// IsAvailableAsCheck.
        /// </summary>
        public bool PastSunset = false;

        public AvailablePaymentReturn(string TransactionID, string PaymentID, decimal AmountAvailable, string PaymentType, string RefTransactionID, string DisplayText)
        {
            this.RefTransactionID = RefTransactionID;
            this.PaymentID = PaymentID;
            this.TransactionID = TransactionID;
            this.AmountAvailable = AmountAvailable;
            // A null DisplayText is stored as an empty string, so readers never get null from this
            // field after construction.
            if (DisplayText == null)
            {
                this.DisplayText = "";
            }
            else
            {
                this.DisplayText = DisplayText;
            }
            // The match is case-sensitive and a null code falls to default, so "Cash" or "echeck"
            // both give none, and then every IsAvailableAs flag is false.
            switch (PaymentType)
            {
                case "cash":
                    this.paymentType = PaymentOptions.PaymentType.cash;
                    break;
                case "charge":
                    this.paymentType = PaymentOptions.PaymentType.charge;
                    break;
                case "check":
                    this.paymentType = PaymentOptions.PaymentType.check;
                    break;
                case "gift_certificate":
                    this.paymentType = PaymentOptions.PaymentType.GiftCertificate;
                    break;
                case "invoice":
                    this.paymentType = PaymentOptions.PaymentType.invoice;
                    break;
                case "eCheck": 
                    this.paymentType = PaymentOptions.PaymentType.echeck;
                    break;
                default:
                    this.paymentType = PaymentOptions.PaymentType.none;
                    break;
            }
        }

        /// <summary>
        /// Gift certificates always qualify; cash qualifies only while PastSunset is false.
        /// </summary>
        public Boolean IsAvailableAsCash
        {
            get
            {
                if ((paymentType == PaymentOptions.PaymentType.GiftCertificate)
                    ||
                (paymentType == PaymentOptions.PaymentType.cash && !PastSunset))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Cash, check, invoice and gift certificates always qualify, and charge only once
        /// PastSunset is true: a charge with PastSunset false is reported only by
        /// IsAvailableAsCharge.
        /// </summary>
        public Boolean IsAvailableAsCheck
        {
            get
            {
                if ((paymentType == PaymentOptions.PaymentType.cash)
                    ||
                (paymentType == PaymentOptions.PaymentType.charge && PastSunset)
                    ||
                (paymentType == PaymentOptions.PaymentType.check)
                    ||
                (paymentType == PaymentOptions.PaymentType.invoice)
                    ||
                (paymentType == PaymentOptions.PaymentType.GiftCertificate))

                    return true;

                return false;
            }
        }

        public Boolean IsAvailableAsCharge
        {
            get
            {
                if (paymentType == PaymentOptions.PaymentType.charge)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Only echeck qualifies, and echeck is accepted by none of the other flags.
        /// </summary>
        public Boolean IsAvailableAseCheck
        {
            get
            {
                if (paymentType == PaymentOptions.PaymentType.echeck)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Each identifier prints as "Name = value", or "Name is not set" when null; parts are
        /// joined with CRLF, and DisplayText and PastSunset are left out.
        /// </summary>
        public override string ToString()
        {
            string TranIDStr = "";
            if (TransactionID != null)
                TranIDStr = "TransactionID = " + TransactionID.ToString();
            else
                TranIDStr = "TransactionID is not set";
            string IDStr = "";
            if (PaymentID != null)
                IDStr = "PaymentID = " + PaymentID.ToString();
            else
                IDStr = "PaymentID is not set";
            string RefTranIDStr = "";
            if (RefTransactionID != null)
                RefTranIDStr = "RefTransactionID = " + RefTransactionID.ToString();
            else
                RefTranIDStr = "RefTransactionID is not set";

            return TranIDStr + "\r\n" + IDStr
                + "\r\nAmountAvailable = " + AmountAvailable.ToString()
                + "\r\nPaymentType = " + paymentType.ToString()
                + "\r\n" + RefTranIDStr;
        }
    }
}
