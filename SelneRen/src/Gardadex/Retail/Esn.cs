/*
 * Collects the phone's ESN or IMEI for a PhoneSaleItem. The constructor shows the item's current
 * esn, and Next_Click writes the trimmed entry back before FireNext.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The phone's ESN or IMEI, scanned or typed: needed for a phone scanned by its product code and for
	/// equipment the customer brings.
	/// </summary>
	public class Esn : RetailPaneItem
	{
		private PhoneSaleItem saleItem;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.TextBoxChain esn;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public Esn(PhoneSaleItem saleItem)
		{
			this.saleItem = saleItem;
			InitializeComponent();
			// Set after InitializeComponent because the esn box does not exist before it.
			esn.Text = saleItem.esn;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.esn = new SelneRen.Gardadex.UI.TextBoxChain();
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
			this.label6.Text = "ESN / IMEI";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 23);
			this.label1.Text = "Scan or type the phone's ESN or IMEI:";
			// 
			// esn
			// 
			this.esn.Location = new System.Drawing.Point(8, 72);
			this.esn.MaxLength = 30;
			this.esn.Name = "esn";
			this.esn.NextTextBox = null;
			this.esn.PreviousTextBox = null;
			this.esn.Size = new System.Drawing.Size(384, 26);
			this.esn.TabIndex = 1;
			this.esn.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(8, 112);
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
			this.Next.Location = new System.Drawing.Point(317, 112);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.Text = "Next";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// Esn
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.esn);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "Esn";
			this.Size = new System.Drawing.Size(400, 152);
			this.Load += new System.EventHandler(this.Esn_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void Esn_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			esn.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			// Blank or all-space input is refused, and "  123 " is stored as "123".
			if (esn.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter the ESN or IMEI before continuing");
				esn.Focus();
				return;
			}
			saleItem.esn = esn.Text.Trim();
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
