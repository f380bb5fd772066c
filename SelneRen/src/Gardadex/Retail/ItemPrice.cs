/*
 * Edits the prices of one or more sale items, plus a quantity and a comment, before they go on.
 * Selecting a row in itemList saves the price box into the row shown until then, through
 * KeepPrice, and loads the new row's price. Next_Click saves the last shown price and checks every
 * item against its minimumPrice. It then checks the quantity before FireNext.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The price of each item going into the cart (a bundle lists each of its items), how many
	/// of them, and the sale's comment. A price below the item's minimum is refused.
	/// </summary>
	public class ItemPrice : RetailPaneItem
	{
		public List<SaleItem> saleItems;
		public System.Windows.Forms.TextBox comment;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ListBox itemList;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.TextBoxChain price;
		private System.Windows.Forms.Label label2;
		private SelneRen.Gardadex.UI.TextBoxChain quantity;
		private System.Windows.Forms.Label label3;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;
		/// <summary>
		/// The item whose price the price box shows.
		/// </summary>
		private SaleItem shownItem = null;

		public ItemPrice(SaleItem saleItem, string comment) : this(new List<SaleItem>(new SaleItem[] { saleItem }), comment)
		{
		}

		public ItemPrice(List<SaleItem> saleItems, string comment)
		{
			this.saleItems = saleItems;
			InitializeComponent();
			this.comment.Text = comment;
			bool plainProducts = true;
			foreach (SaleItem item in saleItems)
			{
				itemList.Items.Add(item);
				if (item.itemType != SaleItem.ItemType.product)
				{
					plainProducts = false;
				}
			}
			// Phones and serialized items are single pieces, so only plain products take a
			// quantity.
			quantity.Enabled = plainProducts;
			// saleItems must hold at least one item, since saleItems[0] is read here and index 0
			// is selected.
			if (saleItems[0].isBundle && saleItems[0].BundleName.Length > 0)
			{
				label6.Text = saleItems[0].BundleName;
			}
			// Selecting index 0 raises SelectedIndexChanged while shownItem is still null, which
			// only loads the first item's price.
			itemList.SelectedIndex = 0;
		}

		/// <summary>
		/// How many times the items go into the cart.
		/// </summary>
		public int Quantity
		{
			// Convert.ToInt32 throws on non-numeric text, so Next_Click checks IsNumeric before
			// reading this.
			get { return Convert.ToInt32(quantity.Text); }
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.itemList = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.price = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label2 = new System.Windows.Forms.Label();
			this.quantity = new SelneRen.Gardadex.UI.TextBoxChain();
			this.label3 = new System.Windows.Forms.Label();
			this.comment = new System.Windows.Forms.TextBox();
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
			this.label6.Text = "Price";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// itemList
			// 
			this.itemList.IntegralHeight = false;
			this.itemList.Location = new System.Drawing.Point(8, 48);
			this.itemList.Name = "itemList";
			this.itemList.Size = new System.Drawing.Size(384, 80);
			this.itemList.TabStop = false;
			this.itemList.SelectedIndexChanged += new System.EventHandler(this.itemList_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 140);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 23);
			this.label1.Text = "Price:";
			// 
			// price
			// 
			this.price.Location = new System.Drawing.Point(104, 136);
			this.price.MaxLength = 10;
			this.price.Name = "price";
			this.price.NextTextBox = null;
			this.price.PreviousTextBox = null;
			this.price.Size = new System.Drawing.Size(120, 26);
			this.price.TabIndex = 1;
			this.price.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Money;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(232, 140);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 23);
			this.label2.Text = "Quantity:";
			// 
			// quantity
			// 
			this.quantity.Location = new System.Drawing.Point(312, 136);
			this.quantity.MaxLength = 3;
			this.quantity.Name = "quantity";
			this.quantity.NextTextBox = null;
			this.quantity.PreviousTextBox = null;
			this.quantity.Size = new System.Drawing.Size(80, 26);
			this.quantity.TabIndex = 2;
			this.quantity.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.AllowOnlyNumbers;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 172);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 23);
			this.label3.Text = "Comment:";
			// 
			// comment
			// 
			this.comment.Location = new System.Drawing.Point(104, 168);
			this.comment.MaxLength = 255;
			this.comment.Name = "comment";
			this.comment.Size = new System.Drawing.Size(288, 26);
			this.comment.TabIndex = 3;
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(8, 208);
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
			this.Next.Location = new System.Drawing.Point(317, 208);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.Text = "Next";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// ItemPrice
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.itemList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.price);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.quantity);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comment);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "ItemPrice";
			this.Size = new System.Drawing.Size(400, 248);
			this.Load += new System.EventHandler(this.ItemPrice_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
			this.quantity.Text = "1";
		}
		#endregion

		private void ItemPrice_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
			price.Focus();
			price.SelectAll();
		}

		/// <summary>
		/// Keeps the price typed for the item shown, then shows the chosen item's price.
		/// </summary>
		private void itemList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// If the typed price is invalid, shownItem stays the previous item and the price box
			// keeps the bad text.
			if (shownItem != null && !KeepPrice())
			{
				return;
			}
			shownItem = (SaleItem)itemList.SelectedItem;
			if (shownItem != null)
			{
				price.Text = shownItem.price.ToString("0.00");
			}
		}

		private bool KeepPrice()
		{
			try
			{
				// Leading dollar signs are stripped first, so "$12.50" saves 12.50; empty or
				// malformed text throws and lands in the catch.
				shownItem.price = Convert.ToDecimal(price.Text.TrimStart(new char[] { '$' }));
				return true;
			}
			catch (Exception ex)
			{
				ShellLib.Globals.HandleExpectedError(ex, "Handles poorly entered user data");
				MessageBox.Show("The price is not a valid amount");
				price.Focus();
				return false;
			}
		}

		private void Next_Click(object sender, EventArgs e)
		{
			if (!KeepPrice())
			{
				return;
			}
			foreach (SaleItem item in saleItems)
			{
				// With price 9.99 and minimumPrice 10.00 the sale stops here. That item is
				// selected, which, when another row was shown, saves the shown price and loads the
				// item's own.
				if (item.price < item.minimumPrice)
				{
					MessageBox.Show("The price of " + item.productName + " may not be below " + item.minimumPrice.ToString("C"));
					itemList.SelectedItem = item;
					price.Focus();
					return;
				}
			}
			// The || short-circuits, so Quantity is read only once the text is numeric; "0" is
			// refused.
			if (!ShellLib.Globals.IsNumeric(quantity.Text) || Quantity < 1)
			{
				MessageBox.Show("Please enter a quantity of at least 1");
				quantity.Focus();
				return;
			}
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
