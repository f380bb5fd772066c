/*
 * Lists what a given carrier can ship directly and records the pick. The load handler sends the
 * carrier's id to retail/direct_fulfillment_products.php. onProductData builds the rows with
 * RetailScanBarcode.ProcessItemsXml and preselects the carrierItem's product. Next_Click tags the
 * chosen item with the carrier from carrierItem, and a phone also gets its DirectFulfillment flag
 * and carrier fields. It keeps the item in saleItem before FireNext.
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
	/// Second step of a direct fulfillment: the carrier's phone or product to ship
	/// (retail/direct_fulfillment_products.php). A phone goes on to its plan, a product to its price.
	/// </summary>
	public class DirectFulfillmentChooseProduct : RetailPaneItem
	{
		/// <summary>
		/// The chosen item, marked with the carrier that ships it.
		/// </summary>
		public SaleItem saleItem;
		/// <summary>
		/// Source of the carrier id and name; its productID picks which row starts selected.
		/// </summary>
		private PhoneSaleItem carrierItem;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox products;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		/// <summary>
		/// carrierItem holds the carrier; when it is a phone already chosen, that phone is shown
		/// chosen again.
		/// </summary>
		public DirectFulfillmentChooseProduct(PhoneSaleItem carrierItem)
		{
			this.carrierItem = carrierItem;
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.products = new System.Windows.Forms.ListBox();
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
			this.label1.Text = "Getting products...";
			// 
			// products
			// 
			this.products.Enabled = false;
			this.products.IntegralHeight = false;
			this.products.Location = new System.Drawing.Point(8, 72);
			this.products.Name = "products";
			this.products.Size = new System.Drawing.Size(384, 140);
			this.products.TabIndex = 1;
			this.products.DoubleClick += new System.EventHandler(this.Next_Click);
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
			// DirectFulfillmentChooseProduct
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.products);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "DirectFulfillmentChooseProduct";
			this.Size = new System.Drawing.Size(400, 264);
			this.Load += new System.EventHandler(this.DirectFulfillmentChooseProduct_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void DirectFulfillmentChooseProduct_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			NameValueCollection values = new NameValueCollection();
			// carrierItem must be set, because its carrierID is the only parameter sent.
			values.Add("carrier_id", carrierItem.carrierID.ToString());
			Globals.uploadDataAsync(false, "retail/direct_fulfillment_products.php", values, new Globals.XmlCallBack(onProductData), true, null);
		}

		private void onProductData(XmlTextReader xmlReader, object objectToSendBack)
		{
			try
			{
				foreach (SaleItem item in RetailScanBarcode.ProcessItemsXml(xmlReader))
				{
					products.Items.Add(item);
					// When several rows share that productID, the last one stays selected.
					if (item.productID == carrierItem.productID)
					{
						products.SelectedIndex = products.Items.Count - 1;
					}
				}
			}
			catch (Exception ex)
			{
				Globals.HandleUnexpectedError(ex);
				MessageBox.Show("Unable to get the products!\n" + ex.Message);
			}
			// Runs after an error too, leaving a possibly empty list that Next_Click guards with
			// its null check.
			label1.Text = carrierItem.carrierName + " ships:";
			products.Enabled = true;
			Next.Enabled = true;
			products.Focus();
		}

		private void Next_Click(object sender, EventArgs e)
		{
			if (products.SelectedItem == null)
			{
				MessageBox.Show("Please choose a product before continuing");
				return;
			}
			// The list entry itself is changed below, not a copy, so the carrier marks stay on
			// that object.
			saleItem = (SaleItem)products.SelectedItem;
			if (saleItem is PhoneSaleItem)
			{
				PhoneSaleItem phone = (PhoneSaleItem)saleItem;
				phone.DirectFulfillment = true;
				phone.carrierID = carrierItem.carrierID;
				phone.carrierName = carrierItem.carrierName;
			}
			// Every item, phone or not, gets a fresh DirectFulfillmentInfo, replacing any earlier
			// one.
			saleItem.directFulfillmentInfo = new DirectFulfillmentInfo();
			saleItem.directFulfillmentInfo.CarrierId = carrierItem.carrierID;
			saleItem.directFulfillmentInfo.CarrierName = carrierItem.carrierName;
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
