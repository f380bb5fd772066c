/*
 * Lets the user mark each item being returned as resalable or damaged. The constructor builds one
 * row per entry of the passed list inside panel1: each row is a panel with two radio buttons and a
 * label, checked from the item's Damaged flag. Next writes the choices back into the same
 * ReturnSaleItem objects by row position and moves on; Back changes nothing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using ShellLib;

namespace SelneRen.Gardadex.Retail
{
    public class ReturnsDamaged : RetailPaneItem
    {
        private System.Windows.Forms.Label label1;
        public int transaction_id;
        public ArrayList saleItems;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private SelneRen.Gardadex.UI.AquaButton Next;
        private SelneRen.Gardadex.UI.AquaButton back;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ReturnsDamaged(ArrayList currentReturnedItems)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            saleItems=currentReturnedItems;
            AddItemRows();
        }
        /// <summary>
        /// Rows are 25 px high and stacked by index, so row i sits at y = 25 * i and the third item
        /// lands at y = 50. Within a row, Resalable starts at x 0, Damaged at x 100, and the label
        /// runs from x 200 to panel1's right edge, which is 368 px at the designer size. Because
        /// both radio buttons share the row's panel, checking one clears the other.
        /// </summary>
        private void AddItemRows()
        {

			for (int i=0;i<saleItems.Count;i++)
			{
				ReturnSaleItem item =(ReturnSaleItem) saleItems[i];
				System.Windows.Forms.Panel panel= new System.Windows.Forms.Panel();
				
				System.Windows.Forms.RadioButton resalable = new System.Windows.Forms.RadioButton();
				resalable.Name="resalable"+i.ToString();
				resalable.Text = "Resalable"; 
				resalable.Location=new Point(0,0);   
				resalable.Size=new Size(100,25);
				if (!item.Damaged)
				{
					resalable.Checked=true;
				}
				panel.Controls.Add(resalable);
                
				System.Windows.Forms.RadioButton damaged = new System.Windows.Forms.RadioButton();
				damaged.Name="damaged"+i.ToString();
				damaged.Text="Damaged";
				damaged.Location=new Point(resalable.Width,0);
				damaged.Size=resalable.Size;
				if (item.Damaged)
				{
					damaged.Checked=true;
				}
				panel.Controls.Add(damaged);

				System.Windows.Forms.Label productName = new System.Windows.Forms.Label();
				productName.Name = "itemLabel" + i.ToString();
				productName.Text = item.ReturnedItemNumber +" " + item.productName;
				productName.Location =  new Point(resalable.Width*2,0); 
				productName.Size = new Size(panel1.Width-productName.Location.X,resalable.Height);
				panel.Controls.Add(productName);

                panel.Size= new Size(panel1.Width,25);
				panel.Location = new Point(0,panel.Height * i);
				panel1.Controls.Add(panel);
				
			}
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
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
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.Next = new SelneRen.Gardadex.UI.AquaButton();
			this.back = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 24);
			this.label1.TabIndex = 14;
			this.label1.Text = "Please Determine Which Items, If Any, Are Damaged";
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(8, 88);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(568, 248);
			this.panel1.TabIndex = 15;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(160, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(272, 32);
			this.label2.TabIndex = 50;
			this.label2.Text = "Returned Condition";
			// 
			// Next
			// 
			this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
			this.Next.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
			this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Next.Location = new System.Drawing.Point(501, 344);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.TabIndex = 68;
			this.Next.Text = "Next";
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(8, 344);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 30);
			this.back.TabIndex = 69;
			this.back.Text = "Back";
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// ReturnsDamaged
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.back,
																		  this.Next,
																		  this.label2,
																		  this.panel1,
																		  this.label1});
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ReturnsDamaged";
			this.Size = new System.Drawing.Size(592, 374);
			this.Load += new System.EventHandler(this.ReturnsDamaged_Load);
			this.ResumeLayout(false);

		}
        #endregion

        private void Next_Click(object sender, System.EventArgs e)
        {
			// Assumes panel1 holds only the rows built in AddItemRows, one per sale item, in the same
			// order.
			for (int x=0;x<panel1.Controls.Count;x++)
			{
				for (int innerX=0;innerX<panel1.Controls[x].Controls.Count;innerX++)
				{
					// Only the resalable button is read. Damaged is set to its inverse because the
					// two buttons are exclusive within a row.
					if (panel1.Controls[x].Controls[innerX] is System.Windows.Forms.RadioButton && panel1.Controls[x].Controls[innerX].Name.StartsWith("resalable"))
					{
						System.Windows.Forms.RadioButton resalable =(System.Windows.Forms.RadioButton) panel1.Controls[x].Controls[innerX];
						((ReturnSaleItem)saleItems[x]).Damaged=!resalable.Checked;
						break;
					}
				}
			}
			FireNext();
        }

        private void back_Click(object sender, System.EventArgs e)
        {
			FireBack();
        }

		private void ReturnsDamaged_Load(object sender, System.EventArgs e)
		{
			this.AcceptButton=Next;
		}
    }
}
