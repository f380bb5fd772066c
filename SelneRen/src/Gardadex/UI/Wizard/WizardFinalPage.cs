/*
 * Lays out a full-height page with a coloured band docked on the left and three labels to its
 * right. WizardForm reads WelcomePage to hide its header and drop its padding, and reads
 * FinishPage to turn Next into Finish.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ShellLib;

namespace SelneRen.Gardadex.UI
{
    /// <summary>
    /// A welcome or closing page: it fills the wizard without its header and shows its own
    /// title and two descriptions beside a coloured band.
    /// </summary>
    public class WizardFinalPage : WizardPageBase
    {
        private Panel bandPanel;
        private Label titleLabel;
        private Label descriptionLabel;
        private Label description2Label;
        private bool finishPage = false;
        private bool welcomePage = false;

        public WizardFinalPage()
        {
            InitializeComponent();
        }

        public string Description2
        {
            get { return description2Label.Text; }
            set { description2Label.Text = value; }
        }

        /// <summary>
        /// Next on this page reads Finish and raises the wizard's Finish event.
        /// </summary>
        public bool FinishPage
        {
            get { return finishPage; }
            set { finishPage = value; }
        }

        /// <summary>
        /// The page is shown over the whole wizard, without the header.
        /// </summary>
        public bool WelcomePage
        {
            get { return welcomePage; }
            set { welcomePage = value; }
        }

        /// <summary>
        /// The labels are filled before PageShown is raised. A handler that changes Title or
        /// Description there updates the wizard header, but these labels only change the next time
        /// the page is shown.
        /// </summary>
        protected internal override void OnPageShown(EventArgs e)
        {
            titleLabel.Text = Title;
            descriptionLabel.Text = Description;
            base.OnPageShown(e);
        }

        /// <summary>
        /// The labels start at x 176, which leaves 12 pixels clear of the 164-pixel band.
        /// </summary>
        private void InitializeComponent()
        {
            this.bandPanel = new System.Windows.Forms.Panel();
            this.titleLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.description2Label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bandPanel
            // 
            this.bandPanel.BackColor = Globals.LabelColor2;
            this.bandPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.bandPanel.Name = "bandPanel";
            this.bandPanel.Size = new System.Drawing.Size(164, 397);
            // 
            // titleLabel
            // 
            this.titleLabel.Font = new System.Drawing.Font("Times New Roman", 14F, System.Drawing.FontStyle.Bold);
            this.titleLabel.Location = new System.Drawing.Point(176, 16);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(390, 30);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold);
            this.descriptionLabel.Location = new System.Drawing.Point(176, 56);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(390, 40);
            // 
            // description2Label
            // 
            this.description2Label.Location = new System.Drawing.Point(176, 104);
            this.description2Label.Name = "description2Label";
            this.description2Label.Size = new System.Drawing.Size(390, 200);
            // 
            // WizardFinalPage
            // 
            this.Controls.Add(this.description2Label);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.bandPanel);
            this.Name = "WizardFinalPage";
            this.Size = new System.Drawing.Size(577, 397);
            this.ResumeLayout(false);
        }
    }
}
