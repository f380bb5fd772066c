/*
 * Takes a ten-digit wireless number in three boxes and stores it on the sale item as area code,
 * prefix and line joined by hyphens. When the item has a foreign provider, the prompt names that
 * provider and a number is required. Otherwise, leaving all three boxes empty clears the number
 * and lets the wizard go on.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The wireless number the item is for: the line a phone is activated on (empty when the
	/// carrier gives a new number), or the number an external product refills.
	/// </summary>
	public class WirelessNumber : RetailPaneItem
	{
		private SaleItem saleItem;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.TextBoxChain areaCode;
		private SelneRen.Gardadex.UI.TextBoxChain prefix;
		private SelneRen.Gardadex.UI.TextBoxChain lineNumber;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public WirelessNumber(SaleItem saleItem)
		{
			this.saleItem = saleItem;
			InitializeComponent();
			string[] parts = saleItem.PhoneNumber.Split('-');
			// Only a stored number of exactly three hyphen-separated parts, e.g. "555-123-4567",
			// fills the boxes; an empty number splits into one part and leaves them blank.
			if (parts.Length == 3)
			{
				areaCode.Text = parts[0];
				prefix.Text = parts[1];
				lineNumber.Text = parts[2];
			}
			if (saleItem.ForeignProvider != null)
			{
				label1.Text = "Wireless number to refill with " + saleItem.ForeignProvider + ":";
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.areaCode = new SelneRen.Gardadex.UI.TextBoxChain();
			this.prefix = new SelneRen.Gardadex.UI.TextBoxChain();
			this.lineNumber = new SelneRen.Gardadex.UI.TextBoxChain();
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
			this.label6.Text = "Wireless Number";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 23);
			this.label1.Text = "Wireless number (a new number: leave empty):";
			// 
			// areaCode
			// 
			this.areaCode.Location = new System.Drawing.Point(8, 72);
			this.areaCode.MaxLength = 3;
			this.areaCode.Name = "areaCode";
			this.areaCode.NextTextBox = this.prefix;
			this.areaCode.PreviousTextBox = null;
			this.areaCode.Size = new System.Drawing.Size(45, 26);
			this.areaCode.TabIndex = 1;
			this.areaCode.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// prefix
			// 
			this.prefix.Location = new System.Drawing.Point(53, 72);
			this.prefix.MaxLength = 3;
			this.prefix.Name = "prefix";
			this.prefix.NextTextBox = this.lineNumber;
			this.prefix.PreviousTextBox = this.areaCode;
			this.prefix.Size = new System.Drawing.Size(45, 26);
			this.prefix.TabIndex = 2;
			this.prefix.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// lineNumber
			// 
			this.lineNumber.Location = new System.Drawing.Point(98, 72);
			this.lineNumber.MaxLength = 4;
			this.lineNumber.Name = "lineNumber";
			this.lineNumber.NextTextBox = null;
			this.lineNumber.PreviousTextBox = this.prefix;
			this.lineNumber.Size = new System.Drawing.Size(65, 26);
			this.lineNumber.TabIndex = 3;
			this.lineNumber.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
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
			// WirelessNumber
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.areaCode);
			this.Controls.Add(this.prefix);
			this.Controls.Add(this.lineNumber);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "WirelessNumber";
			this.Size = new System.Drawing.Size(400, 152);
			this.Load += new System.EventHandler(this.WirelessNumber_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void WirelessNumber_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			areaCode.Focus();
		}

		/// <summary>
		/// The number is kept as "AAA-PPP-LLLL". An external product needs one; a phone may go on
		/// without.
		/// </summary>
		private void Next_Click(object sender, EventArgs e)
		{
			string number = areaCode.Text + prefix.Text + lineNumber.Text;
			if (number.Length == 0 && saleItem.ForeignProvider == null)
			{
				saleItem.PhoneNumber = "";
				FireNext();
				return;
			}
			// With box limits of 3, 3 and 4 characters, a length of 10 means all three boxes are
			// full; 555 and 123 with an empty line give 6 and are refused.
			if (number.Length != 10)
			{
				MessageBox.Show("Please enter the whole wireless number before continuing");
				areaCode.Focus();
				return;
			}
			saleItem.PhoneNumber = areaCode.Text + "-" + prefix.Text + "-" + lineNumber.Text;
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
