/*
 * A WPF button in the left pane that either logs out or opens the screen for its numeric menu id
 * as a main window tab. A click reads the keyboard modifiers to choose tab placement and builds
 * the matching control; most of these are GardadexBrowser pages built from Globals.Server and
 * Globals.Token. It then records the id in Globals.HelpMe, so a later help click opens help for
 * that item.
 */
namespace SelneRen
{
    using System;
    using System.Windows;
    using System.Windows.Forms;
    using ShellLib;

    public partial class LeftPaneMenuItem : System.Windows.Controls.Button
    { 
        private string heading = "";
        /// <summary>
        /// Public backing field for MenuID; the two-argument constructor writes it directly.
        /// </summary>
        public int menuId = 0;

        public LeftPaneMenuItem()
        {
            this.InitializeComponent();
        }

        public String Heading
        {
            get
            {
                return this.heading;
            }
            set
            {
                this.heading = value;
            }
        }

        public void LeftPaneMenuItem_Clicked(object sender, RoutedEventArgs e)
        {
            // Default with no modifier key: open a new tab and switch to it. ModifierKeys is
            // compared with ==, so a combination such as Shift+Ctrl matches neither branch below
            // and keeps these defaults.
            bool newTab = true;
            bool switchToThis = true;

            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
            {
                // With Shift, AddTab receives false for switchToThis and true for its last
                // argument.
                newTab = false;
                switchToThis = false;
            }
            else if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                // With Ctrl, a new tab is still opened but it is not brought to the front.
                switchToThis = false;
            }

            // Only case 84 replaces this value before it is used.
            string url = "http://";
            switch (this.menuId)
            {
                case 1:
                    // Logout returns early, so Globals.HelpMe keeps the id of the previous item.
                    Globals.MainWindow.IsLoggedIn = false;
                    return;
                case 4:
                    // Retail is added through Globals.AddTab rather than MainWindow.tabs.AddTab,
                    // and it receives the session token in its constructor.
                    SelneRen.Gardadex.Retail.Retail retail = new global::SelneRen.Gardadex.Retail.Retail(Globals.Token);
                    Globals.AddTab(this.Heading, retail, switchToThis, !newTab);
                    break;
                case 2:
                    SelneRen.Gardadex.Stats.StatsShell stats = new global::SelneRen.Gardadex.Stats.StatsShell();
                    Globals.MainWindow.tabs.AddTab(this.Heading, stats, switchToThis, !newTab);
                    break;
                case 3:
                    SelneRen.Gardadex.Shell.GardadexBrowser rbInternet = new SelneRen.Gardadex.Shell.GardadexBrowser(Globals.Server + "intranet/index.php?token=" + Globals.Token);
                    // Only this browser and the help browser send their NewBrowser and
                    // TransactionView events to the main window's handlers.
                    rbInternet.NewBrowser += new global::SelneRen.Gardadex.Shell.GardadexBrowser.NewBrowserHandler(Globals.MainWindow.OpenNewBrowser);
                    rbInternet.TransactionView += new global::SelneRen.Gardadex.Shell.GardadexBrowser.TransactionViewHandler(Globals.MainWindow.OpenTransactionView);
                    Globals.MainWindow.tabs.AddTab(this.Heading, rbInternet, switchToThis, !newTab);
                    break;
                case 7:
                    SelneRen.Gardadex.Shell.GardadexBrowser rb = new SelneRen.Gardadex.Shell.GardadexBrowser(Globals.Server + "gardadex_settings.php?token=" + Globals.Token);
                    Globals.MainWindow.tabs.AddTab(this.Heading, rb, switchToThis, !newTab);
                    break;
                case 8:
                    SelneRen.Gardadex.Shell.GardadexBrowser rbTimeClock = new SelneRen.Gardadex.Shell.GardadexBrowser(Globals.Server + "time_clock.php?token=" + Globals.Token);
                    Globals.MainWindow.tabs.AddTab(this.Heading, rbTimeClock, switchToThis, !newTab);
                    break;
                case 51:
                    SelneRen.Gardadex.Shell.GardadexBrowser rbTraining = new SelneRen.Gardadex.Shell.GardadexBrowser(Globals.Server + "training/index.php?token=" + Globals.Token);
                    Globals.MainWindow.tabs.AddTab(this.Heading, rbTraining, switchToThis, !newTab);
                    break;
                case 82:
                    SelneRen.Gardadex.Shell.GardadexBrowser rbTasklist = new SelneRen.Gardadex.Shell.GardadexBrowser(Globals.Server + "tasklist/index.php?token=" + Globals.Token);
                    Globals.MainWindow.tabs.AddTab(this.Heading, rbTasklist, switchToThis, !newTab);
                    break;
                case 84:
                    // HelpMe holds the id of the last item opened; after item 51, for example,
                    // this requests help.php?menu=51.
                    url = Globals.Server + "help.php?menu=" + Globals.HelpMe;
                    SelneRen.Gardadex.Shell.GardadexBrowser helpBrowser = new SelneRen.Gardadex.Shell.GardadexBrowser(url); 
                    helpBrowser.NewBrowser += new SelneRen.Gardadex.Shell.GardadexBrowser.NewBrowserHandler(Globals.MainWindow.OpenNewBrowser);
                    helpBrowser.TransactionView += new SelneRen.Gardadex.Shell.GardadexBrowser.TransactionViewHandler(Globals.MainWindow.OpenTransactionView);
                    // Help ignores the modifier keys and always passes false, false.
                    Globals.MainWindow.tabs.AddTab(this.Heading, helpBrowser, false, false);
                    // Returning here skips the HelpMe update, so help never records its own id 84.
                    return;
            }
            // Every case that breaks reaches this line, and so does an unmatched id, which opens
            // no tab but still sets HelpMe.
            Globals.HelpMe = this.menuId;
        }

        public int MenuID
        {
            set
            {
                this.menuId = value;
            }
            get
            {
                return this.menuId;
            }
        }


        /// <summary>
        /// Chains to the parameterless constructor first, so InitializeComponent runs before
        /// Heading and the id are set.
        /// </summary>
        public LeftPaneMenuItem(String Heading, int MenuId)
            : this()
        {
            this.Heading = Heading;
            this.menuId = MenuId;
        }
    }
}
