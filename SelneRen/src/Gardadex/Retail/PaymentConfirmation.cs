/*
 * A confirmation panel lists the pending payments passed in and lets the user delete them before
 * moving on. Reposition rebuilds the list: ordinary payments get one row and a Delete button each,
 * while refund payments of the four back types are merged into one row per type.
 * DeleteButton_Click maps a clicked button to indexes in payments through the four group lists,
 * which only Reposition fills, so Reposition must run first (on Load) and again after every
 * change. Deleting an authorized card or eCheck payment starts a void or refund with a loading
 * overlay, and the payment is removed from the list at once.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;
using System.Drawing.Printing;
using SelneRen.Gardadex.Stats.CarrierScrub;
using SelneRen.Gardadex.Retail;


namespace SelneRen.Gardadex.Retail
{
	public class PaymentConfirmation : SelneRen.Gardadex.Retail.PaymentBase
	{
		/// <summary>
		/// Per-type groups of refund payments, rebuilt on every Reposition and read by
		/// DeleteButton_Click to find the indexes a group Delete button stands for.
		/// </summary>
		ArrayList AuthChargeBackPayments = new ArrayList();
		ArrayList CashBackPayments = new ArrayList();
		ArrayList CheckBackPayments = new ArrayList();
		ArrayList ECheckBackPayments = new ArrayList();

		/// <summary>
		/// Amount due, used after a deletion to recompute any non-refund cash back entry.
		/// </summary>
		private decimal Balance;
		private ArrayList payments;
		private ArrayList finalPayments;

		/// <summary>
		/// Overlay covering the control while a void or refund runs; it is created here and added
		/// to Controls only by DeletePayment.
		/// </summary>
		private LoadingControl loading; 
		
		private System.Windows.Forms.Label Confirmation;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label3;
		private SelneRen.Gardadex.UI.AquaButton Next;
		private SelneRen.Gardadex.UI.AquaButton Back;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Keeps a reference to the caller's payments list, so deletions made here change that
		/// list.
		/// </summary>
		public PaymentConfirmation(decimal Balance, ArrayList payments) 
		{
			this.Balance = Balance;
			this.payments = payments;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// With nothing to pay, the default headings are replaced and the Back button, hidden
			// by the designer, is shown.
			if (this.payments.Count == 0)
			{
				label3.Text = "No Payments Necessary";
				Confirmation.Text = "Click Next To Continue";
				Back.Visible = true;
			}
			loading = new LoadingControl();
			loading.LoadingControlText = "Voiding";
			loading.Dock = System.Windows.Forms.DockStyle.Fill;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Confirmation = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.Next = new SelneRen.Gardadex.UI.AquaButton();
			this.Back = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// Confirmation
			// 
			this.Confirmation.BackColor = System.Drawing.SystemColors.Info;
			this.Confirmation.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Confirmation.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.Confirmation.Location = new System.Drawing.Point(64, 56);
			this.Confirmation.Name = "Confirmation";
			this.Confirmation.Size = new System.Drawing.Size(296, 16);
			this.Confirmation.TabIndex = 9;
			this.Confirmation.Text = "Confirm That These Payments Are Correct";
			this.Confirmation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.BackColor = System.Drawing.SystemColors.Info;
			this.panel1.Location = new System.Drawing.Point(25, 80);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(367, 200);
			this.panel1.TabIndex = 10;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(400, 32);
			this.label3.TabIndex = 20;
			this.label3.Text = "Payment Confirmation";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Next
			// 
			this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
			this.Next.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
			this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Next.Location = new System.Drawing.Point(261, 288);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.TabIndex = 58;
			this.Next.Text = "Next";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// Back
			// 
			this.Back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.Back.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
			this.Back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Back.Location = new System.Drawing.Point(72, 288);
			this.Back.Name = "Back";
			this.Back.Size = new System.Drawing.Size(75, 30);
			this.Back.TabIndex = 59;
			this.Back.Text = "Back";
			this.Back.UseVisualStyleBackColor = false;
			this.Back.Visible = false;
			this.Back.Click += new System.EventHandler(this.Back_Click);
			// 
			// PaymentConfirmation
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this.Back);
			this.Controls.Add(this.Next);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.Confirmation);
			this.Name = "PaymentConfirmation";
			this.Size = new System.Drawing.Size(416, 317);
			this.Load += new System.EventHandler(this.PaymentConfirmation_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void Next_Click(object sender, System.EventArgs e)
		{
			NextClick();
		}

		private void PaymentConfirmation_Load(object sender, System.EventArgs e)
		{
			// Rows are built on Load rather than in the constructor; PaymentBackPosition measures
			// text through this control's window handle.
			AcceptButton = Next;
			Reposition();
		}

		private void Reposition()
		{
			// Clearing the panel and the group lists first lets Reposition be called again after
			// each deletion without duplicating rows.
			panel1.Controls.Clear();
			int posY = 0;
			bool Cash = false;
			ArrayList OtherPayments = new ArrayList();

			AuthChargeBackPayments.Clear();
			CashBackPayments.Clear();
			CheckBackPayments.Clear();
			ECheckBackPayments.Clear();

			for (int i = 0; i < payments.Count; i++)
			{
				Payment Payment = (Payment)payments[i];

				// Only PaymentBack objects of the four refund types are grouped; any other
				// PaymentBack and every plain payment gets its own row.
				if (Payment is PaymentBack)
				{
					if (Payment.PaymentType == Payment.Payments.AuthChargeBack || Payment.PaymentType == Payment.Payments.ChargeBack)
					{
						AuthChargeBackPayments.Add(Payment);
					}
					else if (Payment.PaymentType == Payment.Payments.CashBack)
					{
						CashBackPayments.Add(Payment);
					}
					else if (Payment.PaymentType == Payment.Payments.CheckBack)
					{
						CheckBackPayments.Add(Payment);
					}
					else if (Payment.PaymentType == Payment.Payments.eCheckBack)
					{
						ECheckBackPayments.Add(Payment);
					}
					else
					{
						OtherPayments.Add(Payment);
					}
				}
				else
				{
					OtherPayments.Add(Payment);
				}

				// Cash or a gift certificate anywhere in the list disables the Delete button of
				// ordinary CashBack rows below.
				if (Payment.PaymentType == SelneRen.Gardadex.Retail.Payment.Payments.Cash ||
					Payment.PaymentType == SelneRen.Gardadex.Retail.Payment.Payments.GiftCertificate)
				{
					Cash = true;
				}
			}
			
			// Ordinary rows are stacked from the top of the panel; posY advances by one button
			// height per row.
			for (int i = 0; i < OtherPayments.Count; i++)
			{
				Payment Payment = (Payment)OtherPayments[i];

				Label PaymentText = new Label();

				switch (Payment.PaymentType)
				{
					case Payment.Payments.Cash:
						if (String.IsNullOrEmpty(Payment.UserDefinePaymentType))
						{
							PaymentText.Text = "Cash " + Payment.Amount.ToString("C");
						}
						else
						{
							PaymentText.Text = Payment.UserDefinePaymentType + " " + Payment.Amount.ToString("C");
						}
						break;
					case Payment.Payments.CashBack:
						PaymentText.Text = "Cash Back " + Payment.Amount.ToString("C");
						break;
					case Payment.Payments.ChargeBack:
						PaymentText.Text = "Charge Back " + Payment.Amount.ToString("C");
						break;
					case Payment.Payments.Check:
						CheckPayment CheckPayment = (CheckPayment)Payment;
						PaymentText.Text = "Check# " + CheckPayment.CheckNumber + " " + Payment.Amount.ToString("C");						
						break;
					case Payment.Payments.CheckBack:
						PaymentText.Text = "Check Back " + Payment.Amount.ToString("C");
						break;
					case Payment.Payments.CreditCard:
						CreditPayment CreditPayment = (CreditPayment)Payment;
						// Shows at most the last four characters, e.g. a 16-digit number gives
						// Substring(12, 4).
						PaymentText.Text = "Credit Card " + Payment.Amount.ToString("C") + " - " +
							CreditPayment.CreditCardNumber.Substring(Math.Max(CreditPayment.CreditCardNumber.Length-4,0),4);
						break;
					case Payment.Payments.Invoice:
						PaymentText.Text = "Invoiced " + Payment.Amount.ToString("C");
						break;
					case Payment.Payments.GiftCertificate:
						PaymentText.Text = "Gift Certificate " + Payment.Amount.ToString("C");
						break;
					case Payment.Payments.AuthCreditCard:
						AuthCreditPayment AuthCreditPayment = (AuthCreditPayment)Payment;
						PaymentText.Text = "Credit Card " + Payment.Amount.ToString("C") + " - " +
							AuthCreditPayment.CreditCardLast4;
						break;
					case Payment.Payments.eCheck:
						AuthorizeeCheckPayment eCheckPayment = (AuthorizeeCheckPayment)Payment;
						PaymentText.Text = "eCheck " + eCheckPayment.BankABACode + "#" + eCheckPayment.BankAccountNumber + " - " + eCheckPayment.Amount.ToString("C");
						break;
					case Payment.Payments.eCheckBack:
						PaymentText.Text = "eCheck Back " + Payment.Amount.ToString("C");
						break;
					default:
						PaymentText.Text = "Other Payment " + Payment.Amount.ToString("C");
						break;
				}

				AquaButton DeleteButton = new AquaButton();
				DeleteButton.Text = "Delete";
				// The button is right-aligned in the panel and the label is sized to end where the
				// button starts.
				DeleteButton.Location = new Point(panel1.ClientSize.Width - DeleteButton.Width,posY);
				// The row's Delete button carries the payment's index in payments as its name.
				// DeleteButton_Click parses that name back into an int, which the group buttons'
				// fixed names never reach.
				DeleteButton.Name = payments.IndexOf(Payment).ToString();
				DeleteButton.Click +=new EventHandler(DeleteButton_Click);
				// Applies only to CashBack entries that are not PaymentBack, since the others are
				// in CashBackPayments and get a group row.
				if (Payment.PaymentType == SelneRen.Gardadex.Retail.Payment.Payments.CashBack)
				{
					if (Cash)
					{
						DeleteButton.Enabled = false;
					}
				}

				PaymentText.Width = DeleteButton.Location.X;
				PaymentText.Location = new Point(0,posY);
				posY += DeleteButton.Height;
				panel1.Controls.AddRange(new Control[]{PaymentText,DeleteButton});
			}

			// Group rows follow the ordinary rows in a fixed order: charge refunds, cash, check,
			// then eCheck.
			if (AuthChargeBackPayments.Count > 0)
			{
				PaymentBackPosition(AuthChargeBackPayments, ref posY);
			}

			if (CashBackPayments.Count > 0)
			{
				PaymentBackPosition(CashBackPayments, ref posY);
			}

			if (CheckBackPayments.Count > 0)
			{
				PaymentBackPosition(CheckBackPayments, ref posY);
			}

			if (ECheckBackPayments.Count > 0)
			{
				PaymentBackPosition(ECheckBackPayments, ref posY);
			}
		}

		/// <summary>
		/// Builds one label and one Delete button for a whole group and moves positionOffset past
		/// the row.
		/// </summary>
		private void PaymentBackPosition(ArrayList PaymentBackArray, ref int positionOffset)
		{
			Label PaymentText = new Label();
			AquaButton DeleteButton = new AquaButton();
			PaymentText.Text = "";
			decimal PaymentBackAmount = 0;
			for (int i = 0; i < PaymentBackArray.Count; i++)
			{
				PaymentBack PaymentBackObject = (PaymentBack)PaymentBackArray[i];
				if (PaymentBackObject.PaymentType == Payment.Payments.AuthChargeBack || PaymentBackObject.PaymentType == Payment.Payments.ChargeBack)
				{
					// Charge refunds are listed one per line, each with its own amount and display
					// text.
					if (i > 0)
					{
						PaymentText.Text += "\r\n";
					}
					PaymentText.Text += ("Charge Refund " + PaymentBackObject.Amount.ToString("C") + " " + PaymentBackObject.DisplayText);
					// The fixed name tells DeleteButton_Click to delete the whole group rather
					// than parse an index.
					DeleteButton.Name = "AuthChargeBackButton";
				}
				else
				{
					// Other refund types are summed, and the text is rewritten each pass with the
					// running total, e.g. CashBack entries of $5 and $3 end as "Cash Refund
					// $8.00".
					PaymentBackAmount += PaymentBackObject.Amount;

					if (PaymentBackObject.PaymentType == Payment.Payments.CashBack)
					{
						PaymentText.Text = "Cash Refund ";
						DeleteButton.Name = "CashBackButton";
					}
					else if (PaymentBackObject.PaymentType == Payment.Payments.CheckBack)
					{
						PaymentText.Text = "Check Refund ";
						DeleteButton.Name = "CheckBackButton";
					}
					else if (PaymentBackObject.PaymentType == Payment.Payments.eCheckBack)
					{
						PaymentText.Text = "ECheck Refund ";
						DeleteButton.Name = "eCheckBackButton";
					}
					else
					{
						PaymentText.Text = "Unknown Refund ";
					}
					PaymentText.Text += PaymentBackAmount.ToString("C");
				}
			}
			
			DeleteButton.Text = "Delete";
			DeleteButton.Location = new Point(panel1.ClientSize.Width - DeleteButton.Width,positionOffset);
			DeleteButton.Click +=new EventHandler(DeleteButton_Click);

			PaymentText.Width = DeleteButton.Location.X;
			PaymentText.Location = new Point(0,positionOffset);
			// The label height is measured so that a multi-line charge refund list is not clipped.
			Graphics g = Graphics.FromHwnd(this.Handle);
			SizeF s = g.MeasureString(PaymentText.Text, PaymentText.Font);
			PaymentText.Height = Convert.ToInt32(s.Height) + PaymentText.Margin.Top + PaymentText.Margin.Bottom + 10;

			// A label taller than the button pushes the next row down by its height plus 10;
			// otherwise the row takes the button height.
			if (PaymentText.Height > DeleteButton.Height)
			{
				positionOffset += PaymentText.Height + 10;
			}
			else
			{
				positionOffset += DeleteButton.Height;
			}

			panel1.Controls.AddRange(new Control[]{PaymentText,DeleteButton});
		}

		private void RemoveLoadingControl()
		{
			this.Controls.Remove(loading);
		}

		/// <summary>
		/// Completion callback for a card void; a failure is reported with the error text before
		/// the overlay is removed.
		/// </summary>
		private void VoidCompleted(AuthorizeDotNetVoidTransactionDetails e)
		{
			if (!e.Success)
			{
				MessageBox.Show(e.ErrorText);
			}
			// Invoke runs the removal on the thread that owns this control, whichever thread
			// raises the completion.
			this.Invoke(new ShellLib.Globals.NoArgumentDelegate(RemoveLoadingControl));
		}

		/// <summary>
		/// Same handling as VoidCompleted, for an eCheck refund.
		/// </summary>
		private void eCheckRefundCompleted(eChekRefundTransDetails e)
		{
			if (!e.Success)
			{
				MessageBox.Show(e.ErrorText);
			}
			this.Invoke(new ShellLib.Globals.NoArgumentDelegate(RemoveLoadingControl));
		}

		/// <summary>
		/// Collects the payments indexes the clicked button stands for, deletes them, then rebuilds
		/// the rows.
		/// </summary>
		private void DeleteButton_Click(object sender, System.EventArgs e)
		{
			AquaButton AquaButton = (AquaButton)sender;
			ArrayList ArrayListIndexes = new ArrayList();
			if (AquaButton.Name == "AuthChargeBackButton")
			{
				// Group lists hold payments in list order, so walking them backwards gives
				// descending indexes; e.g. members at 2 and 5 are removed as 5 then 2, and index
				// 2's removal cannot shift 5.
				for (int i = AuthChargeBackPayments.Count - 1; i >= 0; i--)
				{
					ArrayListIndexes.Add(payments.IndexOf(AuthChargeBackPayments[i]));
				}
			}
			else if (AquaButton.Name == "CashBackButton")
			{
				for (int i = CashBackPayments.Count - 1; i >= 0; i--)
				{
					ArrayListIndexes.Add(payments.IndexOf(CashBackPayments[i]));
				}
			}
			else if (AquaButton.Name == "CheckBackButton")
			{
				for (int i = CheckBackPayments.Count - 1; i >= 0; i--)
				{
					ArrayListIndexes.Add(payments.IndexOf(CheckBackPayments[i]));
				}
			}
			else if (AquaButton.Name == "eCheckBackButton")
			{
				for (int i = ECheckBackPayments.Count - 1; i >= 0; i--)
				{
					ArrayListIndexes.Add(payments.IndexOf(ECheckBackPayments[i]));
				}
			}
			else
			{
				// A row button's name is the payment's index in payments, set by Reposition.
				ArrayListIndexes.Add(Convert.ToInt32(AquaButton.Name)); 
			}


			// Indexes are used as collected, so the group order above matters for RemoveAt.
			for (int i = 0; i < ArrayListIndexes.Count; i++)
			{
				int paymentIndex = Convert.ToInt32(ArrayListIndexes[i]);
				DeletePayment(paymentIndex);
			}
			
			Reposition();
		}

		/// <summary>
		/// Starts a void or refund for authorized payments, removes the payment, then recomputes
		/// any ordinary cash back entry.
		/// </summary>
		private void DeletePayment(int paymentIndex)
		{
			Payment Payment = (Payment)payments[paymentIndex];
			// The type check guards the cast, since a payment type alone does not prove the object
			// is an AuthCreditPayment.
			if (Payment.PaymentType == Payment.Payments.AuthCreditCard && Payment is AuthCreditPayment)
			{
				AuthCreditPayment AuthCreditPayment = (AuthCreditPayment)Payment;

				// Void transaction
				this.Controls.Add(loading);
				loading.BringToFront();
				
				// The call only starts the void; VoidCompleted later removes the overlay.
				this.Retail.AuthDotNet.BeginVoidTransactionWithRefundFallback(
					AuthCreditPayment.CreditCardLast4,
					AuthCreditPayment.TransactionID,
					AuthCreditPayment.Amount,
					new AuthorizeDotNet.VoidCompletedDelegate(VoidCompleted));
			}
			if (Payment.PaymentType == Payment.Payments.eCheck)
			{
				AuthorizeeCheckPayment eCheckPayment = (AuthorizeeCheckPayment)Payment;
				this.Controls.Add(loading);
				loading.BringToFront();
				this.Retail.AuthDotNet.eCheckRefundTrasactionProcess(
					eCheckPayment,
					new AuthorizeDotNet.eChekRefundCompletedDelegate(this.eCheckRefundCompleted)
					);
			}
			// Removal does not wait for the void or refund callback.
			payments.RemoveAt(paymentIndex);

			// Cash back can't be more than amount due, so we adjust.
			for (int i = 0; i < payments.Count; i++)
			{
				// Only cash back that is not a grouped refund is recomputed, against the sum of
				// every other payment in the list.
				Payment payment = (Payment)payments[i];
				if (payment.PaymentType == Payment.Payments.CashBack && !(payment is PaymentBack))
				{
					decimal amount = 0;
					for (int k = 0; k < payments.Count; k++)
					{
						Payment tmp = (Payment)payments[k];
						if (tmp.PaymentType != Payment.Payments.CashBack)
						{
							amount += tmp.Amount;
						}
					}
					// E.g. Balance 50 with other payments totalling 60 gives -10 and the entry
					// stays; totalling 40 gives 10.
					payment.Amount = Balance - amount;
					// A result of zero or more removes the entry and rebuilds the panel at once.
					if (payment.Amount >= 0)
					{
						payments.RemoveAt(i);
						Reposition();
					}
				}
			}
		}

		private void Back_Click(object sender, System.EventArgs e)
		{
			BackClick();
		}
	}
}
