using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using SelneRen.Gardadex.CDKey;
using SelneRen.Gardadex.Shell.Autoupdate;
using ShellLib;
using Forms = System.Windows.Forms;

namespace SelneRen.Gardadex.Shell
{
    /// <summary>
    /// The shell window: the login panel while logged out; the left menu and the tabs once logged in.
    /// </summary>
    public partial class MainWindow : Window
    {
        public static readonly DependencyProperty CurrentCDKeyProperty =
            DependencyProperty.Register("CurrentCDKey", typeof(CDKeyObject), typeof(MainWindow), new FrameworkPropertyMetadata(null));

        private bool isLoggedIn = false;

        public MainWindow()
        {
            InitializeComponent();
            if (Globals.SmallIconFileName != null && System.IO.File.Exists(Globals.SmallIconFileName))
            {
                this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(Globals.SmallIconFileName));
            }
            if (CDKeys.Keys.Count > 0)
            {
                CurrentCDKey = CDKeys.Keys[0];
            }
        }

        /// <summary>
        /// The CD key chosen on the login panel.
        /// </summary>
        public CDKeyObject CurrentCDKey
        {
            get { return (CDKeyObject)GetValue(CurrentCDKeyProperty); }
            set { SetValue(CurrentCDKeyProperty, value); }
        }

        /// <summary>
        /// True shows the menu and tabs and loads the user's menu; false closes every tab and
        /// shows the login panel again.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return isLoggedIn; }
            set
            {
                isLoggedIn = value;
                if (value)
                {
                    loginDialog.Visibility = Visibility.Collapsed;
                    mainPanel.Visibility = Visibility.Visible;
                    LoadMenu();
                }
                else
                {
                    tabs.ClearTabs();
                    leftPaneMenu.ClearButtons();
                    mainPanel.Visibility = Visibility.Collapsed;
                    loginDialog.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Asks the server for the user's menu and shows an item for each menu_item it names.
        /// </summary>
        private void LoadMenu()
        {
            try
            {
                XmlTextReader xmlReader = Globals.uploadDataGetXml(false, false, "get_menu.php", new NameValueCollection());
                while (xmlReader.Read())
                {
                    if (xmlReader.Name == "menu_item" && xmlReader.IsStartElement())
                    {
                        leftPaneMenu.AddButton(xmlReader.GetAttribute("name"), Convert.ToInt32(xmlReader.GetAttribute("menu_id")));
                    }
                    else if (xmlReader.Name == "error" && xmlReader.IsStartElement())
                    {
                        MessageBox.Show(xmlReader.ReadString());
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleExpectedError(ex, "Menu", "Unable to load the menu\n" + ex.Message);
            }
        }

        /// <summary>
        /// Tells the user that version newVersion is out and, if wanted, downloads its installer from
        /// the store server and starts it; the program then closes so that it can be replaced. A
        /// required version can't be skipped: refusing it closes the program.
        /// </summary>
        public void PerformUpdate(string newVersion, bool required)
        {
            string message = "Version " + newVersion + " of " + Globals.BrandedProgramName + " is available.";
            if (required)
            {
                message += "\nThis version is required: " + Globals.BrandedProgramName + " closes if you don't install it.";
            }
            if (MessageBox.Show(message + "\n\nDownload and install it now?", Globals.BrandedProgramName,
                MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
            {
                DownloadDialog download = new DownloadDialog(Globals.Server + "autoupdate/setup.php?version=" + Uri.EscapeDataString(newVersion)
                    + "&token=" + Globals.Token, false, null, Globals.BrandedProgramName + "Setup.exe");
                AddSubWindow(download, null, true);
                if (download.DialogResult == Forms.DialogResult.OK)
                {
                    Close();
                    return;
                }
            }
            if (required)
            {
                Close();
            }
        }

        /// <summary>
        /// Opens URL in a new browser tab; its own new-window and transaction requests come back here.
        /// </summary>
        public void OpenNewBrowser(string Name, string URL, bool focus, bool overwrite)
        {
            GardadexBrowser browser = new GardadexBrowser(URL);
            browser.NewBrowser += new GardadexBrowser.NewBrowserHandler(OpenNewBrowser);
            browser.TransactionView += new GardadexBrowser.TransactionViewHandler(OpenTransactionView);
            tabs.AddTab(Name, browser, focus, overwrite);
        }

        /// <summary>
        /// Shows a completed transaction in a tab, when a page asks for it.
        /// </summary>
        public void OpenTransactionView(string TransactionID, bool focus, bool overwrite)
        {
            tabs.AddTab("Transaction " + TransactionID, new SelneRen.Gardadex.Stats.TransactionView(TransactionID), focus, overwrite);
        }

        public void ShowSettings()
        {
            AddSubWindow(new Settings.Settings(), null, true);
        }

        public void AddSubWindow(Forms.Form sub, Forms.Control owner)
        {
            AddSubWindow(sub, owner, false);
        }

        /// <summary>
        /// Shows a WinForms form owned by this window, centred over owner when given; modal waits
        /// until it is closed.
        /// </summary>
        public void AddSubWindow(Forms.Form sub, Forms.Control owner, bool modal)
        {
            Forms.NativeWindow ownerWindow = new Forms.NativeWindow();
            ownerWindow.AssignHandle(new WindowInteropHelper(this).Handle);
            if (owner != null && owner.IsHandleCreated)
            {
                System.Drawing.Rectangle area = owner.RectangleToScreen(owner.ClientRectangle);
                sub.StartPosition = Forms.FormStartPosition.Manual;
                sub.Location = new System.Drawing.Point(area.Left + (area.Width - sub.Width) / 2, area.Top + (area.Height - sub.Height) / 2);
            }
            else
            {
                sub.StartPosition = Forms.FormStartPosition.CenterParent;
            }
            try
            {
                if (modal)
                {
                    sub.ShowDialog(ownerWindow);
                }
                else
                {
                    sub.Show(ownerWindow);
                }
            }
            finally
            {
                if (modal)
                {
                    ownerWindow.ReleaseHandle();
                }
            }
        }
    }
}
