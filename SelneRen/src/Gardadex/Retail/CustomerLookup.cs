/*
 * Searches the customers on file through retail/customer_lookup.php and lets the clerk pick one.
 * SearchButton_Click posts the trimmed text asynchronously and disables the button. onCustomerData
 * turns the XML reply into CustomerInfo items in the results list and re-enables the button. When
 * there are results, it selects the first and makes Next the accept button. Next or a double-click
 * replaces customerInfo with the selected item and ends the step.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SelneRen.Gardadex.UI;
using ShellLib;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// Finds a customer on file by name or phone number (retail/customer_lookup.php); the one
	/// chosen goes on to the customer form.
	/// </summary>
	public class CustomerLookup : RetailPaneItem
	{
		public bool ShowCheckout;
		private CustomerInfo customerInfo;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.TextBoxChain search;
		private SelneRen.Gardadex.UI.AquaButton SearchButton;
		private System.Windows.Forms.ListBox results;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		/// <summary>
		/// searchText starts the search box; null starts it with the customer's last name.
		/// </summary>
		public CustomerLookup(CustomerInfo customerInfo, bool showCheckout, string searchText)
		{
			this.customerInfo = customerInfo;
			this.ShowCheckout = showCheckout;
			InitializeComponent();
			// Only null falls back to the last name; an empty searchText is kept as is.
			search.Text = searchText == null ? customerInfo.LastName : searchText;
		}

		/// <summary>
		/// The customer chosen from the results.
		/// </summary>
		public CustomerInfo CustomerInformation
		{
			get { return customerInfo; }
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.search = new SelneRen.Gardadex.UI.TextBoxChain();
			this.SearchButton = new SelneRen.Gardadex.UI.AquaButton();
			this.results = new System.Windows.Forms.ListBox();
			this.back = new SelneRen.Gardadex.UI.AquaButton();
			this.Next = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(384, 32);
			this.label6.Text = "Customer Lookup";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 23);
			this.label1.Text = "Last name, first and last name, or phone number:";
			// 
			// search
			// 
			this.search.Location = new System.Drawing.Point(8, 72);
			this.search.MaxLength = 50;
			this.search.Name = "search";
			this.search.NextTextBox = null;
			this.search.PreviousTextBox = null;
			this.search.Size = new System.Drawing.Size(304, 26);
			this.search.TabIndex = 1;
			this.search.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// SearchButton
			// 
			this.SearchButton.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.SearchButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.SearchButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.SearchButton.Location = new System.Drawing.Point(317, 70);
			this.SearchButton.Name = "SearchButton";
			this.SearchButton.Size = new System.Drawing.Size(75, 30);
			this.SearchButton.Text = "Search";
			this.SearchButton.UseVisualStyleBackColor = false;
			this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
			// 
			// results
			// 
			this.results.IntegralHeight = false;
			this.results.Location = new System.Drawing.Point(8, 108);
			this.results.Name = "results";
			this.results.Size = new System.Drawing.Size(384, 120);
			this.results.TabIndex = 3;
			this.results.DoubleClick += new System.EventHandler(this.Next_Click);
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(8, 240);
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
			this.Next.Location = new System.Drawing.Point(317, 240);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.Text = "Next";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// CustomerLookup
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.search);
			this.Controls.Add(this.SearchButton);
			this.Controls.Add(this.results);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "CustomerLookup";
			this.Size = new System.Drawing.Size(400, 280);
			this.Load += new System.EventHandler(this.CustomerLookup_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void CustomerLookup_Load(object sender, EventArgs e)
		{
			AcceptButton = SearchButton;
			search.Focus();
		}

		private void SearchButton_Click(object sender, EventArgs e)
		{
			if (search.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter a value before searching");
				return;
			}
			// Old results are cleared first. The button stays disabled until onCustomerData runs,
			// so it cannot start a second search while one is pending.
			results.Items.Clear();
			SearchButton.Enabled = false;
			NameValueCollection values = new NameValueCollection();
			values.Add("search", search.Text.Trim());
			Globals.uploadDataAsync(false, "retail/customer_lookup.php", values, new Globals.XmlCallBack(onCustomerData), true, null);
		}

		/// <summary>
		/// Each customer element carries the fields of customer_data_save.php as attributes.
		/// </summary>
		private void onCustomerData(XmlTextReader xmlReader, object objectToSendBack)
		{
			try
			{
				while (xmlReader.Read())
				{
					// Only start tags named customer are read. Their attributes are taken while
					// the reader is on that element, before the next Read moves on.
					if (xmlReader.Name == "customer" && xmlReader.IsStartElement())
					{
						CustomerInfo found = new CustomerInfo();
						found.CustomerID = Convert.ToInt32(xmlReader.GetAttribute("customer_id"));
						found.FirstName = xmlReader.GetAttribute("first_name");
						found.MiddleInitial = xmlReader.GetAttribute("middle_initial");
						found.LastName = xmlReader.GetAttribute("last_name");
						found.EmailAddress = xmlReader.GetAttribute("email_address");
						found.Employer = xmlReader.GetAttribute("employer");
						found.HomePhone = xmlReader.GetAttribute("home_phone");
						found.BusinessPhone = xmlReader.GetAttribute("business_phone");
						found.StreetAddress = xmlReader.GetAttribute("street_address");
						found.StreetAddress2 = xmlReader.GetAttribute("street_address2");
						found.City = xmlReader.GetAttribute("city");
						found.State = xmlReader.GetAttribute("state");
						found.ZipCode = xmlReader.GetAttribute("zip_code");
						found.SocialSecurityNumber = Encoding.ASCII.GetString(Convert.FromBase64String(xmlReader.GetAttribute("ssn")));
						// date_of_birth is split on '-' as YYYY-MM-DD. A value without exactly
						// three parts leaves the DOB fields unset.
						string[] dob = xmlReader.GetAttribute("date_of_birth").Split('-');
						if (dob.Length == 3)
						{
							found.DOB_YYYY = dob[0];
							found.DOB_MM = dob[1];
							found.DOB_DD = dob[2];
						}
						found.IDType = xmlReader.GetAttribute("id_type");
						found.StateOfID = xmlReader.GetAttribute("id_state");
						found.IdentificationNumber = xmlReader.GetAttribute("id_number");
						found.ReferralType = xmlReader.GetAttribute("reference_type");
						found.ReferralID = xmlReader.GetAttribute("referral_id");
						found.AccountType = xmlReader.GetAttribute("account_type");
						// The CustomerInfo itself goes into the list, so the ListBox shows it by
						// its ToString and Next_Click can cast it back.
						results.Items.Add(found);
					}
				}
			}
			catch (Exception ex)
			{
				// A parse failure keeps the customers already added, since each one is added as
				// its element is read.
				Globals.HandleUnexpectedError(ex);
				MessageBox.Show("Unable to look up customers!\n" + ex.Message);
			}
			// This runs after a failure too, so the button is re-enabled once the reply is
			// handled.
			SearchButton.Enabled = true;
			if (results.Items.Count == 0)
			{
				MessageBox.Show("No customer matches " + search.Text);
				return;
			}
			results.SelectedIndex = 0;
			// Once there are results, Enter moves on with the selection instead of searching
			// again.
			AcceptButton = Next;
			results.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			if (results.SelectedItem == null)
			{
				MessageBox.Show("Please search for the customer and choose one before continuing");
				return;
			}
			// The chosen result replaces the customerInfo passed to the constructor;
			// CustomerInformation returns it from then on.
			customerInfo = (CustomerInfo)results.SelectedItem;
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
