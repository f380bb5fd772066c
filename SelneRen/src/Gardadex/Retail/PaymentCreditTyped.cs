/*
 * Records a card payment that was approved on a separate terminal, with no gateway call. The first
 * constructor creates a blank CreditPayment and fills the amount with the balance. The editing
 * constructor runs that first, then puts in the given payment and shows its values, so Next writes
 * into that same object. Next checks the amount, card number and expiry in that order, stopping at
 * the first failure. It then copies the fields into payment and raises NextClick.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// A card payment taken on the store's own terminal, for a store without card processing:
	/// the card and the terminal's approval code are recorded. Up to the balance due.
	/// </summary>
	public class PaymentCreditTyped : PaymentBase
	{
		public CreditPayment payment;
		private decimal Balance;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label BalanceLabel;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.TextBoxChain Amount;
		private System.Windows.Forms.Label label3;
		private SelneRen.Gardadex.UI.TextBoxChain CardNumber;
		private System.Windows.Forms.Label label4;
		private SelneRen.Gardadex.UI.TextBoxChain ExpirationMM;
		private SelneRen.Gardadex.UI.TextBoxChain ExpirationYYYY;
		private System.Windows.Forms.Label label5;
		private SelneRen.Gardadex.UI.TextBoxChain ApprovalCode;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public PaymentCreditTyped(decimal Balance)
		{
			InitializeComponent();
			// This is replaced when the editing constructor is used.
			payment = new CreditPayment();
			this.Balance = Balance;
			BalanceLabel.Text = "Balance: " + Balance.ToString("C");
			Amount.Text = Balance.ToString("0.00");
		}

		/// <summary>
		/// Editing constructor: the payment taken back, shown again.
		/// </summary>
		public PaymentCreditTyped(decimal Balance, CreditPayment payment) : this(Balance)
		{
			// this(Balance) has already run, so the blank payment and the balance-filled amount
			// are overwritten here.
			this.payment = payment;
			Amount.Text = payment.Amount.ToString("0.00");
			CardNumber.Text = payment.CreditCardNumber;
			// A month of 7 shows as "07".
			ExpirationMM.Text = payment.ExpirationMonth.ToString("00");
			ExpirationYYYY.Text = payment.ExpirationYear.ToString();
			ApprovalCode.Text = payment.ApprovalCode;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.BalanceLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.Amount = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label3 = new System.Windows.Forms.Label();
			this.CardNumber = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label4 = new System.Windows.Forms.Label();
			this.ExpirationMM = new SelneRen.Gardadex.UI.TextBoxChain();
			this.ExpirationYYYY = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label5 = new System.Windows.Forms.Label();
			this.ApprovalCode = new SelneRen.Gardadex.UI.TextBoxChain();
			this.back = new SelneRen.Gardadex.UI.AquaButton();
			this.Next = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(360, 32);
			this.label2.Text = "Credit Card Payment";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BalanceLabel
			// 
			this.BalanceLabel.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.BalanceLabel.Location = new System.Drawing.Point(8, 48);
			this.BalanceLabel.Name = "BalanceLabel";
			this.BalanceLabel.Size = new System.Drawing.Size(360, 23);
			this.BalanceLabel.Text = "Balance Due:";
			this.BalanceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 84);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.Text = "Amount:";
			// 
			// Amount
			// 
			this.Amount.Location = new System.Drawing.Point(144, 80);
			this.Amount.MaxLength = 10;
			this.Amount.Name = "Amount";
			this.Amount.NextTextBox = null;
			this.Amount.PreviousTextBox = null;
			this.Amount.Size = new System.Drawing.Size(208, 26);
			this.Amount.TabIndex = 1;
			this.Amount.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Money;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 116);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 23);
			this.label3.Text = "Card Number:";
			// 
			// CardNumber
			// 
			this.CardNumber.Location = new System.Drawing.Point(144, 112);
			this.CardNumber.MaxLength = 19;
			this.CardNumber.Name = "CardNumber";
			this.CardNumber.NextTextBox = this.ExpirationMM;
			this.CardNumber.PreviousTextBox = null;
			this.CardNumber.Size = new System.Drawing.Size(208, 26);
			this.CardNumber.TabIndex = 2;
			this.CardNumber.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 148);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 23);
			this.label4.Text = "Expires (MM YYYY):";
			// 
			// ExpirationMM
			// 
			this.ExpirationMM.Location = new System.Drawing.Point(144, 144);
			this.ExpirationMM.MaxLength = 2;
			this.ExpirationMM.Name = "ExpirationMM";
			this.ExpirationMM.NextTextBox = this.ExpirationYYYY;
			this.ExpirationMM.PreviousTextBox = this.CardNumber;
			this.ExpirationMM.Size = new System.Drawing.Size(45, 26);
			this.ExpirationMM.TabIndex = 3;
			this.ExpirationMM.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// ExpirationYYYY
			// 
			this.ExpirationYYYY.Location = new System.Drawing.Point(189, 144);
			this.ExpirationYYYY.MaxLength = 4;
			this.ExpirationYYYY.Name = "ExpirationYYYY";
			this.ExpirationYYYY.NextTextBox = this.ApprovalCode;
			this.ExpirationYYYY.PreviousTextBox = this.ExpirationMM;
			this.ExpirationYYYY.Size = new System.Drawing.Size(65, 26);
			this.ExpirationYYYY.TabIndex = 4;
			this.ExpirationYYYY.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 180);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(120, 23);
			this.label5.Text = "Approval Code:";
			// 
			// ApprovalCode
			// 
			this.ApprovalCode.Location = new System.Drawing.Point(144, 176);
			this.ApprovalCode.MaxLength = 20;
			this.ApprovalCode.Name = "ApprovalCode";
			this.ApprovalCode.NextTextBox = null;
			this.ApprovalCode.PreviousTextBox = this.ExpirationYYYY;
			this.ApprovalCode.Size = new System.Drawing.Size(100, 26);
			this.ApprovalCode.TabIndex = 5;
			this.ApprovalCode.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(24, 216);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 30);
			this.back.Text = "Back";
			this.back.UseVisualStyleBackColor = false;
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// Next
			// 
			this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
			this.Next.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Next.Location = new System.Drawing.Point(277, 216);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.Text = "Next";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// PaymentCreditTyped
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.BalanceLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Amount);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.CardNumber);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.ExpirationMM);
			this.Controls.Add(this.ExpirationYYYY);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.ApprovalCode);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "PaymentCreditTyped";
			this.Size = new System.Drawing.Size(376, 256);
			this.Load += new System.EventHandler(this.PaymentCreditTyped_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void PaymentCreditTyped_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			Amount.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			try
			{
				// Conversion failures and the range check share the catch; with a balance of
				// 20.004, an entry of 20.00 passes because both round to 20.00.
				payment.Amount = Convert.ToDecimal(Amount.Text.TrimStart(new char[] { '$' }));
				if (payment.Amount <= 0 || Math.Round(payment.Amount, 2) > Math.Round(Balance, 2))
					throw new Exception("Payment not in valid range");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Payment amount is invalid", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ShellLib.Globals.HandleExpectedError(ex, "Handles poorly entered user data");
				Amount.Focus();
				Amount.SelectAll();
				return;
			}
			// At least 13 digits are needed; MaxLength caps the number at 19.
			if (CardNumber.Text.Length < 13 || !ShellLib.Globals.IsNumeric(CardNumber.Text))
			{
				MessageBox.Show("Card number is invalid", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				CardNumber.Focus();
				return;
			}
			// The date is checked as day 1 of the month, and a two-digit year is refused.
			if (!ShellLib.Globals.IsValidDate(ExpirationYYYY.Text, ExpirationMM.Text, "1") || ExpirationYYYY.Text.Length != 4)
			{
				MessageBox.Show("Expiration date is invalid", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ExpirationMM.Focus();
				return;
			}
			payment.CreditCardNumber = CardNumber.Text;
			// The fields are already checked as numeric, so "07" converts to 7.
			payment.ExpirationMonth = Convert.ToInt32(ExpirationMM.Text);
			payment.ExpirationYear = Convert.ToInt32(ExpirationYYYY.Text);
			// The approval code is taken as typed with no check, so it may be empty.
			payment.ApprovalCode = ApprovalCode.Text;
			NextClick();
		}

		private void back_Click(object sender, EventArgs e)
		{
			BackClick();
		}
	}
}
