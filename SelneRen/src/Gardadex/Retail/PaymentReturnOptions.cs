/*
 * Lets the cashier choose how a return is refunded (check, cash, credit card or eCheck), and
 * enables only the methods with money left. On load it either requests the refundable payments for
 * the returned items' transactions, or recomputes right away when earlier cash, check or charge
 * amounts were passed in. The reply is parsed by onPaymentReturnOptionsData into the Retail
 * parent's AvailablePaymentReturns, which then invokes EnablePaymentOptions. That method totals
 * each method, subtracts amounts already used, caps them at the balance and enables buttons. A
 * loading overlay covers the panel until then, and picking a method records PaymentTypeSelected
 * before NextClick.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ShellLib;

namespace SelneRen.Gardadex.Retail
{
	public class PaymentReturnOptions : PaymentBase
	{
		private System.Windows.Forms.Label label1;
		private System.Collections.ArrayList returnItems;
		private SelneRen.Gardadex.Stats.CarrierScrub.LoadingControl loading;
		private SelneRen.Gardadex.UI.AquaButton Check;
		private SelneRen.Gardadex.UI.AquaButton CashBack;
		private SelneRen.Gardadex.UI.AquaButton ChargeBack;
        /// <summary>
        /// These per-method totals are rebuilt by EnablePaymentOptions and shown in the labels next
        /// to each button.
        /// </summary>
        private decimal CashTotalAvailable = 0;
        private decimal CheckTotalAvailable = 0;
        private decimal ChargeTotalAvailable = 0;
        private decimal eCheckTotalAvailable = 0;
        /// <summary>
        /// CheckExclusiveAmount is the part of the check total that comes from refunds that cannot
        /// also go out as cash.
        /// </summary>
        private decimal CheckExclusiveAmount = 0;

		/// <summary>
		/// Gives the capped total for whichever method was picked. It returns 0 before any button
		/// has been clicked.
		/// </summary>
		public decimal MaxAvailable
		{
			get {
				if (PaymentTypeSelected == Payment.Payments.CashBack)      return CashTotalAvailable;
				if (PaymentTypeSelected == Payment.Payments.CheckBack)     return CheckTotalAvailable;
				if (PaymentTypeSelected == Payment.Payments.ChargeBack)    return ChargeTotalAvailable;
                if (PaymentTypeSelected == Payment.Payments.eCheckBack)    return eCheckTotalAvailable;

				return 0;
			}
		}
		/// <summary>
		/// The balance may arrive with either sign; the caps in EnablePaymentOptions use its
		/// magnitude, so -40 and 40 both cap at 40.
		/// </summary>
		private decimal AbsBalance { get { return Math.Abs(Balance); } }
		private decimal Balance;

		private System.Windows.Forms.Label label6;
		private SelneRen.Gardadex.UI.AquaButton BackButton;
		private System.Collections.ArrayList Payments;

		/// <summary>
		/// Each button's click handler sets this field before calling NextClick.
		/// </summary>
		public Payment.Payments PaymentTypeSelected;
        private System.Windows.Forms.Label CheckLabel;
        private System.Windows.Forms.Label CashLabel;
        private System.Windows.Forms.Label ChargeLabel;
        /// <summary>
        /// When set, the single enabled method is clicked for the user once the options are
        /// computed.
        /// </summary>
        private bool AutoClickNextIfPossible;
        /// <summary>
        /// These hold amounts already paid out per method earlier in this return, and they are
        /// subtracted from what is still available.
        /// </summary>
        private decimal TotalCashUsedPreviously;
        private decimal TotalCheckUsedPreviously;
        private decimal TotalChargeUsedPreviously;
        private decimal TotaleCheckUsedPreviously;

		/// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Label BalanceDueLabel;
        private System.Windows.Forms.Label eCheckLabel;
        private SelneRen.Gardadex.UI.AquaButton eCheck;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The arguments are stored before InitializeComponent, and the Load handler reads them.
        /// </summary>
        public PaymentReturnOptions(decimal Balance, ArrayList returnItems, decimal TotalCashUsed, decimal TotalCheckUsed, decimal TotalChargeUsed, decimal TotaleCheckUsed, bool AutoClickNextIfPossible)
        {
            this.returnItems = returnItems;
            this.Payments = Payments;
            this.Balance = Balance;
            TotalCashUsedPreviously = TotalCashUsed;
            TotalCheckUsedPreviously = TotalCheckUsed;
            TotalChargeUsedPreviously = TotalChargeUsed;
            TotaleCheckUsedPreviously = TotaleCheckUsed;
            this.AutoClickNextIfPossible = AutoClickNextIfPossible;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The overlay fills the panel and sits above the buttons, which also start disabled.
            // It stays until EnablePaymentOptions removes it.
            loading = new SelneRen.Gardadex.Stats.CarrierScrub.LoadingControl();
            loading.LoadingControlText = "Loading Payment Options";
            loading.Dock = DockStyle.Fill;
            Controls.Add(loading);
            loading.BringToFront();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary> 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.CashBack = new SelneRen.Gardadex.UI.AquaButton();
            this.Check = new SelneRen.Gardadex.UI.AquaButton();
            this.ChargeBack = new SelneRen.Gardadex.UI.AquaButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.BackButton = new SelneRen.Gardadex.UI.AquaButton();
            this.CheckLabel = new System.Windows.Forms.Label();
            this.CashLabel = new System.Windows.Forms.Label();
            this.ChargeLabel = new System.Windows.Forms.Label();
            this.BalanceDueLabel = new System.Windows.Forms.Label();
            this.eCheckLabel = new System.Windows.Forms.Label();
            this.eCheck = new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            // 
            // CashBack
            // 
            this.CashBack.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.CashBack.BackColor = System.Drawing.SystemColors.Window;
            this.CashBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CashBack.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CashBack.Enabled = false;
            this.CashBack.Location = new System.Drawing.Point(77, 115);
            this.CashBack.Name = "CashBack";
            this.CashBack.Size = new System.Drawing.Size(96, 30);
            this.CashBack.TabIndex = 2;
            this.CashBack.Text = "Cash Back";
            this.CashBack.UseVisualStyleBackColor = false;
            this.CashBack.Click += new System.EventHandler(this.Cash_Click);
            // 
            // Check
            // 
            this.Check.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.Check.BackColor = System.Drawing.SystemColors.Window;
            this.Check.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Check.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Check.Enabled = false;
            this.Check.Location = new System.Drawing.Point(77, 80);
            this.Check.Name = "Check";
            this.Check.Size = new System.Drawing.Size(96, 30);
            this.Check.TabIndex = 1;
            this.Check.Text = "Check";
            this.Check.UseVisualStyleBackColor = false;
            this.Check.Click += new System.EventHandler(this.Check_Click);
            // 
            // ChargeBack
            // 
            this.ChargeBack.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.ChargeBack.BackColor = System.Drawing.SystemColors.Window;
            this.ChargeBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ChargeBack.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ChargeBack.Enabled = false;
            this.ChargeBack.Location = new System.Drawing.Point(77, 150);
            this.ChargeBack.Name = "ChargeBack";
            this.ChargeBack.Size = new System.Drawing.Size(96, 30);
            this.ChargeBack.TabIndex = 3;
            this.ChargeBack.Text = "Credit Card";
            this.ChargeBack.UseVisualStyleBackColor = false;
            this.ChargeBack.Click += new System.EventHandler(this.Charge_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(328, 32);
            this.label1.TabIndex = 33;
            this.label1.Text = "How would the customer like their money back?";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.Dock = System.Windows.Forms.DockStyle.Top;
            this.label6.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(344, 32);
            this.label6.TabIndex = 35;
            this.label6.Text = "Return Payment Options";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BackButton
            // 
            this.BackButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
            this.BackButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(228)))));
            this.BackButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BackButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BackButton.Location = new System.Drawing.Point(12, 213);
            this.BackButton.Name = "BackButton";
            this.BackButton.Size = new System.Drawing.Size(75, 30);
            this.BackButton.TabIndex = 62;
            this.BackButton.Text = "Back";
            this.BackButton.UseVisualStyleBackColor = false;
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // CheckLabel
            // 
            this.CheckLabel.AutoSize = true;
            this.CheckLabel.Location = new System.Drawing.Point(175, 87);
            this.CheckLabel.Name = "CheckLabel";
            this.CheckLabel.Size = new System.Drawing.Size(92, 13);
            this.CheckLabel.TabIndex = 63;
            this.CheckLabel.Text = "$999.99 Available";
            // 
            // CashLabel
            // 
            this.CashLabel.AutoSize = true;
            this.CashLabel.Location = new System.Drawing.Point(175, 122);
            this.CashLabel.Name = "CashLabel";
            this.CashLabel.Size = new System.Drawing.Size(92, 13);
            this.CashLabel.TabIndex = 64;
            this.CashLabel.Text = "$999.99 Available";
            // 
            // ChargeLabel
            // 
            this.ChargeLabel.AutoSize = true;
            this.ChargeLabel.Location = new System.Drawing.Point(175, 157);
            this.ChargeLabel.Name = "ChargeLabel";
            this.ChargeLabel.Size = new System.Drawing.Size(92, 13);
            this.ChargeLabel.TabIndex = 65;
            this.ChargeLabel.Text = "$999.99 Available";
            // 
            // BalanceDueLabel
            // 
            this.BalanceDueLabel.AutoSize = true;
            this.BalanceDueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BalanceDueLabel.Location = new System.Drawing.Point(88, 39);
            this.BalanceDueLabel.Name = "BalanceDueLabel";
            this.BalanceDueLabel.Size = new System.Drawing.Size(169, 16);
            this.BalanceDueLabel.TabIndex = 66;
            this.BalanceDueLabel.Text = "Customer Due : $999.99";
            this.BalanceDueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // eCheckLabel
            // 
            this.eCheckLabel.AutoSize = true;
            this.eCheckLabel.Location = new System.Drawing.Point(175, 190);
            this.eCheckLabel.Name = "eCheckLabel";
            this.eCheckLabel.Size = new System.Drawing.Size(92, 13);
            this.eCheckLabel.TabIndex = 68;
            this.eCheckLabel.Text = "$999.99 Available";
            // 
            // eCheck
            // 
            this.eCheck.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.eCheck.BackColor = System.Drawing.SystemColors.Window;
            this.eCheck.Cursor = System.Windows.Forms.Cursors.Hand;
            this.eCheck.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.eCheck.Enabled = false;
            this.eCheck.Location = new System.Drawing.Point(77, 183);
            this.eCheck.Name = "eCheck";
            this.eCheck.Size = new System.Drawing.Size(96, 30);
            this.eCheck.TabIndex = 67;
            this.eCheck.Text = "eCheck";
            this.eCheck.UseVisualStyleBackColor = false;
            this.eCheck.Click += new System.EventHandler(this.eCheck_Click);
            // 
            // PaymentReturnOptions
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.eCheckLabel);
            this.Controls.Add(this.eCheck);
            this.Controls.Add(this.BalanceDueLabel);
            this.Controls.Add(this.ChargeLabel);
            this.Controls.Add(this.CashLabel);
            this.Controls.Add(this.CheckLabel);
            this.Controls.Add(this.BackButton);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.ChargeBack);
            this.Controls.Add(this.Check);
            this.Controls.Add(this.CashBack);
            this.Controls.Add(this.label1);
            this.Name = "PaymentReturnOptions";
            this.Size = new System.Drawing.Size(344, 255);
            this.Load += new System.EventHandler(this.PaymentReturnOptions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		#region events
		private void Next_Click(object sender, System.EventArgs e)
		{
            NextClick();
		}

		/// <summary>
		/// Each method button records its type before NextClick so that MaxAvailable answers for
		/// that method.
		/// </summary>
		private void Cash_Click(object sender, System.EventArgs e)
		{
			PaymentTypeSelected = Payment.Payments.CashBack;
			NextClick();
		}

		private void Check_Click(object sender, System.EventArgs e)
		{
			PaymentTypeSelected = Payment.Payments.CheckBack;
			NextClick();
		}

		private void Charge_Click(object sender, System.EventArgs e)
		{
			PaymentTypeSelected = Payment.Payments.ChargeBack;
			NextClick();
		}

        private void eCheck_Click(object sender, System.EventArgs e)
        {
            PaymentTypeSelected = Payment.Payments.eCheckBack;
            NextClick();
        }
		#endregion

        /// <summary>
        /// Handles the refund lookup reply: every payments_available_for_refund element becomes one
        /// AvailablePaymentReturn in the Retail parent's list.
        /// </summary>
        private void onPaymentReturnOptionsData(System.Xml.XmlTextReader xmlReader, object objectToSendBack)
        {
            Retail theRetail = Retail.FindRetailParent(this);
            // Both lists are cleared first so a repeated lookup cannot duplicate entries or keep
            // stale used amounts.
            theRetail.AvailablePaymentReturns.Clear();
            theRetail.UsedPaymentReturns.Clear();

            xmlReader.MoveToFirstAttribute();
            // The reader is advanced one node at a time to the end of the document, and only
            // elements with the matching name are kept.
            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "payments_available_for_refund")
                {
                    decimal amountStillAvailable = 0;
                    try
                    {
                        // An unparseable amount is treated as 0 instead of stopping the parse.
                        amountStillAvailable = Convert.ToDecimal(xmlReader.GetAttribute("amount_still_available"));
                    }
                    catch(Exception)
                    {
                        amountStillAvailable = 0;
                    }
                    AvailablePaymentReturn availableRefund = new AvailablePaymentReturn(xmlReader.GetAttribute("transaction_id"), xmlReader.GetAttribute("payment_id"), amountStillAvailable, xmlReader.GetAttribute("payment_type"), xmlReader.GetAttribute("ref_transaction_id"), xmlReader.GetAttribute("display_text"));

                    if (Convert.ToBoolean(xmlReader.GetAttribute("past_sunset")))
                    {
                        availableRefund.PastSunset = true;
                    }

                    theRetail.AvailablePaymentReturns.Add(availableRefund);
                }

                xmlReader.Read(); 
            }

            // Invoke runs EnablePaymentOptions on the thread that owns this control, so the
            // button, label and overlay changes happen there.
            Invoke(new Globals.NoArgumentDelegate(EnablePaymentOptions));
        }

		/// <summary>
		/// Turns the Retail list of refundable payments into one capped amount per method, and then
		/// enables the buttons and fills the labels.
		/// </summary>
		private void EnablePaymentOptions()
		{
            // The totals are reset so that a second run does not add to the previous results.
            CashTotalAvailable = 0;
            CheckTotalAvailable = 0;
            ChargeTotalAvailable = 0;
            eCheckTotalAvailable = 0;
            // One refund can count toward several methods, so the totals overlap and are not meant
            // to be summed.
            foreach (AvailablePaymentReturn availableRefund in Retail.AvailablePaymentReturns)
            {
                if (availableRefund.IsAvailableAsCash)
                {
                    CashTotalAvailable += availableRefund.AmountAvailable;
                }
                if (availableRefund.IsAvailableAsCharge)
                {
                    ChargeTotalAvailable += availableRefund.AmountAvailable;
                }
                if (availableRefund.IsAvailableAsCheck)
                {
                    CheckTotalAvailable += availableRefund.AmountAvailable;
                    // Check-only money is tracked separately because check payouts use it first,
                    // before taking from money that cash could also use.
                    if (!availableRefund.IsAvailableAsCash)
                        CheckExclusiveAmount += availableRefund.AmountAvailable;
                }
                if (availableRefund.IsAvailableAseCheck)
                {
                    eCheckTotalAvailable += availableRefund.AmountAvailable;
                }
            }


            CheckTotalAvailable -= TotalCheckUsedPreviously;
            ChargeTotalAvailable -= TotalChargeUsedPreviously;
            eCheckTotalAvailable -= TotaleCheckUsedPreviously;

            #region Show and hide options based on user selection
            // Example: refund A of 30 can go as cash or check, and refund B of 20 as check only.
            // That gives cash 30, check 50 and exclusive 20. If 25 was already paid by check,
            // check drops to 25, and the 5 that check-only money could not cover comes off cash,
            // leaving 25.
            if (CheckExclusiveAmount < TotalCheckUsedPreviously)
            {
                Decimal leftover = TotalCheckUsedPreviously - CheckExclusiveAmount;
                CashTotalAvailable -= leftover;
            }
            CashTotalAvailable -= TotalCashUsedPreviously;
            CheckTotalAvailable -= TotalCashUsedPreviously;


            // Each total is held between 0 and the absolute balance. With a balance of -40, a cash
            // total of 60 becomes 40, and -5 becomes 0.
            if (CashTotalAvailable > AbsBalance)
            {
                CashTotalAvailable = AbsBalance;
            }
            else if (CashTotalAvailable < 0)
            {
                CashTotalAvailable = 0;
            }
            if (CheckTotalAvailable > AbsBalance)
            {
                CheckTotalAvailable = AbsBalance;
            }
            else if (CheckTotalAvailable < 0)
            {
                CheckTotalAvailable = 0;
            }
            if (ChargeTotalAvailable > AbsBalance)
            {
                ChargeTotalAvailable = AbsBalance;
            }
            else if (ChargeTotalAvailable < 0)
            {
                ChargeTotalAvailable = 0;
            }
            if (eCheckTotalAvailable > AbsBalance)
            {
                eCheckTotalAvailable = AbsBalance;
            }
            else if (eCheckTotalAvailable < 0)
            {
                eCheckTotalAvailable = 0;
            }

            // A method is offered only when its capped total is above zero.
            CashBack.Enabled = (CashTotalAvailable > 0);
            Check.Enabled = (CheckTotalAvailable > 0);
            ChargeBack.Enabled = (ChargeTotalAvailable > 0);
            eCheck.Enabled = eCheckTotalAvailable > 0;

            // Labels are written only for positive totals; the others keep the empty text set in
            // Load. The amount uses the decimal's default text, not currency formatting.
            if (CashTotalAvailable > 0)
            {
                CashLabel.Text = "$" + CashTotalAvailable + " Available";
            }
            if (ChargeTotalAvailable > 0)
            {
                ChargeLabel.Text = "$" + ChargeTotalAvailable + " Available";
            }
            if (CheckTotalAvailable > 0)
            {
                CheckLabel.Text = "$" + CheckTotalAvailable + " Available";
            }
            if (eCheckTotalAvailable > 0)
            {
                eCheckLabel.Text = "$" + eCheckTotalAvailable + " Available";
            }

            #endregion

            // Auto-advance happens only when exactly one method is enabled. The click returns
            // early and skips removing the overlay.
            if (AutoClickNextIfPossible && (CashBack.Enabled && !Check.Enabled && !ChargeBack.Enabled && !eCheck.Enabled))
            {
                CashBack.PerformClick();
                return;
            }
            else if (AutoClickNextIfPossible && (!CashBack.Enabled && Check.Enabled && !ChargeBack.Enabled && !eCheck.Enabled))
            {
                Check.PerformClick();
                return;
            }
            else if (AutoClickNextIfPossible && (!CashBack.Enabled && !Check.Enabled && ChargeBack.Enabled && !eCheck.Enabled))
            {
                ChargeBack.PerformClick();
                return;

            }
            else if (AutoClickNextIfPossible && (!CashBack.Enabled && !Check.Enabled && !ChargeBack.Enabled && eCheck.Enabled))
            {
                eCheck.PerformClick();
                return;
            }
            
            // The overlay comes off here, including when no method is enabled, so the user can
            // still press Back.
            Controls.Remove(loading);

		}

		/// <summary>
		/// Clears the placeholder label texts and shows the balance, then starts the lookup or the
		/// direct recompute.
		/// </summary>
		private void PaymentReturnOptions_Load(object sender, System.EventArgs e)
		{
			CheckLabel.Text = "";
			CashLabel.Text = "";
			ChargeLabel.Text = "";
            eCheckLabel.Text = "";

            BalanceDueLabel.Text = "Customer Due : " + Balance.ToString("C");

			try 
			{
                // With no earlier cash, charge or check payouts, the refundable payments are
                // fetched fresh. Otherwise the list already held by Retail is reused.
                if (TotalCashUsedPreviously + TotalChargeUsedPreviously + TotalCheckUsedPreviously == 0)
                {
                    System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
                    for (int i = 0; i < returnItems.Count; ++i)
                    {
                        ReturnSaleItem rsi = (ReturnSaleItem)returnItems[i];

                        // Keys are indexed by position, for example
                        // "return_item[0][transaction_id]" for the first returned item.
                        nvc.Add("return_item[" + i + "][transaction_id]", rsi.TransactionId.ToString());
                    }

                    // The reply is delivered to onPaymentReturnOptionsData, which fills the list
                    // and then enables the options.
                    Globals.uploadDataAsync(false, false, "retail/return_item_payments.php", nvc, new Globals.XmlCallBack(onPaymentReturnOptionsData), true, null);
                }
                else
                {
                    EnablePaymentOptions();
                }
			}
			catch(Exception ex)
			{
                // On failure the error is reported and shown, and the overlay stays in place.
                ShellLib.Globals.HandleUnexpectedError(ex);
                MessageBox.Show("Unable to lookup item!\n" + ex.Message);
                return;
			}
		}

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			BackClick();
		}

        private delegate void PaymentReturnOptionsDelegate();
	
	}
}
