using System;
using System.Windows.Forms;
using ShellLib;

namespace SelneRen.Gardadex.Shell
{
	/// <summary>
	/// The GARDADEX embedded web browser for WinForms screens: GardadexBrowser's page calls over a
	/// System.Windows.Forms.WebBrowser.
	/// </summary>
	public class WebBrowser : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.WebBrowser browser;

		public bool Loading;

		string javascriptExecutionBuffer = null;

		string[] javascriptExecutionArgumentsBuffer = null;

		object callFunctionObject = null;

		public delegate void NewBrowserHandler(string Name, string URL, bool focus, bool overwrite);
		public event NewBrowserHandler NewBrowser;
		public void TriggerNewBrowser(string Name, string URL, bool focus, bool overwrite)
		{
			if (NewBrowser != null) {
				NewBrowser(Name, URL, focus, overwrite);
			}
		}

		public delegate void TransactionViewHandler(string TransactionID, bool focus, bool overwrite);
		public event TransactionViewHandler TransactionView;
		public void TriggerTransactionView(string TransactionID, bool focus, bool overwrite)
		{
			if (TransactionView != null) {
				TransactionView(TransactionID, focus, overwrite);
			}
		}

		public WebBrowser()
		{
			browser = new System.Windows.Forms.WebBrowser();
			browser.Dock = DockStyle.Fill;
			Controls.Add(browser);

			browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);

			// tells the browser how to resolve references to the C# script object.
			browser.ObjectForScripting = new GardadexBrowserScriptObject(this);
		}

		/// <summary>
		/// The object whose public methods page script calls through the script object.
		/// </summary>
		public object CallFunctionObject
		{
			get
			{
				return callFunctionObject;
			}
			set
			{
				callFunctionObject = value;
			}
		}

		/// <summary>
		/// Initiates navigation to a specified URL.
		/// </summary>
		public void Navigate(string url)
		{
			browser.Navigate(url);
			Loading = true;
		}

		/// <summary>
		/// Calls a specified JavaScript function with a given set of arguments; while a page loads,
		/// the call waits until it has loaded.
		/// </summary>
		public void ExecuteJavascript(string FunctionName, string[] Arguments)
		{
			if (Loading)
			{
				javascriptExecutionBuffer = FunctionName;
				javascriptExecutionArgumentsBuffer = Arguments;
			}
			else
			{
				try
				{
					if (Arguments == null || Arguments.Length == 0)
					{
						browser.Document.InvokeScript(FunctionName);
					}
					else
					{
						browser.Document.InvokeScript(FunctionName, Arguments);
					}
				}
				catch (Exception e)
				{
					Globals.HandleUnexpectedError(e);
					MessageBox.Show(e.Message + "\r\n" + e.ToString());
				}
			}
		}

		void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			Loading = false;
			if (javascriptExecutionBuffer != null)
			{
				ExecuteJavascript(javascriptExecutionBuffer, javascriptExecutionArgumentsBuffer);
				javascriptExecutionBuffer = null;
			}
		}
	}
}
