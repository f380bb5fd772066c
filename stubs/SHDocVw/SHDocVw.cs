// Stand-in for SHDocVw, the COM interop assembly of Internet Explorer's "Microsoft Internet
// Controls" (made by tlbimp from ieframe.dll, Windows only). It holds only the members that
// AutocompleteWebBrowser uses; nothing implements them here, as no IE exists off Windows.
namespace SHDocVw
{
	/// <summary>
	/// The IE browser object's automation interface.
	/// </summary>
	public interface IWebBrowser2
	{
		/// <summary>
		/// Whether the browser is registered as a top-level browser, so pop-ups can target it.
		/// </summary>
		bool RegisterAsBrowser { get; set; }

		/// <summary>
		/// The automation object of the browser, handed back to IE for a new window.
		/// </summary>
		object Application { get; }
	}

	/// <summary>
	/// Raised before IE opens a new window; ppDisp may be set to the browser that is to show it.
	/// </summary>
	public delegate void DWebBrowserEvents2_NewWindow3EventHandler(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl);

	/// <summary>
	/// The browser's events.
	/// </summary>
	public interface DWebBrowserEvents2_Event
	{
		event DWebBrowserEvents2_NewWindow3EventHandler NewWindow3;
	}

	/// <summary>
	/// The WebBrowser coclass interface.
	/// </summary>
	public interface WebBrowser : IWebBrowser2, DWebBrowserEvents2_Event
	{
	}
}
