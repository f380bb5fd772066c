/*
 * Takes the serial number of a serialized item, shows any number the item already has, and writes
 * the trimmed entry back on Next. Unlike the SIM step, Next refuses an empty or blank entry and
 * puts focus back in the box.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The serial number of a serialized item scanned by its product code.
	/// </summary>
	public class Sin : RetailPaneItem
	{
		public SaleItem saleItem;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.TextBoxChain serialNo;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public Sin(SerializeItem saleItem)
		{
			this.saleItem = saleItem;
			InitializeComponent();
			serialNo.Text = saleItem.SerialNo;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.serialNo = new SelneRen.Gardadex.UI.TextBoxChain();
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
			this.label6.Text = "Serial Number";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 23);
			this.label1.Text = "Scan or type the item's serial number:";
			// 
			// serialNo
			// 
			this.serialNo.Location = new System.Drawing.Point(8, 72);
			this.serialNo.MaxLength = 50;
			this.serialNo.Name = "serialNo";
			this.serialNo.NextTextBox = null;
			this.serialNo.PreviousTextBox = null;
			this.serialNo.Size = new System.Drawing.Size(384, 26);
			this.serialNo.TabIndex = 1;
			this.serialNo.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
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
			// Sin
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.serialNo);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "Sin";
			this.Size = new System.Drawing.Size(400, 152);
			this.Load += new System.EventHandler(this.Sin_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void Sin_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			serialNo.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			if (serialNo.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter the serial number before continuing");
				serialNo.Focus();
				return;
			}
			((SerializeItem)saleItem).SerialNo = serialNo.Text.Trim();
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
