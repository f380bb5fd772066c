/*
 * Lets the clerk mark which returned phones are exchanged rather than simply returned. The
 * constructor adds a check box for each item in the shared saleItems list that has an ESN, and
 * each box starts from that item's current Exchange flag. Next_Click copies every box back into
 * its item before FireNext moves the wizard on. The box name holds the item's index, and that
 * index is the only link between a box and its item.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// For returned phones: whether each is exchanged for another phone that keeps its line of
	/// service, or simply returned.
	/// </summary>
	public class ReturnPhoneExchange : RetailPaneItem
	{
		/// <summary>
		/// The returned items, shared with the wizard; the phones' Exchange flags are set on Next.
		/// </summary>
		public ArrayList saleItems;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public ReturnPhoneExchange(ArrayList saleItems)
		{
			this.saleItems = saleItems;
			InitializeComponent();
			// One check box per returned phone, named by the item's index in saleItems.
			int top = 0;
			for (int i = 0; i < saleItems.Count; i++)
			{
				ReturnSaleItem item = (ReturnSaleItem)saleItems[i];
				// Items without an ESN get no box, so their Exchange flag is left unchanged, and
				// the box names skip their indexes, e.g. exchange0 and exchange2.
				if (item.Esn.Length == 0)
				{
					continue;
				}
				CheckBox exchange = new CheckBox();
				exchange.Name = "exchange" + i.ToString();
				exchange.Text = "Exchange " + item.productName + " (ESN " + item.Esn + ")";
				exchange.Checked = item.Exchange;
				exchange.Location = new Point(0, top);
				exchange.Size = new Size(panel1.Width - 20, 25);
				panel1.Controls.Add(exchange);
				top += exchange.Height;
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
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
			this.label6.Text = "Phone Exchange";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 40);
			this.label1.Text = "Tick each returned phone exchanged for another on the same line:";
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.Location = new System.Drawing.Point(8, 92);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(384, 120);
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(8, 224);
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
			this.Next.Location = new System.Drawing.Point(317, 224);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.Text = "Next";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// ReturnPhoneExchange
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "ReturnPhoneExchange";
			this.Size = new System.Drawing.Size(400, 264);
			this.Load += new System.EventHandler(this.ReturnPhoneExchange_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void ReturnPhoneExchange_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
		}

		private void Next_Click(object sender, EventArgs e)
		{
			foreach (Control control in panel1.Controls)
			{
				// Strips the "exchange" prefix, so "exchange2" gives index 2 into saleItems; this
				// relies on the panel holding only the boxes the constructor added.
				int index = Convert.ToInt32(control.Name.Substring("exchange".Length));
				((ReturnSaleItem)saleItems[index]).Exchange = ((CheckBox)control).Checked;
			}
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
