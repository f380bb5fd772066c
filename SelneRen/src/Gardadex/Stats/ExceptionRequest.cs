/*
 * Shows a dialog where the user picks one of the sale items passed in, picks a manager loaded from
 * the server, and types a reason. The constructor fills the item dropdown in array order, and the
 * XML callback adds each manager's ID and name together, so a dropdown's index also indexes its
 * backing list. The OK button stays disabled until CanSubmit passes, and every selection or text
 * change checks it again. After the dialog returns OK, callers read the three public properties.
 */
using System;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// Summary description for ExceptionRequest.
	/// </summary>
	public class ExceptionRequest : Form
	{
		private System.Windows.Forms.ComboBox managerDropdown;
		//Main class components
		private System.Windows.Forms.ComboBox saleItemDropdown;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel1;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel2;
		private SelneRen.Gardadex.UI.TextBoxChain detailedReason;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel3;
		private SelneRen.Gardadex.UI.AquaButton OKButton;
		private SelneRen.Gardadex.UI.AquaButton ButtonCancel;
		/// <summary>
		/// Kept parallel to managerDropdown's items: entry n is the employee ID for the manager
		/// shown at index n.
		/// </summary>
		private System.Collections.ArrayList ManagerEmployeeIDs = new System.Collections.ArrayList();
		private TransactionView.TransactionViewSaleItem[] SaleItems;
		/// <summary>
		/// Property for the currently selected Sale Item
		/// </summary>
		public TransactionView.TransactionViewSaleItem TransactionViewSaleItem
		{
			// Read this only after an item is chosen. With no selection, SelectedIndex is -1, and
			// indexing the array with it throws.
			get{return SaleItems[this.saleItemDropdown.SelectedIndex];}
		}

		/// <summary>
		/// Property for the currently selected Manager ID
		/// </summary>
		public string ManagerID
		{
			get{return (string)ManagerEmployeeIDs[this.managerDropdown.SelectedIndex];}
		}
		/// <summary>
		/// Property for the entered detailed reason
		/// </summary>
		public string Reason
		{
			get {return detailedReason.Text;}
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public ExceptionRequest(TransactionView.TransactionViewSaleItem[] SaleItems)
		{
			InitializeComponent();
			this.SaleItems = SaleItems;
			for(int i = 0;i < SaleItems.Length;i++)
			{
				this.saleItemDropdown.Items.Add(
					"("
					+this.SaleItems[i].ItemNumber.ToString()
					+") "
					+this.SaleItems[i].ProductName
					+' '
					+this.SaleItems[i].Plan);
			}

			// Posts an empty parameter set. The manager list arrives later through onXmlData, so
			// managerDropdown is empty until then.
			ShellLib.Globals.uploadDataAsync(
				false,
				false,
				"stats/employee_managers.php",
				new System.Collections.Specialized.NameValueCollection (),
				new ShellLib.Globals.XmlCallBack (onXmlData),
				true,
				null,
				this
				);
		}

		private void onXmlData (
			System.Xml.XmlTextReader xmlReader,
			object unused
			)
		{
			xmlReader.MoveToFirstAttribute ();

			while (! xmlReader.EOF)
			{
				// Adding the ID and the name in the same step keeps the two lists aligned index
				// for index.
				if (xmlReader.Name == "manager")
				{
					this.ManagerEmployeeIDs.Add (xmlReader.GetAttribute ("employee_id"));
					this.managerDropdown.Items.Add (xmlReader.GetAttribute ("manager_name"));
				}
				xmlReader.Read ();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.detailedReason = new SelneRen.Gardadex.UI.TextBoxChain();
			this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
			this.ButtonCancel = new SelneRen.Gardadex.UI.AquaButton();
			this.saleItemDropdown = new System.Windows.Forms.ComboBox();
			this.managerDropdown = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// headerStyleLabel1
			// 
			this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel1.LabelText = "Item:";
			this.headerStyleLabel1.Location = new System.Drawing.Point(4, 4);
			this.headerStyleLabel1.Name = "headerStyleLabel1";
			this.headerStyleLabel1.Size = new System.Drawing.Size(195, 22);
			this.headerStyleLabel1.TabIndex = 103;
			this.headerStyleLabel1.Text = "Item:";
			this.headerStyleLabel1.ToolTip = null;
			// 
			// headerStyleLabel2
			// 
			this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel2.LabelText = "Manager:";
			this.headerStyleLabel2.Location = new System.Drawing.Point(202, 4);
			this.headerStyleLabel2.Name = "headerStyleLabel2";
			this.headerStyleLabel2.Size = new System.Drawing.Size(195, 22);
			this.headerStyleLabel2.TabIndex = 105;
			this.headerStyleLabel2.Text = "Manager:";
			this.headerStyleLabel2.ToolTip = null;
			// 
			// detailedReason
			// 
			this.detailedReason.AcceptsReturn = true;
			this.detailedReason.Location = new System.Drawing.Point(2, 76);
			this.detailedReason.MaxLength = 50;
			this.detailedReason.Multiline = true;
			this.detailedReason.Name = "detailedReason";
			this.detailedReason.NextTextBox = null;
			this.detailedReason.PreviousTextBox = null;
			this.detailedReason.Size = new System.Drawing.Size(394, 102);
			this.detailedReason.TabIndex = 106;
			this.detailedReason.Text = "";
			this.detailedReason.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			this.detailedReason.TextChanged += new System.EventHandler(this.detailedReason_TextChanged);
			// 
			// headerStyleLabel3
			// 
			this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel3.LabelText = "Detailed Reason:";
			this.headerStyleLabel3.Location = new System.Drawing.Point(4, 54);
			this.headerStyleLabel3.Name = "headerStyleLabel3";
			this.headerStyleLabel3.Size = new System.Drawing.Size(394, 22);
			this.headerStyleLabel3.TabIndex = 107;
			this.headerStyleLabel3.Text = "Detailed Reason:";
			this.headerStyleLabel3.ToolTip = null;
			// 
			// OKButton
			// 
			this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.OKButton.BackColor = System.Drawing.Color.Transparent;
			this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Enabled = false;
			this.OKButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.OKButton.Location = new System.Drawing.Point(306, 182);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(88, 30);
			this.OKButton.TabIndex = 108;
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ButtonCancel.Location = new System.Drawing.Point(214, 182);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Size = new System.Drawing.Size(88, 30);
			this.ButtonCancel.TabIndex = 109;
			this.ButtonCancel.Text = "Cancel";
			// 
			// saleItemDropdown
			// 
			this.saleItemDropdown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.saleItemDropdown.Location = new System.Drawing.Point(4, 28);
			this.saleItemDropdown.Name = "saleItemDropdown";
			this.saleItemDropdown.Size = new System.Drawing.Size(195, 21);
			this.saleItemDropdown.TabIndex = 110;
			this.saleItemDropdown.SelectedIndexChanged += new System.EventHandler(this.saleItemDropdown_SelectedIndexChanged);
			// 
			// managerDropdown
			// 
			this.managerDropdown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.managerDropdown.Location = new System.Drawing.Point(202, 28);
			this.managerDropdown.Name = "managerDropdown";
			this.managerDropdown.Size = new System.Drawing.Size(195, 21);
			this.managerDropdown.TabIndex = 111;
			this.managerDropdown.SelectedIndexChanged += new System.EventHandler(this.managerDropdown_SelectedIndexChanged);
			// 
			// ExceptionRequest
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.CancelButton = this.ButtonCancel;
			this.ClientSize = new System.Drawing.Size(398, 216);
			this.Controls.Add(this.managerDropdown);
			this.Controls.Add(this.saleItemDropdown);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.detailedReason);
			this.Controls.Add(this.headerStyleLabel3);
			this.Controls.Add(this.headerStyleLabel2);
			this.Controls.Add(this.headerStyleLabel1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ExceptionRequest";
			this.Text = "Exception Request";
			this.ResumeLayout(false);
		}

		#region User Input Methods
		/// <summary>
		/// Method to determine whether or not the data in the form is valid.
		/// </summary>
		/// <returns>Boolean</returns>
		private bool CanSubmit()
		{
			// Requires an item, a manager and a non-empty reason. The reason box accepts at most
			// 50 characters.
			if(
				this.saleItemDropdown.SelectedIndex > -1
				&& this.managerDropdown.SelectedIndex > -1
				&& this.detailedReason.Text.Length > 0
				)
			{
				return true;
			}
			else
			{
				return false;
			}
			
		}

		/// <summary>
		/// OKButton is the AcceptButton, so pressing Enter also runs this check.
		/// </summary>
		private void OKButton_Click(object sender, EventArgs e)
		{
			if(CanSubmit())
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		#endregion

		#region Form Input Methods
		/// <summary>
		/// This handler and the two after it recompute the OK button's state from the current
		/// input.
		/// </summary>
		private void saleItemDropdown_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.OKButton.Enabled = CanSubmit();
		}

		private void managerDropdown_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.OKButton.Enabled = CanSubmit();
		}

		private void detailedReason_TextChanged(object sender, EventArgs e)
		{
			this.OKButton.Enabled = CanSubmit();
		}
		#endregion

	}
}
