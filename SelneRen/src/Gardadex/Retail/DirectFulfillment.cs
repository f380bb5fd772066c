/*
 * Lets the clerk pick the carrier for a direct fulfillment. On load the pane requests
 * retail/direct_fulfillment.php, and onCarrierData fills the list, then unlocks the list and Next.
 * Next_Click also runs on a double-click. It turns the chosen row into a new PhoneSaleItem flagged
 * for direct fulfillment and stores it in saleItem before calling FireNext.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using SelneRen.Gardadex.UI;
using ShellLib;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// First step of a direct fulfillment: the carrier that ships the item to the customer
	/// (retail/direct_fulfillment.php).
	/// </summary>
	public class DirectFulfillment : RetailPaneItem
	{
		/// <summary>
		/// A new phone of the chosen carrier, marked for direct fulfillment.
		/// </summary>
		public PhoneSaleItem saleItem;
		/// <summary>
		/// Carrier id to select when the list arrives; it is compared with each row's id.
		/// </summary>
		private int carrierId;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox carriers;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public DirectFulfillment() : this(0)
		{
		}

		/// <summary>
		/// carrierId preselects that carrier (0: none).
		/// </summary>
		public DirectFulfillment(int carrierId)
		{
			this.carrierId = carrierId;
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.carriers = new System.Windows.Forms.ListBox();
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
			this.label6.Text = "Direct Fulfillment";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 23);
			this.label1.Text = "Getting carriers...";
			// 
			// carriers
			// 
			this.carriers.Enabled = false;
			this.carriers.IntegralHeight = false;
			this.carriers.Location = new System.Drawing.Point(8, 72);
			this.carriers.Name = "carriers";
			this.carriers.Size = new System.Drawing.Size(384, 140);
			this.carriers.TabIndex = 1;
			this.carriers.DoubleClick += new System.EventHandler(this.Next_Click);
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
			this.Next.Enabled = false;
			// 
			// DirectFulfillment
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.carriers);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "DirectFulfillment";
			this.Size = new System.Drawing.Size(400, 264);
			this.Load += new System.EventHandler(this.DirectFulfillment_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void DirectFulfillment_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			Globals.uploadDataAsync(false, "retail/direct_fulfillment.php", new NameValueCollection(), new Globals.XmlCallBack(onCarrierData), true, null);
		}

		/// <summary>
		/// Reads the carrier elements: the id attribute and the Base64 name.
		/// </summary>
		private void onCarrierData(XmlTextReader xmlReader, object objectToSendBack)
		{
			try
			{
				while (xmlReader.Read())
				{
					// Only start tags named carrier are read. The id attribute gives a number, and
					// a missing id becomes 0 through Convert.ToInt32 of null. The element text is
					// the Base64 of an ASCII name.
					if (xmlReader.Name == "carrier" && xmlReader.IsStartElement())
					{
						int id = Convert.ToInt32(xmlReader.GetAttribute("id"));
						string name = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(xmlReader.ReadString()));
						carriers.Items.Add(new NameNumberPair(name, id));
						// With carrierId 5 and rows of ids 3 then 5, index 1 is selected; if
						// several rows match, the last one stays selected.
						if (id == carrierId)
						{
							carriers.SelectedIndex = carriers.Items.Count - 1;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Globals.HandleUnexpectedError(ex);
				MessageBox.Show("Unable to get the carriers!\n" + ex.Message);
			}
			// These run even after an error, so the list may be partial or empty; Next_Click then
			// refuses when nothing is selected.
			label1.Text = "Carrier that ships the item:";
			carriers.Enabled = true;
			Next.Enabled = true;
			carriers.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			if (carriers.SelectedItem == null)
			{
				MessageBox.Show("Please choose a carrier before continuing");
				return;
			}
			NameNumberPair carrier = (NameNumberPair)carriers.SelectedItem;
			saleItem = new PhoneSaleItem();
			saleItem.DirectFulfillment = true;
			saleItem.carrierID = carrier.Number;
			saleItem.carrierName = carrier.Name;
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
