/*
 * Lets the cashier choose how the balance will be paid. The choice is recorded in paymentType, and
 * for the Other button also in UserDefinePaymentType, before NextClick is called so the caller can
 * read them. The eCheck button is shown only when Retail.CanProcessECheck is true.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The tenders for the balance due. Cards are always taken (typed in and recorded when the
	/// store has no card processing); eCheck only when the store processes eChecks. "Other" is a
	/// cash-like tender under the store's own name.
	/// </summary>
	public class PaymentOptions : PaymentBase
	{
		public enum PaymentType
		{
			cash,
			charge,
			GiftCertificate,
			check,
			invoice,
			echeck,
			debit,
			none
		}

		/// <summary>
		/// Stays none until a tender button is clicked. UserDefinePaymentType stays empty unless
		/// Other is used.
		/// </summary>
		public PaymentType paymentType = PaymentType.none;
		public string UserDefinePaymentType = "";
		private decimal Balance;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label BalanceLabel;
		private SelneRen.Gardadex.UI.AquaButton cash;
		private SelneRen.Gardadex.UI.AquaButton charge;
		private SelneRen.Gardadex.UI.AquaButton check;
		private SelneRen.Gardadex.UI.AquaButton giftCertificate;
		private SelneRen.Gardadex.UI.AquaButton invoice;
		private SelneRen.Gardadex.UI.AquaButton debit;
		private SelneRen.Gardadex.UI.AquaButton eCheck;
		private SelneRen.Gardadex.UI.AquaButton other;
		private System.Windows.Forms.TextBox otherName;
		private SelneRen.Gardadex.UI.AquaButton back;

		public PaymentOptions(decimal Balance)
		{
			this.Balance = Balance;
			InitializeComponent();
			BalanceLabel.Text = "Balance: " + Balance.ToString("C");
			eCheck.Visible = Retail.CanProcessECheck;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.BalanceLabel = new System.Windows.Forms.Label();
			this.cash = new SelneRen.Gardadex.UI.AquaButton();
			this.charge = new SelneRen.Gardadex.UI.AquaButton();
			this.check = new SelneRen.Gardadex.UI.AquaButton();
			this.giftCertificate = new SelneRen.Gardadex.UI.AquaButton();
			this.invoice = new SelneRen.Gardadex.UI.AquaButton();
			this.debit = new SelneRen.Gardadex.UI.AquaButton();
			this.eCheck = new SelneRen.Gardadex.UI.AquaButton();
			this.other = new SelneRen.Gardadex.UI.AquaButton();
			this.otherName = new System.Windows.Forms.TextBox();
			this.back = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(360, 32);
			this.label2.Text = "Payment Options";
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
			// cash
			// 
			this.cash.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.cash.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cash.Location = new System.Drawing.Point(24, 80);
			this.cash.Name = "cash";
			this.cash.Size = new System.Drawing.Size(160, 30);
			this.cash.Text = "Cash";
			this.cash.UseVisualStyleBackColor = false;
			this.cash.Click += new System.EventHandler(this.Option_Click);
			// 
			// charge
			// 
			this.charge.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.charge.Cursor = System.Windows.Forms.Cursors.Hand;
			this.charge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.charge.Location = new System.Drawing.Point(192, 80);
			this.charge.Name = "charge";
			this.charge.Size = new System.Drawing.Size(160, 30);
			this.charge.Text = "Credit Card";
			this.charge.UseVisualStyleBackColor = false;
			this.charge.Click += new System.EventHandler(this.Option_Click);
			// 
			// check
			// 
			this.check.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.check.Cursor = System.Windows.Forms.Cursors.Hand;
			this.check.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.check.Location = new System.Drawing.Point(24, 116);
			this.check.Name = "check";
			this.check.Size = new System.Drawing.Size(160, 30);
			this.check.Text = "Check";
			this.check.UseVisualStyleBackColor = false;
			this.check.Click += new System.EventHandler(this.Option_Click);
			// 
			// giftCertificate
			// 
			this.giftCertificate.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.giftCertificate.Cursor = System.Windows.Forms.Cursors.Hand;
			this.giftCertificate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.giftCertificate.Location = new System.Drawing.Point(192, 116);
			this.giftCertificate.Name = "giftCertificate";
			this.giftCertificate.Size = new System.Drawing.Size(160, 30);
			this.giftCertificate.Text = "Gift Certificate";
			this.giftCertificate.UseVisualStyleBackColor = false;
			this.giftCertificate.Click += new System.EventHandler(this.Option_Click);
			// 
			// invoice
			// 
			this.invoice.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.invoice.Cursor = System.Windows.Forms.Cursors.Hand;
			this.invoice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.invoice.Location = new System.Drawing.Point(24, 152);
			this.invoice.Name = "invoice";
			this.invoice.Size = new System.Drawing.Size(160, 30);
			this.invoice.Text = "Invoice";
			this.invoice.UseVisualStyleBackColor = false;
			this.invoice.Click += new System.EventHandler(this.Option_Click);
			// 
			// debit
			// 
			this.debit.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.debit.Cursor = System.Windows.Forms.Cursors.Hand;
			this.debit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.debit.Location = new System.Drawing.Point(192, 152);
			this.debit.Name = "debit";
			this.debit.Size = new System.Drawing.Size(160, 30);
			this.debit.Text = "Debit Card";
			this.debit.UseVisualStyleBackColor = false;
			this.debit.Click += new System.EventHandler(this.Option_Click);
			// 
			// eCheck
			// 
			this.eCheck.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.eCheck.Cursor = System.Windows.Forms.Cursors.Hand;
			this.eCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.eCheck.Location = new System.Drawing.Point(24, 188);
			this.eCheck.Name = "eCheck";
			this.eCheck.Size = new System.Drawing.Size(160, 30);
			this.eCheck.Text = "eCheck";
			this.eCheck.UseVisualStyleBackColor = false;
			this.eCheck.Click += new System.EventHandler(this.Option_Click);
			// 
			// other
			// 
			this.other.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.other.Cursor = System.Windows.Forms.Cursors.Hand;
			this.other.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.other.Location = new System.Drawing.Point(24, 224);
			this.other.Name = "other";
			this.other.Size = new System.Drawing.Size(160, 30);
			this.other.Text = "Other:";
			this.other.UseVisualStyleBackColor = false;
			this.other.Click += new System.EventHandler(this.other_Click);
			// 
			// otherName
			// 
			this.otherName.Location = new System.Drawing.Point(192, 226);
			this.otherName.MaxLength = 50;
			this.otherName.Name = "otherName";
			this.otherName.Size = new System.Drawing.Size(160, 26);
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(24, 268);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 30);
			this.back.Text = "Back";
			this.back.UseVisualStyleBackColor = false;
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// PaymentOptions
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.BalanceLabel);
			this.Controls.Add(this.cash);
			this.Controls.Add(this.charge);
			this.Controls.Add(this.check);
			this.Controls.Add(this.giftCertificate);
			this.Controls.Add(this.invoice);
			this.Controls.Add(this.debit);
			this.Controls.Add(this.eCheck);
			this.Controls.Add(this.other);
			this.Controls.Add(this.otherName);
			this.Controls.Add(this.back);
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "PaymentOptions";
			this.Size = new System.Drawing.Size(376, 308);
			this.Load += new System.EventHandler(this.PaymentOptions_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void PaymentOptions_Load(object sender, EventArgs e)
		{
			AcceptButton = cash;
			cash.Focus();
		}

		/// <summary>
		/// Shared by seven buttons, each matched to the sender by reference. A sender that matches
		/// none of them leaves paymentType unchanged, but NextClick is still called.
		/// UserDefinePaymentType is not cleared here, so a name set earlier by Other stays on this
		/// instance.
		/// </summary>
		private void Option_Click(object sender, EventArgs e)
		{
			if (sender == cash)
			{
				paymentType = PaymentType.cash;
			}
			else if (sender == charge)
			{
				paymentType = PaymentType.charge;
			}
			else if (sender == check)
			{
				paymentType = PaymentType.check;
			}
			else if (sender == giftCertificate)
			{
				paymentType = PaymentType.GiftCertificate;
			}
			else if (sender == invoice)
			{
				paymentType = PaymentType.invoice;
			}
			else if (sender == debit)
			{
				paymentType = PaymentType.debit;
			}
			else if (sender == eCheck)
			{
				paymentType = PaymentType.echeck;
			}
			NextClick();
		}

		/// <summary>
		/// A tender under the store's own name is taken like cash.
		/// </summary>
		private void other_Click(object sender, EventArgs e)
		{
			// A blank or whitespace-only name keeps this screen open and moves focus to the name
			// box. Otherwise the trimmed name is recorded with cash as the type.
			if (otherName.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter the name of the payment type");
				otherName.Focus();
				return;
			}
			paymentType = PaymentType.cash;
			UserDefinePaymentType = otherName.Text.Trim();
			NextClick();
		}

		private void back_Click(object sender, EventArgs e)
		{
			BackClick();
		}
	}
}
