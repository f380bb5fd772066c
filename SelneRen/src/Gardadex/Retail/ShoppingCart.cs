/*
 * Shows the lines of the current sale in a list box and keeps the subtotal, tax and total labels
 * in step with them. Every change to the lines, the tax rate or the Non-Taxed box goes through
 * UpdateTotals, which recomputes all three from scratch. Returns are found and removed by their
 * earlier sale, and phones are matched by ESN. Clicks on the customer link and on Checkout are
 * only passed on as events.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The cart beside the sale steps: its lines, their tax and total, the customer and the
	/// Checkout button.
	/// </summary>
	public class ShoppingCart : System.Windows.Forms.UserControl
	{
		public delegate void CustomerClicked(object sender, EventArgs e);
		public event CustomerClicked customerClicked;
		public event EventHandler checkoutClicked;

		public ListBox listBox1;
		public CheckBox nonTaxed;
		private Label titleLabel;
		private LinkLabel subTitleLink;
		private Label subTotalLabel;
		private Label taxLabel;
		private Label totalLabel;
		private AquaButton checkoutButton;
		private decimal tax = 0m;

		public ShoppingCart()
		{
			InitializeComponent();
			// Must run after InitializeComponent because it writes to the labels and button
			// created there; an empty cart shows zero totals and a disabled Checkout.
			UpdateTotals();
		}

		#region Properties
		/// <summary>
		/// The tax rate, a fraction of the taxed lines' total. It may be set from a worker thread.
		/// </summary>
		public decimal Tax
		{
			get { return tax; }
			set
			{
				tax = value;
				// BeginInvoke queues the label update on the control's own thread and returns at
				// once; the new rate is already stored by then.
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new ShellLib.Globals.NoArgumentDelegate(UpdateTotals));
				}
				else
				{
					UpdateTotals();
				}
			}
		}

		public string Title
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}

		/// <summary>
		/// The customer's name, or the prompt to add one.
		/// </summary>
		public string SubTitle
		{
			get { return subTitleLink.Text; }
			set { subTitleLink.Text = value; }
		}
		#endregion

		#region Lines
		public void AddItem(SaleItem item)
		{
			listBox1.Items.Add(item);
			UpdateTotals();
		}

		/// <summary>
		/// Whether the phone (by its ESN) is already a line of the cart.
		/// </summary>
		public bool IsPhoneInCart(SaleItem item)
		{
			// A line without an ESN never counts as a duplicate.
			if (!(item is PhoneSaleItem) || ((PhoneSaleItem)item).esn.Length == 0)
			{
				return false;
			}
			foreach (object line in listBox1.Items)
			{
				if (line is PhoneSaleItem && ((PhoneSaleItem)line).esn == ((PhoneSaleItem)item).esn)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The returned items of one earlier sale that are in the cart.
		/// </summary>
		public ArrayList GetReturns(int transactionId)
		{
			ArrayList returns = new ArrayList();
			foreach (object line in listBox1.Items)
			{
				if (line is ReturnSaleItem && ((ReturnSaleItem)line).TransactionId == transactionId)
				{
					returns.Add(line);
				}
			}
			return returns;
		}

		public void RemoveReturns(int transactionId)
		{
			// Removes items from the separate list GetReturns built, so the list box's items are
			// not changed while they are being enumerated.
			foreach (object line in GetReturns(transactionId))
			{
				listBox1.Items.Remove(line);
			}
			UpdateTotals();
		}

		/// <summary>
		/// Subtotal, tax on the taxed lines rounded to cents (none when the sale is not taxed),
		/// and total, as Checkout computes them.
		/// </summary>
		private void UpdateTotals()
		{
			decimal subTotal = 0m;
			decimal taxedTotal = 0m;
			foreach (SaleItem item in listBox1.Items)
			{
				subTotal += item.price;
				if (item.taxed)
				{
					taxedTotal += item.price;
				}
			}
			// Only taxed lines are taxed, and return lines lower the result through their negative
			// prices: taxed lines of 19.99 at a rate of 0.0825 give 1.649175, rounded to 1.65.
			// Math.Round rounds halves to even, so 0.125 becomes 0.12.
			decimal taxAmount = nonTaxed.Checked ? 0m : Math.Round(taxedTotal * tax, 2);
			subTotalLabel.Text = "Subtotal: " + subTotal.ToString("C");
			taxLabel.Text = "Tax: " + taxAmount.ToString("C");
			totalLabel.Text = "Total: " + (subTotal + taxAmount).ToString("C");
			checkoutButton.Enabled = listBox1.Items.Count > 0;
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.titleLabel = new System.Windows.Forms.Label();
			this.subTitleLink = new System.Windows.Forms.LinkLabel();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.subTotalLabel = new System.Windows.Forms.Label();
			this.taxLabel = new System.Windows.Forms.Label();
			this.totalLabel = new System.Windows.Forms.Label();
			this.nonTaxed = new System.Windows.Forms.CheckBox();
			this.checkoutButton = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.titleLabel.Location = new System.Drawing.Point(8, 8);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(216, 24);
			this.titleLabel.Text = "Shopping Cart";
			// 
			// subTitleLink
			// 
			this.subTitleLink.Location = new System.Drawing.Point(8, 32);
			this.subTitleLink.Name = "subTitleLink";
			this.subTitleLink.Size = new System.Drawing.Size(216, 20);
			this.subTitleLink.TabStop = false;
			this.subTitleLink.Text = "Add Customer";
			this.subTitleLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.subTitleLink_LinkClicked);
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listBox1.IntegralHeight = false;
			this.listBox1.Location = new System.Drawing.Point(8, 56);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(216, 188);
			this.listBox1.TabStop = false;
			// 
			// subTotalLabel
			// 
			this.subTotalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.subTotalLabel.Location = new System.Drawing.Point(8, 248);
			this.subTotalLabel.Name = "subTotalLabel";
			this.subTotalLabel.Size = new System.Drawing.Size(216, 20);
			// 
			// taxLabel
			// 
			this.taxLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.taxLabel.Location = new System.Drawing.Point(8, 268);
			this.taxLabel.Name = "taxLabel";
			this.taxLabel.Size = new System.Drawing.Size(216, 20);
			// 
			// totalLabel
			// 
			this.totalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.totalLabel.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.totalLabel.Location = new System.Drawing.Point(8, 288);
			this.totalLabel.Name = "totalLabel";
			this.totalLabel.Size = new System.Drawing.Size(216, 22);
			// 
			// nonTaxed
			// 
			this.nonTaxed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.nonTaxed.Location = new System.Drawing.Point(8, 312);
			this.nonTaxed.Name = "nonTaxed";
			this.nonTaxed.Size = new System.Drawing.Size(120, 24);
			this.nonTaxed.TabStop = false;
			this.nonTaxed.Text = "Non-Taxed";
			this.nonTaxed.CheckedChanged += new System.EventHandler(this.nonTaxed_CheckedChanged);
			// 
			// checkoutButton
			// 
			this.checkoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkoutButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
			this.checkoutButton.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.checkoutButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkoutButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkoutButton.Location = new System.Drawing.Point(132, 340);
			this.checkoutButton.Name = "checkoutButton";
			this.checkoutButton.Size = new System.Drawing.Size(92, 30);
			this.checkoutButton.TabStop = false;
			this.checkoutButton.Text = "Checkout";
			this.checkoutButton.UseVisualStyleBackColor = false;
			this.checkoutButton.Click += new System.EventHandler(this.checkoutButton_Click);
			// 
			// ShoppingCart
			// 
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.subTitleLink);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.subTotalLabel);
			this.Controls.Add(this.taxLabel);
			this.Controls.Add(this.totalLabel);
			this.Controls.Add(this.nonTaxed);
			this.Controls.Add(this.checkoutButton);
			this.Font = new System.Drawing.Font("Times New Roman", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "ShoppingCart";
			this.Size = new System.Drawing.Size(232, 383);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handlers
		private void subTitleLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (customerClicked != null)
			{
				customerClicked(this, new EventArgs());
			}
		}

		private void checkoutButton_Click(object sender, EventArgs e)
		{
			if (checkoutClicked != null)
			{
				checkoutClicked(this, new EventArgs());
			}
		}

		private void nonTaxed_CheckedChanged(object sender, EventArgs e)
		{
			UpdateTotals();
		}
		#endregion
	}
}
