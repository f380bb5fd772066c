/*
 * Modal form that lists a set of items and lets the user pick one. The constructor builds the
 * controls, then sets the titles and the options, and setting Options refills the list box. OK
 * starts disabled and is enabled by the first selection. A double-click on the list acts as OK.
 * After the dialog closes, callers read SelectedIndex or SelectedItem.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelneRen.Gardadex.UI
{
	public class ItemChooser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label label1;
		private AquaButton OKButton;
		ArrayList options;
		private AquaButton CancelChoice;
		private System.Windows.Forms.Label Title2;
		private System.ComponentModel.Container components;
		public ArrayList Options
		{
			get { return options; }
			// The list box is refilled in the list's order and shows each item by its ToString.
			set { options = value; RefreshList(); }
		}
		public int SelectedIndex
		{
			get { return listBox1.SelectedIndex; }
			set { listBox1.SelectedIndex = value; }
		}
		public object SelectedItem
		{
			// Indexes the list box by the selected index, so a selection must exist when this is
			// read.
			get { return listBox1.Items[listBox1.SelectedIndex]; }
		}
		public string Title
		{
			get { return this.Text; }
			// One value sets both the window caption and the large heading label.
			set { this.Text = value; Title2.Text = value; this.Refresh(); }
		}
		public string SubTitle
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}

		public ItemChooser(string Title, string SubTitle, ArrayList options)
		{
			// Must run first, because the Title, SubTitle and Options setters write into the
			// controls it creates.
			InitializeComponent();
			this.Title = Title;
			this.SubTitle = SubTitle;
			this.Options = options;
		}
		void RefreshList()
		{
			listBox1.Items.Clear();
			for (int i=0; i<options.Count; i++)
				listBox1.Items.Add(options[i]);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.OKButton = new AquaButton();
			this.CancelChoice = new AquaButton();
			this.Title2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(8, 96);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(272, 212);
			this.listBox1.TabIndex = 1;
			this.listBox1.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(280, 40);
			this.label1.TabIndex = 1;
			this.label1.Text = "There is more than one item with that barcode.  Please choose an item.";
			// 
			// OKButton
			// 
			this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.OKButton.BackColor = System.Drawing.Color.Transparent;
			this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Enabled = false;
			this.OKButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.OKButton.Location = new System.Drawing.Point(192, 312);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(88, 30);
			this.OKButton.TabIndex = 2;
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// CancelChoice
			// 
			this.CancelChoice.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.CancelChoice.BackColor = System.Drawing.Color.Transparent;
			this.CancelChoice.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CancelChoice.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.CancelChoice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CancelChoice.Location = new System.Drawing.Point(8, 312);
			this.CancelChoice.Name = "CancelChoice";
			this.CancelChoice.TabIndex = 50;
			this.CancelChoice.Text = "Cancel";
			this.CancelChoice.Click += new System.EventHandler(this.CancelChoice_Click);
			// 
			// Title2
			// 
			this.Title2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Title2.Location = new System.Drawing.Point(30, 16);
			this.Title2.Name = "Title2";
			this.Title2.Size = new System.Drawing.Size(232, 32);
			this.Title2.TabIndex = 49;
			this.Title2.Text = "MainTitle";
			this.Title2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ItemChooser
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.ClientSize = new System.Drawing.Size(292, 347);
			this.Controls.Add(this.Title2);
			this.Controls.Add(this.CancelChoice);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBox1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ItemChooser";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "MainTitle";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void listBox1_DoubleClick(object sender, System.EventArgs e)
		{
			// Routes a double-click through the OK button's click handling.
			OKButton.PerformClick();		
		}

		private void CancelChoice_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Close();	
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// OK stays enabled once any item has been selected; nothing here disables it again.
			if (listBox1.SelectedIndex != -1)
				OKButton.Enabled = true;
		}
	}
}
