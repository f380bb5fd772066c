/*
 * Collects bank details and an amount for an electronic check and submits it for authorization.
 * Next_Click validates the amount and the bank fields, builds a new AuthorizeeCheckPayment, stores
 * it in eCheckPayment and passes it to Retail.AuthDotNet with AuthorizationCompleted as the
 * callback. Both buttons are disabled while a submission is pending. The callback re-enables them
 * and, only on approval, records the gateway ids on eCheckPayment and calls NextClick.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// A check converted to an electronic check and authorized through the store's eCheck
	/// gateway. Up to the balance due; checkout takes it once the gateway approves it.
	/// </summary>
	public class PaymentECheck : PaymentBase
	{
		public AuthorizeeCheckPayment eCheckPayment;
		private decimal Balance;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label BalanceLabel;
		private System.Windows.Forms.Label label10;
		private SelneRen.Gardadex.UI.TextBoxChain Amount;
		private System.Windows.Forms.Label label11;
		private SelneRen.Gardadex.UI.TextBoxChain RoutingNumber;
		private System.Windows.Forms.Label label12;
		private SelneRen.Gardadex.UI.TextBoxChain AccountNumber;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox AccountType;
		private System.Windows.Forms.Label label14;
		private SelneRen.Gardadex.UI.TextBoxChain BankName;
		private System.Windows.Forms.Label label15;
		private SelneRen.Gardadex.UI.TextBoxChain AccountName;
		private System.Windows.Forms.Label label16;
		private SelneRen.Gardadex.UI.TextBoxChain CheckNumber;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public PaymentECheck(decimal Balance)
		{
			InitializeComponent();
			this.Balance = Balance;
			BalanceLabel.Text = "Balance: " + Balance.ToString("C");
			Amount.Text = Balance.ToString("0.00");
			// Selects CHECKING, the first of the three items added in InitializeComponent, so that
			// SelectedItem has a value when Next_Click reads it. This line must therefore run
			// after InitializeComponent.
			AccountType.SelectedIndex = 0;
		}

		/// <summary>
		/// Editing constructor: the bank details of the payment taken back, shown again.
		/// </summary>
		public PaymentECheck(decimal Balance, AuthorizeeCheckPayment eCheckPayment) : this(Balance)
		{
			// The passed object is only read to refill the controls, and the eCheckPayment field
			// is not set here. Next_Click always builds a new object.
			Amount.Text = eCheckPayment.Amount.ToString("0.00");
			RoutingNumber.Text = eCheckPayment.BankABACode;
			AccountNumber.Text = eCheckPayment.BankAccountNumber;
			AccountType.SelectedItem = eCheckPayment.BankAccountType;
			BankName.Text = eCheckPayment.BankName;
			AccountName.Text = eCheckPayment.BankAccountName;
			CheckNumber.Text = eCheckPayment.BankCheckNumber;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.BalanceLabel = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.Amount = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label11 = new System.Windows.Forms.Label();
			this.RoutingNumber = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label12 = new System.Windows.Forms.Label();
			this.AccountNumber = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label13 = new System.Windows.Forms.Label();
			this.AccountType = new System.Windows.Forms.ComboBox();
			this.label14 = new System.Windows.Forms.Label();
			this.BankName = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label15 = new System.Windows.Forms.Label();
			this.AccountName = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label16 = new System.Windows.Forms.Label();
			this.CheckNumber = new SelneRen.Gardadex.UI.TextBoxChain();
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
			this.label2.Text = "eCheck Payment";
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
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(24, 84);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(130, 23);
			this.label10.Text = "Amount:";
			// 
			// Amount
			// 
			this.Amount.Location = new System.Drawing.Point(154, 80);
			this.Amount.MaxLength = 10;
			this.Amount.Name = "Amount";
			this.Amount.NextTextBox = null;
			this.Amount.PreviousTextBox = null;
			this.Amount.Size = new System.Drawing.Size(198, 26);
			this.Amount.TabIndex = 1;
			this.Amount.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Money;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(24, 116);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(130, 23);
			this.label11.Text = "Routing Number:";
			// 
			// RoutingNumber
			// 
			this.RoutingNumber.Location = new System.Drawing.Point(154, 112);
			this.RoutingNumber.MaxLength = 9;
			this.RoutingNumber.Name = "RoutingNumber";
			this.RoutingNumber.NextTextBox = null;
			this.RoutingNumber.PreviousTextBox = null;
			this.RoutingNumber.Size = new System.Drawing.Size(198, 26);
			this.RoutingNumber.TabIndex = 2;
			this.RoutingNumber.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(24, 148);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(130, 23);
			this.label12.Text = "Account Number:";
			// 
			// AccountNumber
			// 
			this.AccountNumber.Location = new System.Drawing.Point(154, 144);
			this.AccountNumber.MaxLength = 20;
			this.AccountNumber.Name = "AccountNumber";
			this.AccountNumber.NextTextBox = null;
			this.AccountNumber.PreviousTextBox = null;
			this.AccountNumber.Size = new System.Drawing.Size(198, 26);
			this.AccountNumber.TabIndex = 3;
			this.AccountNumber.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(24, 180);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(130, 23);
			this.label13.Text = "Account Type:";
			// 
			// AccountType
			// 
			this.AccountType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AccountType.Items.AddRange(new object[] { "CHECKING", "SAVINGS", "BUSINESSCHECKING" });
			this.AccountType.Location = new System.Drawing.Point(154, 176);
			this.AccountType.Name = "AccountType";
			this.AccountType.Size = new System.Drawing.Size(198, 27);
			this.AccountType.TabIndex = 4;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(24, 212);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(130, 23);
			this.label14.Text = "Bank Name:";
			// 
			// BankName
			// 
			this.BankName.Location = new System.Drawing.Point(154, 208);
			this.BankName.MaxLength = 50;
			this.BankName.Name = "BankName";
			this.BankName.NextTextBox = null;
			this.BankName.PreviousTextBox = null;
			this.BankName.Size = new System.Drawing.Size(198, 26);
			this.BankName.TabIndex = 5;
			this.BankName.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(24, 244);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(130, 23);
			this.label15.Text = "Name on Account:";
			// 
			// AccountName
			// 
			this.AccountName.Location = new System.Drawing.Point(154, 240);
			this.AccountName.MaxLength = 50;
			this.AccountName.Name = "AccountName";
			this.AccountName.NextTextBox = null;
			this.AccountName.PreviousTextBox = null;
			this.AccountName.Size = new System.Drawing.Size(198, 26);
			this.AccountName.TabIndex = 6;
			this.AccountName.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(24, 276);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(130, 23);
			this.label16.Text = "Check Number:";
			// 
			// CheckNumber
			// 
			this.CheckNumber.Location = new System.Drawing.Point(154, 272);
			this.CheckNumber.MaxLength = 15;
			this.CheckNumber.Name = "CheckNumber";
			this.CheckNumber.NextTextBox = null;
			this.CheckNumber.PreviousTextBox = null;
			this.CheckNumber.Size = new System.Drawing.Size(198, 26);
			this.CheckNumber.TabIndex = 7;
			this.CheckNumber.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(24, 312);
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
			this.Next.Location = new System.Drawing.Point(277, 312);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.Text = "Authorize";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// PaymentECheck
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.BalanceLabel);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.Amount);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.RoutingNumber);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.AccountNumber);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.AccountType);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.BankName);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.AccountName);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.CheckNumber);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "PaymentECheck";
			this.Size = new System.Drawing.Size(376, 352);
			this.Load += new System.EventHandler(this.PaymentECheck_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void PaymentECheck_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			Amount.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			AuthorizeeCheckPayment check = new AuthorizeeCheckPayment();
			check.PaymentType = Payment.Payments.eCheck;
			try
			{
				check.Amount = Convert.ToDecimal(Amount.Text.TrimStart(new char[] { '$' }));
				if (check.Amount <= 0 || Math.Round(check.Amount, 2) > Math.Round(Balance, 2))
					throw new Exception("Payment not in valid range");
				// The amount is rounded to cents only after the range check. For example, 19.995
				// rounds to even, giving 20.00; that passes against a balance of 20.00, and 20.00
				// is the amount sent.
				check.Amount = Math.Round(check.Amount, 2);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Payment amount is invalid", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ShellLib.Globals.HandleExpectedError(ex, "Handles poorly entered user data");
				Amount.Focus();
				Amount.SelectAll();
				return;
			}
			// The routing number must be exactly nine characters. The account and check numbers
			// only need to be non-empty and are not trimmed. The bank name and the account name
			// must contain non-blank text and are trimmed when copied.
			if (RoutingNumber.Text.Length != 9 || AccountNumber.Text.Length == 0 || BankName.Text.Trim().Length == 0
				|| AccountName.Text.Trim().Length == 0 || CheckNumber.Text.Length == 0)
			{
				MessageBox.Show("Please enter the 9-digit routing number, the account number, the bank, the name on the account and the check number", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			check.PaymentMethod = "ECHECK";
			check.BankABACode = RoutingNumber.Text;
			check.BankAccountNumber = AccountNumber.Text;
			check.BankAccountType = AccountType.SelectedItem.ToString();
			check.BankName = BankName.Text.Trim();
			check.BankAccountName = AccountName.Text.Trim();
			check.TransactionType = "BOC";
			check.BankCheckNumber = CheckNumber.Text;
			// Stored in the field before the call so that AuthorizationCompleted can write the
			// auth code and transaction id onto this same object.
			eCheckPayment = check;
			if (Retail.AuthDotNet.eCheckAuthorizationCapture(eCheckPayment, new AuthorizeDotNet.AuthorizationCaptureDelegate(AuthorizationCompleted)))
			{
				// The buttons stay disabled until the callback runs, which blocks a second
				// submission. If the call returns false, they stay enabled and no message is shown
				// here.
				Next.Enabled = false;
				back.Enabled = false;
			}
		}

		/// <summary>
		/// The gateway's answer. An approved eCheck keeps the gateway's transaction id and goes to
		/// checkout; a declined or held one is reported and not taken.
		/// </summary>
		private void AuthorizationCompleted(AuthorizeDotNetAuthorizationEventArgs e)
		{
			// The callback may arrive off the UI thread. In that case it is re-posted with
			// BeginInvoke and this call returns, so all control access below runs on the UI
			// thread.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new AuthorizeDotNet.AuthorizationCaptureDelegate(AuthorizationCompleted), new object[] { e });
				return;
			}
			Next.Enabled = true;
			back.Enabled = true;
			if (e.Approved)
			{
				eCheckPayment.AuthCode = e.AuthCode;
				eCheckPayment.TransactionID = e.RefTransactionID;
				NextClick();
			}
			else if (e.eChekonHold)
			{
				MessageBox.Show("The eCheck was held for review by the processing bank; take another payment", "eCheck not approved", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				MessageBox.Show(e.Errors, "eCheck not approved", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void back_Click(object sender, EventArgs e)
		{
			BackClick();
		}
	}
}
