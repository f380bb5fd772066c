/*
 * Shows or hides menu entries already placed in stackPanel rather than creating them: ClearButtons
 * collapses every child, then each AddButton call reveals the items whose menuId matches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SelneRen.Gardadex.Shell
{
    /// <summary>
    /// Interaction logic for LeftPaneMenu.xaml
    /// </summary>
    public partial class LeftPaneMenu : System.Windows.Controls.UserControl
    {
        public LeftPaneMenu()
        {
            InitializeComponent();
        }

        public void LeftPaneMenuLoaded(object sender, RoutedEventArgs e)
        {
        }

        public void AddButton(string name, int MenuId)
        {
            // Invoke blocks the caller until the delegate has run on the control's UI thread, so
            // AddButton can be called from worker threads.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.SendOrPostCallback(delegate(object b)
            {
                UnsafeAddButton(name, MenuId);
            }), null);    
        }

        private void UnsafeAddButton(string name, int MenuId)
        {
            foreach (UIElement c in stackPanel.Children)
            {
                // Children that are not LeftPaneMenuItem are skipped; every matching item is
                // shown, and an unmatched id changes nothing.
                if (c is LeftPaneMenuItem)
                {
                    LeftPaneMenuItem m = (LeftPaneMenuItem)c;

                    if (m.menuId == MenuId)
                    {
                        m.Visibility = Visibility.Visible; // we just find the button and make it visible
                    }
                }
            }
        }        

        public void ClearButtons()
        {
            // Unlike AddButton, this is not routed through the Dispatcher, so it must be called on
            // the UI thread.
            foreach (UIElement c in stackPanel.Children)
            {
                c.Visibility = Visibility.Collapsed;
            }
        }
    }
}
