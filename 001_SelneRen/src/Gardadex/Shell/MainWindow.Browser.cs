namespace SelneRen.Gardadex.Shell
{
    /// <summary>
    /// The shell's embedded web pages.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Opens URL in a new browser tab; its own new-window requests come back here.
        /// </summary>
        public void OpenNewBrowser(string Name, string URL, bool focus, bool overwrite)
        {
            GardadexBrowser browser = new GardadexBrowser(URL);
            browser.NewBrowser += new GardadexBrowser.NewBrowserHandler(OpenNewBrowser);
            tabs.AddTab(Name, browser, focus, overwrite);
        }
    }
}
