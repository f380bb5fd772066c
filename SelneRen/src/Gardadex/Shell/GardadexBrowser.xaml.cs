using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using SelneRen.Gardadex.Shell;
using SelneRen.Gardadex.Shell.Autoupdate;
using ShellLib;

namespace SelneRen.Gardadex.Shell
{

	/// <summary>
	/// The GARDADEX embedded web browser.
	/// </summary>
	public partial class GardadexBrowser : System.Windows.Controls.UserControl, IDisposable
	{

		public delegate void EContractOpenHandler(
			string TempConId, bool focus, bool overwrite);
		public event EContractOpenHandler EContractOpen;
		public void TriggerEContractOpen(string TempConId, bool focus, bool overwrite)
		{
			if (EContractOpen != null) {
				EContractOpen(TempConId, focus, overwrite);
			}
		}

		public delegate void NewBrowserHandler(string Name, string URL, bool focus, bool overwrite);
		public event NewBrowserHandler NewBrowser;
		public void TriggerNewBrowser(string Name, string URL, bool focus, bool overwrite)
		{
			if (NewBrowser != null) {
				NewBrowser(Name, URL, focus, overwrite);
			}
		}
			
		public delegate void TransactionViewHandler(
			string TransactionID, bool focus, bool overwrite);
		public event TransactionViewHandler TransactionView;
		public void TriggerTransactionView(string TransactionID, bool focus, bool overwrite)
		{
			if (TransactionView != null) {
				TransactionView(TransactionID, focus, overwrite);
			}
		}

		//A delegate that is called when a command is received
		public delegate bool NewCommandHandler(string[] CommandParameters);
		//Occurs when a command is received
		public event NewCommandHandler NewCommand;

		public string AuthenticationUsername;

		public string AuthenticationPassword;

		public bool Loading;


		string javascriptExecutionBuffer = null;

		string[] javascriptExecutionArgumentsBuffer = null;

		object callFunctionObject = null;

		string LastCommandId = "";

		/// <summary>
		/// Constructor: Initializes a web browser with blank contents.
		/// </summary>
		public GardadexBrowser()
		{
			this.InitializeComponent();

			browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
			browser.DocumentTitleChanged += new System.EventHandler(browser_DocumentTitleChanged);

			// tells the browser how to resolve references to the C# script object.
			browser.ObjectForScripting = new GardadexBrowserScriptObject(this);
		}

		/// <summary>
		/// Creates the inner web browser now, so that its ActiveX instance (the SHDocVw browser)
		/// exists for a subclass to hook before the control is shown.
		/// </summary>
		public void Initialize()
		{
			browser.CreateControl();
		}

		private void browser_DocumentTitleChanged(object sender, EventArgs e)
		{
			string title = browser.DocumentTitle;
			if (title.Length > 0)
			{
				if (title.IndexOf("cmd=") == 0)
				{
					string parameters = title.Substring(4, title.Length - 4);

					if (parameters.IndexOf("command_id=") == 0)
					{
						parameters = parameters.Substring(11, parameters.Length - 11);

						int commandIdEnd = parameters.IndexOf("&");
						if (commandIdEnd != 0)
						{
							commandIdEnd++;
							string commandId = parameters.Substring(0, commandIdEnd);
							if (commandId == LastCommandId)
							{
								return;
							}
							LastCommandId = commandId;
							parameters = parameters.Substring(commandIdEnd);
						}
					}

					this.ProcessCommand(parameters.Split('&'));
				}
			}
		}

		/// <summary>
		/// Constructor: Initializes a web browswer with a given URL.
		/// </summary>
		/// <param name="Url">The URL to display in this browser.</param>
		public GardadexBrowser(string Url) : this()
		{
			this.Navigate(Url);
		}

		/// <summary>
		/// Provides HTTP Basic Authentication to be used when navigatine to this page.
		/// </summary>
		/// <param name="Url">The URL to navigate to</param>
		/// <param name="AuthenticationUsername">The Username to provide.</param>
		/// <param name="AuthenticationPassword">The password to provide.</param>
		public GardadexBrowser(string Url, string AuthenticationUsername, string AuthenticationPassword)
			: this(Url)
		{
			this.AuthenticationUsername = AuthenticationUsername;
			this.AuthenticationPassword = AuthenticationPassword;
			this.Navigate(Url);
		}


		/// <summary>
		/// Calls a specified JavaScript function.
		/// </summary>
		/// <param name="FunctionName">The name of the function to call.</param>
		public void ExecuteJavascript(string FunctionName)
		{
			this.ExecuteJavascript(FunctionName, null);
		}

		/// <summary>
		/// Gets the current page URL.
		/// </summary>
		public string Url
		{
			get
			{
				return browser.Url.ToString();
			}
		}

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


		private void ProcessCommand(string[] CommandParameters)
		{
			if (CommandParameters.Length == 0)
			{
				return;
			}

			if (NewCommand != null)
			{
				if (NewCommand(CommandParameters))
				{
					return;
				}
			}

			/*
			 * cmd=new_tab&www.google.com&Tab Name
			 * 
			 * cmd=play&success
			 * cmd=play&error
			 */			

			if (CommandParameters.Length >= 2)
			{
				if (CommandParameters[0].ToLower() == "new_tab" || (CommandParameters[0].ToLower() == "download" && CommandParameters.Length >= 3))
				{
					StringBuilder URL = new StringBuilder();
					string name = "";

					int i;
					if (CommandParameters[0].ToLower() == "download")
					{
						URL.Append(CommandParameters[2]);
						name = CommandParameters[1];
						i = 3;
					}
					else
					{
						URL.Append(CommandParameters[1]);
						i = 3;
					}
					while (i < CommandParameters.Length)
					{
						URL.Append('&');
						URL.Append(CommandParameters[i]);
						i++;
					}

					if (CommandParameters[0].ToLower() == "new_tab")
					{
						GardadexBrowser browser = new GardadexBrowser(URL.ToString());
						Globals.AddTab2("Internet", browser, true, false);
					}
					else if (CommandParameters[0].ToLower() == "download")
					{
						OpenSaveCancel osc = new OpenSaveCancel(name);
						if (osc.ShowDialog() == DialogResult.OK)
						{
							DownloadDialog download = new DownloadDialog(URL.ToString(), (osc.FileLocation != null), osc.FileLocation, name);
							download.ShowDialog();
						}
					}
				}
				if (CommandParameters[0].ToLower() == "play")
				{
					if (CommandParameters[1].ToLower() == "success")
					{
						ShellApi.PlaySuccessSound();
					}
					else if (CommandParameters[1].ToLower() == "error")
					{
						ShellApi.PlayErrorSound();
					}
				}

				/*
				 * cmd=edit&reprint_receipt&<vSaleId>
				 */
				
				if (CommandParameters[0].ToLower() == "edit" && CommandParameters.Length >= 3
					&& CommandParameters[1].ToLower() == "reprint_receipt")
				{
					SelneRen.Gardadex.Retail.ReceiptPrinter rp = new SelneRen.Gardadex.Retail.ReceiptPrinter(System.Convert.ToInt32(CommandParameters[2]),
										Globals.Server, Globals.Token, null);
				}
			}
		}

		/// <summary>
		/// Initiates navigation to a specified URL.
		/// </summary>
		/// <param name="url"></param>
		public void Navigate(string url)
		{
			if (AuthenticationUsername != null && AuthenticationPassword != null)
			{
				// Use HTTP Basic Authentication
				string authen = Globals.ToBase64(string.Format("{0}:{1}", AuthenticationUsername, AuthenticationPassword));
				this.browser.Navigate(url, null, null, "Authorization: Basic " + authen
					+ (char)13 + (char)10);
			}
			else
			{
				// Use default Windows Authentication
				browser.Navigate(url);
			}
			Loading = true;
		}

		/// <summary>
		/// Calls a specified JavaScript function with a given set of arguments.
		/// </summary>
		/// <param name="FunctionName"></param>
		/// <param name="Arguments"></param>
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
						browser.Document.InvokeScript(FunctionName,
							Arguments);
					}
				}
				catch (Exception e)
				{
					Globals.HandleUnexpectedError(e);
					System.Windows.MessageBox.Show(e.Message + "\r\n" + e.ToString());
				}
			}
		}

		/// <summary>
		/// Raise the ExecuteJavascript() after the page was loaded
		/// </summary>
		/// <param name="sender">System.Object</param>
		/// <param name="e">WebBrowserDocumentCompletedEventArgs</param>
		void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			Loading = false;
			if (javascriptExecutionBuffer != null)
			{
				ExecuteJavascript(javascriptExecutionBuffer, javascriptExecutionArgumentsBuffer);
				javascriptExecutionBuffer = null;
			}
		}
		#region IDisposable Members

		public void Dispose()
		{
			browser.Dispose();
		}

		#endregion
	}
}
