/*
 * Lists the still-returnable items of one sale so the user can choose which to return. The
 * constructor builds the controls, creates the window handle and starts a worker thread that posts
 * the transaction id to the server. The reply is parsed in onReturnData, which adds each item to
 * the list and then preselects the entries already in the caller's list, all through Invoke on the
 * UI thread. Next replaces the contents of that same list with the selection before moving on;
 * Back leaves the list untouched.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Xml;
using System.Collections.Specialized;
using ShellLib;
using System.Text;

namespace SelneRen.Gardadex.Retail
{
    /// <summary>
    /// Summary description for Returns.
    /// </summary>
    public class Returns : RetailPaneItem
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBox1;
        public int transaction_id;
        /// <summary>
        /// The same ArrayList the caller passed in, not a copy. It seeds the preselection and
        /// receives the final choice.
        /// </summary>
        public ArrayList saleItems;
        private Thread thread;
        private System.Windows.Forms.Label label2;
        private SelneRen.Gardadex.UI.AquaButton Next;
        private SelneRen.Gardadex.UI.AquaButton back;
        private string Token;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Returns(int transaction_id, ArrayList currentReturnedItems, string Token)
        {
            this.Token = Token;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.transaction_id = transaction_id;
            saleItems = currentReturnedItems;

            // The item list loads on a worker thread so the screen can show before the server
            // answers. The reply is listed through Invoke, which needs the window handle first.
            CreateHandle();
            thread = new Thread(new ThreadStart(LoadUnreturnedItems));
            thread.Start();
        }

        #region delegates

        /// <summary>
        /// Lets a thread other than the UI thread hand one parsed item to AddListboxItem through
        /// Invoke.
        /// </summary>
        private delegate void AddListboxItemDelegate(ReturnSaleItem returnableSaleItem);

        #endregion
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.label1 = new System.Windows.Forms.Label();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.Next = new SelneRen.Gardadex.UI.AquaButton();
			this.back = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(264, 24);
			this.label1.TabIndex = 14;
			this.label1.Text = "Select One or More Items to Return:";
			// 
			// listBox1
			// 
			this.listBox1.HorizontalScrollbar = true;
			this.listBox1.ItemHeight = 19;
			this.listBox1.Location = new System.Drawing.Point(16, 80);
			this.listBox1.Name = "listBox1";
			this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.listBox1.Size = new System.Drawing.Size(472, 251);
			this.listBox1.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(132, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(240, 32);
			this.label2.TabIndex = 49;
			this.label2.Text = "Returnable Items";
			// 
			// Next
			// 
			this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
			this.Next.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
			this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Next.Location = new System.Drawing.Point(421, 336);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.TabIndex = 67;
			this.Next.Text = "Next";
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(16, 336);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 30);
			this.back.TabIndex = 68;
			this.back.Text = "Back";
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// Returns
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.back,
																		  this.Next,
																		  this.label2,
																		  this.listBox1,
																		  this.label1});
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "Returns";
			this.Size = new System.Drawing.Size(504, 368);
			this.Load += new System.EventHandler(this.Returns_Load);
			this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Turns each return_item element of the reply into a ReturnSaleItem. Absent numeric
        /// attributes become 0 through Convert, and sim and esn_imei go through Globals.FromBase64.
        /// The price is stored negated, so a price of "19.99" becomes -19.99.
        /// </summary>
        private void onReturnData(XmlTextReader xmlReader, object objectToSendBack)
        {
            xmlReader.MoveToFirstAttribute();

            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "return_item")
                {
                    ReturnSaleItem returnableSaleItem = new ReturnSaleItem();
                    returnableSaleItem.TransactionId = Convert.ToInt32(xmlReader.GetAttribute("transaction_id"));
                    returnableSaleItem.tax = Convert.ToDecimal(xmlReader.GetAttribute("tax"));
                    returnableSaleItem.ReturnedItemNumber = Convert.ToInt32(xmlReader.GetAttribute("item_number"));
                    returnableSaleItem.productID = Convert.ToInt32(xmlReader.GetAttribute("product_id"));

                    string productName = xmlReader.GetAttribute("product_name");
                    // product_name is base64 text decoded as ASCII. An empty attribute leaves
                    // productName unset.
                    if (productName != string.Empty)
                        returnableSaleItem.productName = Encoding.ASCII.GetString(Convert.FromBase64String(productName));

                    returnableSaleItem.Sim = Globals.FromBase64(xmlReader.GetAttribute("sim"));
                    returnableSaleItem.Esn = Globals.FromBase64(xmlReader.GetAttribute("esn_imei"));
                    returnableSaleItem.price = -Convert.ToDecimal(xmlReader.GetAttribute("price"));
                    returnableSaleItem.taxed = Convert.ToBoolean(xmlReader.GetAttribute("taxed"));
                    
                    returnableSaleItem.CarrierId= Convert.ToInt32(xmlReader.GetAttribute("carrier_id"));
                    returnableSaleItem.ReturnItemType = xmlReader.GetAttribute("type");
                    // Invoke blocks this thread until the UI thread has added the item to the
                    // list.
                    this.Invoke(new AddListboxItemDelegate(AddListboxItem), new object[] { returnableSaleItem });

                }
                xmlReader.Read();
            }
            // Runs only after the whole reply has been listed, so the preselection sees every
            // item.
            this.Invoke(new Globals.NoArgumentDelegate(ReselectItems));
        }

        private void AddListboxItem(ReturnSaleItem returnableSaleItem)
        {
            listBox1.Items.Add(returnableSaleItem);
        }

        /// <summary>
        /// Runs on the worker thread the constructor starts. A failure while starting the request
        /// is reported and shown.
        /// </summary>
        private void LoadUnreturnedItems()
        {
            try
            {

                NameValueCollection postValues = new NameValueCollection();
                postValues.Add("transaction_id", transaction_id.ToString());
                // The upload is asynchronous: the items are reselected once onReturnData has
                // listed them.
                Globals.uploadDataAsync(false, false, "retail/get_unreturned.php", postValues, new Globals.XmlCallBack(onReturnData), true, null);


            }
            catch (Exception ex)
            {
                Globals.HandleUnexpectedError(ex);
                MessageBox.Show("Unable to get Return Information!\n" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on the UI thread after the reply's items are listed.
        /// </summary>
        private void ReselectItems()
        {
            try
            {

                // A listed item is selected when any entry of saleItems has the same
                // ReturnedItemNumber, and null entries on either side are skipped. For example, a
                // saleItems entry for item 3 selects listed item 3, whatever its other fields
                // hold.
                for (int x = 0; x < listBox1.Items.Count; x++)
                {
                    for (int xInner = 0; xInner < saleItems.Count; xInner++)
                    {
                        if (listBox1.Items[x] != null && saleItems[xInner] != null)
                        {
                            ReturnSaleItem a = (ReturnSaleItem)listBox1.Items[x];
                            ReturnSaleItem b = (ReturnSaleItem)saleItems[xInner];
                            if (a.ReturnedItemNumber == b.ReturnedItemNumber)
                            {
                                listBox1.SetSelected(x, true);
                            }

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleUnexpectedError(ex);
                MessageBox.Show(ex.ToString() + "\r\n" + ex.StackTrace.ToString());
            }

        }

        private void Next_Click(object sender, System.EventArgs e)
        {
            // At least one item must be selected. The caller's list is then emptied and refilled
            // with the selection in list order, so later panes see only the chosen items.
            if (listBox1.SelectedItems.Count > 0)
            {
                saleItems.Clear();
                for (int x = 0; x < listBox1.SelectedItems.Count; x++)
                {
                    saleItems.Add(listBox1.SelectedItems[x]);
                }
                FireNext();
            }
            else
            {
                MessageBox.Show("Please Select an item before clicking next", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void back_Click(object sender, System.EventArgs e)
        {
            FireBack();
        }

		private void Returns_Load(object sender, System.EventArgs e)
		{
			this.AcceptButton=Next;
		}
    }
}
