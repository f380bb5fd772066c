/*
 * Check-payment entry panel: it shows the balance due and pre-fills the amount with that balance,
 * or with an existing payment's values. On Next it checks the amount and check number, copies them
 * into the CheckPayment in payment, and then calls NextClick.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// Check Payment
	/// </summary>
	public class PaymentCheck : PaymentBase
	{

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox ApprovalCode;
		private System.Windows.Forms.Label BalanceLabel;
		/// <summary>
		/// Balance is the upper limit for the amount that Next_Click will accept.
		/// </summary>
		private decimal Balance;
		public CheckPayment payment;
        private System.Windows.Forms.TextBox CheckNumber;
        private SelneRen.Gardadex.UI.TextBoxChain Amount;
        private System.Windows.Forms.Label label3;
        private SelneRen.Gardadex.UI.AquaButton Next;
        private SelneRen.Gardadex.UI.AquaButton Back;
        private System.ComponentModel.Container components = null;

		public PaymentCheck(decimal Balance)
		{
			PaymentCheckConstructor(Balance);
		}

		/// <summary>
		/// Edit path: the shared setup runs first because it creates the controls and a fresh
		/// CheckPayment, and it fills Amount with the balance. The lines below then replace both
		/// with the passed payment's values.
		/// </summary>
		public PaymentCheck(decimal Balance, CheckPayment payment)
		{
			PaymentCheckConstructor(Balance);
			this.payment =  payment;

			// The format shows 12.5 as "12.50"; a negative amount is shown in parentheses without
			// a minus sign.
			Amount.Text = this.payment.Amount.ToString("0.00; (0.00)");
			CheckNumber.Text = payment.CheckNumber.ToString();
			ApprovalCode.Text = payment.ApprovalCode.ToString();
		}


		private void PaymentCheckConstructor(decimal Balance)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Each construction starts with a new CheckPayment, so values from an earlier panel
			// are never reused.
			payment = new CheckPayment();
			this.Balance = Balance;
			BalanceLabel.Text = "Balance: " + this.Balance.ToString("C");
			Amount.Text =this.Balance.ToString("0.00; (0.00)");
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
        private void InitializeComponent()
        {
            this.CheckNumber = new System.Windows.Forms.TextBox();
            this.ApprovalCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.BalanceLabel = new System.Windows.Forms.Label();
            this.Amount = new SelneRen.Gardadex.UI.TextBoxChain();
            this.label3 = new System.Windows.Forms.Label();
            this.Next = new SelneRen.Gardadex.UI.AquaButton();
            this.Back = new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            // 
            // CheckNumber
            // 
            this.CheckNumber.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CheckNumber.Location = new System.Drawing.Point(120, 104);
            this.CheckNumber.MaxLength = 20;
            this.CheckNumber.Name = "CheckNumber";
            this.CheckNumber.Size = new System.Drawing.Size(144, 26);
            this.CheckNumber.TabIndex = 2;
            // 
            // ApprovalCode
            // 
            this.ApprovalCode.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ApprovalCode.Location = new System.Drawing.Point(8, 152);
            this.ApprovalCode.Name = "ApprovalCode";
            this.ApprovalCode.Size = new System.Drawing.Size(256, 26);
            this.ApprovalCode.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 23);
            this.label1.TabIndex = 5;
            this.label1.Text = "Amount:";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(120, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 23);
            this.label2.TabIndex = 6;
            this.label2.Text = "Check Number:";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(8, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 23);
            this.label4.TabIndex = 8;
            this.label4.Text = "Approval Code:";
            // 
            // BalanceLabel
            // 
            this.BalanceLabel.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BalanceLabel.Location = new System.Drawing.Point(8, 48);
            this.BalanceLabel.Name = "BalanceLabel";
            this.BalanceLabel.Size = new System.Drawing.Size(256, 23);
            this.BalanceLabel.TabIndex = 9;
            this.BalanceLabel.Text = "Balance Due:";
            this.BalanceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Amount
            // 
            this.Amount.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Amount.Location = new System.Drawing.Point(8, 104);
            this.Amount.MaxLength = 10;
            this.Amount.Name = "Amount";
            this.Amount.NextTextBox = null;
            this.Amount.PreviousTextBox = null;
            this.Amount.Size = new System.Drawing.Size(100, 26);
            this.Amount.TabIndex = 1;
            this.Amount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Amount.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Money;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(28, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(216, 32);
            this.label3.TabIndex = 19;
            this.label3.Text = "Check Payment";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Next
            // 
            this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
            this.Next.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(228)))));
            this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Next.Location = new System.Drawing.Point(189, 184);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(75, 30);
            this.Next.TabIndex = 4;
            this.Next.Text = "Next";
            this.Next.UseVisualStyleBackColor = false;
            this.Next.Click += new System.EventHandler(this.Next_Click);
            // 
            // Back
            // 
            this.Back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
            this.Back.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(228)))));
            this.Back.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Back.Location = new System.Drawing.Point(8, 184);
            this.Back.Name = "Back";
            this.Back.Size = new System.Drawing.Size(75, 30);
            this.Back.TabIndex = 5;
            this.Back.Text = "Back";
            this.Back.UseVisualStyleBackColor = false;
            this.Back.Click += new System.EventHandler(this.Back_Click);
            // 
            // PaymentCheck
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.Back);
            this.Controls.Add(this.Next);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Amount);
            this.Controls.Add(this.BalanceLabel);
            this.Controls.Add(this.CheckNumber);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ApprovalCode);
            this.Name = "PaymentCheck";
            this.Size = new System.Drawing.Size(272, 214);
            this.Load += new System.EventHandler(this.PaymentCheck_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		#region events
		private void Next_Click(object sender, System.EventArgs e)
		{
			// An empty amount makes the click do nothing, and no message is shown.
			if(Amount.Text.Length > 0)
			{
				try
				{
					// A leading "$" is stripped, so "$12.50" becomes 12.50. A conversion failure
					// and the range check below both land in the catch.
					payment.Amount = Convert.ToDecimal(Amount.Text.TrimStart(new Char[] {'$'}));
					
					// The amount must be above zero and, after rounding both values to two places,
					// no more than the balance. With a balance of 10.004 (rounded to 10.00), 10.00
					// passes and 10.01 fails.
					if(payment.Amount <= 0 || Math.Round(payment.Amount, 2) > Math.Round(Balance, 2))
						throw new Exception("Payment not in valid range");
				}
				catch(Exception ex)
				{
					MessageBox.Show("Payment amount is invalid", "ERROR",
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    ShellLib.Globals.HandleExpectedError(ex, "Handles poorly entered user data");

					Amount.Focus();
					Amount.SelectAll();
					return;
				}
				// The approval code is optional and is stored before the required check number is
				// tested.
				payment.ApprovalCode = ApprovalCode.Text;
				if(CheckNumber.Text.Length == 0)
				{
                    MessageBox.Show("Check Number is required", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
					CheckNumber.Focus();
					CheckNumber.SelectAll();
					return;
				}
				payment.CheckNumber = CheckNumber.Text;
				NextClick();
			}
		}

		private void PaymentCheck_Load(object sender, System.EventArgs e)
		{
            // This makes Enter act as Next.
            this.AcceptButton = Next;
			Amount.Focus();
		}

		private void Back_Click(object sender, System.EventArgs e)
		{
			BackClick();
		}
		#endregion
	}
}
