// Merge note: GardadexBrowser (Shell/GardadexBrowser.xaml.cs) is still out of this branch's build
// ([Browser]). These are only the members of it that AutocompleteWebBrowser compiles against, so
// Retail builds here. Delete this file once [Browser] brings GardadexBrowser in.
namespace SelneRen.Gardadex.Shell
{
	public partial class GardadexBrowser : System.Windows.Controls.UserControl
	{
		protected System.Windows.Forms.WebBrowser browser;
		public string AuthenticationUsername;
		public string AuthenticationPassword;

		public string Url
		{
			get { return browser.Url.ToString(); }
		}

		public void Initialize()
		{
		}

		public void Navigate(string url)
		{
			browser.Navigate(url);
		}
	}
}
