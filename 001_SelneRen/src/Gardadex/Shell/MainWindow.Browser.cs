namespace SelneRen.Gardadex.Shell
{
    /// <summary>
    /// The shell's embedded web pages.
    /// </summary>
    public partial class MainWindow
    {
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
    }
}
