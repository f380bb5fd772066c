/*
 * A dialog that lets the user pick one sale item when several match a search. The caller passes
 * the matches to the constructor, and the Load handler copies them into the list box and selects
 * the first. Next stores the chosen row in the public saleItem field and closes with OK. Cancel
 * closes with Cancel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	public class RetailScanBarcodeMultipleItems : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private SelneRen.Gardadex.UI.AquaButton OKButton;
		/// <summary>
		/// Holds the item chosen by OKButton_Click and stays null until a row is accepted, so
		/// callers read it after an OK result.
		/// </summary>
		public SelneRen.Gardadex.Retail.SaleItem saleItem;
		private ArrayList saleItems;

		private System.Windows.Forms.Label label2;
		private SelneRen.Gardadex.UI.AquaButton CancelChoice;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;


		public RetailScanBarcodeMultipleItems(ArrayList saleItems) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.saleItems = saleItems;
			this.Load += new System.EventHandler(this.RetailScanBarcodeMultipleItems_Load);
		}

		private void RetailScanBarcodeMultipleItems_Load(object sender, System.EventArgs e) {
			loadItems();
		}

		private void loadItems() {
			for (int i = 0; i < saleItems.Count; i++) {
				listBox1.Items.Add(saleItems[i]);
			}
			
			// The list must hold at least one item, because setting SelectedIndex to 0 on an empty
			// list box throws. Focus lets arrow keys and Enter, which is bound to OKButton through
			// AcceptButton, work at once.
			listBox1.SelectedIndex = 0;
			listBox1.Focus();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
			this.CancelChoice = new SelneRen.Gardadex.UI.AquaButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(0, 72);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(312, 225);
			this.listBox1.TabIndex = 1;
			// 
			// OKButton
			// 
			this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
			this.OKButton.BackColor = System.Drawing.Color.Transparent;
			this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.OKButton.Location = new System.Drawing.Point(224, 304);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(88, 30);
			this.OKButton.TabIndex = 2;
			this.OKButton.Text = "Next";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// CancelChoice
			// 
			this.CancelChoice.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.CancelChoice.BackColor = System.Drawing.Color.Transparent;
			this.CancelChoice.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CancelChoice.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.CancelChoice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CancelChoice.Location = new System.Drawing.Point(0, 304);
			this.CancelChoice.Name = "CancelChoice";
			this.CancelChoice.Size = new System.Drawing.Size(88, 30);
			this.CancelChoice.TabIndex = 50;
			this.CancelChoice.Text = "Cancel";
			this.CancelChoice.Click += new System.EventHandler(this.CancelChoice_Click);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(314, 32);
			this.label2.TabIndex = 49;
			this.label2.Text = "Multiple Items";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(0, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 40);
			this.label1.TabIndex = 51;
			this.label1.Text = "There are multiple items that match your search.  Please select an item to move " +
				"on.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// RetailScanBarcodeMultipleItems
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.ClientSize = new System.Drawing.Size(314, 344);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.CancelChoice);
			this.Controls.Add(this.OKButton);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "RetailScanBarcodeMultipleItems";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Multiple Items";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void OKButton_Click(object sender, System.EventArgs e) {
			// With no row selected the handler does nothing, so saleItem is not set.
			if (listBox1.SelectedIndex != -1) {
				saleItem = (SaleItem)listBox1.SelectedItem;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void CancelChoice_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
