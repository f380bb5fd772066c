using ShellLib;

namespace SelneRen.Gardadex.Stats
{
	public partial class StatsShell
	{
		/// <summary>
		/// A menu entry with no screen of its own is a page of the server, shown in a browser with
		/// the session's token.
		/// </summary>
		partial void ShowWebPage(StatsMenuItem item)
		{
			SelneRen.Gardadex.Shell.WebBrowser browser = new SelneRen.Gardadex.Shell.WebBrowser();
			ShowScreen(browser);
			browser.Navigate(Globals.Server + item.Url + (item.Url.IndexOf('?') >= 0 ? "&" : "?") + "token=" + Globals.Token);
		}
	}
}
