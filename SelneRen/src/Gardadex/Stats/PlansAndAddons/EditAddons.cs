/*
 * Shows a dialog for entering an addon's name and description, up to 50 characters each, and
 * returns them through AddonInfo. The constructor that takes a record fills both boxes from it and
 * keeps its values as the originals, while the parameterless one starts blank with null originals.
 * Save closes with OK only when the name is not empty, and Cancel or Escape closes with Cancel.
 * The caller then reads AddonInfo, which copies the box text into the record.
 */
namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
    using SelneRen.Gardadex.UI;


	public class EditAddons : FadeInForm
	{
        private HeaderStyleLabel headerStyleLabel2;
        private HeaderStyleLabel headerStyleLabel1;
        private AquaButton CancelingButton;
        private AquaButton AddButton;
        private TextBoxChain DescriptionTextbox;
        private TextBoxChain AddonNameTextbox;

        /// <summary>
        /// These are copies taken at construction. The AddonInfo getter overwrites the record's own
        /// Name and Description, so these fields hold the only pre-edit values left.
        /// </summary>
        private string originalAddonName;
        private string originalAddonDescription;

        public string OriginalAddonName
        {
            get { return originalAddonName; }
        }

        public string OriginalAddonDescription
        {
            get { return originalAddonDescription; }
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;

		public EditAddons()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
		}

       public EditAddons(AddonInfo addonInfo) : this()
        {
            this.AddonNameTextbox.Text = addonInfo.Name;
            this.DescriptionTextbox.Text = addonInfo.Description;
            this.addonInfo = addonInfo;
            if (this.addonInfo != null)
            {
                this.originalAddonName = addonInfo.Name;
                this.originalAddonDescription = addonInfo.Description;
            }
        }

        private AddonInfo addonInfo;
        /// <summary>
        /// Every read writes the current box text into the held record and returns that same
        /// object. With no record, the first read builds one from the two boxes, passing null for
        /// the first two arguments, and stores it. Later reads update that stored record instead of
        /// building another.
        /// </summary>
        public AddonInfo AddonInfo
        {
            get
            {
                if (this.addonInfo != null)
                {
                    this.addonInfo.Name = this.AddonNameTextbox.Text;
                    this.addonInfo.Description = this.DescriptionTextbox.Text;
                    return this.addonInfo;
                }
                else
                {
                    this.addonInfo = new AddonInfo(null,null,this.AddonNameTextbox.Text,this.DescriptionTextbox.Text);
                    return this.addonInfo;
                }
            }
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
            this.DescriptionTextbox = new SelneRen.Gardadex.UI.TextBoxChain();
            this.AddonNameTextbox = new SelneRen.Gardadex.UI.TextBoxChain();
            this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.CancelingButton = new SelneRen.Gardadex.UI.AquaButton();
            this.AddButton = new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            // 
            // DescriptionTextbox
            // 
            this.DescriptionTextbox.Location = new System.Drawing.Point(0, 70);
            this.DescriptionTextbox.MaxLength = 50;
            this.DescriptionTextbox.Multiline = true;
            this.DescriptionTextbox.Name = "DescriptionTextbox";
            this.DescriptionTextbox.NextTextBox = null;
            this.DescriptionTextbox.PreviousTextBox = null;
            this.DescriptionTextbox.Size = new System.Drawing.Size(304, 152);
            this.DescriptionTextbox.TabIndex = 112;
            this.DescriptionTextbox.Text = "";
            this.DescriptionTextbox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            // 
            // AddonNameTextbox
            // 
            this.AddonNameTextbox.Location = new System.Drawing.Point(0, 26);
            this.AddonNameTextbox.MaxLength = 50;
            this.AddonNameTextbox.Name = "AddonNameTextbox";
            this.AddonNameTextbox.NextTextBox = null;
            this.AddonNameTextbox.PreviousTextBox = null;
            this.AddonNameTextbox.Size = new System.Drawing.Size(205, 20);
            this.AddonNameTextbox.TabIndex = 110;
            this.AddonNameTextbox.Text = "";
            this.AddonNameTextbox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            // 
            // headerStyleLabel2
            // 
            this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel2.LabelText = "Description:";
            this.headerStyleLabel2.Location = new System.Drawing.Point(0, 46);
            this.headerStyleLabel2.Name = "headerStyleLabel2";
            this.headerStyleLabel2.Size = new System.Drawing.Size(205, 22);
            this.headerStyleLabel2.TabIndex = 113;
            this.headerStyleLabel2.Text = "Description:";
            this.headerStyleLabel2.ToolTip = null;
            // 
            // headerStyleLabel1
            // 
            this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel1.LabelText = "Addon Name:";
            this.headerStyleLabel1.Location = new System.Drawing.Point(0, 2);
            this.headerStyleLabel1.Name = "headerStyleLabel1";
            this.headerStyleLabel1.Size = new System.Drawing.Size(206, 22);
            this.headerStyleLabel1.TabIndex = 111;
            this.headerStyleLabel1.Text = "Addon Name:";
            this.headerStyleLabel1.ToolTip = null;
            // 
            // CancelingButton
            // 
            this.CancelingButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.CancelingButton.BackColor = System.Drawing.SystemColors.Window;
            this.CancelingButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CancelingButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelingButton.Location = new System.Drawing.Point(208, 36);
            this.CancelingButton.Name = "CancelingButton";
            this.CancelingButton.Size = new System.Drawing.Size(96, 30);
            this.CancelingButton.TabIndex = 119;
            this.CancelingButton.Text = "Cancel";
            this.CancelingButton.Click += new System.EventHandler(this.CancelingButton_Click);
            // 
            // AddButton
            // 
            this.AddButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.AddButton.Location = new System.Drawing.Point(208, 4);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(96, 30);
            this.AddButton.TabIndex = 118;
            this.AddButton.Text = "Save";
            this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // EditAddons
            // 
            this.AcceptButton = this.AddButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this.CancelButton = this.CancelingButton;
            this.ClientSize = new System.Drawing.Size(306, 228);
            this.Controls.Add(this.CancelingButton);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.DescriptionTextbox);
            this.Controls.Add(this.AddonNameTextbox);
            this.Controls.Add(this.headerStyleLabel2);
            this.Controls.Add(this.headerStyleLabel1);
            this.Name = "EditAddons";
            this.Opacity = 1;
            this.Text = "Add/Edit Addon";
            this.ResumeLayout(false);

        }
		#endregion

        private void AddButton_Click(object sender, System.EventArgs e)
        {
            // Only an empty name is refused, so a name made of spaces passes. Returning early
            // leaves DialogResult unset, which keeps the dialog open.
            if (this.AddonNameTextbox.Text.Length == 0) { MessageBox.Show("Addon Name is a Required field"); this.AddonNameTextbox.Focus(); return; }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CancelingButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
	}
}
