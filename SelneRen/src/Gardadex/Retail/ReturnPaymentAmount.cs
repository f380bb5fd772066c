/*
 * Asks how much of a refund goes back by one tender, offering the tender's maximum as the starting
 * amount. Next checks that the amount is above zero and no more than that maximum, stores it
 * rounded to cents in EnteredAmount, and moves on; Back steps back without storing anything.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// How much of the refund goes back by the chosen tender, up to what that tender has left.
	/// </summary>
	public class ReturnPaymentAmount : PaymentBase
	{
		public Payment.Payments PaymentTypeSelected;
		private decimal? enteredAmount = null;
		private decimal MaxAvailable;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label BalanceLabel;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.TextBoxChain Amount;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public ReturnPaymentAmount(Payment.Payments PaymentTypeSelected, decimal MaxAvailable)
		{
			this.PaymentTypeSelected = PaymentTypeSelected;
			this.MaxAvailable = MaxAvailable;
			InitializeComponent();
			// Other payment types keep the default "Refund" title.
			switch (PaymentTypeSelected)
			{
				case Payment.Payments.CashBack:
					label2.Text = "Cash Refund";
					break;
				case Payment.Payments.CheckBack:
					label2.Text = "Check Refund";
					break;
				case Payment.Payments.ChargeBack:
					label2.Text = "Credit Card Refund";
					break;
				case Payment.Payments.eCheckBack:
					label2.Text = "eCheck Refund";
					break;
			}
			BalanceLabel.Text = "Available: " + MaxAvailable.ToString("C");
			Amount.Text = MaxAvailable.ToString("0.00");
		}

		/// <summary>
		/// The amount entered; null until Next accepts one.
		/// </summary>
		public decimal? EnteredAmount
		{
			get { return enteredAmount; }
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.BalanceLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.Amount = new SelneRen.Gardadex.UI.TextBoxChain();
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
			this.label2.Text = "Refund";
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
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(24, 120);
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
			this.Next.Location = new System.Drawing.Point(277, 120);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.Text = "Next";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// ReturnPaymentAmount
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.BalanceLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Amount);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ReturnPaymentAmount";
			this.Size = new System.Drawing.Size(376, 160);
			this.Load += new System.EventHandler(this.ReturnPaymentAmount_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void ReturnPaymentAmount_Load(object sender, EventArgs e)
		{
			// Enter presses Next once the step is shown.
			AcceptButton = Next;
			Amount.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			decimal amount;
			try
			{
				// A leading '$' is stripped; text that is not a number throws and is handled like
				// an out-of-range amount.
				amount = Convert.ToDecimal(Amount.Text.TrimStart(new char[] { '$' }));
				// Both sides are compared in cents: with a maximum of 20.00, "20.01" is rejected
				// and "0" or any negative amount is rejected.
				if (amount <= 0 || Math.Round(amount, 2) > Math.Round(MaxAvailable, 2))
					throw new Exception("Refund not in valid range");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Refund amount is invalid", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ShellLib.Globals.HandleExpectedError(ex, "Handles poorly entered user data");
				Amount.Focus();
				Amount.SelectAll();
				return;
			}
			// Stored rounded to cents, for example 10.125 becomes 10.12.
			enteredAmount = Math.Round(amount, 2);
			NextClick();
		}

		private void back_Click(object sender, EventArgs e)
		{
			BackClick();
		}
	}
}
