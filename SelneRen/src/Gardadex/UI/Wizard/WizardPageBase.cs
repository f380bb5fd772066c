using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.UI
{
    /// <summary>
    /// One page of a WizardForm: its title and description are shown in the wizard's header.
    /// </summary>
    public class WizardPageBase : UserControl
    {
        private string title = "";
        private string description = "";
        private int index = 0;
        private WizardForm wizardPageParent = null;

        /// <summary>
        /// Raised when Next (or Finish) is clicked on this page; set Cancel to stay on it.
        /// </summary>
        public event CancelEventHandler NextClicked;

        /// <summary>
        /// Raised each time the wizard shows this page.
        /// </summary>
        public event EventHandler PageShown;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public WizardForm WizardPageParent
        {
            get { return wizardPageParent; }
            set { wizardPageParent = value; }
        }

        protected internal virtual void OnNextClicked(CancelEventArgs e)
        {
            if (NextClicked != null)
            {
                NextClicked(this, e);
            }
        }

        protected internal virtual void OnPageShown(EventArgs e)
        {
            if (PageShown != null)
            {
                PageShown(this, e);
            }
        }
    }
}
