using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ShellLib;

namespace SelneRen.Gardadex.Shell
{
	/// <summary>
	/// What page script reaches through window.external in a GARDADEX browser: the WPF
	/// GardadexBrowser or the WinForms WebBrowser.
	/// </summary>
	[ComVisible(true)]
	public class GardadexBrowserScriptObject
	{
		private WebBrowser webBrowser = null;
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

		public GardadexBrowserScriptObject(WebBrowser browser)
		{
			webBrowser = browser;
		}

		/// <summary>
		/// Calls the public method FunctionName(string) of the browser's CallFunctionObject with the
		/// url-encoded argument string, which the method decodes itself.
		/// </summary>
		public void CallFunction(string FunctionName, string UrlEncodedArguments)
		{
			try
			{
				object target = null;
				if (webBrowser != null)
				{
					target = webBrowser.CallFunctionObject;
				}
				else
				{
					target = GardadexBrowserCallFunctionObject();
				}
				MethodInfo method = target.GetType().GetMethod(FunctionName, new Type[] { typeof(string) });
				method.Invoke(target, new object[] { UrlEncodedArguments });
			}
			catch (Exception e)
			{
				Globals.HandleUnexpectedError(e, "Page call to " + FunctionName);
			}
		}

		/// <summary>
		/// Gives the GardadexBrowser's CallFunctionObject.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private object GardadexBrowserCallFunctionObject()
		{
			return Browser.CallFunctionObject;
		}

		/// <summary>
		/// Opens URL in a new browser tab named Name.
		/// </summary>
		public void NewBrowser(string Name, string URL, bool focus, bool overwrite)
		{
			if (webBrowser != null)
			{
				webBrowser.TriggerNewBrowser(Name, URL, focus, overwrite);
			}
			else
			{
				GardadexBrowserNewBrowser(Name, URL, focus, overwrite);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GardadexBrowserNewBrowser(string Name, string URL, bool focus, bool overwrite)
		{
			Browser.TriggerNewBrowser(Name, URL, focus, overwrite);
		}

		/// <summary>
		/// Opens the transaction TransactionID.
		/// </summary>
		public void TransactionView(string TransactionID, bool focus, bool overwrite)
		{
			if (webBrowser != null)
			{
				webBrowser.TriggerTransactionView(TransactionID, focus, overwrite);
			}
			else
			{
				GardadexBrowserTransactionView(TransactionID, focus, overwrite);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GardadexBrowserTransactionView(string TransactionID, bool focus, bool overwrite)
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
