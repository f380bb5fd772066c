using System.Windows.Forms;
using SelneRen.Gardadex.Shell;
using SelneRen.IGardadex_Interface;

namespace SelneRen.Gardadex.GeneralPurposeClasses
{
    /// <summary>
    /// Non-top-level form that holds a GardadexControl inside a tab of the shell.
    /// </summary>
    public class GardadexFormHost : Form, INotifyOnClosed
    {
        // Held as object so that loading this form never needs the WPF assemblies.
        private object parentTabItem = null;

        /// <summary>
        /// The shell's tab that shows this form.
        /// </summary>
        public System.Windows.Controls.TabItem ParentTabItem
        {
            get { return (System.Windows.Controls.TabItem)parentTabItem; }
            set { parentTabItem = value; }
        }

        /// <summary>
        /// Tells the hosted GardadexControls that their tab was closed.
        /// </summary>
        public void Closed()
        {
            foreach (Control control in Controls)
            {
                if (control is GardadexControl)
                {
                    ((GardadexControl)control).Closed();
                }
            }
        }
    }
}
