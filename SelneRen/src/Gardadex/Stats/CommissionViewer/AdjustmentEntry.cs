/*
 * Collects a commission adjustment: an employee, a nonzero amount, a description and a commission
 * period. The designer code lays out the labels, text boxes and buttons. Load then adds the
 * employee list and the period list at runtime, and listens for the period list's DatesLoaded
 * event so it can preselect the row passed to the constructor. Add validates the input, stores the
 * parsed amount and closes with OK. The caller then reads Amount, EmployeeID, Description and
 * commissionPeriod.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;
using ShellLib;

namespace SelneRen.Gardadex.Stats.CommissionViewer
{
	/// <summary>
	/// Summary description for AdjustmentEntry.
	/// </summary>
	public class AdjustmentEntry : System.Windows.Forms.Form
	{
        private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel1;
        private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel2;
        private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel3;
        private SelneRen.Gardadex.UI.AquaButton AddButton;
        private SelneRen.Gardadex.UI.AquaButton CancelingButton;
        private SelneRen.Gardadex.UI.TextBoxChain AmountTextBox;
        private System.Windows.Forms.TextBox descriptionTxtBox;
        private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel4;

        /// <summary>
        /// Index of the period row to select once the dates load; nothing is selected when the list
        /// has startIndex items or fewer.
        /// </summary>
        private int startIndex;

		private ManagedEmployees employeeList;
        public CommissionPeriod commissionPeriod;

		/// <summary>
		/// Reset to 0 on every Add click, so it keeps a nonzero value only after a click that
		/// passed validation.
		/// </summary>
		public decimal amount = 0;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public AdjustmentEntry(int startIndex)
		{
            this.startIndex = startIndex;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
        this.descriptionTxtBox = new System.Windows.Forms.TextBox();
        this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
        this.AmountTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
        this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
        this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
        this.AddButton = new SelneRen.Gardadex.UI.AquaButton();
        this.CancelingButton = new SelneRen.Gardadex.UI.AquaButton();
        this.headerStyleLabel4 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
        this.SuspendLayout();
        // 
        // descriptionTxtBox
        // 
        this.descriptionTxtBox.Location = new System.Drawing.Point(0, 66);
        this.descriptionTxtBox.Name = "descriptionTxtBox";
        this.descriptionTxtBox.Size = new System.Drawing.Size(248, 20);
        this.descriptionTxtBox.TabIndex = 3;
        this.descriptionTxtBox.Text = "";
        // 
        // headerStyleLabel1
        // 
        this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
        this.headerStyleLabel1.LabelText = "Description:";
        this.headerStyleLabel1.Location = new System.Drawing.Point(0, 44);
        this.headerStyleLabel1.Name = "headerStyleLabel1";
        this.headerStyleLabel1.Size = new System.Drawing.Size(248, 22);
        this.headerStyleLabel1.TabIndex = 102;
        this.headerStyleLabel1.Text = "Description:";
        this.headerStyleLabel1.ToolTip = null;
        // 
        // AmountTextBox
        // 
        this.AmountTextBox.Location = new System.Drawing.Point(248, 22);
        this.AmountTextBox.MaxLength = 50;
        this.AmountTextBox.Name = "AmountTextBox";
        this.AmountTextBox.NextTextBox = null;
        this.AmountTextBox.PreviousTextBox = null;
        this.AmountTextBox.Size = new System.Drawing.Size(98, 20);
        this.AmountTextBox.TabIndex = 2;
        this.AmountTextBox.Text = "0.00";
        this.AmountTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
        // 
        // headerStyleLabel2
        // 
        this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
        this.headerStyleLabel2.LabelText = "Amount:";
        this.headerStyleLabel2.Location = new System.Drawing.Point(248, 0);
        this.headerStyleLabel2.Name = "headerStyleLabel2";
        this.headerStyleLabel2.Size = new System.Drawing.Size(98, 22);
        this.headerStyleLabel2.TabIndex = 104;
        this.headerStyleLabel2.Text = "Amount:";
        this.headerStyleLabel2.ToolTip = null;
        // 
        // headerStyleLabel3
        // 
        this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
        this.headerStyleLabel3.LabelText = "Employee Name:";
        this.headerStyleLabel3.Location = new System.Drawing.Point(0, 0);
        this.headerStyleLabel3.Name = "headerStyleLabel3";
        this.headerStyleLabel3.Size = new System.Drawing.Size(248, 22);
        this.headerStyleLabel3.TabIndex = 105;
        this.headerStyleLabel3.Text = "Employee Name:";
        this.headerStyleLabel3.ToolTip = null;
        // 
        // AddButton
        // 
        this.AddButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
        this.AddButton.BackColor = System.Drawing.SystemColors.Window;
        this.AddButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.AddButton.Location = new System.Drawing.Point(248, 44);
        this.AddButton.Name = "AddButton";
        this.AddButton.Size = new System.Drawing.Size(96, 30);
        this.AddButton.TabIndex = 5;
        this.AddButton.Text = "Add";
        this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
        // 
        // CancelingButton
        // 
        this.CancelingButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
        this.CancelingButton.BackColor = System.Drawing.SystemColors.Window;
        this.CancelingButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.CancelingButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelingButton.Location = new System.Drawing.Point(248, 74);
        this.CancelingButton.Name = "CancelingButton";
        this.CancelingButton.Size = new System.Drawing.Size(96, 30);
        this.CancelingButton.TabIndex = 6;
        this.CancelingButton.Text = "Cancel";
        this.CancelingButton.Click += new System.EventHandler(this.CancelingButton_Click);
        // 
        // headerStyleLabel4
        // 
        this.headerStyleLabel4.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.headerStyleLabel4.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
        this.headerStyleLabel4.LabelText = "Commission Period:";
        this.headerStyleLabel4.Location = new System.Drawing.Point(0, 88);
        this.headerStyleLabel4.Name = "headerStyleLabel4";
        this.headerStyleLabel4.Size = new System.Drawing.Size(248, 22);
        this.headerStyleLabel4.TabIndex = 107;
        this.headerStyleLabel4.Text = "Commission Period:";
        this.headerStyleLabel4.ToolTip = null;
        // 
        // AdjustmentEntry
        // 
        this.AcceptButton = this.AddButton;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
        this.CancelButton = this.CancelingButton;
        this.ClientSize = new System.Drawing.Size(346, 132);
        this.Controls.Add(this.headerStyleLabel4);
        this.Controls.Add(this.AddButton);
        this.Controls.Add(this.CancelingButton);
        this.Controls.Add(this.headerStyleLabel3);
        this.Controls.Add(this.headerStyleLabel2);
        this.Controls.Add(this.AmountTextBox);
        this.Controls.Add(this.descriptionTxtBox);
        this.Controls.Add(this.headerStyleLabel1);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "AdjustmentEntry";
        this.Text = "Adjustment Entry";
        this.Load += new System.EventHandler(this.AdjustmentEntry_Load);
        this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// TabIndex 1 and 4 place these runtime controls between the designer's amount (2),
		/// description (3) and Add (5) in tab order; each one sits just under its heading label.
		/// </summary>
		private void AdjustmentEntry_Load(object sender, System.EventArgs e)
		{
			employeeList = new ManagedEmployees(this);
			employeeList.Location = new Point(0, 22);
            employeeList.TabIndex = 1;
			employeeList.Size = new Size(248, 21);
			Controls.Add(employeeList);
            commissionPeriod = new CommissionPeriod(this);
            commissionPeriod.DatesLoaded += new EventHandler(commissionPeriod_DatesLoaded);
            commissionPeriod.TabIndex = 4;
            commissionPeriod.Location = new Point(0, 110);
            commissionPeriod.Size = new Size(248, 21);
            Controls.Add(commissionPeriod);
		}

		/// <summary>
		/// Parses the text on every read, so it throws on non-numeric text, whereas the amount
		/// field holds the value Add already checked.
		/// </summary>
		public decimal Amount
		{
			get
			{
				return Convert.ToDecimal(AmountTextBox.Text);
			}
		}

		public string EmployeeID
		{
			get
			{
				return employeeList.EmployeeID;
			}
		}

		public string Description
		{
			get
			{
				return descriptionTxtBox.Text;
			}
		}

		private void AddButton_Click(object sender, System.EventArgs e)
		{
			// No row chosen, as while the list is still loading, counts as no employee.
			if(employeeList.SelectedIndex < 0)
			{
				MessageBox.Show("Employee Name is required");
				employeeList.Focus();
				return;
			}

			amount = 0;
			try
			{
				amount = Convert.ToDecimal(AmountTextBox.Text);
			}
			catch(Exception ex)
			{
				Globals.HandleUnexpectedError(ex);
				MessageBox.Show("Amount is invalid");
				AmountTextBox.Focus();
				return;
			}
			// The starting text "0.00" parses to 0, so an amount left untouched is refused here.
			if(amount == 0)
			{
				MessageBox.Show("Amount must not be 0");
				AmountTextBox.Focus();
				return;
			}

			DialogResult = DialogResult.OK;
			Close();		
		}
		#endregion

        /// <summary>
        /// For example, a startIndex of 2 selects the third row when three or more periods loaded;
        /// with only two, the selection is left as it is.
        /// </summary>
        private void commissionPeriod_DatesLoaded(object sender, EventArgs e)
        {
            if (commissionPeriod.Items.Count > startIndex)
            {
                commissionPeriod.SelectedIndex = startIndex;
            }
        }

        private void CancelingButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
	}
}
