/*
 * Two paths reach the receipt. After checkout, the first constructor is followed by a call to
 * UploadSale, which queues the card and eCheck refunds and works through them one gateway call at
 * a time: each result comes back to RefundDone on the control's thread, and RefundDone starts the
 * next refund. When no refunds remain, SaveSale posts the sale, and then LoadReceipt and Print
 * run. The reprint constructor skips the upload and runs LoadReceipt and then Print. LoadReceipt
 * fills receipt, which every print path sends as it is, and it enables the Print button.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SelneRen.Gardadex.UI;
using ShellLib;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The last step of checkout: refunds the returned items' card and eCheck payments through
	/// the gateway, saves the sale on the server (retail/upload_sale.php), then shows its receipt
	/// and prints it as the printing settings say. Also reprints a saved sale.
	/// </summary>
	public class ReceiptPrinter : PaymentBase
	{
		private string server;
		private string token;
		/// <summary>
		/// Stays 0 until SaveSale parses the server's reply or the reprint constructor sets it;
		/// LoadReceipt posts it as sale_id.
		/// </summary>
		private int saleId = 0;
		/// <summary>
		/// Empty until LoadReceipt succeeds; lines end in "\r\n" and are at most 40 columns wide,
		/// as built by Line.
		/// </summary>
		private string receipt = "";
		/// <summary>
		/// The refunds still to send through the gateway before the sale is saved.
		/// </summary>
		private ArrayList refunds = new ArrayList();
		/// <summary>
		/// These five are kept by UploadSale because SaveSale runs only later, after the last
		/// asynchronous refund has finished.
		/// </summary>
		private ArrayList saleItems;
		private decimal tax;
		private ArrayList payments;
		private int customerId;
		private string comment;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label status;
		private System.Windows.Forms.TextBox receiptText;
		private SelneRen.Gardadex.UI.AquaButton printButton;

		/// <summary>
		/// Nothing is sent until UploadSale is called; until then the status reads "Saving the
		/// sale...".
		/// </summary>
		public ReceiptPrinter(Checkout checkout, string server, string token)
		{
			this.server = server;
			this.token = token;
			InitializeComponent();
		}

		/// <summary>
		/// Reprints the saved sale saleId.
		/// </summary>
		public ReceiptPrinter(int saleId, string server, string token, object unused)
		{
			this.server = server;
			this.token = token;
			this.saleId = saleId;
			InitializeComponent();
			// If the sale cannot be loaded, the error is reported and nothing is printed; errors
			// inside Print are handled by Print itself.
			try
			{
				LoadReceipt();
			}
			catch (Exception ex)
			{
				Globals.HandleExpectedError(ex, "Reprinting a receipt", "Unable to get sale " + saleId + ": " + ex.Message);
				return;
			}
			Print();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.status = new System.Windows.Forms.Label();
			this.receiptText = new System.Windows.Forms.TextBox();
			this.printButton = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(392, 32);
			this.label2.Text = "Receipt";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// status
			// 
			this.status.Location = new System.Drawing.Point(8, 44);
			this.status.Name = "status";
			this.status.Size = new System.Drawing.Size(392, 23);
			this.status.Text = "Saving the sale...";
			// 
			// receiptText
			// 
			this.receiptText.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.receiptText.Location = new System.Drawing.Point(8, 72);
			this.receiptText.Multiline = true;
			this.receiptText.Name = "receiptText";
			this.receiptText.ReadOnly = true;
			this.receiptText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.receiptText.Size = new System.Drawing.Size(392, 280);
			this.receiptText.TabStop = false;
			// 
			// printButton
			// 
			this.printButton.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.printButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.printButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.printButton.Location = new System.Drawing.Point(325, 364);
			this.printButton.Name = "printButton";
			this.printButton.Size = new System.Drawing.Size(75, 30);
			this.printButton.Text = "Print";
			this.printButton.UseVisualStyleBackColor = false;
			this.printButton.Click += new System.EventHandler(this.printButton_Click);
			this.printButton.Enabled = false;
			// 
			// ReceiptPrinter
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.status);
			this.Controls.Add(this.receiptText);
			this.Controls.Add(this.printButton);
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ReceiptPrinter";
			this.Size = new System.Drawing.Size(408, 404);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Upload
		/// <summary>
		/// Sends the refunds of returned card and eCheck payments through the gateway first, one
		/// at a time, then saves the sale.
		/// </summary>
		public void UploadSale(ArrayList saleItems, decimal tax, ArrayList payments, int customerId, string comment, CustomerInfo customerInfo)
		{
			this.saleItems = saleItems;
			this.tax = tax;
			this.payments = payments;
			this.customerId = customerId;
			this.comment = comment;
			// Only PaymentBack entries of the two gateway types are refunded here; all other
			// payments, including other kinds of PaymentBack, are only saved with the sale.
			foreach (Payment payment in payments)
			{
				if (payment is PaymentBack && (payment.PaymentType == Payment.Payments.AuthChargeBack || payment.PaymentType == Payment.Payments.eCheckBack))
				{
					refunds.Add(payment);
				}
			}
			// With no gateway refunds, this goes straight to SaveSale in the same call.
			SendNextRefund();
		}

		private void SendNextRefund()
		{
			// refunds[0] is the refund in flight; it is removed only on success, so an empty list
			// means every refund went through.
			if (refunds.Count == 0)
			{
				SaveSale();
				return;
			}
			PaymentBack refund = (PaymentBack)refunds[0];
			status.Text = "Refunding " + (-refund.Amount).ToString("C") + " " + refund.DisplayText + "...";
			// The gateway clears IsProcessing only after the last refund's handler has returned.
			while (Retail.AuthDotNet.IsProcessing) System.Threading.Thread.Sleep(50);
			bool started;
			// Refund amounts are stored negative and are negated for the gateway: an Amount of
			// -25.00 sends 25.00.
			if (refund.PaymentType == Payment.Payments.AuthChargeBack)
			{
				started = Retail.AuthDotNet.BeginRefundTransactionWithVoidFallback(LastFour(refund.DisplayText), refund.RefTransactionID, -refund.Amount,
					new AuthorizeDotNet.VoidCompletedDelegate(RefundCompleted));
			}
			else
			{
				// The earlier eCheck is known to the gateway by its transaction id alone.
				AuthorizeeCheckPayment original = new AuthorizeeCheckPayment();
				original.PaymentMethod = "ECHECK";
				original.BankABACode = "";
				original.BankAccountNumber = "";
				original.TransactionID = refund.RefTransactionID;
				original.Amount = -refund.Amount;
				started = Retail.AuthDotNet.eCheckRefundTrasactionProcess(original, new AuthorizeDotNet.eChekRefundCompletedDelegate(eCheckRefundCompleted));
			}
			// A gateway that declines to start the call is treated as a refusal, so the sale is
			// not saved.
			if (!started)
			{
				RefundDone(false, "The card gateway is busy.");
			}
		}

		/// <summary>
		/// The last four digits a card's display text ends with, which the gateway takes for the
		/// card number of a refund.
		/// </summary>
		private static string LastFour(string displayText)
		{
			string digits = Globals.StripNonNumeric(displayText);
			// "Visa 4111111111111111" gives "1111"; text with four or fewer digits is returned
			// whole, and text with no digits gives "".
			return digits.Length > 4 ? digits.Substring(digits.Length - 4) : digits;
		}

		private delegate void RefundDoneDelegate(bool success, string errorText);

		/// <summary>
		/// BeginInvoke runs RefundDone on the control's own thread, since it changes the status
		/// label and may show a message box.
		/// </summary>
		private void RefundCompleted(AuthorizeDotNetVoidTransactionDetails d)
		{
			this.BeginInvoke(new RefundDoneDelegate(RefundDone), new object[] { d.Success, d.ErrorText });
		}

		private void eCheckRefundCompleted(eChekRefundTransDetails d)
		{
			this.BeginInvoke(new RefundDoneDelegate(RefundDone), new object[] { d.Success, d.ErrorText });
		}

		/// <summary>
		/// A refund the gateway refuses stops the sale: it is not saved, and closing the tab voids
		/// its card payments.
		/// </summary>
		private void RefundDone(bool success, string errorText)
		{
			// Still the refund that just finished, because it is removed only further down.
			PaymentBack refund = (PaymentBack)refunds[0];
			if (!success)
			{
				status.Text = "The refund was refused; the sale was not saved.";
				MessageBox.Show("The refund of " + (-refund.Amount).ToString("C") + " " + refund.DisplayText + " was refused: " + errorText, "Refund", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				// The refused refund and any after it stay queued; nothing in this class retries
				// them.
				return;
			}
			refunds.RemoveAt(0);
			SendNextRefund();
		}

		/// <summary>
		/// Posts the sale as item[i][...] and payment[j][...] fields; the reply is the new sale's
		/// id.
		/// </summary>
		private void SaveSale()
		{
			status.Text = "Saving the sale...";
			NameValueCollection fields = new NameValueCollection();
			fields.Add("customer_id", customerId.ToString());
			// The invariant culture always writes '.' as the decimal separator, whatever the local
			// settings are.
			fields.Add("tax", tax.ToString(CultureInfo.InvariantCulture));
			fields.Add("comment", comment);
			for (int i = 0; i < saleItems.Count; i++)
			{
				AddItemFields(fields, "item[" + i + "]", (SaleItem)saleItems[i]);
			}
			for (int j = 0; j < payments.Count; j++)
			{
				AddPaymentFields(fields, "payment[" + j + "]", (Payment)payments[j]);
			}
			try
			{
				string reply = Globals.uploadData(true, "retail/upload_sale.php", fields);
				// The reply must be a base-10 integer; any other text throws and is reported below
				// as a sale that was not saved.
				saleId = Convert.ToInt32(reply, 10);
			}
			catch (Exception ex)
			{
				Globals.HandleUnexpectedError(ex);
				status.Text = "The sale was not saved.";
				MessageBox.Show("An Error occured while trying to save the sale.\nCheck your internet connection and try again\nError:" + ex.Message);
				return;
			}
			// Set once the server has returned an id, before the receipt loads, so a receipt
			// failure does not undo it.
			Retail.SaleCompleted = true;
			try
			{
				LoadReceipt();
			}
			catch (Exception ex)
			{
				Globals.HandleExpectedError(ex, "Showing a receipt", "Sale " + saleId + " was saved, but its receipt could not be shown: " + ex.Message);
				return;
			}
			Print();
		}

		private static string Money(decimal amount)
		{
			// Two decimals with '.', for example -12.5 gives "-12.50".
			return amount.ToString("F2", CultureInfo.InvariantCulture);
		}

		private static void AddItemFields(NameValueCollection fields, string prefix, SaleItem item)
		{
			fields.Add(prefix + "[type]", item.itemType.ToString());
			fields.Add(prefix + "[product_id]", item.productID.ToString());
			fields.Add(prefix + "[name]", item.productName);
			fields.Add(prefix + "[price]", Money(item.price));
			fields.Add(prefix + "[taxed]", item.taxed.ToString());
			fields.Add(prefix + "[phone_number]", item.PhoneNumber);
			if (item.ForeignProvider != null)
			{
				fields.Add(prefix + "[foreign_provider]", item.ForeignProvider);
			}
			if (item.directFulfillmentInfo != null)
			{
				fields.Add(prefix + "[direct_fulfillment_carrier_id]", item.directFulfillmentInfo.CarrierId.ToString());
			}
			// Only the first matching type adds its extra fields, and PhoneSaleItem is checked
			// first.
			if (item is PhoneSaleItem)
			{
				PhoneSaleItem phone = (PhoneSaleItem)item;
				fields.Add(prefix + "[esn]", phone.esn);
				fields.Add(prefix + "[sim]", phone.sim);
				fields.Add(prefix + "[inventory_id]", phone.PhoneInventoryId.ToString());
				fields.Add(prefix + "[carrier_id]", phone.carrierID.ToString());
				fields.Add(prefix + "[plan_id]", phone.planId.ToString());
				// The ids "3" and "7" give "3,7"; an empty list gives "".
				fields.Add(prefix + "[addons]", String.Join(",", (string[])phone.Addons.ToArray(typeof(string))));
				fields.Add(prefix + "[old_esn]", phone.OldEsn);
				fields.Add(prefix + "[customer_provided]", phone.CustomerProvidedEquipment.ToString());
				foreach (DynamicField field in phone.DynamicFields)
				{
					// One field per carrier question, keyed by its id, for example
					// item[0][field][12].
					fields.Add(prefix + "[field][" + field.id + "]", field.Value);
				}
			}
			else if (item is SerializeItem)
			{
				fields.Add(prefix + "[serial_no]", ((SerializeItem)item).SerialNo);
				fields.Add(prefix + "[inventory_id]", ((SerializeItem)item).SerializeInventoryId.ToString());
			}
			else if (item is ReturnSaleItem)
			{
				ReturnSaleItem returned = (ReturnSaleItem)item;
				fields.Add(prefix + "[transaction_id]", returned.TransactionId.ToString());
				fields.Add(prefix + "[item_number]", returned.ReturnedItemNumber.ToString());
				fields.Add(prefix + "[return_type]", returned.ReturnItemType);
				fields.Add(prefix + "[esn]", returned.Esn);
				fields.Add(prefix + "[sim]", returned.Sim);
				fields.Add(prefix + "[carrier_id]", returned.CarrierId.ToString());
				fields.Add(prefix + "[damaged]", returned.Damaged.ToString());
				fields.Add(prefix + "[exchange]", returned.Exchange.ToString());
			}
		}

		private static void AddPaymentFields(NameValueCollection fields, string prefix, Payment payment)
		{
			fields.Add(prefix + "[type]", payment.PaymentType.ToString());
			fields.Add(prefix + "[amount]", Money(payment.Amount));
			fields.Add(prefix + "[user_defined_type]", payment.UserDefinePaymentType);
			// Only the first matching branch adds fields; a payment of none of these types sends
			// only the three common fields.
			if (payment is CheckPayment)
			{
				fields.Add(prefix + "[check_number]", ((CheckPayment)payment).CheckNumber);
				fields.Add(prefix + "[auth_code]", ((CheckPayment)payment).ApprovalCode);
			}
			else if (payment is CreditPayment)
			{
				CreditPayment card = (CreditPayment)payment;
				// The last four characters, or the whole number if it is shorter: "12" stays "12".
				fields.Add(prefix + "[card_last4]", card.CreditCardNumber.Substring(Math.Max(card.CreditCardNumber.Length - 4, 0)));
				fields.Add(prefix + "[auth_code]", card.ApprovalCode);
			}
			else if (payment is AuthCreditPayment)
			{
				AuthCreditPayment card = (AuthCreditPayment)payment;
				fields.Add(prefix + "[card_last4]", card.CreditCardLast4);
				fields.Add(prefix + "[card_type]", card.CardType);
				fields.Add(prefix + "[auth_code]", card.AuthCode);
				fields.Add(prefix + "[ref_transaction_id]", card.TransactionID);
			}
			else if (payment is AuthorizeeCheckPayment)
			{
				AuthorizeeCheckPayment check = (AuthorizeeCheckPayment)payment;
				fields.Add(prefix + "[check_number]", check.BankCheckNumber);
				fields.Add(prefix + "[auth_code]", check.AuthCode);
				fields.Add(prefix + "[ref_transaction_id]", check.TransactionID);
			}
			else if (payment is PaymentBack)
			{
				PaymentBack refund = (PaymentBack)payment;
				fields.Add(prefix + "[refund_of]", refund.PaymentID);
				fields.Add(prefix + "[transaction_id]", refund.TransactionID);
				fields.Add(prefix + "[ref_transaction_id]", refund.RefTransactionID);
			}
		}
		#endregion

		#region Receipt
		/// <summary>
		/// Builds the receipt from the sale as the server stored it (retail/get_sale.php).
		/// </summary>
		private void LoadReceipt()
		{
			NameValueCollection values = new NameValueCollection();
			values.Add("sale_id", saleId.ToString());
			// The reply is read one node at a time; the attributes of each start element are used
			// directly.
			XmlTextReader xmlReader = Globals.uploadDataGetXml(false, false, "retail/get_sale.php", values);
			StringBuilder text = new StringBuilder();
			StringBuilder paid = new StringBuilder();
			decimal taxRate = 0m;
			decimal subTotal = 0m;
			decimal taxedTotal = 0m;
			bool found = false;
			while (xmlReader.Read())
			{
				// An error element anywhere stops the load, and its text becomes the exception
				// message that the callers report.
				if (xmlReader.Name == "error" && xmlReader.IsStartElement())
				{
					throw new Exception(xmlReader.ReadString());
				}
				if (xmlReader.Name == "sale" && xmlReader.IsStartElement())
				{
					found = true;
					taxRate = Convert.ToDecimal(xmlReader.GetAttribute("tax_rate"), CultureInfo.InvariantCulture);
					text.Append(xmlReader.GetAttribute("store_name") + "\r\n");
					text.Append(Line("Sale #" + xmlReader.GetAttribute("id"), xmlReader.GetAttribute("date")));
					text.Append("Clerk: " + xmlReader.GetAttribute("employee_name") + "\r\n");
					// GetAttribute returns null for a missing attribute, so customer_name, and
					// likewise esn, phone_number and card_last4, must be sent even when they are
					// empty, or .Length throws.
					if (xmlReader.GetAttribute("customer_name").Length > 0)
					{
						text.Append("Customer: " + xmlReader.GetAttribute("customer_name") + "\r\n");
					}
					text.Append(new string('-', 40) + "\r\n");
				}
				else if (xmlReader.Name == "item" && xmlReader.IsStartElement())
				{
					decimal price = Convert.ToDecimal(xmlReader.GetAttribute("price"), CultureInfo.InvariantCulture);
					subTotal += price;
					// Convert.ToBoolean accepts "True" and "False", which are the strings
					// bool.ToString wrote when the sale was uploaded.
					if (Convert.ToBoolean(xmlReader.GetAttribute("taxed")))
					{
						taxedTotal += price;
					}
					// A negative price marks a returned item; it lowers both the subtotal and the
					// taxed total.
					text.Append(Line((price < 0 ? "Return: " : "") + xmlReader.GetAttribute("name"), Money(price)));
					if (xmlReader.GetAttribute("esn").Length > 0)
					{
						text.Append("  ESN " + xmlReader.GetAttribute("esn") + "\r\n");
					}
					if (xmlReader.GetAttribute("phone_number").Length > 0)
					{
						text.Append("  Number " + xmlReader.GetAttribute("phone_number") + "\r\n");
					}
				}
				else if (xmlReader.Name == "payment" && xmlReader.IsStartElement())
				{
					// Payments are collected separately so that they print after the totals.
					string tender = xmlReader.GetAttribute("type");
					if (xmlReader.GetAttribute("card_last4").Length > 0)
					{
						tender += " " + xmlReader.GetAttribute("card_last4");
					}
					paid.Append(Line(tender, Money(Convert.ToDecimal(xmlReader.GetAttribute("amount"), CultureInfo.InvariantCulture))));
				}
			}
			// Without a sale element the receipt is not shown and the Print button stays disabled.
			if (!found)
			{
				throw new Exception("The server sent no sale.");
			}
			// Tax is worked out again from the taxed items: 19.99 at a tax_rate of 0.08 gives
			// 1.5992, which rounds to 1.60 (Math.Round uses banker's rounding at exact halves).
			decimal taxAmount = Math.Round(taxedTotal * taxRate, 2);
			text.Append(new string('-', 40) + "\r\n");
			text.Append(Line("Subtotal", Money(subTotal)));
			text.Append(Line("Tax", Money(taxAmount)));
			text.Append(Line("Total", Money(subTotal + taxAmount)));
			text.Append(paid.ToString());
			receipt = text.ToString();
			receiptText.Text = receipt;
			status.Text = "Sale #" + saleId + " is saved.";
			// Printing again is possible only once a receipt text exists.
			printButton.Enabled = true;
		}

		/// <summary>
		/// One 40-column receipt line: left text, right text at the right edge.
		/// </summary>
		private static string Line(string left, string right)
		{
			// With right "12.50" (5 characters) the width is 34, so the line is 34 + 1 + 5 = 40
			// columns; a right part of 39 or more characters leaves a width of 1, and the line
			// grows past 40.
			int width = Math.Max(40 - right.Length - 1, 1);
			if (left.Length > width)
			{
				left = left.Substring(0, width);
			}
			return left.PadRight(width) + " " + right + "\r\n";
		}
		#endregion

		#region Printing
		/// <summary>
		/// Prints the receipt on the printing subsystem of the settings (Settings, Printing):
		/// 0 the standard printer, 1 OPOS (not available), 2 an ESC/POS printer and 3 a Citizen
		/// IDP 562, the last two raw through the spooler. The cash drawer opens with it.
		/// </summary>
		private void Print()
		{
			try
			{
				// A setting that is not a number throws and is caught below; numbers other than 0
				// to 3 match no case, and nothing prints.
				switch (Convert.ToInt32(Globals.GetSetting("printing_subsystem", 0, "0")))
				{
					case 0:
						PrintStandard();
						break;
					case 1:
						MessageBox.Show("OPOS support is not yet available!", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						break;
					case 2:
						// Initialize, the receipt, feed, cut, then pulse the drawer.
						PrintRaw("\x1b@" + receipt + "\r\n\r\n\r\n\r\n\x1dV\x01" + "\x1bp\x00\x19\xfa");
						break;
					case 3:
						// The receipt, feed, then BEL, which opens the drawer.
						PrintRaw(receipt + "\r\n\r\n\r\n\r\n\x07");
						break;
				}
			}
			catch (Exception ex)
			{
				// A printing failure is reported without affecting the sale that was already
				// saved.
				Globals.HandleExpectedError(ex, "Printing a receipt", "Unable to print the receipt: " + ex.Message);
			}
		}

		/// <summary>
		/// The standard printer, with the margins of the settings (hundredths of an inch). The
		/// drawer opens by the font method (a control font's letter at the end of the page) or the
		/// direct method (the settings' codes sent to the drawer's port).
		/// </summary>
		private void PrintStandard()
		{
			PrintDocument document = new PrintDocument();
			document.DocumentName = "Receipt";
			// Each margin is read as a double and rounded to an int: "50.6" gives 51.
			document.DefaultPageSettings.Margins = new Margins(
				Convert.ToInt32(Convert.ToDouble(Globals.GetSetting("left", 0, "50"))),
				Convert.ToInt32(Convert.ToDouble(Globals.GetSetting("right", 0, "50"))),
				Convert.ToInt32(Convert.ToDouble(Globals.GetSetting("top", 0, "50"))),
				Convert.ToInt32(Convert.ToDouble(Globals.GetSetting("bottom", 0, "50"))));
			document.PrintPage += new PrintPageEventHandler(document_PrintPage);
			// The drawer codes below are sent only after Print has returned.
			document.Print();
			// Kick method "2" writes to the port here, "1" is handled in document_PrintPage, and
			// any other value opens no drawer.
			if (Globals.GetSetting("kickMethod", 0, "0") == "2")
			{
				// If the port cannot be opened, the drawer is skipped without a message.
				System.IO.FileStream port = ShellApi.CreateFile(Globals.GetSetting("portType", 0, "LPT1"));
				if (port != null)
				{
					// The codes are typed as decimal byte values, e.g. "27,112,0,25,250".
					string[] codes = Globals.GetSetting("portData", 0, "").Split(',');
					byte[] data = new byte[codes.Length];
					for (int i = 0; i < codes.Length; i++)
					{
						// Every code must parse as a byte from 0 to 255; an empty portData splits
						// into one empty code, which throws, and Print reports it after the
						// receipt has already printed.
						data[i] = Convert.ToByte(codes[i].Trim());
					}
					port.Write(data, 0, data.Length);
					port.Close();
				}
			}
		}

		private void document_PrintPage(object sender, PrintPageEventArgs e)
		{
			// A fixed-width font keeps the columns that Line padded aligned, as in receiptText.
			using (Font font = new Font("Courier New", 9F))
			{
				e.Graphics.DrawString(receipt, font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
				if (Globals.GetSetting("kickMethod", 0, "0") == "1")
				{
					// The setting picks the letter: 0 draws 'A', 1 draws 'B', and so on.
					int fontMethod = Convert.ToInt32(Globals.GetSetting("fontMethod", 0, "0"));
					using (Font control = new Font("Control", 10F))
					{
						// The letter is placed just below the receipt text, at its measured
						// height.
						SizeF size = e.Graphics.MeasureString(receipt, font);
						e.Graphics.DrawString(((char)('A' + fontMethod)).ToString(), control, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top + size.Height);
					}
				}
			}
			// The receipt is always drawn as a single page.
			e.HasMorePages = false;
		}

		/// <summary>
		/// Sends data as it is to the default printer through the spooler.
		/// </summary>
		private void PrintRaw(string data)
		{
			IntPtr printer = IntPtr.Zero;
			// The printer is the default one from new PrinterSettings(); a zero result means it
			// could not be opened.
			if (ShellApi.OpenPrinter(new PrinterSettings().PrinterName, ref printer, 0) == 0)
			{
				throw new Exception("The receipt printer could not be opened.");
			}
			try
			{
				ShellApi.DOCINFO docInfo = new ShellApi.DOCINFO();
				docInfo.pDocName = "Receipt";
				docInfo.pDataType = "RAW";
				ShellApi.StartDocPrinter(printer, 1, ref docInfo);
				ShellApi.StartPagePrinter(printer);
				int written = 0;
				ShellApi.WritePrinter(printer, data, data.Length, ref written);
				ShellApi.EndPagePrinter(printer);
				ShellApi.EndDocPrinter(printer);
			}
			finally
			{
				// Runs even if a spooler step throws, so the printer handle is always released.
				ShellApi.ClosePrinter(printer);
			}
		}

		/// <summary>
		/// Enabled only after LoadReceipt succeeds; the receipt is printed again with the current
		/// settings.
		/// </summary>
		private void printButton_Click(object sender, EventArgs e)
		{
			Print();
		}
		#endregion
	}
}
