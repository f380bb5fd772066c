/*
 * Gets the customer's details from a driver's licence swipe. The MagstripeReader control is
 * captured on Load. Its swipes are passed to ReadLicense, which copies the AAMVA fields into
 * customerInfo and ends the step. Type In ends the step without a swipe, and Skip ends it with
 * Cancel set. All three use the same FireNext, so Cancel and customerInfo are what tell them
 * apart.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// Takes the customer from a swipe of their driver's license on the card reader. Without a
	/// reader the details are typed in; Skip goes to the customer lookup instead.
	/// </summary>
	public class CustomerDLScan : RetailPaneItem
	{
		/// <summary>
		/// True when the clerk skipped the license for the customer lookup.
		/// </summary>
		public bool Cancel = false;
		public bool ShowCheckout;
		/// <summary>
		/// The customer read from the license (empty when typed in).
		/// </summary>
		public CustomerInfo customerInfo = new CustomerInfo();
		private SelneRen.MagstripeReader reader;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label status;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton skip;
		private SelneRen.Gardadex.UI.AquaButton typeIn;

		public CustomerDLScan(bool showCheckout)
		{
			this.ShowCheckout = showCheckout;
			InitializeComponent();
			reader.CardSwiped += new SelneRen.MagstripeReader.CardSwipedEventHandler(reader_CardSwiped);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.reader = new SelneRen.MagstripeReader();
			this.label6 = new System.Windows.Forms.Label();
			this.status = new System.Windows.Forms.Label();
			this.back = new SelneRen.Gardadex.UI.AquaButton();
			this.skip = new SelneRen.Gardadex.UI.AquaButton();
			this.typeIn = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// reader
			// 
			this.reader.Location = new System.Drawing.Point(0, 0);
			this.reader.Name = "reader";
			this.reader.Size = new System.Drawing.Size(0, 0);
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(384, 32);
			this.label6.Text = "Driver's License";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// status
			// 
			this.status.Location = new System.Drawing.Point(8, 48);
			this.status.Name = "status";
			this.status.Size = new System.Drawing.Size(384, 46);
			this.status.Text = "Swipe the customer's driver's license.";
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(8, 104);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 30);
			this.back.Text = "Back";
			this.back.UseVisualStyleBackColor = false;
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// skip
			// 
			this.skip.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.skip.Cursor = System.Windows.Forms.Cursors.Hand;
			this.skip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.skip.Location = new System.Drawing.Point(216, 104);
			this.skip.Name = "skip";
			this.skip.Size = new System.Drawing.Size(75, 30);
			this.skip.Text = "Skip";
			this.skip.UseVisualStyleBackColor = false;
			this.skip.Click += new System.EventHandler(this.skip_Click);
			// 
			// typeIn
			// 
			this.typeIn.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.typeIn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.typeIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.typeIn.Location = new System.Drawing.Point(317, 104);
			this.typeIn.Name = "typeIn";
			this.typeIn.Size = new System.Drawing.Size(75, 30);
			this.typeIn.Text = "Type In";
			this.typeIn.UseVisualStyleBackColor = false;
			this.typeIn.Click += new System.EventHandler(this.typeIn_Click);
			// 
			// CustomerDLScan
			// 
			this.Controls.Add(this.reader);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.status);
			this.Controls.Add(this.back);
			this.Controls.Add(this.skip);
			this.Controls.Add(this.typeIn);
			this.Name = "CustomerDLScan";
			this.Size = new System.Drawing.Size(400, 144);
			this.Load += new System.EventHandler(this.CustomerDLScan_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void CustomerDLScan_Load(object sender, EventArgs e)
		{
			AcceptButton = typeIn;
			// When capture fails, the step still works: Type In, the accept button, and Skip still
			// end it. Only the prompt changes.
			if (reader.CaptureReader() != SelneRen.MagstripeReader.MagtekStatus.Success)
			{
				status.Text = "No card reader was found. Type the customer's details in, or skip to look the customer up.";
			}
		}

		/// <summary>
		/// Raised on the reader's thread; the swipe is handled on the UI thread.
		/// </summary>
		private void reader_CardSwiped(SelneRen.CardSwipeData csData)
		{
			// BeginInvoke returns at once, so the reader's thread is not held while the controls
			// are updated.
			this.BeginInvoke(new SelneRen.MagstripeReader.CardSwipedEventHandler(ReadLicense), new object[] { csData });
		}

		/// <summary>
		/// A license fills the customer's name, address, birth date and ID, and the step moves on.
		/// </summary>
		private void ReadLicense(SelneRen.CardSwipeData csData)
		{
			// Any other card only changes the prompt; the step waits for another swipe.
			if (!(csData is SelneRen.AAMVAData))
			{
				status.Text = "That card is not a driver's license. Swipe the license again.";
				return;
			}
			SelneRen.AAMVAData license = (SelneRen.AAMVAData)csData;
			// A fresh CustomerInfo drops anything from an earlier read.
			customerInfo = new CustomerInfo();
			customerInfo.FirstName = license.FirstName;
			customerInfo.LastName = license.LastName;
			if (license.AddressLines.Length > 0)
			{
				customerInfo.StreetAddress = license.AddressLines[0];
			}
			if (license.AddressLines.Length > 1)
			{
				customerInfo.StreetAddress2 = license.AddressLines[1];
			}
			customerInfo.City = license.City;
			customerInfo.State = license.State;
			// Only the first five characters of the postal code are kept, so a nine-digit code
			// such as 123456789 becomes 12345.
			customerInfo.ZipCode = license.PostalCode.Length > 5 ? license.PostalCode.Substring(0, 5) : license.PostalCode;
			customerInfo.DOB_YYYY = license.BirthDate.Year.ToString();
			// Month and day are zero-padded to two digits, so month 3 and day 7 give 03 and 07.
			customerInfo.DOB_MM = license.BirthDate.Month.ToString("00");
			customerInfo.DOB_DD = license.BirthDate.Day.ToString("00");
			customerInfo.IDType = "Drivers License";
			customerInfo.StateOfID = license.State;
			customerInfo.IdentificationNumber = license.DLNumber;
			// Cancel is cleared so a read licence is never taken as a skip.
			Cancel = false;
			FireNext();
		}

		private void typeIn_Click(object sender, EventArgs e)
		{
			Cancel = false;
			FireNext();
		}

		private void skip_Click(object sender, EventArgs e)
		{
			Cancel = true;
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
