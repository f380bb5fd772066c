/*
 * Base Windows Forms user control for Gardadex screens: Print and PrintPreview only show a message
 * box and Closed does nothing unless a subclass overrides them.
 */
namespace SelneRen.Gardadex.Shell
{
    using System.Windows.Forms;
    using IGardadex_Interface;

    public class GardadexControl : UserControl, INotifyOnClosed
    {
        public SelneRen.Gardadex.GeneralPurposeClasses.GardadexFormHost ParentForm;

        public virtual void Print()
        {
            MessageBox.Show("Unable to print");
        }

        public virtual void PrintPreview()
        {
            MessageBox.Show("Print Preview unavailable");
        }

        public virtual void Closed() { }
    }

}
