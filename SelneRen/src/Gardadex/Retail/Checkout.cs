/*
 * Runs the checkout step of a sale as a Windows Forms control. It totals the sale items and tax,
 * then shows one payment panel at a time in panel1 until the balance owed is paid, goes negative
 * for a return, or the user backs out. Each panel's Next and Back events land in OnNextClick and
 * OnBackClick, which read the current panel, add or remove Payment entries in Payments, adjust
 * Balance, and swap in the next panel through SwitchPanels. For returns, refund amounts are
 * collected per payment type and spread across the parent Retail's AvailablePaymentReturns as
 * negative PaymentBack entries. A zero balance at confirmation prints the receipt and uploads the
 * sale, while closing an unfinished sale sends void or refund requests for processed card and
 * eCheck payments through the parent's AuthDotNet.
 */
namespace SelneRen.Gardadex.Retail
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using System.Collections.Generic;

	using SelneRen.IGardadex_Interface;

	/// <summary>
	/// Hosts the payment panels and keeps the running money state; its Parent is cast to Retail in
	/// several places, so it must be placed directly inside a Retail control.
	/// </summary>
	public class Checkout : System.Windows.Forms.UserControl, INotifyOnClosed
	{
        /// <summary>
        /// Sale lines for this checkout; every entry is cast to SaleItem when totalling or picking
        /// return items, so any other type throws InvalidCastException.
        /// </summary>
        public ArrayList saleItems;
        /// <summary>
        /// Sale total including tax, rounded to cents; only CalculateBalance sets it, and it is
        /// what the confirmation panel shows.
        /// </summary>
        private decimal Total;
        /// <summary>
        /// Amount still owed: positive means more payment is needed, zero means paid in full,
        /// negative means money goes back to the customer. It is rounded to two places after each
        /// payment is added or removed.
        /// </summary>
        private decimal Balance;
        /// <summary>
        /// Part of a refund not yet assigned to a payment type. With Balance -30.00 and 10.00
        /// assigned to cash it is -20.00; once it reaches zero the refund is fully assigned.
        /// </summary>
        private decimal AvailableBalance { get { return Balance + CashTotalReturnAmount + CheckTotalReturnAmount + ChargeTotalReturnAmount + eCheckTotalReturnAmount; } }
		private decimal Tax;
		private int CustomerId;
		/// <summary>
		/// Holds exactly one current payment panel; GetCurrentPanel reads index 0 and SwitchPanels
		/// replaces it.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// "Voiding" overlay, added over the control only while void requests run and removed
        /// afterwards.
        /// </summary>
        private SelneRen.Gardadex.Stats.CarrierScrub.LoadingControl voiding;

        /// <summary>
        /// Positive amounts the customer is to get back in cash, check, charge and eCheck; they
        /// raise AvailableBalance toward zero as refunds are assigned.
        /// </summary>
        private decimal CashTotalReturnAmount;
        private decimal CheckTotalReturnAmount;
        private decimal ChargeTotalReturnAmount;
        private decimal eCheckTotalReturnAmount;

        /// <summary>
        /// Free text passed through unchanged to the sale upload.
        /// </summary>
        private String Comment;
        /// <summary>
        /// Created only when confirmation reaches a zero balance; UploadSale calls into it, so it
        /// must be set before the upload.
        /// </summary>
        private ReceiptPrinter receiptPrinter;
        /// <summary>
        /// Raised when the user backs out of checkout entirely; the control hides itself before
        /// raising it.
        /// </summary>
        public EventHandler backClicked;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Wraps OnNextClick; SwitchPanels attaches it to every panel shown.
		/// </summary>
		public EventHandler nextEventHandler;
        private CustomerInfo customerInfo;

		public EventHandler backEventHandler;


        /// <summary>
        /// Payments in the order they were entered; a Back click undoes the last entry. For returns
        /// the list is cleared and rebuilt as PaymentBack entries with negative amounts.
        /// </summary>
        private System.Collections.ArrayList Payments = null;
        /// <summary>
        /// Throws NullReferenceException only if called before the constructor has created the
        /// list.
        /// </summary>
        public int PaymentCount()
        {
            return Payments.Count;
        }


        /// <summary>
        /// Sets up state and computes the starting balance; no payment panel is shown until the
        /// Load event, where Checkout_Load picks the first one.
        /// </summary>
        public Checkout(System.Collections.ArrayList saleItems, decimal tax, int CustomerId, String Comment, CustomerInfo customerInfo)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Payments must exist before any handler or Closed runs, since all of them read it.
            Payments = new ArrayList();
            Tax = tax;
            this.saleItems = saleItems;
            this.CustomerId = CustomerId;
            nextEventHandler = new EventHandler( OnNextClick );
            backEventHandler = new EventHandler( OnBackClick );
            // Needs Tax and saleItems assigned above; it also sets Total and Balance, which
            // Checkout_Load reads.
            CalculateBalance();
            this.ResumeLayout( true );

            this.Comment = Comment;
            this.customerInfo = customerInfo;

            // Built once here but added to Controls only while voids are in progress.
            voiding = new SelneRen.Gardadex.Stats.CarrierScrub.LoadingControl();
            voiding.LoadingControlText = "Voiding";
            voiding.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Walks up the Parent chain until it finds a Checkout. The start control is tested first,
        /// then at most LoopLimits ancestors: with LoopLimits 2 it tests the control, its parent
        /// and its grandparent, then returns null. Reaching a control with no parent makes the next
        /// Parent access throw, which the catch turns into null, as it does for a null control.
        /// </summary>
        public static Checkout FindCheckoutParent(Control control, int LoopLimits)
        {
            try
            {
                int count = 0;
                while (!(control is Checkout))
                {
                    control = control.Parent;
                    count++;
                    if (count > LoopLimits)
                        return null;
                }
                return (Checkout)control;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Same search with a limit of 100 ancestors.
        /// </summary>
        public static Checkout FindCheckoutParent(Control control)
        {
            const int LoopLimits = 100;
            return FindCheckoutParent(control, LoopLimits);
        }

        /// <summary>
        /// Called when the hosting view closes. It first forwards the notice to the current panel,
        /// then, if the parent Retail has not completed the sale, empties Payments and requests a
        /// void or refund for each processed card and eCheck payment.
        /// </summary>
        public void Closed()
        {
            // Lets the current panel react to the close before any voids start.
            foreach (Control c in panel1.Controls)
            {
                if (c is INotifyOnClosed)
                {
                    ((INotifyOnClosed)c).Closed();
                }
            }
            // Parent must be a Retail; the SaleCompleted flag decides whether recorded payments
            // must be reversed.
            Retail r = (Retail)this.Parent;
            if ( !r.SaleCompleted )
            {
                this.Controls.Add( voiding );
                voiding.BringToFront();

                // Counts how many void or refund requests were sent, for the message at the end.
                int cnt = 0;
                // Removes payments from the end, so the newest is reversed first. Entries of other
                // types, such as cash or typed card payments, are dropped from the list without
                // any request.
                while ( Payments.Count > 0 )
                {
                    int index = Payments.Count - 1;
                    Payment PaymentToRemove = (Payment)Payments[index];
                    Payments.RemoveAt( index );
                    // Only processed card payments held as AuthCreditPayment carry the card digits
                    // and transaction id needed for the void.
                    if ( PaymentToRemove.PaymentType == Payment.Payments.AuthCreditCard && PaymentToRemove is AuthCreditPayment )
                    {
                        Balance += PaymentToRemove.Amount;
                        Balance = Math.Round( Balance, 2 );
                        AuthCreditPayment authPayment = (AuthCreditPayment)PaymentToRemove;
                        // No callback is passed; the loop below polls IsProcessing every 50 ms on
                        // the calling thread, so requests run one after another and the UI does
                        // not respond until each finishes.
                        r.AuthDotNet.BeginVoidTransactionWithRefundFallback( authPayment.CreditCardLast4,
                                                                             authPayment.TransactionID, authPayment.Amount, null );
                        cnt++;
                        while (r.AuthDotNet.IsProcessing) System.Threading.Thread.Sleep(50);
                    }
                    // eCheck entries are cast to AuthorizeeCheckPayment and sent as a refund; the
                    // cast throws if such an entry has another type.
                    if (PaymentToRemove.PaymentType == Payment.Payments.eCheck)
                    {
                        Balance += PaymentToRemove.Amount;
                        Balance = Math.Round(Balance, 2);
                        AuthorizeeCheckPayment authPayment = (AuthorizeeCheckPayment)PaymentToRemove;
                        r.AuthDotNet.eCheckRefundTrasactionProcess(authPayment, null);
                        cnt++;
                        while (r.AuthDotNet.IsProcessing) System.Threading.Thread.Sleep(50);
                    }
                }
                // Reports the count only when at least one request was sent.
                if ( cnt > 0 )
                    MessageBox.Show( cnt.ToString() + " payments voided" );

                this.Controls.Remove( voiding );
            }

        }

		/// <summary>
		/// Sets Total and Balance from the sale lines. Example: a taxed 10.00 item, an untaxed 5.00
		/// item and Tax 0.0825 give tax Math.Round(0.825, 2) = 0.82 (decimal rounding goes to the
		/// even digit on a tie), so Total and Balance are 15.82.
		/// </summary>
		private void CalculateBalance()
		{
			Total = 0.00m;
			decimal subTotal = 0m;
			decimal taxedTotal = 0m;
			// A tax rate of exactly zero skips the tax step, so the sale is treated as tax exempt.
			bool taxExempt = (Tax == 0m);
			for(int s = 0; s < saleItems.Count; s++)
			{
				SaleItem item = (SaleItem)saleItems[s];
				subTotal += item.price;
				if(item.taxed)
				{
					taxedTotal += item.price;
				}
			}
			decimal taxAmount = 0m;
			if(!taxExempt)
				taxAmount = Math.Round(taxedTotal*Tax,2);
			Total = (subTotal+taxAmount)*100;
			Total = (Total/100);
            Total = Math.Round(Total, 2);
			// Resets Balance to the full total, which discards any earlier payment deductions;
			// confirmation relies on this to recompute from scratch.
			Balance = Total;
		}

        /// <summary>
        /// Assumes panel1 holds at least one control and that it is a PaymentBase; an empty panel
        /// throws ArgumentOutOfRangeException and another type throws InvalidCastException.
        /// </summary>
        public PaymentBase GetCurrentPanel()
        {
            return (PaymentBase)panel1.Controls[0];
        }

        /// <summary>
        /// Shows a new panel in place of the old one. Old panels are disposed instead of
        /// unsubscribed, and the new one is centred horizontally and placed a quarter of the way
        /// down: a 300x200 panel in a 440x368 host lands at (70, 42).
        /// </summary>
        public void SwitchPanels(PaymentBase panel)
        {
            for (int i = 0; i < panel1.Controls.Count; i++)
            {
                panel1.Controls[i].Dispose();
            }
            panel1.Controls.Clear();
            // Wires the new panel's Next and Back to this control so every panel feeds OnNextClick
            // and OnBackClick.
            panel.nextClick += nextEventHandler;
            panel.backClick += backEventHandler;
            panel.Location = new Point((panel1.Width - panel.Width) / 2, (panel1.Height - panel.Height) / 4);
            panel1.Controls.Add(panel);
        }

        /// <summary>
        /// Steps back one screen. From an entry panel it returns to the options screen; from
        /// options or confirmation it leaves checkout when nothing is paid, or else undoes the last
        /// payment and reopens its entry panel prefilled with it.
        /// </summary>
        private void OnBackClick(object sender, System.EventArgs e)
        {
            Control control = GetCurrentPanel();
            // Entry panels add their payment only on Next, so going back from one needs no change
            // to Balance.
            if (control is PaymentCash || control is PaymentCheck || control is PaymentCreditTyped || control is PaymentCredit || control is PaymentECheck || control is PaymentDebit)
            {
                SwitchPanels(new PaymentOptions(Balance));
                return;
            }
            if (control is PaymentOptions || control is PaymentConfirmation)
            {
                if (Payments.Count == 0)
                {
                    Visible = false;
                    // When nobody listens to backClicked, the control is simply left hidden.
                    if (backClicked != null)
                    {
                        backClicked(this, new EventArgs());
                        return;
                    }
                }
                else
                {
                    // Only the newest payment is undone. An entry that matches none of the
                    // branches below, such as the CashBack change added after an overpayment,
                    // leaves the state and panel as they are.
                    Payment removePayment = (Payment)Payments[Payments.Count - 1];
                    // Cash, gift certificate and invoice payments share the PaymentCash panel,
                    // which is told the type so it can be edited again.
                    if (removePayment.PaymentType == Payment.Payments.Cash || removePayment.PaymentType == Payment.Payments.GiftCertificate || removePayment.PaymentType == Payment.Payments.Invoice)
                    {
                        Payments.RemoveAt(Payments.Count - 1);
                        Balance += removePayment.Amount;
                        Balance = Math.Round(Balance, 2);
                        // Balance now includes the removed amount, so entering the same amount
                        // again returns to the earlier state.
                        SwitchPanels(new PaymentCash(Balance, removePayment.PaymentType, removePayment));
                        return;
                    }
                    if (removePayment.PaymentType == Payment.Payments.Check)
                    {
                        Payments.RemoveAt(Payments.Count - 1);
                        Balance += removePayment.Amount;
                        Balance = Math.Round(Balance, 2);
                        SwitchPanels(new PaymentCheck(Balance, (CheckPayment)removePayment));
                        return;
                    }
                    if (removePayment.PaymentType == Payment.Payments.Debit)
                    {
                        Payments.RemoveAt(Payments.Count - 1);
                        Balance += removePayment.Amount;
                        Balance = Math.Round(Balance, 2);
                        SwitchPanels(new PaymentDebit(Balance, removePayment));
                        return;
                    }
                    if (removePayment.PaymentType == Payment.Payments.CreditCard)
                    {
                        Payments.RemoveAt(Payments.Count - 1);
                        Balance += removePayment.Amount;
                        Balance = Math.Round(Balance, 2);
                        SwitchPanels(new PaymentCreditTyped(Balance, (CreditPayment)removePayment));
                        return;
                    }
                    // Processed card payments cannot simply be reopened; the charge is voided
                    // asynchronously and VoidCompletedCallback shows a fresh card panel when the
                    // request completes.
                    if (removePayment.PaymentType == Payment.Payments.AuthCreditCard && removePayment is AuthCreditPayment)
                    {
                        Payments.RemoveAt(Payments.Count - 1);
                        Balance += removePayment.Amount;
                        Balance = Math.Round(Balance, 2);
                        AuthCreditPayment paymentRemove = (AuthCreditPayment)removePayment;

                        // The overlay covers the panels until VoidCompleted removes it.
                        this.Controls.Add(voiding);
                        voiding.BringToFront();

                        // Parent must be a Retail, whose AuthDotNet sends the void with a fallback
                        // to refund.
                        Retail r = (Retail)this.Parent;
                        r.AuthDotNet.BeginVoidTransactionWithRefundFallback( paymentRemove.CreditCardLast4, paymentRemove.TransactionID, paymentRemove.Amount,
                                                                            new AuthorizeDotNet.VoidCompletedDelegate(VoidCompletedCallback));
                        return;
                    }

                    // eCheck payments reopen their entry panel prefilled; no request is sent here.
                    if (removePayment.PaymentType == Payment.Payments.eCheck)
                    {
                        Payments.RemoveAt(Payments.Count - 1);
                        Balance += removePayment.Amount;
                        Balance = Math.Round(Balance, 2);
                        SwitchPanels(new PaymentECheck(Balance, (AuthorizeeCheckPayment)removePayment));
                        return;
                    }
                }
            }
            else if (control is PaymentReturnOptions)
            {
                Visible = false;
                if (backClicked != null)
                {
                    backClicked(this, new EventArgs());
                    return;
                }
            }
            else if (control is ReturnPaymentAmount)
            {
                ShowReturnPaymentOptions(false);
                return;
            }
            else
            {
                // Reached for any panel type not handled above; nothing else changes.
                MessageBox.Show("Unknown back button");
            }
        }

        /// <summary>
        /// Runs when the void request completes. Any error is shown first, then VoidCompleted is
        /// run through Invoke so its control changes happen on the thread that owns this control.
        /// </summary>
        private void VoidCompletedCallback(AuthorizeDotNetVoidTransactionDetails d)
        {
            if (!d.Success)
            {
                MessageBox.Show(d.ErrorText);
            }
            this.Invoke(new ShellLib.Globals.NoArgumentDelegate(VoidCompleted));
        }

        /// <summary>
        /// Removes the overlay and opens an empty processed card panel for the balance restored in
        /// OnBackClick, whether or not the void succeeded.
        /// </summary>
        private void VoidCompleted()
        {
            this.Controls.Remove(voiding);
            SwitchPanels(new PaymentCredit(Balance));
        }



        /// <summary>
        /// Advances from the current panel. Entry panels add their payment and go to options while
        /// money is still owed or to confirmation when it is not. The return screens assign refund
        /// amounts, and confirmation decides between receipt, more payment or more refund.
        /// </summary>
        private void OnNextClick(object sender, EventArgs e)
        {
            Control control = GetCurrentPanel();

            if (control is PaymentOptions)
            {
                PaymentOptions options = (PaymentOptions)control;
                // A payment type not listed here matches no case, so the options panel stays up.
                switch (options.paymentType)
                {
                    case PaymentOptions.PaymentType.cash:
                        SwitchPanels(new PaymentCash(Balance, Payment.Payments.Cash, options.UserDefinePaymentType));
                        break;
                    case PaymentOptions.PaymentType.charge:
                        // With card processing available the processed panel is used; otherwise
                        // the card details are only typed in and recorded.
                        if (Retail.CanProcessCreditCards)
                            SwitchPanels(new PaymentCredit(Balance));
                        else
                            SwitchPanels(new PaymentCreditTyped(Balance));
                        break;
                    case PaymentOptions.PaymentType.GiftCertificate:
                        SwitchPanels(new PaymentCash(Balance, Payment.Payments.GiftCertificate, string.Empty));
                        break;
                    case PaymentOptions.PaymentType.check:
                        SwitchPanels(new PaymentCheck(Balance));
                        break;
                    case PaymentOptions.PaymentType.invoice:
                        SwitchPanels(new PaymentCash(Balance, Payment.Payments.Invoice, string.Empty));
                        break;
                    case PaymentOptions.PaymentType.echeck:
                        SwitchPanels(new PaymentECheck(Balance));
                        break;
                    case PaymentOptions.PaymentType.debit:
                        SwitchPanels(new PaymentDebit(Balance));
                        break;

                }
                return;
            }
            if (control is PaymentReturnOptions)
            {
                // The amount screen gets the chosen type and the most that may be refunded by that
                // type.
                PaymentReturnOptions returnOptions = (PaymentReturnOptions)GetCurrentPanel();
                ReturnPaymentAmount paymentAmount = new ReturnPaymentAmount(returnOptions.PaymentTypeSelected, returnOptions.MaxAvailable);
                SwitchPanels(paymentAmount);
                return;
            }
            if (control is ReturnPaymentAmount)
            {
                ReturnPaymentAmount paymentAmount = (ReturnPaymentAmount)GetCurrentPanel();
                // With no amount entered nothing changes and the amount panel stays up.
                if (paymentAmount.EnteredAmount.HasValue)
                {
                    switch (paymentAmount.PaymentTypeSelected)
                    {
                        case Payment.Payments.ChargeBack:
                            ChargeTotalReturnAmount += paymentAmount.EnteredAmount.Value;
                            break;
                        case Payment.Payments.CheckBack:
                            CheckTotalReturnAmount += paymentAmount.EnteredAmount.Value;
                            break;
                        case Payment.Payments.CashBack:
                            CashTotalReturnAmount += paymentAmount.EnteredAmount.Value;
                            break;
                        case Payment.Payments.eCheckBack:
                            eCheckTotalReturnAmount += paymentAmount.EnteredAmount.Value;
                            break;
                    }

                    // A negative AvailableBalance means part of the refund is still unassigned.
                    // Example: Balance -30.00, cash 10.00 entered gives -20.00 and loops back to
                    // the options; 20.00 more gives zero and builds the refund entries.
                    if (AvailableBalance < 0)
                        ShowReturnPaymentOptions(false);
                    else
                    {
                        // Every entry recorded so far is discarded and replaced by the PaymentBack
                        // entries built below.
                        Payments.Clear();
                        // Now we have a total for return by payment type, but we still 
                        // need to get the specific AvailablePaymentReturn amounts
                        Retail r = (Retail)Parent;
                        // Without a parent the list stays empty and no confirmation is shown.
                        if (r == null)
                            return;
                        // Tracks how much has already been assigned to each original payment so
                        // later passes never assign more than its AmountAvailable.
                        Dictionary<AvailablePaymentReturn, decimal> subTotalByAvailPayment = new Dictionary<AvailablePaymentReturn, decimal>();
                        foreach (AvailablePaymentReturn avp in r.AvailablePaymentReturns)
                        {
                            subTotalByAvailPayment.Add(avp, 0);
                        }

                        // Check refunds run first in two passes: sources that take check but not
                        // cash, then any source that takes check. Example: A is check only with
                        // 25.00, B takes check and cash with 50.00, check refund 40.00: the first
                        // pass takes 25.00 from A, the second takes 15.00 from B, leaving 35.00 of
                        // B for cash.
                        if (CheckTotalReturnAmount > 0)
                        {
                            decimal remainingToRefund = CheckTotalReturnAmount;
                            // Only Check
                            foreach (AvailablePaymentReturn avp in r.AvailablePaymentReturns)
                            {
                                if (avp.IsAvailableAsCheck && !avp.IsAvailableAsCash && subTotalByAvailPayment[avp] < avp.AmountAvailable)
                                {
                                    decimal amountAvailFrom = avp.AmountAvailable - subTotalByAvailPayment[avp];
                                    decimal amountToApply = Math.Min(remainingToRefund, amountAvailFrom);
                                    // Refund entries carry negative amounts plus the original
                                    // payment and transaction ids they draw from.
                                    PaymentBack payCheckBack = new PaymentBack(0m - amountToApply, Payment.Payments.CheckBack, avp.PaymentID, avp.TransactionID, null);
                                    Payments.Add(payCheckBack);
                                    remainingToRefund -= amountToApply;
                                    subTotalByAvailPayment[avp] += amountToApply;
                                    if (remainingToRefund <= 0)
                                        break;
                                }
                            }
                            //All Check
                            foreach (AvailablePaymentReturn avp in r.AvailablePaymentReturns)
                            {
                                if (avp.IsAvailableAsCheck && subTotalByAvailPayment[avp] < avp.AmountAvailable)
                                {
                                    decimal amountAvailFrom = avp.AmountAvailable - subTotalByAvailPayment[avp];
                                    decimal amountToApply = Math.Min(remainingToRefund, amountAvailFrom);
                                    PaymentBack payCheckBack = new PaymentBack(0m - amountToApply, Payment.Payments.CheckBack, avp.PaymentID, avp.TransactionID, null);
                                    Payments.Add(payCheckBack);
                                    remainingToRefund -= amountToApply;
                                    subTotalByAvailPayment[avp] += amountToApply;
                                    if (remainingToRefund <= 0)
                                        break;
                                }
                            }
                        }
                        // Cash runs after check, so it only draws from what the check passes left.
                        if (CashTotalReturnAmount > 0)
                        {
                            decimal remainingToRefund = CashTotalReturnAmount;
                            foreach (AvailablePaymentReturn avp in r.AvailablePaymentReturns)
                            {
                                if (avp.IsAvailableAsCash && subTotalByAvailPayment[avp] < avp.AmountAvailable)
                                {
                                    decimal amountAvailFrom = avp.AmountAvailable - subTotalByAvailPayment[avp];
                                    decimal amountToApply = Math.Min(remainingToRefund, amountAvailFrom);
                                    PaymentBack payCashBack = new PaymentBack(0m - amountToApply, Payment.Payments.CashBack, avp.PaymentID, avp.TransactionID, null);
                                    Payments.Add(payCashBack);
                                    remainingToRefund -= amountToApply;
                                    subTotalByAvailPayment[avp] += amountToApply;
                                    if (remainingToRefund <= 0)
                                        break;
                                }
                            }
                        }
                        // Charge refunds draw only from sources marked as chargeable, after check
                        // and cash have taken their share.
                        if (ChargeTotalReturnAmount > 0)
                        {
                            decimal remainingToRefund = ChargeTotalReturnAmount;
                            foreach (AvailablePaymentReturn avp in r.AvailablePaymentReturns)
                            {
                                if (avp.IsAvailableAsCharge && subTotalByAvailPayment[avp] < avp.AmountAvailable)
                                {
                                    decimal amountAvailFrom = avp.AmountAvailable - subTotalByAvailPayment[avp];
                                    decimal amountToApply = Math.Min(remainingToRefund, amountAvailFrom);
                                    PaymentBack payChargeBack;
                                    // A reference transaction id marks a processed card payment.
                                    // Its refund becomes AuthChargeBack so it goes back through
                                    // the processor with that id. Without the id it is a plain
                                    // ChargeBack.
                                    if (!string.IsNullOrEmpty(avp.RefTransactionID))
                                        payChargeBack = new PaymentBack(0m - amountToApply, Payment.Payments.AuthChargeBack, avp.PaymentID, avp.TransactionID, avp.DisplayText);
                                    else
                                        payChargeBack = new PaymentBack(0m - amountToApply, Payment.Payments.ChargeBack, avp.PaymentID, avp.TransactionID, avp.DisplayText);
                                    // The reference id is copied in both cases so the upload has
                                    // it for either refund type.
                                    payChargeBack.RefTransactionID = avp.RefTransactionID;
                                    Payments.Add(payChargeBack);
                                    remainingToRefund -= amountToApply;
                                    subTotalByAvailPayment[avp] += amountToApply;
                                    if (remainingToRefund <= 0)
                                        break;
                                }
                            }
                        }
                        // eCheck refunds run last and draw only from sources marked as eCheck.
                        if (eCheckTotalReturnAmount > 0)
                        {
                            decimal remainingToRefund = eCheckTotalReturnAmount;
                            foreach (AvailablePaymentReturn avp in r.AvailablePaymentReturns)
                            {
                                if (avp.IsAvailableAseCheck && subTotalByAvailPayment[avp] < avp.AmountAvailable)
                                {
                                    decimal amountAvailFrom = avp.AmountAvailable - subTotalByAvailPayment[avp];
                                    decimal amountToApply = Math.Min(remainingToRefund, amountAvailFrom);
                                    PaymentBack payeCheckBack;
                                    payeCheckBack = new PaymentBack(0m - amountToApply, Payment.Payments.eCheckBack, avp.PaymentID, avp.TransactionID, avp.DisplayText);
                                    payeCheckBack.RefTransactionID = avp.RefTransactionID;
                                    Payments.Add(payeCheckBack);
                                    remainingToRefund -= amountToApply;
                                    subTotalByAvailPayment[avp] += amountToApply;
                                    if (remainingToRefund <= 0)
                                        break;
                                }
                            }
                        }
                        // Confirmation shows the sale total with the refund entries built above.
                        PaymentConfirmation confirm = new PaymentConfirmation(Total, Payments);
                        SwitchPanels(confirm);
                    }
                }
                return;
            }
            // Typed card payments are recorded as entered, with no processor call here.
            if (control is PaymentCreditTyped)
            {
                // This works for NOT credit card processing
                PaymentCreditTyped ccPayment = (PaymentCreditTyped)GetCurrentPanel();
                // The later type checks below test the same captured control, so normally only the
                // branch for this panel's type runs.
                CreditPayment cc = ccPayment.payment;
                Payments.Add(cc);
                Balance -= cc.Amount;
                Balance = Math.Round(Balance, 2);
                if (Balance > 0)
                {
                    PaymentOptions options = new PaymentOptions(Balance);
                    SwitchPanels(options);
                    return;
                }
                PaymentConfirmation conf = new PaymentConfirmation(Total, Payments);
                SwitchPanels(conf);
            }
            // Card payment taken through the processed card panel; it is recorded the same way as
            // a typed one.
            if (control is PaymentCredit)
            {
                // This works for WITH credit card processing
                PaymentCredit ccPayment = (PaymentCredit)GetCurrentPanel();
                AuthCreditPayment cc = ccPayment.payment;
                Payments.Add(cc);
                Balance -= cc.Amount;
                Balance = Math.Round(Balance, 2);
                if (Balance > 0)
                {
                    PaymentOptions options = new PaymentOptions(Balance);
                    SwitchPanels(options);
                    return;
                }
                PaymentConfirmation conf = new PaymentConfirmation(Total, Payments);
                SwitchPanels(conf);
            }
            if (control is PaymentCheck)
            {
                PaymentCheck checkPayment = (PaymentCheck)GetCurrentPanel();
                CheckPayment check = checkPayment.payment;
                Payments.Add(check);
                Balance -= check.Amount;
                Balance = Math.Round(Balance, 2);
                if (Balance > 0)
                {
                    PaymentOptions options = new PaymentOptions(Balance);
                    SwitchPanels(options);
                    return;
                }
                PaymentConfirmation conf = new PaymentConfirmation(Total, Payments);
                SwitchPanels(conf);
            }
            if (control is PaymentCash)
            {
                PaymentCash cashPayment = (PaymentCash)GetCurrentPanel();
                Payment cash = cashPayment.payment;
                Payments.Add(cash);
                // Any tender entered on PaymentCash that exceeds the balance is kept in full, and
                // the difference is added as a negative CashBack entry. Example: Balance 17.35,
                // 20.00 given gives a change entry of -2.65 and Balance 0.
                if (cash.Amount > Balance)
                {
                    Payment cb = new Payment();
                    cb.PaymentType = Payment.Payments.CashBack;
                    cb.Amount = cash.Amount - Balance;
                    // Rounds the change to whole cents by scaling to cents, rounding and scaling
                    // back.
                    cb.Amount = Math.Round(cb.Amount * 100, 0);
                    cb.Amount = cb.Amount / 100;
                    // Forces the change entry negative so the payments sum to exactly the amount
                    // owed.
                    cb.Amount = -Math.Abs(cb.Amount);
                    Payments.Add(cb);
                    Balance = 0;
                }
                else
                {
                    Balance -= cash.Amount;
                    Balance = Math.Round(Balance, 2);
                }
                if (Balance > 0)
                {
                    PaymentOptions options = new PaymentOptions(Balance);
                    SwitchPanels(options);
                    return;
                }
                PaymentConfirmation conf = new PaymentConfirmation(Total, Payments);
                SwitchPanels(conf);
            }
            if (control is PaymentECheck)
            {
                // eCheck payment is added with its full amount; no overpayment change applies.
                PaymentECheck checkPayment = (PaymentECheck)GetCurrentPanel();
                AuthorizeeCheckPayment check = checkPayment.eCheckPayment;
                Payments.Add(check);
                Balance -= check.Amount;
                Balance = Math.Round(Balance, 2);
                if (Balance > 0)
                {
                    PaymentOptions options = new PaymentOptions(Balance);
                    SwitchPanels(options);
                    return;
                }
                PaymentConfirmation conf = new PaymentConfirmation(Total, Payments);
                SwitchPanels(conf);
            }
            // Debit payments follow the same add-and-deduct path as check and card.
            if (control is PaymentDebit)
            {
                Payment debit = ((PaymentDebit)GetCurrentPanel()).payment;
                Payments.Add(debit);
                Balance -= debit.Amount;
                Balance = Math.Round(Balance, 2);
                if (Balance > 0)
                {
                    SwitchPanels(new PaymentOptions(Balance));
                    return;
                }
                SwitchPanels(new PaymentConfirmation(Total, Payments));
            }
            // Recomputes the balance from scratch instead of trusting the running value:
            // CalculateBalance resets Balance to Total, then every payment is rounded to cents and
            // subtracted. Example: Total 17.35 with payments 20.00 and -2.65 gives 0 and goes to
            // the receipt.
            if (control is PaymentConfirmation)
            {
                CalculateBalance();
                for (int index = 0; index < Payments.Count; index++)
                {
                    Payment pay = (Payment)Payments[index];
                    // Rounds the stored payment amounts themselves, so the uploaded amounts match
                    // this sum.
                    pay.Amount = Math.Round(pay.Amount * 100, 0);
                    pay.Amount = pay.Amount / 100;
                    Balance -= pay.Amount;
                    Balance = Math.Round(Balance * 100, 0);
                    Balance /= 100;
                    Balance = Math.Round(Balance, 2);
                }
                // A zero balance completes the sale: receiptPrinter must be created before
                // UploadSale, which calls into it.
                if (Balance == 0)
                {
                    Retail retail = (Retail)Parent;
                    receiptPrinter = new ReceiptPrinter(this, ShellLib.Globals.Server, ShellLib.Globals.Token);
                    SwitchPanels(receiptPrinter);
                    UploadSale();
                }
                else if (Balance > 0)
                {
                    PaymentOptions options = new PaymentOptions(Balance);
                    SwitchPanels(options);
                }
                else if (Balance < 0)
                {
                    CashTotalReturnAmount = 0;
                    CheckTotalReturnAmount = 0;
                    ChargeTotalReturnAmount = 0;
                    eCheckTotalReturnAmount = 0;
                    foreach (Payment p in Payments)
                    {
                        switch (p.PaymentType)
                        {
                            case Payment.Payments.CashBack:
                                CashTotalReturnAmount += 0 - p.Amount;
                                break;
                            case Payment.Payments.CheckBack:
                                CheckTotalReturnAmount += 0 - p.Amount;
                                break;
                            case Payment.Payments.ChargeBack:
                                ChargeTotalReturnAmount += 0 - p.Amount;
                                break;
                            case Payment.Payments.AuthChargeBack:
                                ChargeTotalReturnAmount += 0 - p.Amount;
                                break;
                            case Payment.Payments.eCheckBack:
                                eCheckTotalReturnAmount += 0 - p.Amount;
                                break;
                        }
                    }
                    Balance -= CashTotalReturnAmount;
                    Balance -= CheckTotalReturnAmount;
                    Balance -= ChargeTotalReturnAmount;
                    Balance -= eCheckTotalReturnAmount;
                    ShowReturnPaymentOptions(false);
                }
            }
        }

        /// <summary>
        /// Shows the return options screen with the unassigned amount, the current per-type totals
        /// and the sale lines marked as return items.
        /// </summary>
        private void ShowReturnPaymentOptions(bool AutoClickNext)
        {
            ArrayList returnItems = new ArrayList();
            for (int i = 0; i < saleItems.Count; i++)
            {
                SaleItem item = (SaleItem)saleItems[i];
                if (item.itemType == SaleItem.ItemType.returnitem)
                {
                    returnItems.Add(saleItems[i]);
                }
            }
            SwitchPanels(new PaymentReturnOptions(AvailableBalance, returnItems, CashTotalReturnAmount, CheckTotalReturnAmount, ChargeTotalReturnAmount, eCheckTotalReturnAmount, AutoClickNext));
        }


		/// <summary>
		/// Sends the sale lines, tax rate, payments, customer and comment through receiptPrinter,
		/// which must already be created.
		/// </summary>
		private void UploadSale()
		{
            receiptPrinter.UploadSale(saleItems, Tax, Payments, CustomerId,Comment,customerInfo);
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(440, 368);
            this.panel1.TabIndex = 27;
            // 
            // Checkout
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.panel1);
            this.Name = "Checkout";
            this.Size = new System.Drawing.Size(440, 368);
            this.Load += new System.EventHandler(this.Checkout_Load);
            this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Chooses the first panel from the sign of Balance computed in the constructor: options
		/// when money is owed, confirmation with no payments when nothing is owed, and return
		/// options when money is due back.
		/// </summary>
		private void Checkout_Load(object sender, System.EventArgs e)
		{
			this.PerformLayout();
		    // Rounds to cents before the sign tests so a tiny fraction does not pick the wrong
		    // branch.
		    Balance = Math.Round(Balance, 2);

		    if (Balance > 0)
		    {
		        SwitchPanels( new PaymentOptions( Balance ) );
		        return;
		    }
		    if (Balance == 0)
		    {
                PaymentConfirmation conf = new PaymentConfirmation(Total, Payments);
                SwitchPanels(conf);
                return;
		    }
		    if(Balance < 0)
		    {
		        ShowReturnPaymentOptions(false);
            }
		}
	}
}
