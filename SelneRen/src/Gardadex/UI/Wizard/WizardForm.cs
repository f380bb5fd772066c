/*
 * Shows one page of an ordered list at a time, chosen by pageIndex. OnLoad shows the first page;
 * after that, Back and Next go through the PageIndex setter, which shows the new page again once
 * the control exists. Next first lets the page veto the click through OnNextClicked; a finish page
 * then raises Finish instead of moving on. Cancel raises Cancel, may ask the handler's question,
 * and raises WizardClosed only when the user confirms or no question is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelneRen.Gardadex.UI
{
    /// <summary>
    /// Steps through its Pages one at a time under a header with the page's title and description,
    /// with Back, Next (Finish on a finish page) and Cancel buttons.
    /// </summary>
    public class WizardForm : UserControl
    {
        #region Events
        public delegate void WizardNextEventHandler(object sender, EventNextArgs e);
        public delegate void WizardCancelEventHandler(object sender, EventWizardCancelArgs e);

        /// <summary>
        /// Sent with Finish.
        /// </summary>
        public class EventNextArgs : EventArgs
        {
        }

        /// <summary>
        /// Sent with Cancel; a Message set by a handler is asked as a Yes/No question before the
        /// wizard closes.
        /// </summary>
        public class EventWizardCancelArgs : EventArgs
        {
            private string message = "";

            public string Message
            {
                get { return message; }
                set { message = value; }
            }
        }

        /// <summary>
        /// Raised when Next is clicked on a finish page and the page lets it go on.
        /// </summary>
        public event WizardNextEventHandler Finish;

        /// <summary>
        /// Raised when Cancel is clicked, before the question.
        /// </summary>
        public event WizardCancelEventHandler Cancel;

        /// <summary>
        /// Raised when the wizard is cancelled and the user confirms it.
        /// </summary>
        public event EventHandler WizardClosed;
        #endregion

        private List<WizardPageBase> pages = new List<WizardPageBase>();
        /// <summary>
        /// An index outside the list makes ShowPage return early, so the page shown before stays on
        /// screen.
        /// </summary>
        private int pageIndex = 0;
        private Panel headerPanel;
        private Label titleLabel;
        private Label descriptionLabel;
        private Label headerLine;
        private Panel pagePanel;
        private Panel buttonPanel;
        private Label buttonLine;
        private AquaButton backButton;
        private AquaButton nextButton;
        private AquaButton cancelButton;

        public WizardForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is the live list, not a copy. Pages added after load appear only once PageIndex is
        /// set or Next reaches them.
        /// </summary>
        public List<WizardPageBase> Pages
        {
            get { return pages; }
        }

        /// <summary>
        /// The page shown; setting it once the wizard is loaded shows that page.
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                pageIndex = value;
                // Before the control is created, the index is only stored; OnLoad shows that page
                // later.
                if (Created)
                {
                    ShowPage();
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ShowPage();
        }

        /// <summary>
        /// Puts the current page in the page area, raises its PageShown and then shows its title and
        /// description, so a PageShown handler may still change them.
        /// </summary>
        private void ShowPage()
        {
            if (pageIndex < 0 || pageIndex >= pages.Count)
            {
                return;
            }
            WizardPageBase page = pages[pageIndex];
            bool welcome = page is WizardFinalPage && ((WizardFinalPage)page).WelcomePage;

            pagePanel.SuspendLayout();
            // The previous page is taken out of the panel, so the panel holds at most one page at
            // a time.
            pagePanel.Controls.Clear();
            page.Dock = DockStyle.Fill;
            // Ordinary pages get an 8-pixel side margin; welcome pages fill the area edge to edge
            // because the header is hidden.
            pagePanel.Padding = welcome ? new Padding(0) : new Padding(8, 0, 8, 0);
            pagePanel.Controls.Add(page);
            pagePanel.ResumeLayout();
            headerPanel.Visible = !welcome;

            page.OnPageShown(EventArgs.Empty);
            titleLabel.Text = page.Title;
            descriptionLabel.Text = page.Description;

            // Back is disabled on the first page and enabled on every later page.
            backButton.Enabled = pageIndex > 0;
            nextButton.Text = IsFinishPage(page) ? "Finish" : "Next";
        }

        private static bool IsFinishPage(WizardPageBase page)
        {
            return page is WizardFinalPage && ((WizardFinalPage)page).FinishPage;
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            if (pageIndex > 0)
            {
                PageIndex = pageIndex - 1;
            }
        }

        /// <summary>
        /// The page may cancel with NextClicked; otherwise a finish page raises Finish and any
        /// other page moves to the next one.
        /// </summary>
        private void nextButton_Click(object sender, EventArgs e)
        {
            // pageIndex must be valid here; with an empty Pages list this indexing throws.
            WizardPageBase page = pages[pageIndex];
            CancelEventArgs args = new CancelEventArgs();
            page.OnNextClicked(args);
            if (args.Cancel)
            {
                return;
            }
            // A finish page never advances, even when pages follow it.
            if (IsFinishPage(page))
            {
                if (Finish != null)
                {
                    Finish(this, new EventNextArgs());
                }
            }
            else if (pageIndex < pages.Count - 1)
            {
                PageIndex = pageIndex + 1;
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            EventWizardCancelArgs args = new EventWizardCancelArgs();
            if (Cancel != null)
            {
                Cancel(this, args);
            }
            // A null or empty Message closes without asking. Answering No keeps the wizard open
            // and raises no WizardClosed.
            if (args.Message != null && args.Message.Length > 0 &&
                MessageBox.Show(args.Message, "Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // The wizard does not hide or remove itself; that is left to WizardClosed handlers.
            if (WizardClosed != null)
            {
                WizardClosed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// pagePanel is added first, so it is docked last and fills the space between the header
        /// and the button bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.headerPanel = new System.Windows.Forms.Panel();
            this.titleLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.headerLine = new System.Windows.Forms.Label();
            this.pagePanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonLine = new System.Windows.Forms.Label();
            this.backButton = new SelneRen.Gardadex.UI.AquaButton();
            this.nextButton = new SelneRen.Gardadex.UI.AquaButton();
            this.cancelButton = new SelneRen.Gardadex.UI.AquaButton();
            this.headerPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.Color.White;
            this.headerPanel.Controls.Add(this.descriptionLabel);
            this.headerPanel.Controls.Add(this.titleLabel);
            this.headerPanel.Controls.Add(this.headerLine);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(577, 64);
            // 
            // titleLabel
            // 
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold);
            this.titleLabel.Location = new System.Drawing.Point(16, 8);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(545, 18);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(32, 28);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(529, 32);
            // 
            // headerLine
            // 
            this.headerLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headerLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.headerLine.Name = "headerLine";
            this.headerLine.Size = new System.Drawing.Size(577, 2);
            // 
            // pagePanel
            // 
            this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pagePanel.Name = "pagePanel";
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.backButton);
            this.buttonPanel.Controls.Add(this.nextButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.buttonLine);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(577, 47);
            // 
            // buttonLine
            // 
            this.buttonLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buttonLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonLine.Name = "buttonLine";
            this.buttonLine.Size = new System.Drawing.Size(577, 2);
            // 
            // backButton
            // 
            this.backButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.backButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
            this.backButton.Location = new System.Drawing.Point(305, 10);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(80, 28);
            this.backButton.TabIndex = 0;
            this.backButton.Text = "Back";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.nextButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
            this.nextButton.Location = new System.Drawing.Point(389, 10);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(80, 28);
            this.nextButton.TabIndex = 1;
            this.nextButton.Text = "Next";
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelButton.Location = new System.Drawing.Point(485, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 28);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // WizardForm
            // 
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "WizardForm";
            this.Size = new System.Drawing.Size(577, 444);
            this.headerPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
