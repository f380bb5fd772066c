/*
 * A WinForms payment step that takes an amount against a balance due and stores it in a Payment
 * object. Both constructors share one setup that builds the controls, creates the Payment, shows
 * the balance and prefills the amount with the whole balance. The second constructor then replaces
 * that prefill with an existing payment's amount. Next parses and checks the text into
 * payment.Amount before calling NextClick, and Back calls BackClick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
    public class PaymentCash : PaymentBase
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label BalanceLabel;
        private decimal Balance;
        public Payment payment;
        private TextBoxChain Amount;
        private System.Windows.Forms.Label label2;
        private AquaButton Next;
        private AquaButton back;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        public PaymentCash(decimal Balance, Payment.Payments paymentType, string UserDefineType)
        {
            PaymentCashConstructor(Balance, paymentType, UserDefineType);
        }

        public PaymentCash(decimal Balance, Payment.Payments paymentType, Payment payment)
        {
            PaymentCashConstructor(Balance, paymentType, payment.UserDefinePaymentType);
            // This must come after the shared setup, because the setup already wrote the balance
            // into Amount.
            Amount.Text = payment.Amount.ToString("0.00; (0.00)");
        }

        private void PaymentCashConstructor(decimal Balance, Payment.Payments paymentType, string UserDefineType)
        {
            // This runs first because the lines below write to BalanceLabel, Amount and label2,
            // which are only created here.
            InitializeComponent();

            payment = new Payment();
            payment.PaymentType = paymentType;
            payment.UserDefinePaymentType = UserDefineType;
            this.Balance = Balance;
            this.BalanceLabel.Text = "Balance: " + this.Balance.ToString("C");
            // For example, a balance of 12.5 shows as 12.50, and a negative balance uses the
            // second format section, in parentheses.
            Amount.Text = this.Balance.ToString("0.00; (0.00)");
            // Gift certificate and invoice headings take precedence over a user-defined name. If
            // none applies, the designer's default heading stays.
            if (payment.PaymentType == Payment.Payments.GiftCertificate)
                label2.Text = "Gift Certificate Payment";
            else if (payment.PaymentType == Payment.Payments.Invoice)
                label2.Text = "Invoice";
            else if (!String.IsNullOrEmpty(UserDefineType))
                label2.Text = UserDefineType;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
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
            this.label1 = new System.Windows.Forms.Label();
            this.BalanceLabel = new System.Windows.Forms.Label();
            this.Amount = new SelneRen.Gardadex.UI.TextBoxChain();
            this.label2 = new System.Windows.Forms.Label();
            this.Next = new SelneRen.Gardadex.UI.AquaButton();
            this.back = new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(64, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 23);
            this.label1.TabIndex = 5;
            this.label1.Text = "Amount:";
            // 
            // BalanceLabel
            // 
            this.BalanceLabel.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BalanceLabel.Location = new System.Drawing.Point(64, 48);
            this.BalanceLabel.Name = "BalanceLabel";
            this.BalanceLabel.Size = new System.Drawing.Size(240, 23);
            this.BalanceLabel.TabIndex = 9;
            this.BalanceLabel.Text = "Balance Due:";
            this.BalanceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Amount
            // 
            this.Amount.Location = new System.Drawing.Point(64, 96);
            this.Amount.MaxLength = 10;
            this.Amount.Name = "Amount";
            this.Amount.NextTextBox = null;
            this.Amount.PreviousTextBox = null;
            this.Amount.Size = new System.Drawing.Size(244, 20);
            this.Amount.TabIndex = 1;
            this.Amount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Amount.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Money;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(368, 32);
            this.label2.TabIndex = 18;
            this.label2.Text = "Cash Payment";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Next
            // 
            this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
            this.Next.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
            this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Next.Location = new System.Drawing.Point(233, 119);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(75, 30);
            this.Next.TabIndex = 2;
            this.Next.Text = "Next";
            this.Next.UseVisualStyleBackColor = false;
            this.Next.Click += new System.EventHandler(this.Next_Click);
            // 
            // back
            // 
            this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
            this.back.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
            this.back.Cursor = System.Windows.Forms.Cursors.Hand;
            this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.back.Location = new System.Drawing.Point(64, 119);
            this.back.Name = "back";
            this.back.Size = new System.Drawing.Size(75, 30);
            this.back.TabIndex = 3;
            this.back.Text = "Back";
            this.back.UseVisualStyleBackColor = false;
            this.back.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // PaymentCash
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.back);
            this.Controls.Add(this.Next);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Amount);
            this.Controls.Add(this.BalanceLabel);
            this.Controls.Add(this.label1);
            this.Name = "PaymentCash";
            this.Size = new System.Drawing.Size(376, 147);
            this.Load += new System.EventHandler(this.PaymentCash_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private void Next_Click(object sender, System.EventArgs e)
        {
            // With an empty box, nothing happens and the step does not advance.
            if (Amount.Text.Length > 0)
            {
                try
                {
                    // Leading dollar signs are stripped first, so $20.00 parses as 20.00.
                    payment.Amount = (decimal)Convert.ToDouble(Amount.Text.TrimStart(new char[] { '$' }));
                    // Zero or negative amounts are thrown into the catch below, so they get the
                    // same message, focus and selection as unparsable text.
                    if (payment.Amount <= 0)                    
                        throw new Exception("Payment not in valid range");

                    // Only invoices are capped at the balance. For example, a balance of 30 with
                    // 45 entered resets the box to 30.00 and does not advance.
                    if (payment.Amount > Balance && payment.PaymentType == Payment.Payments.Invoice)
                    {
                        MessageBox.Show("You can not generate an invoice for an amount greater than that which is due");
                        Amount.Text = Balance.ToString("0.00; (0.00)");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Payment amount is invalid" + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Amount.Focus();
                    Amount.SelectAll();
                    ShellLib.Globals.HandleUnexpectedError(ex);
                    return;
                }
                NextClick();
            }
        }

        private void PaymentCash_Load(object sender, System.EventArgs e)
        {
            // Set on load so that pressing Enter triggers Next.
            this.AcceptButton = Next;
            Amount.Focus();
        }

        private void BackButton_Click(object sender, System.EventArgs e)
        {
            BackClick();
        }
    }
}
