using System;
using System.Reflection;
using System.Runtime.InteropServices;
using ShellLib;

namespace SelneRen.Gardadex.Shell
{
	/// <summary>
	/// What page script reaches through window.external in a GARDADEX browser: the WPF
	/// GardadexBrowser or the WinForms WebBrowser. The parts that need GardadexBrowser are in
	/// GardadexBrowserScriptObject.Browser.cs.
	/// </summary>
	[ComVisible(true)]
	public partial class GardadexBrowserScriptObject
	{
		private WebBrowser webBrowser = null;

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
					GardadexBrowserCallFunctionObject(ref target);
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
		partial void GardadexBrowserCallFunctionObject(ref object target);
	}
}
