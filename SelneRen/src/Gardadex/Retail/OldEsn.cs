/*
 * Shows the ESN or IMEI of the phone being replaced, prefilled from the sale item. On Next it
 * stores the trimmed entry back on the sale item before calling FireNext; Back calls FireBack
 * without saving anything.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// For a phone sold without activation: the ESN or IMEI of the customer's phone it replaces, if
	/// any.
	/// </summary>
	public class OldEsn : RetailPaneItem
	{
		private PhoneSaleItem saleItem;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.TextBoxChain oldEsn;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public OldEsn(PhoneSaleItem saleItem)
		{
			this.saleItem = saleItem;
			InitializeComponent();
			// This runs after InitializeComponent because the text box does not exist until then.
			oldEsn.Text = saleItem.OldEsn;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.oldEsn = new SelneRen.Gardadex.UI.TextBoxChain();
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
			this.label6.Text = "Old ESN / IMEI";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 23);
			this.label1.Text = "ESN or IMEI of the phone this one replaces (none: leave empty):";
			// 
			// oldEsn
			// 
			this.oldEsn.Location = new System.Drawing.Point(8, 72);
			this.oldEsn.MaxLength = 30;
			this.oldEsn.Name = "oldEsn";
			this.oldEsn.NextTextBox = null;
			this.oldEsn.PreviousTextBox = null;
			this.oldEsn.Size = new System.Drawing.Size(384, 26);
			this.oldEsn.TabIndex = 1;
			this.oldEsn.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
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
			// OldEsn
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.oldEsn);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "OldEsn";
			this.Size = new System.Drawing.Size(400, 152);
			this.Load += new System.EventHandler(this.OldEsn_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void OldEsn_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			oldEsn.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			// Trimming means an entry of only spaces is stored as empty, which the prompt treats
			// as no old phone.
			saleItem.OldEsn = oldEsn.Text.Trim();
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
