/*
 * Settings user control whose code-behind loads its XAML layout and shows a Yes/No dialog asking
 * to confirm deletion of the active CD-Key.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
namespace SelneRen.Gardadex.Shell.Settings
{
    public partial class SettingsShell : UserControl
    {
        public SettingsShell()
        {
            InitializeComponent(); // <- Calls generated code from XAML file

        }

        /// <summary>
        /// The (object, RoutedEventArgs) signature matches RoutedEventHandler, so this can handle
        /// routed events such as a button click.
        /// </summary>
        public void DeleteActiveKey(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("this will perminantly delete the active CD-Key, and can not be undone.\n Would you like to Continue?", "Delete CD-Key?", MessageBoxButton.YesNo);

        }
    }
}
