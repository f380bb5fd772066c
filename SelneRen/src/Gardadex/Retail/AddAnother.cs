/*
 * Asks the clerk, once an item is in the cart, whether to add another. The answer is kept in
 * Another, and Yes and No both end the step through FireNext. Yes is the accept button, so Enter
 * picks it.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// Shown once an item is in the cart: Yes scans another item, No goes on to checkout.
	/// </summary>
	public class AddAnother : RetailPaneItem
	{
		/// <summary>
		/// True when the clerk chose to add another item.
		/// </summary>
		public bool Another = false;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.AquaButton yes;
		private SelneRen.Gardadex.UI.AquaButton no;

		public AddAnother(SaleItem saleItem)
		{
			InitializeComponent();
			// The label names the product just added, replacing the designer's generic question.
			label1.Text = saleItem.productName + " is in the cart. Add another item?";
		}

		#region Component Designer generated code
		/// <summary>
		/// Designer-generated layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.yes = new SelneRen.Gardadex.UI.AquaButton();
			this.no = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(384, 32);
			this.label6.Text = "Item Added";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 46);
			this.label1.Text = "Add another item?";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// yes
			// 
			this.yes.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.yes.Cursor = System.Windows.Forms.Cursors.Hand;
			this.yes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.yes.Location = new System.Drawing.Point(112, 104);
			this.yes.Name = "yes";
			this.yes.Size = new System.Drawing.Size(75, 30);
			this.yes.Text = "Yes";
			this.yes.UseVisualStyleBackColor = false;
			this.yes.Click += new System.EventHandler(this.yes_Click);
			// 
			// no
			// 
			this.no.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.no.Cursor = System.Windows.Forms.Cursors.Hand;
			this.no.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.no.Location = new System.Drawing.Point(216, 104);
			this.no.Name = "no";
			this.no.Size = new System.Drawing.Size(75, 30);
			this.no.Text = "No";
			this.no.UseVisualStyleBackColor = false;
			this.no.Click += new System.EventHandler(this.no_Click);
			// 
			// AddAnother
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.yes);
			this.Controls.Add(this.no);
			this.Name = "AddAnother";
			this.Size = new System.Drawing.Size(400, 144);
			this.Load += new System.EventHandler(this.AddAnother_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void AddAnother_Load(object sender, EventArgs e)
		{
			AcceptButton = yes;
		}

		/// <summary>
		/// Another is set before FireNext, so whatever FireNext raises can already read the choice.
		/// </summary>
		private void yes_Click(object sender, EventArgs e)
		{
			Another = true;
			FireNext();
		}

		private void no_Click(object sender, EventArgs e)
		{
			Another = false;
			FireNext();
		}
	}
}
