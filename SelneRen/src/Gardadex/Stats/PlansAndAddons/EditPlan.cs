/*
 * Shows a dialog for a plan's name, cost, code, carrier commission and description, and returns
 * them through PlanInfo. The constructor that takes a record fills the boxes from it and keeps the
 * name, code, commission and description as originals; cost has no original copy. Save refuses an
 * empty name and any cost or commission text that Convert.ToDecimal cannot read. That is the same
 * conversion the PlanInfo getter uses, so a read after OK parses without throwing. Cancel or
 * Escape closes with Cancel.
 */
namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using SelneRen.Gardadex.UI;

	public class EditPlan : FadeInForm
	{
        private HeaderStyleLabel headerStyleLabel1;
        private TextBoxChain PlanNameTextbox;
        private HeaderStyleLabel headerStyleLabel2;
        private TextBoxChain PlanCodeTextbox;
        private HeaderStyleLabel headerStyleLabel3;
        private TextBoxChain PlanCostTextbox;
        private HeaderStyleLabel headerStyleLabel4;
        private TextBoxChain CommissionTextbox;
        private TextBox DescriptionTextbox;
        private HeaderStyleLabel headerStyleLabel5;
        private AquaButton CancelingButton;
        private AquaButton AddButton;

        private string originalDescription;
        private string originalPlanName;
        private string originalPlanCode;
        /// <summary>
        /// This is held as a decimal, matching the parsed Commission that PlanInfo produces rather
        /// than the box text.
        /// </summary>
        private decimal originalCommission;
        #region Properties
        public string OriginalDescription
        {
            get { return originalDescription; }
        }
        public string OriginalPlanName
        {
            get { return originalPlanName; }
        }
        public string OriginalPlanCode
        {
            get { return originalPlanCode; }
        }
        public decimal OriginalCommission
        {
            get { return originalCommission; }
        }

        private PlanInfo planInfo = null;
        /// <summary>
        /// Each read writes the box values into the record, creating one on the first read if none
        /// was passed in. Cost and commission are parsed with Convert.ToDecimal under the current
        /// culture, so text that is not a number throws here; Save checks both boxes first. A
        /// new plan left untouched parses the default "0.00" to 0.
        /// </summary>
        public PlanInfo PlanInfo
        {
            get 
            {
                if (this.planInfo == null)
                    this.planInfo = new PlanInfo();
                
                this.planInfo.Name = this.PlanNameTextbox.Text;
                // Fields are written in order. If the cost text throws on parsing, Name has
                // already changed while PlanCode, Commission and Description have not.
                this.planInfo.Cost = Convert.ToDecimal(this.PlanCostTextbox.Text);
                this.planInfo.PlanCode = this.PlanCodeTextbox.Text;
                this.planInfo.Commission = Convert.ToDecimal(this.CommissionTextbox.Text);
                this.planInfo.Description = this.DescriptionTextbox.Text;

                return this.planInfo; 
            }
        }
        #endregion
        public bool Editing = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;

		public EditPlan()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
		}

        public EditPlan(PlanInfo planInfo)
            : this()
        {
            this.planInfo = planInfo;
            this.PlanNameTextbox.Text = planInfo.Name.ToString();
            // Cost and commission are formatted with the current culture, the same one the getter
            // parses with, so 12.5 shows as "12.5" and reads back as 12.5.
            this.PlanCostTextbox.Text = planInfo.Cost.ToString();
            this.PlanCodeTextbox.Text = planInfo.PlanCode;
            this.CommissionTextbox.Text = planInfo.Commission.ToString();
            // An empty commission text becomes "0.00", matching the designer default, so it passes
            // Save's number check.
            if (this.CommissionTextbox.Text.Length == 0) this.CommissionTextbox.Text = "0.00";
            this.DescriptionTextbox.Text = planInfo.Description;

            this.originalDescription = planInfo.Description;
            this.originalPlanName = planInfo.Name;
            this.originalPlanCode = planInfo.PlanCode;
            this.originalCommission = planInfo.Commission;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
            this.PlanNameTextbox = new SelneRen.Gardadex.UI.TextBoxChain();
            this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.PlanCodeTextbox = new SelneRen.Gardadex.UI.TextBoxChain();
            this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.PlanCostTextbox = new SelneRen.Gardadex.UI.TextBoxChain();
            this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.CommissionTextbox = new SelneRen.Gardadex.UI.TextBoxChain();
            this.headerStyleLabel4 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.headerStyleLabel5 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.DescriptionTextbox = new System.Windows.Forms.TextBox();
            this.CancelingButton = new SelneRen.Gardadex.UI.AquaButton();
            this.AddButton = new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            // 
            // PlanNameTextbox
            // 
            this.PlanNameTextbox.Location = new System.Drawing.Point(0, 24);
            this.PlanNameTextbox.MaxLength = 50;
            this.PlanNameTextbox.Name = "PlanNameTextbox";
            this.PlanNameTextbox.NextTextBox = null;
            this.PlanNameTextbox.PreviousTextBox = null;
            this.PlanNameTextbox.Size = new System.Drawing.Size(205, 20);
            this.PlanNameTextbox.TabIndex = 1;
            this.PlanNameTextbox.Text = "";
            this.PlanNameTextbox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            // 
            // headerStyleLabel1
            // 
            this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel1.LabelText = "Plan Name:";
            this.headerStyleLabel1.Location = new System.Drawing.Point(0, 0);
            this.headerStyleLabel1.Name = "headerStyleLabel1";
            this.headerStyleLabel1.Size = new System.Drawing.Size(206, 22);
            this.headerStyleLabel1.TabIndex = 105;
            this.headerStyleLabel1.Text = "Plan Name:";
            this.headerStyleLabel1.ToolTip = null;
            // 
            // PlanCodeTextbox
            // 
            this.PlanCodeTextbox.Location = new System.Drawing.Point(2, 70);
            this.PlanCodeTextbox.MaxLength = 50;
            this.PlanCodeTextbox.Name = "PlanCodeTextbox";
            this.PlanCodeTextbox.NextTextBox = null;
            this.PlanCodeTextbox.PreviousTextBox = null;
            this.PlanCodeTextbox.Size = new System.Drawing.Size(152, 20);
            this.PlanCodeTextbox.TabIndex = 3;
            this.PlanCodeTextbox.Text = "";
            this.PlanCodeTextbox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            // 
            // headerStyleLabel2
            // 
            this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel2.LabelText = "Plan Code:";
            this.headerStyleLabel2.Location = new System.Drawing.Point(2, 46);
            this.headerStyleLabel2.Name = "headerStyleLabel2";
            this.headerStyleLabel2.Size = new System.Drawing.Size(152, 22);
            this.headerStyleLabel2.TabIndex = 107;
            this.headerStyleLabel2.Text = "Plan Code:";
            this.headerStyleLabel2.ToolTip = "Primarily used for carrier reports and scrubbing as a field to match with the car" +
                "rier";
            // 
            // PlanCostTextbox
            // 
            this.PlanCostTextbox.Location = new System.Drawing.Point(206, 24);
            this.PlanCostTextbox.MaxLength = 50;
            this.PlanCostTextbox.Name = "PlanCostTextbox";
            this.PlanCostTextbox.NextTextBox = null;
            this.PlanCostTextbox.PreviousTextBox = null;
            this.PlanCostTextbox.Size = new System.Drawing.Size(106, 20);
            this.PlanCostTextbox.TabIndex = 2;
            this.PlanCostTextbox.Text = "0.00";
            this.PlanCostTextbox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.PlanCostTextbox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Money;
            // 
            // headerStyleLabel3
            // 
            this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel3.LabelText = "Plan Cost:";
            this.headerStyleLabel3.Location = new System.Drawing.Point(208, 0);
            this.headerStyleLabel3.Name = "headerStyleLabel3";
            this.headerStyleLabel3.Size = new System.Drawing.Size(104, 22);
            this.headerStyleLabel3.TabIndex = 109;
            this.headerStyleLabel3.Text = "Plan Cost:";
            this.headerStyleLabel3.ToolTip = null;
            // 
            // CommissionTextbox
            // 
            this.CommissionTextbox.Location = new System.Drawing.Point(156, 70);
            this.CommissionTextbox.MaxLength = 50;
            this.CommissionTextbox.Name = "CommissionTextbox";
            this.CommissionTextbox.NextTextBox = null;
            this.CommissionTextbox.PreviousTextBox = null;
            this.CommissionTextbox.Size = new System.Drawing.Size(154, 20);
            this.CommissionTextbox.TabIndex = 4;
            this.CommissionTextbox.Text = "0.00";
            this.CommissionTextbox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.CommissionTextbox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Money;
            // 
            // headerStyleLabel4
            // 
            this.headerStyleLabel4.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel4.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel4.LabelText = "Carrier Commission:";
            this.headerStyleLabel4.Location = new System.Drawing.Point(158, 46);
            this.headerStyleLabel4.Name = "headerStyleLabel4";
            this.headerStyleLabel4.Size = new System.Drawing.Size(154, 22);
            this.headerStyleLabel4.TabIndex = 111;
            this.headerStyleLabel4.Text = "Carrier Commission:";
            this.headerStyleLabel4.ToolTip = null;
            // 
            // headerStyleLabel5
            // 
            this.headerStyleLabel5.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel5.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel5.LabelText = "Description:";
            this.headerStyleLabel5.Location = new System.Drawing.Point(2, 94);
            this.headerStyleLabel5.Name = "headerStyleLabel5";
            this.headerStyleLabel5.Size = new System.Drawing.Size(214, 22);
            this.headerStyleLabel5.TabIndex = 112;
            this.headerStyleLabel5.Text = "Description:";
            this.headerStyleLabel5.ToolTip = null;
            // 
            // DescriptionTextbox
            // 
            this.DescriptionTextbox.Location = new System.Drawing.Point(2, 118);
            this.DescriptionTextbox.Multiline = true;
            this.DescriptionTextbox.Name = "DescriptionTextbox";
            this.DescriptionTextbox.Size = new System.Drawing.Size(212, 102);
            this.DescriptionTextbox.TabIndex = 5;
            this.DescriptionTextbox.Text = "";
            // 
            // CancelingButton
            // 
            this.CancelingButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.CancelingButton.BackColor = System.Drawing.SystemColors.Window;
            this.CancelingButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CancelingButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelingButton.Location = new System.Drawing.Point(216, 128);
            this.CancelingButton.Name = "CancelingButton";
            this.CancelingButton.Size = new System.Drawing.Size(96, 30);
            this.CancelingButton.TabIndex = 115;
            this.CancelingButton.Text = "Cancel";
            this.CancelingButton.Click += new System.EventHandler(this.CancelingButton_Click);
            // 
            // AddButton
            // 
            this.AddButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.AddButton.Location = new System.Drawing.Point(216, 96);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(96, 30);
            this.AddButton.TabIndex = 114;
            this.AddButton.Text = "Save";
            this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // EditPlan
            // 
            this.AcceptButton = this.AddButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this.CancelButton = this.CancelingButton;
            this.ClientSize = new System.Drawing.Size(312, 222);
            this.Controls.Add(this.CancelingButton);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.DescriptionTextbox);
            this.Controls.Add(this.CommissionTextbox);
            this.Controls.Add(this.PlanCostTextbox);
            this.Controls.Add(this.PlanCodeTextbox);
            this.Controls.Add(this.PlanNameTextbox);
            this.Controls.Add(this.headerStyleLabel5);
            this.Controls.Add(this.headerStyleLabel4);
            this.Controls.Add(this.headerStyleLabel3);
            this.Controls.Add(this.headerStyleLabel2);
            this.Controls.Add(this.headerStyleLabel1);
            this.Name = "EditPlan";
            this.Opacity = 1;
            this.Text = "Add/Edit Plan";
            this.ResumeLayout(false);

        }
		#endregion

        private void AddButton_Click(object sender, System.EventArgs e)
        {
            // The name is required, and cost and commission must read as numbers. A failing box
            // keeps the dialog open with focus on that box.
            if (this.PlanNameTextbox.Text.Length == 0) { MessageBox.Show("Plan Name is a required field"); this.PlanNameTextbox.Focus(); return; }
            if (!IsNumber(this.PlanCostTextbox.Text)) { MessageBox.Show("Plan Cost must be a number"); this.PlanCostTextbox.Focus(); return; }
            if (!IsNumber(this.CommissionTextbox.Text)) { MessageBox.Show("Carrier Commission must be a number"); this.CommissionTextbox.Focus(); return; }

            // This is reached only when all three checks pass, so the caller can read PlanInfo
            // without a parse failure.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Convert.ToDecimal under the current culture decides the result. In an English culture
        /// "12.50" gives true, while "", "abc" or a value beyond decimal's range throw and give
        /// false. Any other exception type is not caught.
        /// </summary>
        private static bool IsNumber(string text)
        {
            try { Convert.ToDecimal(text); return true; }
            catch (FormatException) { return false; }
            catch (OverflowException) { return false; }
        }

        /// <summary>
        /// The button also carries DialogResult.Cancel and is the form's CancelButton, so Escape
        /// ends the dialog the same way.
        /// </summary>
        private void CancelingButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
	}
}
