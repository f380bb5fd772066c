/*
 * A WinForms pane that edits one CustomerInfo record. Assigning CustomerInformation copies the
 * record into text boxes, three-part phone, SSN and birth-date boxes, two combo boxes and two
 * radio buttons. Save copies the boxes back into the same object, but only after a change handler
 * has set m_edited. CheckFormCompletion calls Save, patches the birth year, asks the record which
 * required field is missing and moves focus there. On Load, if the grandparent control is a
 * Retail, one button per integration point is created, mapped to its point in a hashtable and laid
 * out in rows below Back; clicking one asks Retail to add a tab.
 */
namespace SelneRen.Gardadex.Retail
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using SelneRen.Gardadex.UI;
	public class RetailCustomerInfo : RetailPaneItem
	{
		private SelneRen.Gardadex.UI.TextBoxChain firstName;
		private SelneRen.Gardadex.UI.TextBoxChain middleInitial;
		private SelneRen.Gardadex.UI.TextBoxChain lastName;
		private SelneRen.Gardadex.UI.TextBoxChain streetAddress;
		private SelneRen.Gardadex.UI.TextBoxChain streetAddress2;
		private SelneRen.Gardadex.UI.TextBoxChain city;
		private System.Windows.Forms.ComboBox idType;
		private SelneRen.Gardadex.UI.TextBoxChain identificationNumber;
		private System.Windows.Forms.ComboBox referralType;
		private SelneRen.Gardadex.UI.TextBoxChain referralId;
		private SelneRen.Gardadex.UI.TextBoxChain state;
		/// <summary>
		/// The record shared by the setter, Save and CheckFormCompletion; Save writes into this
		/// object and returns it, so callers all hold the same instance.
		/// </summary>
		private CustomerInfo customerInfo;
		public bool ShowCheckout;
		/// <summary>
		/// When true, a record whose AccountType is neither "Personal" nor "Business" loads with
		/// Personal unchecked instead of defaulting to it, so the user must pick one.
		/// </summary>
		private bool requireAccountTypeSelection = false;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Filled through the out parameter of RequiredInfoCompleted and read by the focus switch
		/// in CheckFormCompletion.
		/// </summary>
		private CustomerInfo.CustomerInfoFieldNames MissingData;
		private HeaderStyleLabel label1;
		private HeaderStyleLabel label2;
		private HeaderStyleLabel label3;
		private HeaderStyleLabel label5;
		private HeaderStyleLabel label6;
		private HeaderStyleLabel label7;
		private HeaderStyleLabel label8;
		private HeaderStyleLabel label9;
		private HeaderStyleLabel label10;
		private HeaderStyleLabel label11;
		private HeaderStyleLabel label12;
		private HeaderStyleLabel label13;
		private HeaderStyleLabel label14;
		private HeaderStyleLabel label15;
		private HeaderStyleLabel label16;
		private HeaderStyleLabel label17;
		private HeaderStyleLabel label18;
		private HeaderStyleLabel label19;
		private SelneRen.Gardadex.UI.TextBoxChain homePhone1;
		private SelneRen.Gardadex.UI.TextBoxChain homePhone2;
		private SelneRen.Gardadex.UI.TextBoxChain homePhone3;
		private SelneRen.Gardadex.UI.TextBoxChain businessPhone1;
		private SelneRen.Gardadex.UI.TextBoxChain businessPhone2;
		private SelneRen.Gardadex.UI.TextBoxChain businessPhone3;
		private SelneRen.Gardadex.UI.TextBoxChain zip;
		private SelneRen.Gardadex.UI.TextBoxChain ssn1;
		private SelneRen.Gardadex.UI.TextBoxChain ssn2;
		private SelneRen.Gardadex.UI.TextBoxChain ssn3;
		private SelneRen.Gardadex.UI.TextBoxChain dob_mm;
		private SelneRen.Gardadex.UI.TextBoxChain dob_dd;
		private SelneRen.Gardadex.UI.TextBoxChain dob_yyyy;
		private SelneRen.Gardadex.UI.TextBoxChain StateOfId;
		private System.Windows.Forms.Label label20;
		private AquaButton saveButton;
		private AquaButton Back;
		private TextBoxChain employer;
		private TextBoxChain email;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton PersonalRadioButton;
		private System.Windows.Forms.RadioButton BusinessRadioButton;
		private System.Windows.Forms.Label CustomerIDLabel;
		private HeaderStyleLabel EmployerLabel;
		/// <summary>
		/// Dirty flag set by every change handler and cleared by Save. Assigning
		/// CustomerInformation changes box text, which raises TextChanged, so the flag is usually
		/// true again right after a load.
		/// </summary>
		public bool m_edited;

		public CustomerInfo CustomerInformation
		{
			// Reading the property runs Save, so pending edits are flushed into the record before
			// it is returned.
			get { return Save(); }
			set 
			{ 
				// A nonzero ID is shown under the form; zero hides the label.
				if(value.CustomerID != 0)
				{
					CustomerIDLabel.Text = "Customer ID: " + value.CustomerID.ToString();
					CustomerIDLabel.Visible = true;
				}
				else
				{
					CustomerIDLabel.Visible = false;
				}
				customerInfo = value;
				firstName.Text = customerInfo.FirstName;
				middleInitial.Text = customerInfo.MiddleInitial;
				lastName.Text = customerInfo.LastName;
				email.Text = customerInfo.EmailAddress;
				employer.Text = customerInfo.Employer;

				// The stored phone is split on '-': "555-123-4567" fills all three boxes, while
				// "123-4567" fills only the last two and leaves the area-code box as it was. Any
				// other part count leaves all three boxes unchanged.
				string[] businessPhoneParts = customerInfo.BusinessPhone.Split('-');
				if(customerInfo.AccountType == "Personal")
				{
					PersonalRadioButton.Checked = true;
				}
				else if(customerInfo.AccountType == "Business")
				{
					BusinessRadioButton.Checked = true;
				}
				else if(requireAccountTypeSelection == false)
				{
					PersonalRadioButton.Checked = true;
				}
				else
				{
					PersonalRadioButton.Checked = false;
				}

				if(businessPhoneParts.GetLength(0) == 3)
				{
					businessPhone1.Text = businessPhoneParts[0];
					businessPhone2.Text = businessPhoneParts[1];
					businessPhone3.Text = businessPhoneParts[2];
				}
				else if(businessPhoneParts.GetLength(0) == 2)
				{
					businessPhone2.Text = businessPhoneParts[0];
					businessPhone3.Text = businessPhoneParts[1];
				}

				// Home phone follows the same three-part or two-part rule as the business phone.
				string[] homePhoneParts = customerInfo.HomePhone.Split('-');
				if(homePhoneParts.GetLength(0) == 3)
				{
					homePhone1.Text = homePhoneParts[0];
					homePhone2.Text = homePhoneParts[1];
					homePhone3.Text = homePhoneParts[2];
				}
				else if(homePhoneParts.GetLength(0) == 2)
				{
					homePhone2.Text = homePhoneParts[0];
					homePhone3.Text = homePhoneParts[1];
				}

				streetAddress.Text = customerInfo.StreetAddress;
				streetAddress2.Text = customerInfo.StreetAddress2;
				city.Text = customerInfo.City;
				state.Text = customerInfo.State;
				zip.Text = customerInfo.ZipCode;

				// The SSN is loaded only when it splits into exactly three parts; otherwise the
				// boxes keep their previous text.
				string[] ssnParts = customerInfo.SocialSecurityNumber.Split('-');
				if(ssnParts.GetLength(0) == 3)
				{
					ssn1.Text = ssnParts[0];
					ssn2.Text = ssnParts[1];
					ssn3.Text = ssnParts[2];
				}

				dob_dd.Text = customerInfo.DOB_DD;
				dob_mm.Text = customerInfo.DOB_MM;
				dob_yyyy.Text = customerInfo.DOB_YYYY;

				// Selects the entry whose text equals the stored IDType exactly. If nothing
				// matches, the current selection stays, which after construction is index 0.
				for(int x = 0; x < idType.Items.Count; x++)
				{
					if(idType.Items[x].ToString() == customerInfo.IDType)
					{
						idType.SelectedIndex = x;
						break;
					}
				}

				StateOfId.Text = customerInfo.StateOfID;
				identificationNumber.Text = customerInfo.IdentificationNumber;
			
				// Same exact-match lookup for ReferralType; no match keeps the current selection.
				for(int x = 0; x < referralType.Items.Count; x++)
				{
					if(referralType.Items[x].ToString() == customerInfo.ReferralType)
					{
						referralType.SelectedIndex = x;
						break;
					}
				}

				referralId.Text = customerInfo.ReferralID;
			}
		}

		/// <summary>
		/// Maps each integration button created in Load to its IntegrationPoint so
		/// IntegrationButtonClicked can find the point from the sender.
		/// </summary>
		private Hashtable buttonIntegrationTable = new Hashtable();

		/// <summary>
		/// The order of steps matters. The flag is stored before the setter reads it, and the combo
		/// items are added before CustomerInformation is assigned, because the setter searches
		/// those items.
		/// </summary>
		public RetailCustomerInfo(CustomerInfo customerInfo, bool ShowCheckout, bool RequireAccountTypeSelection)
		{
			this.requireAccountTypeSelection = RequireAccountTypeSelection;
			// User painting with double buffering and repaint on resize, to cut flicker when the
			// pane is redrawn.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.customerInfo = customerInfo;
			InitializeComponent();

			idType.Items.AddRange(new object[] { "Drivers License", 
												   "Passport",
												   "Military",
												   "State ID",
												   "Not Required"});		idType.SelectedIndex = 0;

			referralType.Items.AddRange(new object[] { "walk-in",
													"customer referral",
													"advertisement"});
			referralType.SelectedIndex = 0;

			CustomerInformation = customerInfo;
			// An existing customer (positive ID) gets a masked SSN: the first two boxes are hidden
			// and the last is read-only and grayed, with the Update link shown.
			// linkLabel1_LinkClicked undoes this.
			if(customerInfo.CustomerID > 0)
			{
				ssn1.Visible = false;
				ssn2.Visible = false;
				ssn3.ReadOnly = true;
				ssn3.BackColor = Color.FromArgb(240, 240, 240);
				ssn3.ForeColor = Color.FromArgb(150, 150, 150);
				linkLabel1.Visible = true;
			}

			this.ShowCheckout = ShowCheckout;
		}

		/// <summary>
		/// Copies the boxes into customerInfo only when m_edited is set. Split fields are joined
		/// with '-': "555", "123", "4567" gives "555-123-4567", and three empty boxes give "--".
		/// The same object is returned whether or not anything was written.
		/// </summary>
		public CustomerInfo Save()
		{
			if(m_edited)
			{
				// The flag is cleared first, so a second Save with no further edits leaves the
				// record untouched.
				m_edited = false;
				customerInfo.FirstName = firstName.Text;
				customerInfo.MiddleInitial = middleInitial.Text;
				customerInfo.LastName = lastName.Text;
				customerInfo.EmailAddress = email.Text;
				customerInfo.Employer = employer.Text;
				if(PersonalRadioButton.Checked)
				{
					customerInfo.AccountType = "Personal";
				}
				else if(BusinessRadioButton.Checked)
				{
					customerInfo.AccountType = "Business";
				}
				else
				{
					customerInfo.AccountType = "";
				}

				string[] parts = new string[] {businessPhone1.Text, businessPhone2.Text, businessPhone3.Text};
				customerInfo.BusinessPhone = String.Join("-", parts);

				parts = new string[] {homePhone1.Text, homePhone2.Text, homePhone3.Text};
				customerInfo.HomePhone = String.Join("-", parts);

				customerInfo.StreetAddress = streetAddress.Text;
				customerInfo.StreetAddress2 = streetAddress2.Text;
				customerInfo.City = city.Text;
				customerInfo.State = state.Text;
				customerInfo.ZipCode = zip.Text;

				parts = new string[] {ssn1.Text, ssn2.Text, ssn3.Text};
				customerInfo.SocialSecurityNumber = String.Join("-", parts);

				customerInfo.DOB_DD = dob_dd.Text;
				customerInfo.DOB_MM = dob_mm.Text;
				customerInfo.DOB_YYYY = dob_yyyy.Text;

				// Both combos are DropDownList with an index set in the constructor, so
				// SelectedItem has a value here.
				customerInfo.IDType = idType.SelectedItem.ToString();
				customerInfo.StateOfID = StateOfId.Text;
				customerInfo.IdentificationNumber = identificationNumber.Text;

				customerInfo.ReferralType = referralType.SelectedItem.ToString();
				customerInfo.ReferralID = referralId.Text;
			}

			return customerInfo;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container when disposing; the child controls are disposed by
			// the base call.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds and positions every control. NextTextBox and PreviousTextBox link the split
		/// phone, SSN and birth-date boxes, plus StateOfId to identificationNumber, so focus can
		/// move along each chain. The birth date starts at 01/01/1900. The employer and email boxes
		/// are wired to each other's handlers, but both handlers only set m_edited.
		/// </summary>
		private void InitializeComponent()
		{
			this.firstName = new SelneRen.Gardadex.UI.TextBoxChain();
			this.middleInitial = new SelneRen.Gardadex.UI.TextBoxChain();
			this.lastName = new SelneRen.Gardadex.UI.TextBoxChain();
			this.employer = new SelneRen.Gardadex.UI.TextBoxChain();
			this.email = new SelneRen.Gardadex.UI.TextBoxChain();
			this.streetAddress = new SelneRen.Gardadex.UI.TextBoxChain();
			this.streetAddress2 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.city = new SelneRen.Gardadex.UI.TextBoxChain();
			this.idType = new System.Windows.Forms.ComboBox();
			this.identificationNumber = new SelneRen.Gardadex.UI.TextBoxChain();
			this.referralType = new System.Windows.Forms.ComboBox();
			this.referralId = new SelneRen.Gardadex.UI.TextBoxChain();
			this.state = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.EmployerLabel = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label5 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label6 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label7 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label8 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label9 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label10 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label11 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label12 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label13 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label14 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label15 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label16 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label17 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label18 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.label19 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.homePhone1 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.homePhone2 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.homePhone3 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.businessPhone3 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.businessPhone2 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.businessPhone1 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.zip = new SelneRen.Gardadex.UI.TextBoxChain();
			this.ssn1 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.ssn2 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.ssn3 = new SelneRen.Gardadex.UI.TextBoxChain();
			this.dob_mm = new SelneRen.Gardadex.UI.TextBoxChain();
			this.dob_dd = new SelneRen.Gardadex.UI.TextBoxChain();
			this.dob_yyyy = new SelneRen.Gardadex.UI.TextBoxChain();
			this.StateOfId = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label20 = new System.Windows.Forms.Label();
			this.saveButton = new SelneRen.Gardadex.UI.AquaButton();
			this.Back = new SelneRen.Gardadex.UI.AquaButton();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.PersonalRadioButton = new System.Windows.Forms.RadioButton();
			this.BusinessRadioButton = new System.Windows.Forms.RadioButton();
			this.CustomerIDLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// firstName
			// 
			this.firstName.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.firstName.Location = new System.Drawing.Point(0, 69);
			this.firstName.MaxLength = 20;
			this.firstName.Name = "firstName";
			this.firstName.NextTextBox = null;
			this.firstName.PreviousTextBox = null;
			this.firstName.Size = new System.Drawing.Size(120, 26);
			this.firstName.TabIndex = 3;
			this.firstName.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.firstName.TextChanged += new System.EventHandler(this.firstName_TextChanged);
			// 
			// middleInitial
			// 
			this.middleInitial.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.middleInitial.Location = new System.Drawing.Point(120, 69);
			this.middleInitial.MaxLength = 1;
			this.middleInitial.Name = "middleInitial";
			this.middleInitial.NextTextBox = null;
			this.middleInitial.PreviousTextBox = null;
			this.middleInitial.Size = new System.Drawing.Size(35, 26);
			this.middleInitial.TabIndex = 4;
			this.middleInitial.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.middleInitial.TextChanged += new System.EventHandler(this.middleInitial_TextChanged);
			// 
			// lastName
			// 
			this.lastName.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lastName.Location = new System.Drawing.Point(155, 69);
			this.lastName.MaxLength = 30;
			this.lastName.Name = "lastName";
			this.lastName.NextTextBox = null;
			this.lastName.PreviousTextBox = null;
			this.lastName.Size = new System.Drawing.Size(120, 26);
			this.lastName.TabIndex = 5;
			this.lastName.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.lastName.TextChanged += new System.EventHandler(this.lastName_TextChanged);
			// 
			// employer
			// 
			this.employer.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.employer.Location = new System.Drawing.Point(275, 69);
			this.employer.MaxLength = 50;
			this.employer.Name = "employer";
			this.employer.NextTextBox = null;
			this.employer.PreviousTextBox = null;
			this.employer.Size = new System.Drawing.Size(120, 26);
			this.employer.TabIndex = 8;
			this.employer.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.employer.TextChanged += new System.EventHandler(this.email_TextChanged);
			// 
			// email
			// 
			this.email.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.email.Location = new System.Drawing.Point(240, 115);
			this.email.MaxLength = 50;
			this.email.Name = "email";
			this.email.NextTextBox = null;
			this.email.PreviousTextBox = null;
			this.email.Size = new System.Drawing.Size(155, 26);
			this.email.TabIndex = 17;
			this.email.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.email.TextChanged += new System.EventHandler(this.employer_TextChanged);
			// 
			// streetAddress
			// 
			this.streetAddress.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.streetAddress.Location = new System.Drawing.Point(0, 161);
			this.streetAddress.MaxLength = 50;
			this.streetAddress.Name = "streetAddress";
			this.streetAddress.NextTextBox = null;
			this.streetAddress.PreviousTextBox = null;
			this.streetAddress.Size = new System.Drawing.Size(395, 26);
			this.streetAddress.TabIndex = 19;
			this.streetAddress.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.streetAddress.TextChanged += new System.EventHandler(this.streetAddress_TextChanged);
			// 
			// streetAddress2
			// 
			this.streetAddress2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.streetAddress2.Location = new System.Drawing.Point(0, 207);
			this.streetAddress2.MaxLength = 50;
			this.streetAddress2.Name = "streetAddress2";
			this.streetAddress2.NextTextBox = null;
			this.streetAddress2.PreviousTextBox = null;
			this.streetAddress2.Size = new System.Drawing.Size(395, 26);
			this.streetAddress2.TabIndex = 21;
			this.streetAddress2.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.streetAddress2.TextChanged += new System.EventHandler(this.streetAddress2_TextChanged);
			// 
			// city
			// 
			this.city.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.city.Location = new System.Drawing.Point(0, 253);
			this.city.MaxLength = 50;
			this.city.Name = "city";
			this.city.NextTextBox = null;
			this.city.PreviousTextBox = null;
			this.city.Size = new System.Drawing.Size(155, 26);
			this.city.TabIndex = 23;
			this.city.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.city.TextChanged += new System.EventHandler(this.city_TextChanged);
			// 
			// idType
			// 
			this.idType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.idType.Location = new System.Drawing.Point(0, 345);
			this.idType.Name = "idType";
			this.idType.Size = new System.Drawing.Size(155, 27);
			this.idType.TabIndex = 32;
			this.idType.SelectedIndexChanged += new System.EventHandler(this.idType_SelectedIndexChanged);
			// 
			// identificationNumber
			// 
			this.identificationNumber.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.identificationNumber.Location = new System.Drawing.Point(275, 345);
			this.identificationNumber.MaxLength = 40;
			this.identificationNumber.Name = "identificationNumber";
			this.identificationNumber.NextTextBox = null;
			this.identificationNumber.PreviousTextBox = null;
			this.identificationNumber.Size = new System.Drawing.Size(120, 26);
			this.identificationNumber.TabIndex = 34;
			this.identificationNumber.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.identificationNumber.TextChanged += new System.EventHandler(this.identificationNumber_TextChanged);
			// 
			// referralType
			// 
			this.referralType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.referralType.Location = new System.Drawing.Point(0, 391);
			this.referralType.Name = "referralType";
			this.referralType.Size = new System.Drawing.Size(155, 27);
			this.referralType.TabIndex = 35;
			this.referralType.SelectedIndexChanged += new System.EventHandler(this.referralType_SelectedIndexChanged);
			// 
			// referralId
			// 
			this.referralId.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.referralId.Location = new System.Drawing.Point(225, 391);
			this.referralId.MaxLength = 15;
			this.referralId.Name = "referralId";
			this.referralId.NextTextBox = null;
			this.referralId.PreviousTextBox = null;
			this.referralId.Size = new System.Drawing.Size(170, 26);
			this.referralId.TabIndex = 36;
			this.referralId.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.referralId.TextChanged += new System.EventHandler(this.referralId_TextChanged);
			// 
			// state
			// 
			this.state.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.state.Location = new System.Drawing.Point(225, 253);
			this.state.MaxLength = 2;
			this.state.Name = "state";
			this.state.NextTextBox = null;
			this.state.PreviousTextBox = null;
			this.state.Size = new System.Drawing.Size(50, 26);
			this.state.TabIndex = 24;
			this.state.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyLetters;
			this.state.TextChanged += new System.EventHandler(this.state_TextChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label1.LabelText = "First Name:";
			this.label1.Location = new System.Drawing.Point(0, 49);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 20);
			this.label1.TabIndex = 42;
			this.label1.Text = "First Name:";
			this.label1.ToolTip = null;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label2.LabelText = "MI:";
			this.label2.Location = new System.Drawing.Point(120, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(35, 20);
			this.label2.TabIndex = 43;
			this.label2.Text = "MI:";
			this.label2.ToolTip = null;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label3.LabelText = "Last Name:";
			this.label3.Location = new System.Drawing.Point(155, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 20);
			this.label3.TabIndex = 44;
			this.label3.Text = "Last Name:";
			this.label3.ToolTip = null;
			// 
			// EmployerLabel
			// 
			this.EmployerLabel.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.EmployerLabel.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.EmployerLabel.LabelText = "Employer:";
			this.EmployerLabel.Location = new System.Drawing.Point(275, 49);
			this.EmployerLabel.Name = "EmployerLabel";
			this.EmployerLabel.Size = new System.Drawing.Size(120, 20);
			this.EmployerLabel.TabIndex = 45;
			this.EmployerLabel.Text = "Employer:";
			this.EmployerLabel.ToolTip = null;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label5.LabelText = "Home Phone:";
			this.label5.Location = new System.Drawing.Point(0, 95);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(120, 20);
			this.label5.TabIndex = 46;
			this.label5.Text = "Home Phone:";
			this.label5.ToolTip = null;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label6.LabelText = "Business Phone:";
			this.label6.Location = new System.Drawing.Point(120, 95);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(120, 20);
			this.label6.TabIndex = 47;
			this.label6.Text = "Business Phone:";
			this.label6.ToolTip = null;
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label7.LabelText = "Email:";
			this.label7.Location = new System.Drawing.Point(240, 95);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(155, 20);
			this.label7.TabIndex = 48;
			this.label7.Text = "Email:";
			this.label7.ToolTip = null;
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label8.LabelText = "Street Address:";
			this.label8.Location = new System.Drawing.Point(0, 141);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(395, 20);
			this.label8.TabIndex = 49;
			this.label8.Text = "Street Address:";
			this.label8.ToolTip = null;
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label9.LabelText = "Street Address Line 2:";
			this.label9.Location = new System.Drawing.Point(0, 187);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(395, 20);
			this.label9.TabIndex = 50;
			this.label9.Text = "Street Address Line 2:";
			this.label9.ToolTip = null;
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label10.LabelText = "City:";
			this.label10.Location = new System.Drawing.Point(0, 233);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(225, 20);
			this.label10.TabIndex = 51;
			this.label10.Text = "City:";
			this.label10.ToolTip = null;
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label11.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label11.LabelText = "State:";
			this.label11.Location = new System.Drawing.Point(225, 233);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(50, 20);
			this.label11.TabIndex = 52;
			this.label11.Text = "State:";
			this.label11.ToolTip = null;
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label12.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label12.LabelText = "Zip Code:";
			this.label12.Location = new System.Drawing.Point(275, 233);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(120, 20);
			this.label12.TabIndex = 53;
			this.label12.Text = "Zip Code:";
			this.label12.ToolTip = null;
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label13.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label13.LabelText = "Social Security #:";
			this.label13.Location = new System.Drawing.Point(0, 279);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(225, 20);
			this.label13.TabIndex = 54;
			this.label13.Text = "Social Security #:";
			this.label13.ToolTip = null;
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label14.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label14.LabelText = "Date Of Birth:";
			this.label14.Location = new System.Drawing.Point(225, 279);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(170, 20);
			this.label14.TabIndex = 55;
			this.label14.Text = "Date Of Birth:";
			this.label14.ToolTip = null;
			// 
			// label15
			// 
			this.label15.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label15.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label15.LabelText = "ID Type:";
			this.label15.Location = new System.Drawing.Point(0, 325);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(225, 20);
			this.label15.TabIndex = 56;
			this.label15.Text = "ID Type:";
			this.label15.ToolTip = null;
			// 
			// label16
			// 
			this.label16.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label16.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label16.LabelText = "State:";
			this.label16.Location = new System.Drawing.Point(225, 325);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(50, 20);
			this.label16.TabIndex = 57;
			this.label16.Text = "State:";
			this.label16.ToolTip = null;
			// 
			// label17
			// 
			this.label17.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label17.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label17.LabelText = "Number";
			this.label17.Location = new System.Drawing.Point(275, 325);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(120, 20);
			this.label17.TabIndex = 58;
			this.label17.Text = "Number";
			this.label17.ToolTip = null;
			// 
			// label18
			// 
			this.label18.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label18.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label18.LabelText = "Referral Type:";
			this.label18.Location = new System.Drawing.Point(0, 371);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(225, 20);
			this.label18.TabIndex = 59;
			this.label18.Text = "Referral Type:";
			this.label18.ToolTip = null;
			// 
			// label19
			// 
			this.label19.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label19.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label19.LabelText = "Referral ID:";
			this.label19.Location = new System.Drawing.Point(225, 371);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(170, 20);
			this.label19.TabIndex = 60;
			this.label19.Text = "Referral ID:";
			this.label19.ToolTip = null;
			// 
			// homePhone1
			// 
			this.homePhone1.Location = new System.Drawing.Point(0, 115);
			this.homePhone1.MaxLength = 3;
			this.homePhone1.Name = "homePhone1";
			this.homePhone1.NextTextBox = this.homePhone2;
			this.homePhone1.PreviousTextBox = null;
			this.homePhone1.Size = new System.Drawing.Size(35, 26);
			this.homePhone1.TabIndex = 9;
			this.homePhone1.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.homePhone1.TextChanged += new System.EventHandler(this.homePhone1_TextChanged);
			// 
			// homePhone2
			// 
			this.homePhone2.Location = new System.Drawing.Point(35, 115);
			this.homePhone2.MaxLength = 3;
			this.homePhone2.Name = "homePhone2";
			this.homePhone2.NextTextBox = this.homePhone3;
			this.homePhone2.PreviousTextBox = this.homePhone1;
			this.homePhone2.Size = new System.Drawing.Size(35, 26);
			this.homePhone2.TabIndex = 10;
			this.homePhone2.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.homePhone2.TextChanged += new System.EventHandler(this.homePhone2_TextChanged);
			// 
			// homePhone3
			// 
			this.homePhone3.Location = new System.Drawing.Point(70, 115);
			this.homePhone3.MaxLength = 4;
			this.homePhone3.Name = "homePhone3";
			this.homePhone3.NextTextBox = null;
			this.homePhone3.PreviousTextBox = this.homePhone2;
			this.homePhone3.Size = new System.Drawing.Size(50, 26);
			this.homePhone3.TabIndex = 11;
			this.homePhone3.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.homePhone3.TextChanged += new System.EventHandler(this.homePhone3_TextChanged);
			// 
			// businessPhone3
			// 
			this.businessPhone3.Location = new System.Drawing.Point(190, 115);
			this.businessPhone3.MaxLength = 4;
			this.businessPhone3.Name = "businessPhone3";
			this.businessPhone3.NextTextBox = null;
			this.businessPhone3.PreviousTextBox = this.businessPhone2;
			this.businessPhone3.Size = new System.Drawing.Size(50, 26);
			this.businessPhone3.TabIndex = 14;
			this.businessPhone3.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.businessPhone3.TextChanged += new System.EventHandler(this.businessPhone3_TextChanged);
			// 
			// businessPhone2
			// 
			this.businessPhone2.Location = new System.Drawing.Point(155, 115);
			this.businessPhone2.MaxLength = 3;
			this.businessPhone2.Name = "businessPhone2";
			this.businessPhone2.NextTextBox = this.businessPhone3;
			this.businessPhone2.PreviousTextBox = this.businessPhone1;
			this.businessPhone2.Size = new System.Drawing.Size(35, 26);
			this.businessPhone2.TabIndex = 13;
			this.businessPhone2.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.businessPhone2.TextChanged += new System.EventHandler(this.businessPhone2_TextChanged);
			// 
			// businessPhone1
			// 
			this.businessPhone1.Location = new System.Drawing.Point(120, 115);
			this.businessPhone1.MaxLength = 3;
			this.businessPhone1.Name = "businessPhone1";
			this.businessPhone1.NextTextBox = this.businessPhone2;
			this.businessPhone1.PreviousTextBox = null;
			this.businessPhone1.Size = new System.Drawing.Size(35, 26);
			this.businessPhone1.TabIndex = 12;
			this.businessPhone1.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.businessPhone1.TextChanged += new System.EventHandler(this.businessPhone1_TextChanged);
			// 
			// zip
			// 
			this.zip.Location = new System.Drawing.Point(275, 253);
			this.zip.MaxLength = 5;
			this.zip.Name = "zip";
			this.zip.NextTextBox = null;
			this.zip.PreviousTextBox = null;
			this.zip.Size = new System.Drawing.Size(120, 26);
			this.zip.TabIndex = 25;
			this.zip.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.zip.TextChanged += new System.EventHandler(this.zip_TextChanged);
			// 
			// ssn1
			// 
			this.ssn1.Location = new System.Drawing.Point(0, 299);
			this.ssn1.MaxLength = 3;
			this.ssn1.Name = "ssn1";
			this.ssn1.NextTextBox = this.ssn2;
			this.ssn1.PreviousTextBox = null;
			this.ssn1.Size = new System.Drawing.Size(45, 26);
			this.ssn1.TabIndex = 26;
			this.ssn1.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.ssn1.TextChanged += new System.EventHandler(this.ssn1_TextChanged);
			// 
			// ssn2
			// 
			this.ssn2.Location = new System.Drawing.Point(45, 299);
			this.ssn2.MaxLength = 2;
			this.ssn2.Name = "ssn2";
			this.ssn2.NextTextBox = this.ssn3;
			this.ssn2.PreviousTextBox = this.ssn1;
			this.ssn2.Size = new System.Drawing.Size(45, 26);
			this.ssn2.TabIndex = 27;
			this.ssn2.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.ssn2.TextChanged += new System.EventHandler(this.ssn2_TextChanged);
			// 
			// ssn3
			// 
			this.ssn3.Location = new System.Drawing.Point(90, 299);
			this.ssn3.MaxLength = 4;
			this.ssn3.Name = "ssn3";
			this.ssn3.NextTextBox = null;
			this.ssn3.PreviousTextBox = this.ssn2;
			this.ssn3.Size = new System.Drawing.Size(65, 26);
			this.ssn3.TabIndex = 28;
			this.ssn3.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.ssn3.TextChanged += new System.EventHandler(this.ssn3_TextChanged);
			// 
			// dob_mm
			// 
			this.dob_mm.Location = new System.Drawing.Point(225, 299);
			this.dob_mm.MaxLength = 2;
			this.dob_mm.Name = "dob_mm";
			this.dob_mm.NextTextBox = this.dob_dd;
			this.dob_mm.PreviousTextBox = null;
			this.dob_mm.Size = new System.Drawing.Size(45, 26);
			this.dob_mm.TabIndex = 29;
			this.dob_mm.Text = "01";
			this.dob_mm.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.dob_mm.TextChanged += new System.EventHandler(this.dob_mm_TextChanged);
			// 
			// dob_dd
			// 
			this.dob_dd.Location = new System.Drawing.Point(270, 299);
			this.dob_dd.MaxLength = 2;
			this.dob_dd.Name = "dob_dd";
			this.dob_dd.NextTextBox = this.dob_yyyy;
			this.dob_dd.PreviousTextBox = this.dob_mm;
			this.dob_dd.Size = new System.Drawing.Size(45, 26);
			this.dob_dd.TabIndex = 30;
			this.dob_dd.Text = "01";
			this.dob_dd.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.dob_dd.TextChanged += new System.EventHandler(this.dob_dd_TextChanged);
			// 
			// dob_yyyy
			// 
			this.dob_yyyy.Location = new System.Drawing.Point(315, 299);
			this.dob_yyyy.MaxLength = 4;
			this.dob_yyyy.Name = "dob_yyyy";
			this.dob_yyyy.NextTextBox = null;
			this.dob_yyyy.PreviousTextBox = this.dob_dd;
			this.dob_yyyy.Size = new System.Drawing.Size(80, 26);
			this.dob_yyyy.TabIndex = 31;
			this.dob_yyyy.Text = "1900";
			this.dob_yyyy.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			this.dob_yyyy.TextChanged += new System.EventHandler(this.dob_yyyy_TextChanged);
			// 
			// StateOfId
			// 
			this.StateOfId.Location = new System.Drawing.Point(225, 345);
			this.StateOfId.MaxLength = 2;
			this.StateOfId.Name = "StateOfId";
			this.StateOfId.NextTextBox = this.identificationNumber;
			this.StateOfId.PreviousTextBox = null;
			this.StateOfId.Size = new System.Drawing.Size(50, 26);
			this.StateOfId.TabIndex = 33;
			this.StateOfId.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyLetters;
			this.StateOfId.TextChanged += new System.EventHandler(this.StateOfId_TextChanged);
			// 
			// label20
			// 
			this.label20.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label20.Location = new System.Drawing.Point(47, 0);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(300, 32);
			this.label20.TabIndex = 62;
			this.label20.Text = "Customer Information";
			// 
			// saveButton
			// 
			this.saveButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
			this.saveButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
			this.saveButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.saveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.saveButton.Location = new System.Drawing.Point(316, 425);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(75, 30);
			this.saveButton.TabIndex = 65;
			this.saveButton.Text = "Next";
			this.saveButton.UseVisualStyleBackColor = false;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// Back
			// 
			this.Back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.Back.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
			this.Back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Back.Location = new System.Drawing.Point(0, 425);
			this.Back.Name = "Back";
			this.Back.Size = new System.Drawing.Size(75, 30);
			this.Back.TabIndex = 66;
			this.Back.Text = "Back";
			this.Back.UseVisualStyleBackColor = false;
			this.Back.Click += new System.EventHandler(this.Back_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.linkLabel1.Location = new System.Drawing.Point(8, 305);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(56, 23);
			this.linkLabel1.TabIndex = 67;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Update";
			this.linkLabel1.Visible = false;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.panel1.Location = new System.Drawing.Point(0, 49);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(395, 369);
			this.panel1.TabIndex = 68;
			// 
			// PersonalRadioButton
			// 
			this.PersonalRadioButton.AutoSize = true;
			this.PersonalRadioButton.ForeColor = System.Drawing.SystemColors.ControlText;
			this.PersonalRadioButton.Location = new System.Drawing.Point(4, 30);
			this.PersonalRadioButton.Name = "PersonalRadioButton";
			this.PersonalRadioButton.Size = new System.Drawing.Size(79, 23);
			this.PersonalRadioButton.TabIndex = 69;
			this.PersonalRadioButton.Text = "Personal";
			this.PersonalRadioButton.UseVisualStyleBackColor = true;
			this.PersonalRadioButton.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// BusinessRadioButton
			// 
			this.BusinessRadioButton.AutoSize = true;
			this.BusinessRadioButton.Location = new System.Drawing.Point(89, 30);
			this.BusinessRadioButton.Name = "BusinessRadioButton";
			this.BusinessRadioButton.Size = new System.Drawing.Size(79, 23);
			this.BusinessRadioButton.TabIndex = 70;
			this.BusinessRadioButton.Text = "Business";
			this.BusinessRadioButton.UseVisualStyleBackColor = true;
			this.BusinessRadioButton.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// CustomerIDLabel
			// 
			this.CustomerIDLabel.Location = new System.Drawing.Point(81, 421);
			this.CustomerIDLabel.Name = "CustomerIDLabel";
			this.CustomerIDLabel.Size = new System.Drawing.Size(234, 19);
			this.CustomerIDLabel.TabIndex = 71;
			this.CustomerIDLabel.Text = "Customer ID : ";
			this.CustomerIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.CustomerIDLabel.Visible = false;
			// 
			// RetailCustomerInfo
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this.CustomerIDLabel);
			this.Controls.Add(this.Back);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.StateOfId);
			this.Controls.Add(this.dob_yyyy);
			this.Controls.Add(this.dob_dd);
			this.Controls.Add(this.dob_mm);
			this.Controls.Add(this.ssn3);
			this.Controls.Add(this.ssn2);
			this.Controls.Add(this.ssn1);
			this.Controls.Add(this.zip);
			this.Controls.Add(this.businessPhone3);
			this.Controls.Add(this.businessPhone2);
			this.Controls.Add(this.businessPhone1);
			this.Controls.Add(this.homePhone3);
			this.Controls.Add(this.homePhone2);
			this.Controls.Add(this.homePhone1);
			this.Controls.Add(this.state);
			this.Controls.Add(this.referralId);
			this.Controls.Add(this.referralType);
			this.Controls.Add(this.identificationNumber);
			this.Controls.Add(this.idType);
			this.Controls.Add(this.city);
			this.Controls.Add(this.streetAddress2);
			this.Controls.Add(this.streetAddress);
			this.Controls.Add(this.email);
			this.Controls.Add(this.employer);
			this.Controls.Add(this.lastName);
			this.Controls.Add(this.middleInitial);
			this.Controls.Add(this.firstName);
			this.Controls.Add(this.label19);
			this.Controls.Add(this.label18);
			this.Controls.Add(this.label17);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.EmployerLabel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.label20);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.BusinessRadioButton);
			this.Controls.Add(this.PersonalRadioButton);
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "RetailCustomerInfo";
			this.Size = new System.Drawing.Size(395, 453);
			this.Load += new System.EventHandler(this.RetailCustomerInfo_Load);
			this.Resize += new System.EventHandler(this.RetailCustomerInfo_Resize);
			this.Controls.SetChildIndex(this.PersonalRadioButton, 0);
			this.Controls.SetChildIndex(this.BusinessRadioButton, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.label20, 0);
			this.Controls.SetChildIndex(this.linkLabel1, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this.EmployerLabel, 0);
			this.Controls.SetChildIndex(this.label5, 0);
			this.Controls.SetChildIndex(this.label6, 0);
			this.Controls.SetChildIndex(this.label7, 0);
			this.Controls.SetChildIndex(this.label8, 0);
			this.Controls.SetChildIndex(this.label9, 0);
			this.Controls.SetChildIndex(this.label10, 0);
			this.Controls.SetChildIndex(this.label11, 0);
			this.Controls.SetChildIndex(this.label12, 0);
			this.Controls.SetChildIndex(this.label13, 0);
			this.Controls.SetChildIndex(this.label14, 0);
			this.Controls.SetChildIndex(this.label15, 0);
			this.Controls.SetChildIndex(this.label16, 0);
			this.Controls.SetChildIndex(this.label17, 0);
			this.Controls.SetChildIndex(this.label18, 0);
			this.Controls.SetChildIndex(this.label19, 0);
			this.Controls.SetChildIndex(this.firstName, 0);
			this.Controls.SetChildIndex(this.middleInitial, 0);
			this.Controls.SetChildIndex(this.lastName, 0);
			this.Controls.SetChildIndex(this.employer, 0);
			this.Controls.SetChildIndex(this.email, 0);
			this.Controls.SetChildIndex(this.streetAddress, 0);
			this.Controls.SetChildIndex(this.streetAddress2, 0);
			this.Controls.SetChildIndex(this.city, 0);
			this.Controls.SetChildIndex(this.idType, 0);
			this.Controls.SetChildIndex(this.identificationNumber, 0);
			this.Controls.SetChildIndex(this.referralType, 0);
			this.Controls.SetChildIndex(this.referralId, 0);
			this.Controls.SetChildIndex(this.state, 0);
			this.Controls.SetChildIndex(this.homePhone1, 0);
			this.Controls.SetChildIndex(this.homePhone2, 0);
			this.Controls.SetChildIndex(this.homePhone3, 0);
			this.Controls.SetChildIndex(this.businessPhone1, 0);
			this.Controls.SetChildIndex(this.businessPhone2, 0);
			this.Controls.SetChildIndex(this.businessPhone3, 0);
			this.Controls.SetChildIndex(this.zip, 0);
			this.Controls.SetChildIndex(this.ssn1, 0);
			this.Controls.SetChildIndex(this.ssn2, 0);
			this.Controls.SetChildIndex(this.ssn3, 0);
			this.Controls.SetChildIndex(this.dob_mm, 0);
			this.Controls.SetChildIndex(this.dob_dd, 0);
			this.Controls.SetChildIndex(this.dob_yyyy, 0);
			this.Controls.SetChildIndex(this.StateOfId, 0);
			this.Controls.SetChildIndex(this.saveButton, 0);
			this.Controls.SetChildIndex(this.Back, 0);
			this.Controls.SetChildIndex(this.CustomerIDLabel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		// Check to see if all customer info is valid.  Return true if it is, and correct it if it isn't.
		public override bool CheckFormCompletion()
		{
			// Flushes the boxes into customerInfo first, so the checks below see what is on screen
			// whenever m_edited was set.
			Save();

			// Fix two digit year on DOB
			if(customerInfo.DOB_YYYY.Length == 2)
			{
				// A two-digit year gets a "19" prefix: "85" becomes "1985".
				customerInfo.DOB_YYYY = "19" + customerInfo.DOB_YYYY;
			}
			// Any year still shorter than four characters, such as "7", "198" or "", is replaced
			// with "1900".
			if(customerInfo.DOB_YYYY.Length < 4)
			{
				customerInfo.DOB_YYYY = "1900";
			}

			// RequiredInfoCompleted reports one missing field through MissingData, and that field
			// decides where focus goes.
			if(customerInfo.RequiredInfoCompleted(out MissingData))
			{
				// Clears the red marking a previous failed check may have left on the radio
				// buttons.
				PersonalRadioButton.ForeColor = Color.Black;
				BusinessRadioButton.ForeColor = Color.Black;
				return true;
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("You are missing some required data");

				// A field value with no case here only shows the message and leaves focus where it
				// was.
				switch(MissingData)
				{
					case CustomerInfo.CustomerInfoFieldNames.FirstName:
						firstName.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.LastName:
						lastName.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.HomePhone:
						homePhone1.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.StreetAddress:
						streetAddress.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.City:
						city.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.State:
						state.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.ZipCode:
						zip.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.SocialSecurityNumber:
						ssn1.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.DOB_MM:
						dob_mm.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.DOB_DD:
						dob_dd.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.DOB_YYYY:
						dob_yyyy.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.StateOfID:
						StateOfId.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.IdentificationNumber:
						identificationNumber.Focus();
						break;
					case CustomerInfo.CustomerInfoFieldNames.ReferralID:
						referralId.Focus();
						break;
					// The account type has no single box to focus, so both radio buttons are
					// colored red instead.
					case CustomerInfo.CustomerInfoFieldNames.AccountType:
						PersonalRadioButton.ForeColor = Color.Red;
						BusinessRadioButton.ForeColor = Color.Red;
						break;
					case CustomerInfo.CustomerInfoFieldNames.Employer:
						employer.Focus();
						break;
				}

				return false;
			}
		}

		/// <summary>
		/// Stays null until Load finds a Retail grandparent; LayoutButtons does nothing while it is
		/// null.
		/// </summary>
		private SelneRen.Gardadex.UI.AquaButton[] IntegrationButtons;

		/// <summary>
		/// Places the buttons in rows starting 3 px below Back. Example with Width 395 and 120-px
		/// buttons: they go at left 3, 126 and 249. After the third, 372 + 120 = 492 exceeds 395,
		/// so the fourth wraps to left 3 one row lower.
		/// </summary>
		private void LayoutButtons()
		{
			if(IntegrationButtons == null)
				return;

			int buttonSpace = 3;
			int startSpace = 3;
			int top = Back.Bottom + buttonSpace;
			int left = startSpace;

			// layout IntegrationButtons starting on left and moving to the right
			for(int x = 0; x < IntegrationButtons.Length; x++)
			{
				// move button
				IntegrationButtons[x].Left = left;
				IntegrationButtons[x].Top = top;

				// adjust position for next round
				int newleft = left + buttonSpace + IntegrationButtons[x].Width;
				// The test uses the width of the button just placed, which works because Load
				// gives every button the same width.
				if(newleft + IntegrationButtons[x].Width <= this.Width)				
				{
					left = newleft;
				}
				else
				{
					top += (buttonSpace + IntegrationButtons[x].Height);
					left = startSpace;
				}
			}

			if(IntegrationButtons.Length > 0)
			{
				// Growing the pane to fit the last row raises Resize, which runs this method
				// again. That pass computes the same height, so it stops there.
				this.Height = IntegrationButtons[IntegrationButtons.Length-1].Bottom + buttonSpace;
			}
		}

		private void RetailCustomerInfo_Load(object sender, System.EventArgs e)
		{
			AcceptButton = saveButton;

			firstName.Focus();

			// Integration buttons are built only when the pane sits two levels under a Retail
			// control.
			if(Parent.Parent is Retail)
			{
				Retail retail = (Retail)Parent.Parent;

				int x;
				int top = Back.Bottom;

				// size buttons
				Graphics g = Graphics.FromHwnd(Handle);
				// Stays -1 when there are no integration points; the array is then empty and no
				// buttons are made.
				int maxwidth = -1;
				Font buttonFont = Back.Font;

				foreach(IntegrationPoint ip in retail.IntegrationPoints)
				{
					SizeF size = g.MeasureString(ip.IntegrationName + " Integration", buttonFont);
					// Each label is measured in Back's font with 25 px of padding; the widest
					// result is used for every button so the columns line up.
					int width = (int)size.Width + 25;
					maxwidth = Math.Max(maxwidth, width);
				}

				// create buttons
				IntegrationButtons = new SelneRen.Gardadex.UI.AquaButton[retail.IntegrationPoints.Count];
				for(x = 0; x < retail.IntegrationPoints.Count; x++)
				{					
					// Initialize buttons
					IntegrationPoint ip = (IntegrationPoint)retail.IntegrationPoints[x];
					// Each button is added to Controls, registered in buttonIntegrationTable and
					// given the shared click handler before being placed in the array.
					SelneRen.Gardadex.UI.AquaButton button = new SelneRen.Gardadex.UI.AquaButton();

					button.Text = ip.IntegrationName + " Integration";
					button.Font = buttonFont;
					button.Width = maxwidth;

					// add button to controls
					this.Controls.Add(button);

					// save in hashtable
					buttonIntegrationTable.Add(button, ip);

					// set event handler
					button.Click += new EventHandler(IntegrationButtonClicked);

					// add to buttonarray
					IntegrationButtons[x] = button;
				}

				LayoutButtons();
			}
		}

		/// <summary>
		/// Looks up the clicked button's IntegrationPoint and asks the Retail grandparent to open a
		/// tab for it. Senders that are not registered buttons are ignored.
		/// </summary>
		private void IntegrationButtonClicked(object sender, EventArgs e)
		{
			if(sender is SelneRen.Gardadex.UI.AquaButton)
			{
				SelneRen.Gardadex.UI.AquaButton button = (SelneRen.Gardadex.UI.AquaButton)sender;
				if(buttonIntegrationTable.Contains(button))
				{
					IntegrationPoint ip = (IntegrationPoint)buttonIntegrationTable[button];

					if(Parent.Parent is Retail)
					{
						Retail retail = (Retail)Parent.Parent;
						retail.AddIntegrationTab(ip);
					}
				}
			}
		}

		/// <summary>
		/// Marks the form edited and repaints after a new ID type is chosen.
		/// </summary>
		private void idType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
			Refresh();
		}

		private void referralType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
			Refresh();
		}

		/// <summary>
		/// The Next button calls FireNext.
		/// </summary>
		private void saveButton_Click(object sender, System.EventArgs e)
		{
			FireNext();
		}

		/// <summary>
		/// This and the TextChanged handlers below only set the dirty flag read by Save.
		/// </summary>
		private void firstName_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void middleInitial_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void lastName_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void email_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void homePhone1_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void homePhone2_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void homePhone3_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void businessPhone1_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void businessPhone2_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void businessPhone3_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void employer_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void streetAddress_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void streetAddress2_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void city_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void state_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void zip_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void ssn1_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void ssn2_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void ssn3_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void dob_mm_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void dob_dd_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void dob_yyyy_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void StateOfId_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void identificationNumber_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void referralId_TextChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
		}

		private void Back_Click(object sender, System.EventArgs e)
		{
			FireBack();
		}

		/// <summary>
		/// Re-flows the integration buttons whenever the pane's size changes.
		/// </summary>
		private void RetailCustomerInfo_Resize(object sender, System.EventArgs e)
		{
			LayoutButtons();
		}

		/// <summary>
		/// The Update link reopens the SSN for full entry. The first two boxes are shown and
		/// cleared, while the last keeps its text. Clearing them raises TextChanged, which sets
		/// m_edited.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ssn1.Visible = true;
			ssn1.Text = "";
			ssn2.Visible = true;
			ssn2.Text = "";
			ssn3.ReadOnly = false;
			ssn3.BackColor = Color.White;
			ssn3.ForeColor = Color.Black;
			linkLabel1.Visible = false;
		}

		private void ssn3_TextChanged_1(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Switching between the radio buttons raises CheckedChanged on both, and each handler
		/// marks the form edited and refreshes the label.
		/// </summary>
		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
			this.SetCustomerType();
		}

		private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			m_edited = true;
			this.SetCustomerType();
		}

		/// <summary>
		/// Relabels the employer field as "Company:" for business accounts and "Employer:"
		/// otherwise; the value is still stored in Employer.
		/// </summary>
		private void SetCustomerType()
		{
			if(BusinessRadioButton.Checked)
			{
				EmployerLabel.Text = "Company:";
			}
			else
			{
				EmployerLabel.Text = "Employer:";
			}
		}
	}
}
