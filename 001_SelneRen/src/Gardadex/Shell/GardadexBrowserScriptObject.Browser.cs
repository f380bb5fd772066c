using System.Runtime.CompilerServices;

namespace SelneRen.Gardadex.Shell
{
	/// <summary>
	/// The script calls that reach the WPF GardadexBrowser.
	/// </summary>
	public partial class GardadexBrowserScriptObject
	{
		// Held as object, so that the WinForms WebBrowser can use this class where WPF does not load.
		private object gardadexBrowser = null;

		public GardadexBrowserScriptObject(GardadexBrowser browser)
		{
			gardadexBrowser = browser;
		}

		private GardadexBrowser Browser
		{
			get
			{
				return (GardadexBrowser)gardadexBrowser;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		partial void GardadexBrowserCallFunctionObject(ref object target)
		{
			target = Browser.CallFunctionObject;
		}

		/// <summary>
		/// Opens URL in a new browser tab named Name.
		/// </summary>
		public void NewBrowser(string Name, string URL, bool focus, bool overwrite)
		{
			Browser.TriggerNewBrowser(Name, URL, focus, overwrite);
		}

		/// <summary>
		/// Opens the transaction TransactionID.
		/// </summary>
		public void TransactionView(string TransactionID, bool focus, bool overwrite)
		{
			Browser.TriggerTransactionView(TransactionID, focus, overwrite);
		}

		/// <summary>
		/// Opens the e-contract TempConId.
		/// </summary>
		public void EContractOpen(string TempConId, bool focus, bool overwrite)
		{
			Browser.TriggerEContractOpen(TempConId, focus, overwrite);
		}
	}
}
