/*
 * Shows a message in a modal dialog owned by the main window. Show blocks on the main window's
 * dispatcher until the dialog closes, so it can be called from any thread; the text setter evens
 * out line endings first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ShellLib;

namespace SelneRen.Gardadex.Shell
{
    /// <summary>
    /// Interaction logic for ErrorShow.xaml
    /// </summary>
    public partial class ErrorShow : Window
    {
        public ErrorShow()
        {
            InitializeComponent();
        }
        public ErrorShow(string showthis):this()
        {
            Text = showthis;
        }
        string Text
        {
            set
            {
                string str= value;
                // Collapsing CRLF to LF before expanding every LF keeps existing pairs intact, so
                // "a\r\nb\nc" becomes "a\r\nb\r\nc", not "a\r\r\nb\r\nc".
                str = str.Replace("\r\n", "\n");
                str = str.Replace("\n", "\r\n");

                textBox1.Text = str;
            }
        }
        static public void Show(string showthis )
        {
            ShellLib.Globals.MainWindow.Dispatcher.Invoke(DispatcherPriority.Normal,
                new ShellLib.Globals.SingleStringArgument(ShowUSE_ONLY_FROM_STA_THREAD), 
                showthis);
        }

        static void ShowUSE_ONLY_FROM_STA_THREAD(string showthis)
        {
            ErrorShow win = new ErrorShow();
            win.Text = showthis;
            // CenterOwner in the XAML centres the window over the main window.
            win.Owner = ShellLib.Globals.MainWindow;
            win.Dispatcher.Invoke(DispatcherPriority.Normal, 
                new ShellLib.Globals.NoArgumentReturnsNullableBoolDelegate(win.ShowDialog)); 
        }
    }
}
