/*
 * Lets a clerk scan or type a barcode, posts it to retail/lookup_product.php and turns the XML
 * reply into sale item objects gathered in saleItems, then calls FireNext to advance. The other
 * buttons skip the lookup: they set a flag or put a single placeholder item in saleItems and
 * advance. When a search returns several items, a picker form is shown, and its close handler
 * replaces saleItems with the chosen item. The static Process*XmlIteration helpers each copy one
 * XML element into fields of one item type, and both ProcessItemsXml and GetBarcodeInfo call them
 * for every node inside an item. A timer polls the Retail flags to reveal the hidden buttons.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using SelneRen.Gardadex.UI;
using ShellLib;

namespace SelneRen.Gardadex.Retail
{
	public class RetailScanBarcode : RetailPaneItem
	{
		/// <summary>
		/// Items from the latest lookup or button. GetBarcodeInfo only appends to it, so Next,
		/// Search, Customer Provided and the picker-close path clear it first.
		/// </summary>
		public ArrayList saleItems;
		private AquaButton directFulfillment;
		private GroupBox AdvancedGroup;
		private Label label3;
		private AquaButton xpButton1;
		/// <summary>
		/// Set by the Direct Fulfillment button and not reset anywhere in this class.
		/// </summary>
		public bool DirectFulfillment = false;
		/// <summary>
		/// Set to true on every failure path below (empty text, lookup exception, no items,
		/// duplicate phone) and not cleared in this class.
		/// </summary>
		public bool HadErrorOnCurrentText = false;
		public System.Threading.Thread thread;
        private TextBoxChain barcode;
		private AquaButton Next;
		private Timer timer1;
		private AquaButton externalProducts;
        private AquaButton SearchButton;
		private System.ComponentModel.IContainer components;
        public bool ExternalProductsBool = false;
        public bool DirectFulfillmentBool = false;

		/// <summary>
		/// Raw text from the box, not trimmed, so a scan with trailing spaces is sent as is.
		/// </summary>
		public string Barcode
		{
			get { return barcode.Text; }
		}

		public RetailScanBarcode()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            this.saleItems = new ArrayList();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.directFulfillment = new SelneRen.Gardadex.UI.AquaButton();
            this.xpButton1 = new SelneRen.Gardadex.UI.AquaButton();
            this.AdvancedGroup = new System.Windows.Forms.GroupBox();
            this.externalProducts = new SelneRen.Gardadex.UI.AquaButton();
            this.label3 = new System.Windows.Forms.Label();
            this.barcode = new SelneRen.Gardadex.UI.TextBoxChain();
            this.Next = new SelneRen.Gardadex.UI.AquaButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SearchButton = new SelneRen.Gardadex.UI.AquaButton();
            this.AdvancedGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // directFulfillment
            // 
            this.directFulfillment.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.directFulfillment.BackColor = System.Drawing.Color.Transparent;
            this.directFulfillment.Cursor = System.Windows.Forms.Cursors.Hand;
            this.directFulfillment.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.directFulfillment.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.directFulfillment.Location = new System.Drawing.Point(8, 24);
            this.directFulfillment.Name = "directFulfillment";
            this.directFulfillment.Size = new System.Drawing.Size(160, 30);
            this.directFulfillment.TabIndex = 4;
            this.directFulfillment.Text = "Direct Fulfillment";
            this.directFulfillment.UseVisualStyleBackColor = false;
            this.directFulfillment.Visible = false;
            this.directFulfillment.Width = 160;
            this.directFulfillment.Click += new System.EventHandler(this.directFulfillment_Click);
            // 
            // xpButton1
            // 
            this.xpButton1.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.xpButton1.BackColor = System.Drawing.Color.Transparent;
            this.xpButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.xpButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.xpButton1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xpButton1.Location = new System.Drawing.Point(168, 24);
            this.xpButton1.Name = "xpButton1";
            this.xpButton1.Size = new System.Drawing.Size(160, 30);
            this.xpButton1.TabIndex = 5;
            this.xpButton1.Text = "Customer Provided";
            this.xpButton1.UseVisualStyleBackColor = false;
            this.xpButton1.Width = 160;
            this.xpButton1.Click += new System.EventHandler(this.xpButton1_Click);
            // 
            // AdvancedGroup
            // 
            this.AdvancedGroup.Controls.Add(this.externalProducts);
            this.AdvancedGroup.Controls.Add(this.xpButton1);
            this.AdvancedGroup.Controls.Add(this.directFulfillment);
            this.AdvancedGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.AdvancedGroup.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AdvancedGroup.Location = new System.Drawing.Point(8, 72);
            this.AdvancedGroup.Name = "AdvancedGroup";
            this.AdvancedGroup.Size = new System.Drawing.Size(336, 96);
            this.AdvancedGroup.TabIndex = 12;
            this.AdvancedGroup.TabStop = false;
            this.AdvancedGroup.Text = "Additional Options";
            // 
            // externalProducts
            // 
            this.externalProducts.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.externalProducts.BackColor = System.Drawing.Color.Transparent;
            this.externalProducts.Cursor = System.Windows.Forms.Cursors.Hand;
            this.externalProducts.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.externalProducts.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.externalProducts.Location = new System.Drawing.Point(8, 56);
            this.externalProducts.Name = "externalProducts";
            this.externalProducts.Size = new System.Drawing.Size(160, 30);
            this.externalProducts.TabIndex = 6;
            this.externalProducts.Text = "External Products";
            this.externalProducts.UseVisualStyleBackColor = false;
            this.externalProducts.Visible = false;
            this.externalProducts.Width = 160;
            this.externalProducts.Click += new System.EventHandler(this.ExternalProducts_Click);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(184, 23);
            this.label3.TabIndex = 13;
            this.label3.Text = "Scan or Type a Barcode:";
            // 
            // barcode
            // 
            this.barcode.Location = new System.Drawing.Point(8, 32);
            this.barcode.MaxLength = 50;
            this.barcode.Name = "barcode";
            this.barcode.NextTextBox = null;
            this.barcode.PreviousTextBox = null;
            this.barcode.Size = new System.Drawing.Size(192, 26);
            this.barcode.TabIndex = 1;
            this.barcode.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            // 
            // Next
            // 
            this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
            this.Next.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
            this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Next.Location = new System.Drawing.Point(208, 32);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(75, 30);
            this.Next.TabIndex = 66;
            this.Next.Text = "Next";
            this.Next.UseVisualStyleBackColor = false;
            this.Next.Width = 75;
            this.Next.Click += new System.EventHandler(this.Next_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // SearchButton
            // 
            this.SearchButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.SearchButton.BackColor = System.Drawing.Color.Transparent;
            this.SearchButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SearchButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.SearchButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SearchButton.Location = new System.Drawing.Point(280, 32);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(64, 30);
            this.SearchButton.TabIndex = 67;
            this.SearchButton.Text = "Search";
            this.SearchButton.UseVisualStyleBackColor = false;
            this.SearchButton.Width = 64;
            this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // RetailScanBarcode
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.Next);
            this.Controls.Add(this.SearchButton);
            this.Controls.Add(this.barcode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.AdvancedGroup);
            this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RetailScanBarcode";
            this.Size = new System.Drawing.Size(352, 176);
            this.Enter += new System.EventHandler(this.RetailScanBarcode_Enter);
            this.Load += new System.EventHandler(this.RetailScanBarcode_Load);
            this.Controls.SetChildIndex(this.AdvancedGroup, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.barcode, 0);
            this.Controls.SetChildIndex(this.SearchButton, 0);
            this.Controls.SetChildIndex(this.Next, 0);
            this.AdvancedGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Focus goes to the barcode box so the first scan lands there without a click.
		/// </summary>
		private void RetailScanBarcode_Load(object sender, System.EventArgs e)
		{
			// Setup form
			AcceptButton = Next;
			barcode.Focus();
		}

		/// <summary>
		/// Expects the reader to be on an element inside an item; ReadString consumes that
		/// element's text. Names that do not match are ignored, and a non-numeric inventory or
		/// carrier id throws FormatException.
		/// </summary>
		public static void ProcessPhoneXmlIteration(XmlTextReader xmlReader, PhoneSaleItem phoneSaleItem) 
		{
			if (xmlReader.Name == "esn")
			{
				phoneSaleItem.esn = xmlReader.ReadString();
			}
			else if (xmlReader.Name == "sim")
			{
				phoneSaleItem.sim = xmlReader.ReadString();
			}
			else if (xmlReader.Name == "phone_inventory_id") 
			{
				phoneSaleItem.PhoneInventoryId = Convert.ToInt32(xmlReader.ReadString());
			}
			else if(xmlReader.Name =="carriername")
			{
				// Carrier name arrives Base64-encoded; ASCII decoding turns any byte above 127
				// into '?'.
				phoneSaleItem.carrierName = System.Text.ASCIIEncoding.ASCII.GetString(Convert.FromBase64String(xmlReader.ReadString()));
			}
			else if(xmlReader.Name =="carrierid")
			{
				phoneSaleItem.carrierID = Convert.ToInt32(xmlReader.ReadString(),10);
			}
		}

		public static void ProcessSaleItemXmlIteration(XmlTextReader xmlReader, SaleItem SaleItem) 
		{
			if(xmlReader.Name == "productid")
			{
				SaleItem.productID = Convert.ToInt32(xmlReader.ReadString(),10);
			}
			else if(xmlReader.Name == "productname")
			{
				SaleItem.productName = System.Text.ASCIIEncoding.ASCII.GetString(Convert.FromBase64String(xmlReader.ReadString()));
			}
			else if(xmlReader.Name == "defaultprice")
			{
				// Prices arrive in cents: "1999" becomes 19.99m, which also becomes the suggested
				// retail.
				SaleItem.price = Convert.ToDecimal(xmlReader.ReadString()) / 100;
				SaleItem.suggestedRetail = SaleItem.price; // these are the same
			}
            
            else if (xmlReader.Name == "minimumprice")
			{
				SaleItem.minimumPrice = Convert.ToDecimal(xmlReader.ReadString()) / 100;
            
			}
			else if(xmlReader.Name =="taxed")
			{
				// Convert.ToBoolean accepts only "True"/"False" in any case; "1" or "yes" throws
				// FormatException.
				SaleItem.taxed = Convert.ToBoolean(xmlReader.ReadString());
			}
            else if (xmlReader.Name == "foreign_provider")
            {
                SaleItem.ForeignProvider = xmlReader.ReadString();
            }
            else if (xmlReader.Name == "no_of_items")
            {
                SaleItem.NoOfItems = Convert.ToInt32(xmlReader.ReadString());
            }
            else if (xmlReader.Name == "IsBundle")
            {
                SaleItem.isBundle = Convert.ToBoolean(xmlReader.ReadString());
               
            }
            else if (xmlReader.Name == "bundle_name")
            {
                SaleItem.BundleName = xmlReader.ReadString();
                
            }
        }

		/// <summary>
		/// Return items carry only a transaction id here; their other fields come from
		/// ProcessSaleItemXmlIteration.
		/// </summary>
		public static void ProcessReturnSaleItemXmlIteration(XmlTextReader xmlReader, ReturnSaleItem returnSaleItem) 
		{
			if (xmlReader.Name == "transaction_id") {
				returnSaleItem.TransactionId = Convert.ToInt32(xmlReader.ReadString(), 10);
			}
		}

        public static void ProcessSerializeXmlIteration(XmlTextReader xmlReader, SerializeItem serializeSaleItem)
        {
            if (xmlReader.Name == "serial_no")
            {
                serializeSaleItem.SerialNo = xmlReader.ReadString();
            }
            else if (xmlReader.Name == "serialize_inventory_id")
            {
                serializeSaleItem.SerializeInventoryId = Convert.ToInt32(xmlReader.ReadString());
            }
        }

		/// <summary>
		/// Reads every item of a reply shaped like lookup_product.php's (phoneitem, accessoryitem,
		/// serializeitem elements), in reply order.
		/// </summary>
		public static ArrayList ProcessItemsXml(XmlTextReader xmlReader)
		{
			// Reads to the end of the stream. A start tag of phoneitem, accessoryitem or
			// serializeitem begins a new item, the matching end tag adds it, and other nodes in
			// between fill its fields.
			ArrayList items = new ArrayList();
			SaleItem saleItem = null;
			while (xmlReader.Read())
			{
				if (xmlReader.Name == "phoneitem" && xmlReader.IsStartElement())
				{
					saleItem = new PhoneSaleItem();
				}
				else if (xmlReader.Name == "accessoryitem" && xmlReader.IsStartElement())
				{
					saleItem = new SaleItem();
				}
				else if (xmlReader.Name == "serializeitem" && xmlReader.IsStartElement())
				{
					saleItem = new SerializeItem();
				}
				else if ((xmlReader.Name == "phoneitem" || xmlReader.Name == "accessoryitem" || xmlReader.Name == "serializeitem") && saleItem != null)
				{
					items.Add(saleItem);
					saleItem = null;
				}
				else if (saleItem != null)
				{
					// These checks are independent rather than else-if, and the generic helper
					// runs for every item, so shared fields such as productid fill on any item
					// type.
					if (saleItem is PhoneSaleItem)
					{
						ProcessPhoneXmlIteration(xmlReader, (PhoneSaleItem)saleItem);
					}
					if (saleItem is SerializeItem)
					{
						ProcessSerializeXmlIteration(xmlReader, (SerializeItem)saleItem);
					}
					ProcessSaleItemXmlIteration(xmlReader, saleItem);
				}
			}
			return items;
		}

		private void GetBarcodeInfo()
		{
			GetBarcodeInfo(false);
		}

		/// <summary>
		/// With performSearch the request also carries product_search=True (bool.ToString gives
		/// "True"), and several matches then open a picker instead of advancing.
		/// </summary>
		private void GetBarcodeInfo(bool performSearch)
		{
			if (barcode.Text.Length == 0)
			{
				HadErrorOnCurrentText = true;
				MessageBox.Show("Please enter a value before continuing");
				return;
			}
			
			string errorString = "";
			NameValueCollection values;
			XmlTextReader xmlReader;
			SaleItem saleItem;

			try
			{
				// Create hash collection
				values = new NameValueCollection();
				if(performSearch)
					values.Add("product_search",true.ToString());
				values.Add("barcode",barcode.Text);
				
				// Upload data
				xmlReader = Globals.uploadDataGetXml(false,false,"retail/lookup_product.php",values);
				// Process info on stream
				xmlReader.MoveToFirstAttribute();
				
				// A plain SaleItem is ready before any item tag, so fields that come before the
				// first item element still have somewhere to go.
				saleItem = new SaleItem();
				
				// The loop advances with Read at its end. A helper's ReadString has already moved
				// past the text, so the next Read steps beyond that field's end tag.
				while (!(xmlReader.EOF)) 
				{
					if ((xmlReader.Name == "returnitem") && (xmlReader.IsStartElement())) 
					{
						saleItem = new ReturnSaleItem();
					} 
					else if ((xmlReader.Name == "phoneitem") && (xmlReader.IsStartElement())) 
					{
						saleItem = new PhoneSaleItem();
					}
                    else if ((xmlReader.Name == "accessoryitem") && (xmlReader.IsStartElement())) 
                    {
                        saleItem = new SaleItem();
                    }
                    else if ((xmlReader.Name == "serializeitem") && (xmlReader.IsStartElement())) 
                    {
                        saleItem = new SerializeItem();
                    }
					else if ((xmlReader.Name == "error") && (xmlReader.IsStartElement())) 
					{
						// The server's error text is Base64 ASCII. It is shown only if no items
						// were collected.
						errorString = System.Text.ASCIIEncoding.ASCII.GetString(Convert.FromBase64String(xmlReader.ReadString()));
					}
					else if ((xmlReader.Name == "returnitem" || xmlReader.Name == "phoneitem" || xmlReader.Name == "accessoryitem" || xmlReader.Name == "serializeitem") && !(xmlReader.IsStartElement())) 
					{
						// End of item
						saleItems.Add(saleItem);
					} 
					else 
					{
						if (saleItem != null)
						{
							if (saleItem is PhoneSaleItem) 
							{
								ProcessPhoneXmlIteration(xmlReader, (PhoneSaleItem)saleItem);
							} 
							else if (saleItem is ReturnSaleItem) 
							{
								ProcessReturnSaleItemXmlIteration(xmlReader, (ReturnSaleItem)saleItem);
							}

                            if (saleItem is SerializeItem) 
                            {
                                ProcessSerializeXmlIteration(xmlReader, (SerializeItem)saleItem);
                            }

							ProcessSaleItemXmlIteration(xmlReader, saleItem);
						}
					}
					
					xmlReader.Read();
				}
			}
			catch(Exception ex)
			{
				// Execution then falls through to the count check below, so items already added
				// still count. With none, a second message follows.
				Globals.HandleUnexpectedError(ex);

				HadErrorOnCurrentText = true;
				MessageBox.Show("Unable to lookup item!\n" + ex.Message);
			}

			// Use saleitem later on
			if (saleItems.Count == 0)
			{
				if (errorString.Length == 0)
				{
					
					HadErrorOnCurrentText = true;
					MessageBox.Show("Unable to lookup product!","Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					
					HadErrorOnCurrentText = true;
					MessageBox.Show(errorString,"Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else if(saleItems.Count>1)
			{
				// A plain Next lookup that returns several items advances with all of them. Only
				// Search lets the clerk pick one.
				if(performSearch)
				{
					RetailScanBarcodeMultipleItems form = new RetailScanBarcodeMultipleItems(saleItems);
					form.Closed+=new EventHandler(selectOne_Closed);
					// The pane stays disabled until selectOne_Closed runs when the picker closes.
					this.Enabled=false;
					ShowPicker(form);

				}
				else
					FireNext();
			}
            else
            {
               
                // Advance
                FireNext();
            }
		}

		/// <summary>
		/// Shows the picker owned by the WPF main window. Kept in its own method so that the
		/// lookup above loads where the WPF window does not exist.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowPicker(RetailScanBarcodeMultipleItems form)
		{
			Globals.MainWindow.AddSubWindow( form , this.ParentForm, true);
		}

		private void Next_Click(object sender, System.EventArgs e)
		{
			// Start processing
			saleItems.Clear();
			// Called without search, so a multi-item reply goes straight to FireNext.
			GetBarcodeInfo();
			barcode.Focus();
		}

		private void directFulfillment_Click(object sender, System.EventArgs e)
		{
			// Unlike the other buttons, saleItems is not cleared here, so anything left from an
			// earlier lookup is still present when FireNext runs.
			DirectFulfillment = true;
			FireNext();
		}

		private void xpButton1_Click(object sender, System.EventArgs e)
		{
			// Setup SaleItem
			PhoneSaleItem phoneSaleItem = new PhoneSaleItem();
			phoneSaleItem.CustomerProvidedEquipment = true;
			saleItems.Clear();
			saleItems.Add(phoneSaleItem); 

			// Move on
			FireNext();
		}
        public bool ShowExternalProductsButton
        {
            get
            {
                return externalProducts.Visible;
            }
            set
            {
                externalProducts.Visible = value;
            }
        }
        public bool ShowDirectFulfillmentButton
        {
            get
            {
                return directFulfillment.Visible;
            }
            set
            {
                directFulfillment.Visible = value;
            }
        }
        private void ExternalProducts_Click(object sender, System.EventArgs e)
        {
           
            ExternalProductsBool = true;
            FireNext();
        }

        /// <summary>
        /// Runs at the default 100 ms interval, copying the Retail flags onto button visibility. It
        /// stops only once the External Products button is shown, so Direct Fulfillment visibility
        /// keeps tracking its flag until then.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            ShowExternalProductsButton = Retail.ExternalProducts;
            ShowDirectFulfillmentButton = Retail.DirectFulfillment;

            if (ShowExternalProductsButton)
            {
                timer1.Enabled = false;
            }

        }

        /// <summary>
        /// Re-enables the pane whatever the result. Only an OK result with a phone not yet in the
        /// cart replaces saleItems with the chosen item and advances.
        /// </summary>
        private void selectOne_Closed(object sender, System.EventArgs e)
        {
            if(sender is RetailScanBarcodeMultipleItems)
            {
                this.Enabled=true;
                RetailScanBarcodeMultipleItems form = sender as RetailScanBarcodeMultipleItems;
                if(form.DialogResult == DialogResult.OK)
                {
                    // Assumes the pane sits two levels below the Retail screen that owns the
                    // shopping cart.
                    Retail retailScreen = this.Parent.Parent as Retail;
                    
                    //is this phone already in the shopping cart?
                    if(!retailScreen.shoppingCart1.IsPhoneInCart(form.saleItem))
                    {
                        saleItems.Clear();
                        saleItems.Add(form.saleItem);
                        FireNext();
                    }
                    else
                    {
                        HadErrorOnCurrentText = true;
                        MessageBox.Show("Phone already in cart!");
                    }
                    
                }
            }
        }

        private void SearchButton_Click(object sender, System.EventArgs e)
        {
            // After the first search, Search stays the accept button; nothing in this class
            // switches back to Next.
            AcceptButton = SearchButton;
            saleItems.Clear();
            GetBarcodeInfo(true);
            barcode.Focus();
        }

        private void RetailScanBarcode_Enter(object sender, System.EventArgs e)
        {
            // Refocuses the barcode box each time the pane is entered, so scanning can resume
            // without a click.
            barcode.Focus();
        }
}
}
