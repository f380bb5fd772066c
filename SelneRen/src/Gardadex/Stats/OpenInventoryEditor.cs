/*
 * A dialog that either adds a new product or edits an existing one, where the product is a phone,
 * an accessory or a serialized accessory. In edit mode the Load handler posts the product id to
 * stats/get_product_info.php and fills the fields from the XML reply. Load then fills the carrier
 * list and builds a name-to-id map, which the save handler uses to send the chosen carrier's id.
 * The three type radio buttons share one handler that enables or hides fields for the chosen type.
 * Saving checks the prices, gathers the fields into a NameValueCollection and posts them to one of
 * two endpoints, chosen by type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using ShellLib;
using SelneRen.Gardadex;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Stats
{
	public class OpenInventoryEditor : System.Windows.Forms.Form
	{
		// Product Name
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel1;
		
		// Item is a phone
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel7;
		private System.Windows.Forms.RadioButton isAccessoryRadio;
		private System.Windows.Forms.RadioButton isPhoneRadio;
		
		// Type Labels
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel2;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel3;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel4;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel5;
		
		// Product Info
		public ProductInformation productInfo;
		
		// Text Boxes
		private SelneRen.Gardadex.UI.TextBoxChain ProductNameTextBox;
		private SelneRen.Gardadex.UI.TextBoxChain StandardPriceTextBox;
		private SelneRen.Gardadex.UI.TextBoxChain MinimumPriceTextBox;
		private SelneRen.Gardadex.UI.TextBoxChain UPCPriceTextBox;
		private System.Windows.Forms.ComboBox CarrierComboBox;
		private System.Windows.Forms.CheckBox CommissionedCheckbox;

		
		// Buttons
		private SelneRen.Gardadex.UI.AquaButton AddButton;
		
		/// <summary>
		/// Supplied by the caller and keyed by carrier id with the display name as value. Load
		/// enumerates it to fill CarrierComboBox.
		/// </summary>
		private System.Collections.Specialized.StringDictionary carriers;
		/// <summary>
		/// Reverse of carriers (display name to id), rebuilt in Load. AddButton_Click uses it to
		/// turn the selected combo text back into a carrier_id.
		/// </summary>
		private System.Collections.Specialized.StringDictionary carriersByName;
		
		private ArrayList RepCosts = new ArrayList();
		private SelneRen.Gardadex.UI.AquaButton CancelingButton;
		private System.Windows.Forms.CheckBox TaxedCheckbox;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel9;
		private SelneRen.Gardadex.UI.TextBoxChain ReorderCostTextBox;
		private System.Windows.Forms.CheckBox DisplayInventoryCheckBox;
		private System.Windows.Forms.CheckBox ExcludeGPCheckBox;
		private SelneRen.Gardadex.UI.TextBoxChain CommissionPercentTextBox;
		private SelneRen.Gardadex.UI.TextBoxChain CommissionDollarsTextBox;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel6;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel8;
		private System.Windows.Forms.CheckBox OfNetCheckBox;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel10;
		private SelneRen.Gardadex.UI.TextBoxChain txtSubType;
		private System.Windows.Forms.RadioButton isSerializeRadio;
		private string productId;

		#region public OpenInventoryEditor
		/// <summary>
		/// Creates a form for the purpose of editing the product.
		/// </summary>
		/// <param name="productInfo">The given product. This is required for editing.</param>
		public OpenInventoryEditor(System.Collections.Specialized.StringDictionary carriers, ProductInformation productInfo) 
		{
			InitializeComponent();

			// Only stored here. No radio is checked yet, so the type-dependent field states wait
			// until Load reads the product's type.
			this.productInfo = productInfo;
			
			this.carriers = carriers;

			// Same click handler as add mode. Edit mode is detected through productInfo, not
			// through this label.
			AddButton.Text = "Save";

		}

		/// <summary>
		/// Creates a form for the purpose of adding a product.
		/// </summary>
		public OpenInventoryEditor(System.Collections.Specialized.StringDictionary carriers, ProductInformation.ProductType productType) 
		{
			InitializeComponent();
			// InitializeComponent has already wired CheckedChanged, so checking a radio here runs
			// productTypeRadio_CheckedChanged and sets the field states at once. Any type other
			// than phone or accessory falls to the serialize radio.
			if(productType == ProductInformation.ProductType.phone)
			{
				isPhoneRadio.Checked = true;
			} 
			else if(productType == ProductInformation.ProductType.accessory)
			{
				isAccessoryRadio.Checked = true;
			}
			else
			{
				isSerializeRadio.Checked = true;
			}
			this.carriers = carriers;
		}
		#endregion

		#region protected void Dispose()
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer Code
		/// <summary>
		/// AddButton is the AcceptButton, so Enter triggers a save. CancelingButton carries
		/// DialogResult.Cancel, and all three radios share productTypeRadio_CheckedChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ProductNameTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.headerStyleLabel7 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.isAccessoryRadio = new System.Windows.Forms.RadioButton();
			this.isPhoneRadio = new System.Windows.Forms.RadioButton();
			this.StandardPriceTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.MinimumPriceTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.UPCPriceTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.headerStyleLabel4 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.headerStyleLabel5 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.CarrierComboBox = new System.Windows.Forms.ComboBox();
			this.CommissionedCheckbox = new System.Windows.Forms.CheckBox();
			this.AddButton = new SelneRen.Gardadex.UI.AquaButton();
			this.CancelingButton = new SelneRen.Gardadex.UI.AquaButton();
			this.TaxedCheckbox = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.ExcludeGPCheckBox = new System.Windows.Forms.CheckBox();
			this.headerStyleLabel9 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.ReorderCostTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.DisplayInventoryCheckBox = new System.Windows.Forms.CheckBox();
			this.CommissionPercentTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.CommissionDollarsTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.headerStyleLabel6 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.headerStyleLabel8 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.OfNetCheckBox = new System.Windows.Forms.CheckBox();
			this.headerStyleLabel10 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.txtSubType = new SelneRen.Gardadex.UI.TextBoxChain();
			this.isSerializeRadio = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// ProductNameTextBox
			// 
			this.ProductNameTextBox.Location = new System.Drawing.Point(205, 22);
			this.ProductNameTextBox.MaxLength = 50;
			this.ProductNameTextBox.Name = "ProductNameTextBox";
			this.ProductNameTextBox.NextTextBox = null;
			this.ProductNameTextBox.PreviousTextBox = null;
			this.ProductNameTextBox.Size = new System.Drawing.Size(195, 20);
			this.ProductNameTextBox.TabIndex = 4;
			this.ProductNameTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// headerStyleLabel1
			// 
			this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel1.LabelText = "Product Name:";
			this.headerStyleLabel1.Location = new System.Drawing.Point(205, 0);
			this.headerStyleLabel1.Name = "headerStyleLabel1";
			this.headerStyleLabel1.Size = new System.Drawing.Size(195, 22);
			this.headerStyleLabel1.TabIndex = 101;
			this.headerStyleLabel1.Text = "Product Name:";
			this.headerStyleLabel1.ToolTip = null;
			// 
			// headerStyleLabel7
			// 
			this.headerStyleLabel7.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel7.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel7.LabelText = "Type:";
			this.headerStyleLabel7.Location = new System.Drawing.Point(0, 0);
			this.headerStyleLabel7.Name = "headerStyleLabel7";
			this.headerStyleLabel7.Size = new System.Drawing.Size(85, 22);
			this.headerStyleLabel7.TabIndex = 105;
			this.headerStyleLabel7.Text = "Type:";
			this.headerStyleLabel7.ToolTip = "You Must choose either phone or accessory.  An accessory is defined as something" +
				" is not a phone";
			// 
			// isAccessoryRadio
			// 
			this.isAccessoryRadio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.isAccessoryRadio.Location = new System.Drawing.Point(4, 44);
			this.isAccessoryRadio.Name = "isAccessoryRadio";
			this.isAccessoryRadio.Size = new System.Drawing.Size(109, 24);
			this.isAccessoryRadio.TabIndex = 2;
			this.isAccessoryRadio.TabStop = true;
			this.isAccessoryRadio.Text = "Accessory";
			this.isAccessoryRadio.CheckedChanged += new System.EventHandler(this.productTypeRadio_CheckedChanged);
			// 
			// isPhoneRadio
			// 
			this.isPhoneRadio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.isPhoneRadio.Location = new System.Drawing.Point(4, 22);
			this.isPhoneRadio.Name = "isPhoneRadio";
			this.isPhoneRadio.Size = new System.Drawing.Size(62, 24);
			this.isPhoneRadio.TabIndex = 1;
			this.isPhoneRadio.TabStop = true;
			this.isPhoneRadio.Text = "Phone";
			this.isPhoneRadio.CheckedChanged += new System.EventHandler(this.productTypeRadio_CheckedChanged);
			// 
			// StandardPriceTextBox
			// 
			this.StandardPriceTextBox.Location = new System.Drawing.Point(130, 113);
			this.StandardPriceTextBox.MaxLength = 50;
			this.StandardPriceTextBox.Name = "StandardPriceTextBox";
			this.StandardPriceTextBox.NextTextBox = null;
			this.StandardPriceTextBox.PreviousTextBox = null;
			this.StandardPriceTextBox.Size = new System.Drawing.Size(130, 20);
			this.StandardPriceTextBox.TabIndex = 6;
			this.StandardPriceTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// headerStyleLabel2
			// 
			this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel2.LabelText = "Standard Price:";
			this.headerStyleLabel2.Location = new System.Drawing.Point(130, 91);
			this.headerStyleLabel2.Name = "headerStyleLabel2";
			this.headerStyleLabel2.Size = new System.Drawing.Size(130, 22);
			this.headerStyleLabel2.TabIndex = 106;
			this.headerStyleLabel2.Text = "Standard Price:";
			this.headerStyleLabel2.ToolTip = "The price you would like to show when first scanning an Itme at the register";
			// 
			// MinimumPriceTextBox
			// 
			this.MinimumPriceTextBox.Location = new System.Drawing.Point(0, 113);
			this.MinimumPriceTextBox.MaxLength = 50;
			this.MinimumPriceTextBox.Name = "MinimumPriceTextBox";
			this.MinimumPriceTextBox.NextTextBox = null;
			this.MinimumPriceTextBox.PreviousTextBox = null;
			this.MinimumPriceTextBox.Size = new System.Drawing.Size(130, 20);
			this.MinimumPriceTextBox.TabIndex = 5;
			this.MinimumPriceTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// headerStyleLabel3
			// 
			this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel3.LabelText = "Minimum Price:";
			this.headerStyleLabel3.Location = new System.Drawing.Point(0, 91);
			this.headerStyleLabel3.Name = "headerStyleLabel3";
			this.headerStyleLabel3.Size = new System.Drawing.Size(130, 22);
			this.headerStyleLabel3.TabIndex = 108;
			this.headerStyleLabel3.Text = "Minimum Price:";
			this.headerStyleLabel3.ToolTip = "The lowest price you want a rep to be able to sell at without an override";
			// 
			// UPCPriceTextBox
			// 
			this.UPCPriceTextBox.Location = new System.Drawing.Point(0, 155);
			this.UPCPriceTextBox.MaxLength = 50;
			this.UPCPriceTextBox.Name = "UPCPriceTextBox";
			this.UPCPriceTextBox.NextTextBox = null;
			this.UPCPriceTextBox.PreviousTextBox = null;
			this.UPCPriceTextBox.Size = new System.Drawing.Size(130, 20);
			this.UPCPriceTextBox.TabIndex = 8;
			this.UPCPriceTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// headerStyleLabel4
			// 
			this.headerStyleLabel4.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel4.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel4.LabelText = "UPC:";
			this.headerStyleLabel4.Location = new System.Drawing.Point(0, 133);
			this.headerStyleLabel4.Name = "headerStyleLabel4";
			this.headerStyleLabel4.Size = new System.Drawing.Size(130, 22);
			this.headerStyleLabel4.TabIndex = 110;
			this.headerStyleLabel4.Text = "UPC:";
			this.headerStyleLabel4.ToolTip = null;
			// 
			// headerStyleLabel5
			// 
			this.headerStyleLabel5.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel5.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel5.LabelText = "Carrier:";
			this.headerStyleLabel5.Location = new System.Drawing.Point(85, 0);
			this.headerStyleLabel5.Name = "headerStyleLabel5";
			this.headerStyleLabel5.Size = new System.Drawing.Size(120, 22);
			this.headerStyleLabel5.TabIndex = 112;
			this.headerStyleLabel5.Text = "Carrier:";
			this.headerStyleLabel5.ToolTip = null;
			// 
			// CarrierComboBox
			// 
			this.CarrierComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CarrierComboBox.Location = new System.Drawing.Point(85, 22);
			this.CarrierComboBox.Name = "CarrierComboBox";
			this.CarrierComboBox.Size = new System.Drawing.Size(120, 21);
			this.CarrierComboBox.Sorted = true;
			this.CarrierComboBox.TabIndex = 3;
			// 
			// CommissionedCheckbox
			// 
			this.CommissionedCheckbox.Checked = true;
			this.CommissionedCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CommissionedCheckbox.Location = new System.Drawing.Point(136, 133);
			this.CommissionedCheckbox.Name = "CommissionedCheckbox";
			this.CommissionedCheckbox.Size = new System.Drawing.Size(128, 23);
			this.CommissionedCheckbox.TabIndex = 9;
			this.CommissionedCheckbox.Text = "Commissioned";
			// 
			// AddButton
			// 
			this.AddButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.AddButton.BackColor = System.Drawing.SystemColors.Window;
			this.AddButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.AddButton.Location = new System.Drawing.Point(262, 176);
			this.AddButton.Name = "AddButton";
			this.AddButton.Size = new System.Drawing.Size(67, 30);
			this.AddButton.TabIndex = 118;
			this.AddButton.Text = "Add";
			this.AddButton.UseVisualStyleBackColor = false;
			this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// CancelingButton
			// 
			this.CancelingButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.CancelingButton.BackColor = System.Drawing.SystemColors.Window;
			this.CancelingButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CancelingButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelingButton.Location = new System.Drawing.Point(333, 176);
			this.CancelingButton.Name = "CancelingButton";
			this.CancelingButton.Size = new System.Drawing.Size(67, 30);
			this.CancelingButton.TabIndex = 119;
			this.CancelingButton.Text = "Cancel";
			this.CancelingButton.UseVisualStyleBackColor = false;
			this.CancelingButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// TaxedCheckbox
			// 
			this.TaxedCheckbox.Checked = true;
			this.TaxedCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.TaxedCheckbox.Location = new System.Drawing.Point(136, 155);
			this.TaxedCheckbox.Name = "TaxedCheckbox";
			this.TaxedCheckbox.Size = new System.Drawing.Size(104, 23);
			this.TaxedCheckbox.TabIndex = 10;
			this.TaxedCheckbox.Text = "Taxable";
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 500000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			// 
			// ExcludeGPCheckBox
			// 
			this.ExcludeGPCheckBox.Location = new System.Drawing.Point(262, 155);
			this.ExcludeGPCheckBox.Name = "ExcludeGPCheckBox";
			this.ExcludeGPCheckBox.Size = new System.Drawing.Size(128, 23);
			this.ExcludeGPCheckBox.TabIndex = 12;
			this.ExcludeGPCheckBox.Text = "Exclude from GP";
			this.toolTip1.SetToolTip(this.ExcludeGPCheckBox, "Hides this product from the Gross Profit report.");
			// 
			// headerStyleLabel9
			// 
			this.headerStyleLabel9.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel9.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel9.LabelText = "Reorder Cost";
			this.headerStyleLabel9.Location = new System.Drawing.Point(260, 91);
			this.headerStyleLabel9.Name = "headerStyleLabel9";
			this.headerStyleLabel9.Size = new System.Drawing.Size(140, 22);
			this.headerStyleLabel9.TabIndex = 122;
			this.headerStyleLabel9.Text = "Reorder Cost";
			this.headerStyleLabel9.ToolTip = "The Cost to reorder more of this accessory, also used to calculate inventory valu" +
				"e.";
			// 
			// ReorderCostTextBox
			// 
			this.ReorderCostTextBox.Location = new System.Drawing.Point(260, 113);
			this.ReorderCostTextBox.MaxLength = 50;
			this.ReorderCostTextBox.Name = "ReorderCostTextBox";
			this.ReorderCostTextBox.NextTextBox = null;
			this.ReorderCostTextBox.PreviousTextBox = null;
			this.ReorderCostTextBox.Size = new System.Drawing.Size(140, 20);
			this.ReorderCostTextBox.TabIndex = 7;
			this.ReorderCostTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// DisplayInventoryCheckBox
			// 
			this.DisplayInventoryCheckBox.Checked = true;
			this.DisplayInventoryCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.DisplayInventoryCheckBox.Location = new System.Drawing.Point(262, 133);
			this.DisplayInventoryCheckBox.Name = "DisplayInventoryCheckBox";
			this.DisplayInventoryCheckBox.Size = new System.Drawing.Size(128, 23);
			this.DisplayInventoryCheckBox.TabIndex = 11;
			this.DisplayInventoryCheckBox.Text = "Display Inventory";
			// 
			// CommissionPercentTextBox
			// 
			this.CommissionPercentTextBox.Location = new System.Drawing.Point(0, 197);
			this.CommissionPercentTextBox.MaxLength = 50;
			this.CommissionPercentTextBox.Name = "CommissionPercentTextBox";
			this.CommissionPercentTextBox.NextTextBox = null;
			this.CommissionPercentTextBox.PreviousTextBox = null;
			this.CommissionPercentTextBox.Size = new System.Drawing.Size(66, 20);
			this.CommissionPercentTextBox.TabIndex = 13;
			this.CommissionPercentTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// CommissionDollarsTextBox
			// 
			this.CommissionDollarsTextBox.Location = new System.Drawing.Point(130, 197);
			this.CommissionDollarsTextBox.MaxLength = 50;
			this.CommissionDollarsTextBox.Name = "CommissionDollarsTextBox";
			this.CommissionDollarsTextBox.NextTextBox = null;
			this.CommissionDollarsTextBox.PreviousTextBox = null;
			this.CommissionDollarsTextBox.Size = new System.Drawing.Size(130, 20);
			this.CommissionDollarsTextBox.TabIndex = 15;
			this.CommissionDollarsTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// headerStyleLabel6
			// 
			this.headerStyleLabel6.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel6.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel6.LabelText = "Commission %";
			this.headerStyleLabel6.Location = new System.Drawing.Point(0, 175);
			this.headerStyleLabel6.Name = "headerStyleLabel6";
			this.headerStyleLabel6.Size = new System.Drawing.Size(130, 22);
			this.headerStyleLabel6.TabIndex = 128;
			this.headerStyleLabel6.Text = "Commission %";
			this.headerStyleLabel6.ToolTip = "Employee Commission % for GP report";
			// 
			// headerStyleLabel8
			// 
			this.headerStyleLabel8.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel8.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel8.LabelText = "Commission $";
			this.headerStyleLabel8.Location = new System.Drawing.Point(130, 175);
			this.headerStyleLabel8.Name = "headerStyleLabel8";
			this.headerStyleLabel8.Size = new System.Drawing.Size(130, 22);
			this.headerStyleLabel8.TabIndex = 127;
			this.headerStyleLabel8.Text = "Commission $";
			this.headerStyleLabel8.ToolTip = "Employee Commission $ for GP report";
			// 
			// OfNetCheckBox
			// 
			this.OfNetCheckBox.Location = new System.Drawing.Point(67, 195);
			this.OfNetCheckBox.Name = "OfNetCheckBox";
			this.OfNetCheckBox.Size = new System.Drawing.Size(78, 23);
			this.OfNetCheckBox.TabIndex = 14;
			this.OfNetCheckBox.Text = "Of Net";
			// 
			// headerStyleLabel10
			// 
			this.headerStyleLabel10.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel10.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel10.LabelText = "Sub Type:";
			this.headerStyleLabel10.Location = new System.Drawing.Point(85, 45);
			this.headerStyleLabel10.Name = "headerStyleLabel10";
			this.headerStyleLabel10.Size = new System.Drawing.Size(114, 22);
			this.headerStyleLabel10.TabIndex = 129;
			this.headerStyleLabel10.Text = "Sub Type:";
			this.headerStyleLabel10.ToolTip = "Sub type of accessory. ";
			// 
			// txtSubType
			// 
			this.txtSubType.Location = new System.Drawing.Point(205, 46);
			this.txtSubType.MaxLength = 50;
			this.txtSubType.Name = "txtSubType";
			this.txtSubType.NextTextBox = null;
			this.txtSubType.PreviousTextBox = null;
			this.txtSubType.Size = new System.Drawing.Size(195, 20);
			this.txtSubType.TabIndex = 130;
			this.txtSubType.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// isSerializeRadio
			// 
			this.isSerializeRadio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.isSerializeRadio.Location = new System.Drawing.Point(4, 68);
			this.isSerializeRadio.Name = "isSerializeRadio";
			this.isSerializeRadio.Size = new System.Drawing.Size(109, 24);
			this.isSerializeRadio.TabIndex = 131;
			this.isSerializeRadio.TabStop = true;
			this.isSerializeRadio.Text = "Serialize";
			this.isSerializeRadio.CheckedChanged += new System.EventHandler(this.productTypeRadio_CheckedChanged);
			// 
			// OpenInventoryEditor
			// 
			this.AcceptButton = this.AddButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.CancelButton = this.CancelingButton;
			this.ClientSize = new System.Drawing.Size(399, 219);
			this.Controls.Add(this.isSerializeRadio);
			this.Controls.Add(this.txtSubType);
			this.Controls.Add(this.headerStyleLabel10);
			this.Controls.Add(this.CommissionPercentTextBox);
			this.Controls.Add(this.CommissionDollarsTextBox);
			this.Controls.Add(this.headerStyleLabel6);
			this.Controls.Add(this.headerStyleLabel8);
			this.Controls.Add(this.DisplayInventoryCheckBox);
			this.Controls.Add(this.ReorderCostTextBox);
			this.Controls.Add(this.headerStyleLabel9);
			this.Controls.Add(this.AddButton);
			this.Controls.Add(this.CancelingButton);
			this.Controls.Add(this.TaxedCheckbox);
			this.Controls.Add(this.CommissionedCheckbox);
			this.Controls.Add(this.UPCPriceTextBox);
			this.Controls.Add(this.MinimumPriceTextBox);
			this.Controls.Add(this.StandardPriceTextBox);
			this.Controls.Add(this.ProductNameTextBox);
			this.Controls.Add(this.CarrierComboBox);
			this.Controls.Add(this.headerStyleLabel5);
			this.Controls.Add(this.headerStyleLabel4);
			this.Controls.Add(this.headerStyleLabel3);
			this.Controls.Add(this.headerStyleLabel2);
			this.Controls.Add(this.headerStyleLabel7);
			this.Controls.Add(this.isAccessoryRadio);
			this.Controls.Add(this.isPhoneRadio);
			this.Controls.Add(this.headerStyleLabel1);
			this.Controls.Add(this.ExcludeGPCheckBox);
			this.Controls.Add(this.OfNetCheckBox);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpenInventoryEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add/Edit Items";
			this.Load += new System.EventHandler(this.OpenInventoryEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region OpenInventoryEditor_Load

		/// <summary>
		/// In edit mode the product is fetched and shown before the carrier list is built. That
		/// order lets the carrier loop select the product's carrier as it adds each item.
		/// </summary>
		private void OpenInventoryEditor_Load(object sender, System.EventArgs e)
		{
			// If we are in edit mode, we want to pull down the information about this item and put it into the boxes.
			if(productInfo != null)
			{  
				// If this item is not a new item, lets load the price and default information. 
				// Build a new list.
				NameValueCollection paramsList = new NameValueCollection();
				paramsList.Add("product_id", productInfo.ProductId);
			
				// Upload the request.
				XmlTextReader xml = Globals.uploadDataGetXml(false, false, "stats/get_product_info.php", paramsList);

				// Loop through our results.
				xml.MoveToFirstAttribute();
				// Walks the whole reply node by node; each pass ends with Read. Only start
				// elements named error or product_information are acted on.
				while(!xml.EOF)
				{
					// If we hit an error...
					if(xml.Name == "error" && xml.IsStartElement())
					{
						// The error text arrives base64-encoded. Returning here closes the dialog
						// before the carrier list is filled.
						MessageBox.Show(Globals.FromBase64(xml.ReadString()));
						Close();
						return;
					}
					// If a setting...
					else if(xml.Name == "product_information" && xml.IsStartElement())
					{
						// Reorder cost is loaded only for non-phone types. A type that is neither
						// phone, accessory nor serialize checks no radio, so the field states stay
						// as they were.
						string type = xml.GetAttribute("type");
						if(type == "phone")
						{
							productInfo.productType = ProductInformation.ProductType.phone;
							isPhoneRadio.Checked = true;
						}
						else
						{
							ReorderCostTextBox.Text = xml.GetAttribute("reorder_cost");
							if(type == "accessory")
							{
								productInfo.productType = ProductInformation.ProductType.accessory;
								isAccessoryRadio.Checked = true;
                                // A SubType already held on productInfo takes precedence over the
                                // server's sub_type.
                                if (string.IsNullOrEmpty(productInfo.SubType))
								{
                                    txtSubType.Text = xml.GetAttribute("sub_type");
								}
								else
								{
									txtSubType.Text = productInfo.SubType;
								}
							}
							else if(type == "serialize")
							{
								productInfo.productType = ProductInformation.ProductType.serializeAccessory;
								isSerializeRadio.Checked = true;
							}
						}
						// taxed is read twice. This parse needs true or false text, and the string
						// test further down decides the box's final state.
						TaxedCheckbox.Checked = Convert.ToBoolean(xml.GetAttribute("taxed"));
					
						// Name and UPC come base64-encoded, while the prices are shown as the raw
						// attribute text.
						ProductNameTextBox.Text = Globals.FromBase64(xml.GetAttribute("product_name"));
						StandardPriceTextBox.Text = xml.GetAttribute("default_price");
						MinimumPriceTextBox.Text = xml.GetAttribute("minimum_price");
						UPCPriceTextBox.Text = Globals.FromBase64(xml.GetAttribute("upc"));
						string commissioned = xml.GetAttribute("commissioned");
						string excludeGP = xml.GetAttribute("exclude_from_gp");
						string taxed = xml.GetAttribute("taxed");
						string displayInventory = xml.GetAttribute("display_inventory");
						string commPercent = xml.GetAttribute("employee_commission_percent");
						string commDollars = xml.GetAttribute("employee_commission_dollars");
						string commOfNet = xml.GetAttribute("employee_commission_percent_net");
						try
						{
							// Round-trips through decimal; for example "5.50" stays "5.50". Text
							// Convert.ToDecimal cannot parse leaves the box empty, while a missing
							// attribute (null) converts to 0.
							decimal temp = Convert.ToDecimal(commPercent);
							CommissionPercentTextBox.Text = temp.ToString();
						}
						catch
						{
							CommissionPercentTextBox.Text = "";
						}
						try
						{
							decimal temp = Convert.ToDecimal(commDollars);
							CommissionDollarsTextBox.Text = temp.ToString();
						}
						catch
						{
							CommissionDollarsTextBox.Text = "";
						}
						// Of Net is checked only for the exact text "true". Commissioned,
						// exclude-from-GP, taxed and display-inventory count as true for anything
						// but the exact text "false", including a missing attribute.
						OfNetCheckBox.Checked = commOfNet == "true" ? true : false;
						CommissionedCheckbox.Checked = commissioned != "false" ? true : false;
						if(excludeGP != "false")
						{
							ExcludeGPCheckBox.Checked = true;
						}
						else
						{
							ExcludeGPCheckBox.Checked = false;
						}
							
						if(taxed != "false")
						{
							TaxedCheckbox.Checked = true;
						}
						else
						{
							TaxedCheckbox.Checked = false;
						}

						if(displayInventory != "false")
						{
							DisplayInventoryCheckBox.Checked = true;
						}
						else
						{
							DisplayInventoryCheckBox.Checked = false;
						}
					}
					xml.Read();
				}
			}
					
			// StringDictionary hands keys back in lowercase, so the CarrierId comparison is made
			// against that form. CarrierComboBox is Sorted, so items show alphabetically whatever
			// the enumeration order.
			IEnumerator myEnumerator = carriers.GetEnumerator();
			carriersByName = new StringDictionary();
			while (myEnumerator.MoveNext()) 
			{
				DictionaryEntry de = (DictionaryEntry)myEnumerator.Current;
				CarrierComboBox.Items.Add(de.Value);
				if(productInfo != null)
				{
					if(((string)de.Key) == productInfo.CarrierId)
					{
						CarrierComboBox.SelectedItem = de.Value;
					}
				}
				// StringDictionary.Add throws if two carriers share a display name, and names are
				// compared without regard to case.
				carriersByName.Add((string)de.Value, (string)de.Key);
			}

		}

		#endregion

		#region CancelButton_Click
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			// CancelingButton already carries DialogResult.Cancel, so closing reports a cancel to
			// the caller.
			Close();
		}
		#endregion

		#region productTypeRadio_CheckedChanged
		/// <summary>
		/// Fires for the radio being unchecked as well as the one being checked. Each branch tests
		/// the current Checked states, so the last call always reflects the selected type. Phones
		/// get only the carrier choice. Accessory and serialize differ only in whether the sub type
		/// box is enabled, and headerStyleLabel6 and headerStyleLabel8 are the commission headings
		/// hidden for phones.
		/// </summary>
		private void productTypeRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if(isAccessoryRadio.Checked == true)
			{
				CommissionedCheckbox.Enabled = true;
				CarrierComboBox.Enabled = false;
				TaxedCheckbox.Enabled = true;
				ReorderCostTextBox.Enabled = true;
				DisplayInventoryCheckBox.Enabled = true;
				ExcludeGPCheckBox.Enabled = true;
				headerStyleLabel6.Visible = true;
				headerStyleLabel8.Visible = true;
				CommissionPercentTextBox.Enabled = true;
				CommissionDollarsTextBox.Enabled = true;
				CommissionPercentTextBox.Visible = true;
				CommissionDollarsTextBox.Visible = true;
				OfNetCheckBox.Enabled = true;
				OfNetCheckBox.Visible = true;
				txtSubType.Enabled = true;
			}
			else if(isPhoneRadio.Checked == true)
			{
				CommissionedCheckbox.Enabled = false;
				CarrierComboBox.Enabled = true;
				TaxedCheckbox.Enabled = false;
				ReorderCostTextBox.Enabled = false;
				DisplayInventoryCheckBox.Enabled = false;
				ExcludeGPCheckBox.Enabled = false;
				headerStyleLabel6.Visible = false;
				headerStyleLabel8.Visible = false;
				CommissionPercentTextBox.Enabled = false;
				CommissionDollarsTextBox.Enabled = false;
				CommissionPercentTextBox.Visible = false;
				CommissionDollarsTextBox.Visible = false;
				OfNetCheckBox.Enabled = false;
				OfNetCheckBox.Visible = false;
				txtSubType.Enabled = false;
			}
			else if (isSerializeRadio.Checked == true)
			{
				CommissionedCheckbox.Enabled = true;
				CarrierComboBox.Enabled = false;
				TaxedCheckbox.Enabled = true;
				ReorderCostTextBox.Enabled = true;
				DisplayInventoryCheckBox.Enabled = true;
				ExcludeGPCheckBox.Enabled = true;
				headerStyleLabel6.Visible = true;
				headerStyleLabel8.Visible = true;
				CommissionPercentTextBox.Enabled = true;
				CommissionDollarsTextBox.Enabled = true;
				CommissionPercentTextBox.Visible = true;
				CommissionDollarsTextBox.Visible = true;
				OfNetCheckBox.Enabled = true;
				OfNetCheckBox.Visible = true;
				txtSubType.Enabled = false;
			}
		}
		#endregion

		#region AddButton_Click
		private void AddButton_Click(object sender, System.EventArgs e)
		{
			// Disabled to block repeat submits while the request runs. Every early return below
			// re-enables it.
			AddButton.Enabled = false;
			// Build a new list of settings.
			NameValueCollection paramsList = new NameValueCollection();

			// Check the fields.
			if(ProductNameTextBox.Text.Length == 0)
			{
				MessageBox.Show("Product Name is a required field");
				ProductNameTextBox.Focus();
				AddButton.Enabled = true;
				return;
			}
			
			// If we are editin this product, include the product_id.
			if(productInfo != null)
			{
				paramsList.Add("product_id", productInfo.ProductId);
			}

			// Standard Price
			if(StandardPriceTextBox.Text.Length == 0)
			{
				// Blank price boxes are filled in place, so the text that is sent is also what the
				// user sees.
				StandardPriceTextBox.Text = "0.00";
			}

			// Reorder Cost
			if(ReorderCostTextBox.Text.Length == 0)
			{
				ReorderCostTextBox.Text = "0.00";
			}

			// Minimum Price
			float minPrice; // Used later.
			if(MinimumPriceTextBox.Text.Length == 0)
			{
				MinimumPriceTextBox.Text = "0.00";
			}
			try
			{
				minPrice = (Single)Convert.ToDouble(MinimumPriceTextBox.Text);
				if(Convert.ToDouble(MinimumPriceTextBox.Text) >= 21474836.48)
				{
					MessageBox.Show("Minimum Price is above maximum allowed value");
					AddButton.Enabled = true;
					return;
				}
			}
			catch(Exception e2)
			{
				Globals.HandleUnexpectedError(e2);
				MinimumPriceTextBox.Focus();
				MessageBox.Show("Invalid value for Minimum Price");
				AddButton.Enabled = true;
				return;
			}
			// The box text is sent, not the parsed number.
			paramsList.Add("minimum_price", MinimumPriceTextBox.Text);

			// Taxed or not
			paramsList.Add("taxed", TaxedCheckbox.Checked.ToString().ToLower());

			// Display Inventory
			paramsList.Add("display_inventory", DisplayInventoryCheckBox.Checked.ToString().ToLower());

			// Standard Price
			float standardPrice; // Used later.
			try
			{
				standardPrice = (Single)Convert.ToDouble(StandardPriceTextBox.Text);
				if(Convert.ToDouble(StandardPriceTextBox.Text) >= 21474836.48)
				{
					MessageBox.Show("Standard Price is above maximum allowed value");
					AddButton.Enabled = true;
					return;
				}
			}
			catch(Exception e2)
			{
				Globals.HandleUnexpectedError(e2);
				StandardPriceTextBox.Focus();
				MessageBox.Show("Invalid value for Standard Price");
				AddButton.Enabled = true;
				return;
			}
			paramsList.Add("suggested_price", StandardPriceTextBox.Text);

			// Reorder Cost
			try
			{
				// Parsed only to validate the text; the value itself is not used.
				float reorderCost = (Single)Convert.ToDouble(ReorderCostTextBox.Text);
				if(Convert.ToDouble(ReorderCostTextBox.Text) >= 21474836.48)
				{
					MessageBox.Show("Reorder Price is above maximum allowed value");
					AddButton.Enabled = true;
					return;
				}
			}
			catch(Exception e2)
			{
				Globals.HandleUnexpectedError(e2);
				ReorderCostTextBox.Focus();
				MessageBox.Show("Invalid value for Reorder Price");
				AddButton.Enabled = true;
				return;
			}
			paramsList.Add("reorder_cost", ReorderCostTextBox.Text);
			
			// Make sure that the minimum price is less than the std price
			if(standardPrice < minPrice)
			{
				// Compares the parsed floats, and equal prices are allowed. For example, a minimum
				// of 10 with a standard price of 9.99 is rejected.
				MessageBox.Show("Minimum Price must be less than or equal to standard price");
				AddButton.Enabled = true;
				return;
			}
			
			// UPC Code
			paramsList.Add("upc", UPCPriceTextBox.Text);

			// Product Name
			paramsList.Add("product_name", ProductNameTextBox.Text);

			// Commission!
			paramsList.Add("employee_commission_percent", CommissionPercentTextBox.Text != string.Empty ? CommissionPercentTextBox.Text : "0.0");
			// Blank commission boxes are sent as 0.0. Other text in them is sent unchecked.
			paramsList.Add("employee_commission_percent_net", (OfNetCheckBox.Checked).ToString().ToLower());
			paramsList.Add("employee_commission_dollars", CommissionDollarsTextBox.Text != string.Empty ? CommissionDollarsTextBox.Text : "0.0");
			
			string result = "";
			if(isPhoneRadio.Checked == true)
			{
				// A phone cannot be saved without a carrier. Accessory types skip this check,
				// since their combo is disabled.
				if(CarrierComboBox.SelectedIndex == -1)
				{
					MessageBox.Show("Carrier is required");
					CarrierComboBox.Focus();
					AddButton.Enabled = true;
					return;
				}
				
				// Maps the selected display name back to its carrier id through the reverse map
				// built in Load.
				paramsList.Add("carrier_id", carriersByName[(string)CarrierComboBox.Items[CarrierComboBox.SelectedIndex]]);				
				
				// uploadData returns text, and an empty string means the save succeeded.
				result = Globals.uploadData(false, "stats/add_phone_type2.php", paramsList);
			}
			else
			{	
				// Setting to determine if there should be a commission on the accessory.
				paramsList.Add("commissioned", CommissionedCheckbox.Checked.ToString().ToLower());
				// commissioned and exclude_from_gp are sent only for accessory types. taxed and
				// display_inventory were added above for every type.
				paramsList.Add("exclude_from_gp", ExcludeGPCheckBox.Checked.ToString().ToLower());
				if (isAccessoryRadio.Checked == true)
				{
					paramsList.Add("type", "accessory");
					paramsList.Add("sub_type", txtSubType.Text);
				}
				else
				{
					// Serialized accessories send no sub_type, which matches the box being
					// disabled for that type.
					paramsList.Add("type", "serialize");
				}
				result = Globals.uploadData(false, "stats/add_accessory_type2.php", paramsList);
			}
			
			// If there was an issue, present it to the user.
			if(result.Length > 0)
			{
				// The server's message is shown and the dialog stays open so the user can correct
				// the fields.
				MessageBox.Show(result);
				AddButton.Enabled = true;
			}
			else
			{	
				// OK tells the caller that a save happened, as opposed to the Cancel result from
				// CancelingButton.
				DialogResult = DialogResult.OK;
				Close();
				AddButton.Enabled = true;
			}
		}
		#endregion
	}
}
