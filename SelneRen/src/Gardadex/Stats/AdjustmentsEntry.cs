/*
 * Collects a commission adjustment for one sale item of a transaction: the item chosen from a
 * drop-down, a decimal amount and a description of up to 50 characters. The drop-down is filled in
 * SaleItems order, so its selected index indexes SaleItems directly. OK validates the fields and
 * closes with DialogResult.OK, after which the caller can read NameValueCollection for the request
 * and ExceptionID for the request it answers. Cancel closes with DialogResult.Cancel through the
 * form's CancelButton.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// Dialog for a commission adjustment on one item of a transaction: the item, the amount and a
	/// description. Opened for an accepted exception request it starts on that request's item.
	/// </summary>
	public class AdjustmentsEntry : Form
	{
		private System.Windows.Forms.ComboBox saleItemDropdown;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel1;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel2;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel3;
		private SelneRen.Gardadex.UI.TextBoxChain amountTextBox;
		private SelneRen.Gardadex.UI.TextBoxChain descriptionTextBox;
		private SelneRen.Gardadex.UI.AquaButton OKButton;
		private SelneRen.Gardadex.UI.AquaButton ButtonCancel;
		private TransactionView.TransactionViewSaleItem[] SaleItems;
		private int exceptionID = 0;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AdjustmentsEntry(TransactionView.TransactionViewSaleItem[] SaleItems)
		{
			InitializeComponent();
			this.SaleItems = SaleItems;
			// Listed as the exception request lists them, so the same index gives the same item.
			for(int i = 0;i < SaleItems.Length;i++)
			{
				// Each entry reads "(ItemNumber) ProductName Plan", e.g. "(2) Widget Gold".
				this.saleItemDropdown.Items.Add(
					"("
					+this.SaleItems[i].ItemNumber.ToString()
					+") "
					+this.SaleItems[i].ProductName
					+' '
					+this.SaleItems[i].Plan);
			}
		}

		/// <summary>
		/// For an accepted exception request: starts on the request's item and keeps its id.
		/// </summary>
		public AdjustmentsEntry(TransactionView.TransactionViewSaleItem[] SaleItems, TransactionView.TransactionViewSaleItem SaleItem, int ExceptionID) : this(SaleItems)
		{
			this.exceptionID = ExceptionID;
			// Array.IndexOf compares with Equals; an item not in SaleItems gives -1, which leaves
			// the drop-down without a selection, so OK then asks for an item.
			this.saleItemDropdown.SelectedIndex = Array.IndexOf(SaleItems, SaleItem);
		}

		/// <summary>
		/// The exception request the adjustment answers; 0 when there is none.
		/// </summary>
		public int ExceptionID
		{
			get {return exceptionID;}
		}

		/// <summary>
		/// The fields stats/add_adjustment.php takes; a new collection on every read.
		/// </summary>
		public NameValueCollection NameValueCollection
		{
			get
			{
				// Read this only after OK's checks have passed, since a -1 index or an amount that
				// can't be parsed throws here.
				TransactionView.TransactionViewSaleItem item = SaleItems[this.saleItemDropdown.SelectedIndex];
				NameValueCollection parameters = new NameValueCollection();
				parameters.Add("transaction_id", item.TransactionID.ToString());
				parameters.Add("item_number", item.ItemNumber.ToString());
				parameters.Add("amount", Convert.ToDecimal(amountTextBox.Text).ToString());
				parameters.Add("description", descriptionTextBox.Text);
				return parameters;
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
			this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.amountTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.descriptionTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
			this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
			this.ButtonCancel = new SelneRen.Gardadex.UI.AquaButton();
			this.saleItemDropdown = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// headerStyleLabel1
			// 
			this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel1.LabelText = "Item:";
			this.headerStyleLabel1.Location = new System.Drawing.Point(4, 4);
			this.headerStyleLabel1.Name = "headerStyleLabel1";
			this.headerStyleLabel1.Size = new System.Drawing.Size(195, 22);
			this.headerStyleLabel1.TabIndex = 103;
			this.headerStyleLabel1.ToolTip = null;
			// 
			// headerStyleLabel2
			// 
			this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel2.LabelText = "Amount:";
			this.headerStyleLabel2.Location = new System.Drawing.Point(202, 4);
			this.headerStyleLabel2.Name = "headerStyleLabel2";
			this.headerStyleLabel2.Size = new System.Drawing.Size(195, 22);
			this.headerStyleLabel2.TabIndex = 105;
			this.headerStyleLabel2.ToolTip = null;
			// 
			// amountTextBox
			// 
			this.amountTextBox.Location = new System.Drawing.Point(202, 28);
			this.amountTextBox.Name = "amountTextBox";
			this.amountTextBox.NextTextBox = null;
			this.amountTextBox.PreviousTextBox = null;
			this.amountTextBox.Size = new System.Drawing.Size(195, 21);
			this.amountTextBox.TabIndex = 2;
			this.amountTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// headerStyleLabel3
			// 
			this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel3.LabelText = "Description:";
			this.headerStyleLabel3.Location = new System.Drawing.Point(4, 54);
			this.headerStyleLabel3.Name = "headerStyleLabel3";
			this.headerStyleLabel3.Size = new System.Drawing.Size(394, 22);
			this.headerStyleLabel3.TabIndex = 107;
			this.headerStyleLabel3.ToolTip = null;
			// 
			// descriptionTextBox
			// 
			this.descriptionTextBox.Location = new System.Drawing.Point(2, 76);
			this.descriptionTextBox.MaxLength = 50;
			this.descriptionTextBox.Name = "descriptionTextBox";
			this.descriptionTextBox.NextTextBox = null;
			this.descriptionTextBox.PreviousTextBox = null;
			this.descriptionTextBox.Size = new System.Drawing.Size(394, 21);
			this.descriptionTextBox.TabIndex = 3;
			this.descriptionTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// OKButton
			// 
			this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.OKButton.BackColor = System.Drawing.Color.Transparent;
			this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.OKButton.Location = new System.Drawing.Point(306, 104);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(88, 30);
			this.OKButton.TabIndex = 4;
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
			this.ButtonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Location = new System.Drawing.Point(214, 104);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Size = new System.Drawing.Size(88, 30);
			this.ButtonCancel.TabIndex = 5;
			this.ButtonCancel.Text = "Cancel";
			// 
			// saleItemDropdown
			// 
			this.saleItemDropdown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.saleItemDropdown.Location = new System.Drawing.Point(4, 28);
			this.saleItemDropdown.Name = "saleItemDropdown";
			this.saleItemDropdown.Size = new System.Drawing.Size(195, 21);
			this.saleItemDropdown.TabIndex = 1;
			// 
			// AdjustmentsEntry
			// 
			this.AcceptButton = this.OKButton;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.CancelButton = this.ButtonCancel;
			this.ClientSize = new System.Drawing.Size(398, 138);
			this.Controls.Add(this.saleItemDropdown);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.descriptionTextBox);
			this.Controls.Add(this.headerStyleLabel3);
			this.Controls.Add(this.amountTextBox);
			this.Controls.Add(this.headerStyleLabel2);
			this.Controls.Add(this.headerStyleLabel1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "AdjustmentsEntry";
			this.Text = "Commission Adjustment";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// An item and a non-zero amount are needed; a negative amount takes commission away.
		/// </summary>
		private void OKButton_Click(object sender, EventArgs e)
		{
			// -1 means no item chosen; the drop-down starts that way unless the exception
			// constructor picked one.
			if(this.saleItemDropdown.SelectedIndex < 0)
			{
				MessageBox.Show("Item is required");
				saleItemDropdown.Focus();
				return;
			}
			decimal amount;
			if(!decimal.TryParse(amountTextBox.Text, out amount))
			{
				MessageBox.Show("Amount is invalid");
				amountTextBox.Focus();
				return;
			}
			// 0 parses but is refused; -0.00 is refused too, since it equals 0.
			if(amount == 0)
			{
				MessageBox.Show("Amount must not be 0");
				amountTextBox.Focus();
				return;
			}
			// Setting DialogResult to OK before Close tells the caller that the fields are valid
			// to read.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
