/*
 * Lets the user pick up to three sort columns, each ascending or descending, and hands the choice
 * back through Columns, Ascending and NumColumnsToSort. The constructor fills three drop-down
 * lists from one alphabetized copy of the names, and the second and third lists start with a blank
 * entry at index 0 that means not used. The three properties read the live controls and skip blank
 * levels the same way, so their arrays have the same length and index i of Ascending belongs to
 * index i of Columns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
	public class SortUI : Form
	{
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private GroupBox groupBox3;
		private System.ComponentModel.Container components;
        private UI.AquaButton OKButton;
        private UI.AquaButton cancelButton;
        private ComboBox sortColumn1;
        private ComboBox sortColumn2;
        private ComboBox sortColumn3;
        private RadioButton sortOrderAsc1;
        private RadioButton sortOrderAsc2;
        private RadioButton sortOrderAsc3;
        private RadioButton sortOrderDesc1;
        private RadioButton sortOrderDesc2;
        private RadioButton sortOrderDesc3;

        /// <summary>
        /// One for the first level, which has no blank entry, plus one for each other list past
        /// index 0. Both blank gives 1; only the third chosen gives 2.
        /// </summary>
        public int NumColumnsToSort
        {
            get
            {
                int numColumnsToSort = 1;
                if (sortColumn2.SelectedIndex > 0) 
                    numColumnsToSort++;
                if (sortColumn3.SelectedIndex > 0)
                    numColumnsToSort++;
                return numColumnsToSort;
            }
        }

        /// <summary>
        /// Only the Ascending buttons are read; each pair sits in its own group box, so Descending
        /// is simply the unchecked case.
        /// </summary>
        public bool[] Ascending
        {
            get
            {
                bool[] sortOrder = new bool[NumColumnsToSort];
                int count = 0;
                sortOrder[count] = sortOrderAsc1.Checked;
                if (sortColumn2.SelectedIndex > 0)
                {
                    count++;
                    sortOrder[count] = sortOrderAsc2.Checked;
                }
                if (sortColumn3.SelectedIndex > 0)
                {
                    count++;
                    sortOrder[count] = sortOrderAsc3.Checked;
                }
                return sortOrder;
            }
        }

        /// <summary>
        /// Packs the chosen names without gaps: with list 2 blank and list 3 on "Zip", the result
        /// is the first choice followed by "Zip" at index 1.
        /// </summary>
        public string[] Columns
        {
            get
            {
                string[] columns = new string[NumColumnsToSort];
                
                    int count = 0;
                columns[count] = (string)sortColumn1.Items[sortColumn1.SelectedIndex];
                if (sortColumn2.SelectedIndex > 0)
                {
                    count++;
                    columns[count] = (string)sortColumn2.Items[sortColumn2.SelectedIndex];
                }
                if (sortColumn3.SelectedIndex > 0)
                {
                    count++;
                    columns[count] = (string)sortColumn3.Items[sortColumn3.SelectedIndex];
                }
                return columns;
            }
        }

        public SortUI(string[] AvailableColumns, string[] SelectedColumns)
		{
			InitializeComponent();
            // Sorting a copy leaves the caller's array in its original order.
            string[] sortedColumns = new string[AvailableColumns.Length];
            AvailableColumns.CopyTo(sortedColumns, 0);
            Array.Sort(sortedColumns);
            FillAvailableColumns(sortColumn1, sortedColumns, false);
            FillAvailableColumns(sortColumn2, sortedColumns, true);
            FillAvailableColumns(sortColumn3, sortedColumns, true);
            // A preset with more than three names is ignored entirely, and the lists keep their
            // first entries.
            if (SelectedColumns != null && SelectedColumns.Length > 0 && SelectedColumns.Length <= 3)
            {
                sortColumn1.SelectedItem = SelectedColumns[0];
                if (SelectedColumns.Length >= 2)
                    sortColumn2.SelectedItem = SelectedColumns[1];
                if (SelectedColumns.Length >= 3)
                    sortColumn3.SelectedItem = SelectedColumns[2];
            }
            sortedColumns = null;
		}

        /// <summary>
        /// Index 0 is selected afterwards, which is the blank for the optional lists and the
        /// alphabetically first name for the first list.
        /// </summary>
        private void FillAvailableColumns(ComboBox comboToFill, string[] AvailableColumns, bool AddBlank)
        {
            if (AddBlank)
                comboToFill.Items.Add("");
            foreach (string columnToAdd in AvailableColumns)
            {
                comboToFill.Items.Add(columnToAdd);
            }
            comboToFill.SelectedIndex = 0;
           
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sortOrderDesc1 = new System.Windows.Forms.RadioButton();
            this.sortOrderAsc1 = new System.Windows.Forms.RadioButton();
            this.sortColumn1 = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.sortOrderDesc2 = new System.Windows.Forms.RadioButton();
            this.sortOrderAsc2 = new System.Windows.Forms.RadioButton();
            this.sortColumn2 = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cancelButton = new SelneRen.Gardadex.UI.AquaButton();
            this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
            this.sortOrderDesc3 = new System.Windows.Forms.RadioButton();
            this.sortOrderAsc3 = new System.Windows.Forms.RadioButton();
            this.sortColumn3 = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.sortOrderDesc1);
            this.groupBox1.Controls.Add(this.sortOrderAsc1);
            this.groupBox1.Controls.Add(this.sortColumn1);
            this.groupBox1.Location = new System.Drawing.Point(-8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(312, 80);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sort By";
            // 
            // sortOrderDesc1
            // 
            this.sortOrderDesc1.Location = new System.Drawing.Point(184, 40);
            this.sortOrderDesc1.Name = "sortOrderDesc1";
            this.sortOrderDesc1.Size = new System.Drawing.Size(88, 24);
            this.sortOrderDesc1.TabIndex = 2;
            this.sortOrderDesc1.Text = "Descending";
            // 
            // sortOrderAsc1
            // 
            this.sortOrderAsc1.Checked = true;
            this.sortOrderAsc1.Location = new System.Drawing.Point(184, 16);
            this.sortOrderAsc1.Name = "sortOrderAsc1";
            this.sortOrderAsc1.Size = new System.Drawing.Size(88, 24);
            this.sortOrderAsc1.TabIndex = 1;
            this.sortOrderAsc1.TabStop = true;
            this.sortOrderAsc1.Text = "Ascending";
            // 
            // sortColumn1
            // 
            this.sortColumn1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sortColumn1.Location = new System.Drawing.Point(16, 24);
            this.sortColumn1.Name = "sortColumn1";
            this.sortColumn1.Size = new System.Drawing.Size(152, 21);
            this.sortColumn1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.sortOrderDesc2);
            this.groupBox2.Controls.Add(this.sortOrderAsc2);
            this.groupBox2.Controls.Add(this.sortColumn2);
            this.groupBox2.Location = new System.Drawing.Point(-8, 72);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(312, 80);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Then By";
            // 
            // sortOrderDesc2
            // 
            this.sortOrderDesc2.Location = new System.Drawing.Point(184, 40);
            this.sortOrderDesc2.Name = "sortOrderDesc2";
            this.sortOrderDesc2.Size = new System.Drawing.Size(88, 24);
            this.sortOrderDesc2.TabIndex = 4;
            this.sortOrderDesc2.Text = "Descending";
            // 
            // sortOrderAsc2
            // 
            this.sortOrderAsc2.Checked = true;
            this.sortOrderAsc2.Location = new System.Drawing.Point(184, 16);
            this.sortOrderAsc2.Name = "sortOrderAsc2";
            this.sortOrderAsc2.Size = new System.Drawing.Size(88, 24);
            this.sortOrderAsc2.TabIndex = 3;
            this.sortOrderAsc2.TabStop = true;
            this.sortOrderAsc2.Text = "Ascending";
            // 
            // sortColumn2
            // 
            this.sortColumn2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sortColumn2.Location = new System.Drawing.Point(16, 24);
            this.sortColumn2.Name = "sortColumn2";
            this.sortColumn2.Size = new System.Drawing.Size(152, 21);
            this.sortColumn2.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cancelButton);
            this.groupBox3.Controls.Add(this.OKButton);
            this.groupBox3.Controls.Add(this.sortOrderDesc3);
            this.groupBox3.Controls.Add(this.sortOrderAsc3);
            this.groupBox3.Controls.Add(this.sortColumn3);
            this.groupBox3.Location = new System.Drawing.Point(-8, 136);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(320, 152);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Then By";
            // 
            // cancelButton
            // 
            this.cancelButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cancelButton.Location = new System.Drawing.Point(176, 72);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 30);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.OKButton.BackColor = System.Drawing.Color.Transparent;
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OKButton.Location = new System.Drawing.Point(88, 72);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(88, 30);
            this.OKButton.TabIndex = 5;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // sortOrderDesc3
            // 
            this.sortOrderDesc3.Location = new System.Drawing.Point(184, 40);
            this.sortOrderDesc3.Name = "sortOrderDesc3";
            this.sortOrderDesc3.Size = new System.Drawing.Size(88, 24);
            this.sortOrderDesc3.TabIndex = 4;
            this.sortOrderDesc3.Text = "Descending";
            // 
            // sortOrderAsc3
            // 
            this.sortOrderAsc3.Checked = true;
            this.sortOrderAsc3.Location = new System.Drawing.Point(184, 16);
            this.sortOrderAsc3.Name = "sortOrderAsc3";
            this.sortOrderAsc3.Size = new System.Drawing.Size(88, 24);
            this.sortOrderAsc3.TabIndex = 3;
            this.sortOrderAsc3.TabStop = true;
            this.sortOrderAsc3.Text = "Ascending";
            // 
            // sortColumn3
            // 
            this.sortColumn3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sortColumn3.Location = new System.Drawing.Point(16, 24);
            this.sortColumn3.Name = "sortColumn3";
            this.sortColumn3.Size = new System.Drawing.Size(152, 21);
            this.sortColumn3.TabIndex = 1;
            // 
            // SortUI
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(264, 240);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SortUI";
            this.Text = "Sort";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private void OKButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
	}
}
