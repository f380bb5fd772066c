/*
 * Holds program-wide static state (session token, server base, branding, colours, shell window)
 * and the helpers built on it. Every server call goes through Post, which appends the token to
 * Server plus a relative URL and posts the fields as a form. The XML variants pass the reply
 * through CleanXMLStart into an XmlTextReader. The async variant runs Post on the thread pool and
 * delivers the reader back to the UI thread. Errors are appended to a per-user log file, settings
 * live under a per-user registry key named after BrandedProgramName, and the remaining helpers
 * check or strip numeric text.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using SelneRen.Gardadex.Shell;

namespace ShellLib
{
	/// <summary>
	/// Program-wide state, settings and the calls to the store's web server.
	/// </summary>
	public class Globals
	{
		#region Delegates

		public delegate void XmlCallBack(XmlTextReader xmlReader, object objectToSendBack);
		public delegate void NoArgumentDelegate();
		public delegate void SingleIntArgument(int value);
		public delegate void SingleStringArgument(string value);
		public delegate bool? NoArgumentReturnsNullableBoolDelegate();
		public delegate bool NoArgumentDelegateReturnsBool();
		public delegate bool TabItemDelegateReturnsBool(System.Windows.Controls.TabItem tabItem);

		#endregion

		#region State

		// Held as object so that loading Globals never needs the WPF assemblies.
		private static object mainWindow = null;

		/// <summary>
		/// The WPF shell window; set by the start-up code.
		/// </summary>
		public static MainWindow MainWindow
		{
			// Returns null until start-up sets the window; AddTab and AddTab2 need it set and go
			// through its tabs.
			get { return (MainWindow)mainWindow; }
			set { mainWindow = value; }
		}

		/// <summary>
		/// Whether the shell window exists; asking needs no WPF type.
		/// </summary>
		public static bool HasMainWindow
		{
			get { return mainWindow != null; }
		}

		public static string Token = "";
		public static string Server = "";
		public static int HelpMe = 0;
		public static string InUsername = "";
		public static string InPassword = "";
		public static bool Demo = false;
		public static bool IsVision = false;
		public static string BrandedProgramName = "GARDADEX";
		public static string SmallIconFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gardadex.ico");
		public static string EncryptedBaseUrl = "";
		public static System.Drawing.Color LabelColor = System.Drawing.Color.FromArgb(185, 204, 208);
		public static System.Drawing.Color LabelColor2 = System.Drawing.Color.FromArgb(92, 138, 160);
		public static System.Drawing.Color bodyColor1 = System.Drawing.Color.FromArgb(250, 250, 250);

		#endregion

		#region Server calls

		/// <summary>
		/// Posts the fields as a form to Server + relativeUrl, with the session token in the query.
		/// </summary>
		private static string Post(string relativeUrl, NameValueCollection fields)
		{
			string url = Server + relativeUrl;
			// The token joins an existing query when there is one. "list.php?id=3" becomes
			// "list.php?id=3&token=…", while "list.php" becomes "list.php?token=…". A null Token
			// is sent as an empty value.
			url += (url.IndexOf('?') >= 0 ? "&" : "?") + "token=" + Uri.EscapeDataString(Token == null ? "" : Token);
			using (WebClient client = new WebClient())
			{
				// A null field set is replaced by an empty collection, so the request is still
				// sent as a form POST.
				byte[] reply = client.UploadValues(url, "POST", fields == null ? new NameValueCollection() : fields);
				// The reply is decoded as UTF-8 whatever charset the server declares.
				return reply == null ? "" : Encoding.UTF8.GetString(reply);
			}
		}

		private static XmlTextReader ToXml(bool showXmlFirst, string reply)
		{
			// With showXmlFirst set, the raw reply is shown before any leading text is stripped.
			if (showXmlFirst)
			{
				MessageBox.Show(reply);
			}
			return new XmlTextReader(new StringReader(CleanXMLStart(reply)));
		}

		public static string uploadData(bool flag, string relativeUrl, NameValueCollection fields)
		{
			return Post(relativeUrl, fields);
		}

		public static string uploadData(bool flag, string relativeUrl, NameValueCollection fields, Control owner)
		{
			return Post(relativeUrl, fields);
		}

		public static string uploadDataRaw(bool flag, string relativeUrl, NameValueCollection fields)
		{
			return Post(relativeUrl, fields);
		}

		public static XmlTextReader uploadDataGetXml(bool showXmlFirst, bool flag, string relativeUrl, NameValueCollection fields)
		{
			return ToXml(showXmlFirst, Post(relativeUrl, fields));
		}

		public static XmlTextReader uploadDataGetXml(bool showXmlFirst, bool flag, string relativeUrl, NameValueCollection fields, Control owner)
		{
			return ToXml(showXmlFirst, Post(relativeUrl, fields));
		}

		/// <summary>
		/// The out value is the number of lines in the reply, for a progress bar read against
		/// the reader's LineNumber.
		/// </summary>
		public static XmlTextReader uploadDataGetXml(bool showXmlFirst, bool flag, string relativeUrl, NameValueCollection fields, out int lineCount)
		{
			string reply = CleanXMLStart(Post(relativeUrl, fields));
			// Lines are counted on the cleaned text the reader will see; ToXml cleans it again,
			// which leaves it unchanged. For example, "<a>\n<b/>\n</a>" gives 3.
			lineCount = reply.Split('\n').Length;
			return ToXml(showXmlFirst, reply);
		}

		public static void uploadDataAsync(bool flag, string relativeUrl, NameValueCollection fields, XmlCallBack callBack, bool flag2, object state)
		{
			uploadDataAsync(false, flag, relativeUrl, fields, callBack, flag2, state, null);
		}

		public static void uploadDataAsync(bool showXmlFirst, bool flag, string relativeUrl, NameValueCollection fields, XmlCallBack callBack, bool flag2, object state)
		{
			uploadDataAsync(showXmlFirst, flag, relativeUrl, fields, callBack, flag2, state, null);
		}

		/// <summary>
		/// Runs the request on a worker thread and hands the reply to callBack on the UI thread:
		/// through owner when given, else through the caller's synchronization context.
		/// </summary>
		public static void uploadDataAsync(bool showXmlFirst, bool flag, string relativeUrl, NameValueCollection fields, XmlCallBack callBack, bool flag2, object state, Control owner)
		{
			SynchronizationContext context = SynchronizationContext.Current;
			// Without a current context, such as on a worker thread, the base
			// SynchronizationContext is used, and its Post runs the callback on a thread-pool
			// thread.
			if (context == null)
			{
				context = new SynchronizationContext();
			}
			ThreadPool.QueueUserWorkItem(delegate(object unused)
			{
				string reply;
				try
				{
					reply = Post(relativeUrl, fields);
				}
				catch (Exception ex)
				{
					// A failed request is logged, and callBack is never called for it.
					HandleUnexpectedError(ex);
					return;
				}
				SendOrPostCallback deliver = delegate(object arg)
				{
					callBack(ToXml(showXmlFirst, reply), state);
				};
				// BeginInvoke needs the owner's window handle to exist. The one-element array
				// supplies the single argument that SendOrPostCallback takes.
				if (owner != null && owner.IsHandleCreated)
				{
					owner.BeginInvoke(deliver, new object[] { null });
				}
				else
				{
					context.Post(deliver, null);
				}
			});
		}

		public static byte[] uploadDataExternalRaw(string fullUrl, NameValueCollection fields)
		{
			using (WebClient client = new WebClient())
			{
				return client.UploadValues(fullUrl, "POST", fields);
			}
		}

		/// <summary>
		/// The handler runs on the caller's synchronization context, as WebClient raises it.
		/// </summary>
		public static void uploadDataExternalRawAsync(string fullUrl, NameValueCollection fields, UploadValuesCompletedEventHandler handler)
		{
			WebClient client = new WebClient();
			client.UploadValuesCompleted += handler;
			// The client is disposed by a handler added after the caller's, so it runs after the
			// caller's handler.
			client.UploadValuesCompleted += delegate { client.Dispose(); };
			client.UploadValuesAsync(new Uri(fullUrl), "POST", fields);
		}

		#endregion

		#region Error handling

		/// <summary>
		/// Records an error in the program's error log.
		/// </summary>
		public static void HandleUnexpectedError(Exception e)
		{
			HandleUnexpectedError(e, null);
		}

		public static void HandleUnexpectedError(Exception e, string note)
		{
			// The "s" format gives a sortable local time with the 'T' separator, followed by the
			// optional note and the exception's full text.
			string entry = DateTime.Now.ToString("s") + " " + (note == null ? "" : note + ": ") + e;
			System.Diagnostics.Trace.WriteLine(entry);
			try
			{
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelneRen");
				Directory.CreateDirectory(folder);
				// The file is opened for each entry and appended to. Only IOException is
				// swallowed; any other exception raised while writing reaches the caller.
				File.AppendAllText(Path.Combine(folder, BrandedProgramName + ".log"), entry + Environment.NewLine);
			}
			catch (IOException)
			{
			}
		}

		public static void HandleExpectedError(Exception e, string note)
		{
			HandleUnexpectedError(e, note);
		}

		/// <summary>
		/// Records the error and tells the user userMessage.
		/// </summary>
		public static void HandleExpectedError(Exception e, string note, string userMessage)
		{
			HandleUnexpectedError(e, note);
			MessageBox.Show(userMessage, BrandedProgramName);
		}

		#endregion

		#region Settings

		private static RegistryKey SettingsKey()
		{
			// CreateSubKey opens the key or creates it, so reads work before anything is saved.
			// Changing BrandedProgramName points settings at a different key.
			return Registry.CurrentUser.CreateSubKey("Software\\SelneRen\\" + BrandedProgramName);
		}

		public static string GetSetting(string name, int scope, string defaultValue)
		{
			using (RegistryKey key = SettingsKey())
			{
				object value = key.GetValue(name);
				// Values come back as text, so a number stored as a DWORD is returned as its
				// decimal string.
				return value == null ? defaultValue : value.ToString();
			}
		}

		public static void SetSetting(string name, int scope, string value)
		{
			using (RegistryKey key = SettingsKey())
			{
				key.SetValue(name, value);
			}
		}

		#endregion

		#region Tabs

		public static void AddTab(string title, Control control, bool focus, bool overwrite)
		{
			MainWindow.tabs.AddTab(title, control, focus, overwrite);
		}

		public static void AddTab2(string title, System.Windows.Controls.Control control, bool focus, bool overwrite)
		{
			MainWindow.tabs.AddTab(title, control, focus, overwrite);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Drops whatever comes before the first '&lt;' (byte-order marks, blank lines, warnings).
		/// </summary>
		public static string CleanXMLStart(string xml)
		{
			if (xml == null)
			{
				return "";
			}
			int start = xml.IndexOf('<');
			// A reply without any '<' becomes an empty string rather than text the reader would
			// fail on.
			return start < 0 ? "" : xml.Substring(start);
		}

		public static string ToBase64(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static string FromBase64(string text)
		{
			if (text == null)
			{
				return null;
			}
			// Text that is not valid Base64 throws FormatException from Convert.
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}

		public static bool CheckFileExists(string fileName)
		{
			return File.Exists(fileName);
		}

		public static bool IsNumeric(string text)
		{
			return IsNumeric(text, false, false);
		}

		/// <summary>
		/// True when text holds digits only, plus one decimal point and a leading minus sign where
		/// allowed.
		/// </summary>
		public static bool IsNumeric(string text, bool allowDecimal, bool allowNegative)
		{
			if (text == null || text.Length == 0)
			{
				return false;
			}
			// digit must turn true at least once, so "-" or "." alone returns false. With both
			// flags set, "-12.5" returns true, "1.2.3" fails at the second point, and "5-" fails
			// because the minus is not first.
			bool digit = false;
			bool point = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (char.IsDigit(c))
				{
					digit = true;
				}
				else if (c == '.' && allowDecimal && !point)
				{
					point = true;
				}
				else if (c == '-' && allowNegative && i == 0)
				{
				}
				else
				{
					return false;
				}
			}
			return digit;
		}

		public static bool IsValidDate(string yyyy, string mm, string dd)
		{
			DateTime date;
			// Month and day are padded to two digits to match MM and dd, so "7" becomes "07".
			// Values that do not form a real calendar day make TryParseExact return false.
			return DateTime.TryParseExact(yyyy + "-" + mm.PadLeft(2, '0') + "-" + dd.PadLeft(2, '0'), "yyyy-MM-dd",
				System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date);
		}

		public static string StripNonNumeric(string text)
		{
			return StripNonNumeric(text, false, false);
		}

		/// <summary>
		/// Keeps the digits, and the first decimal point and a leading minus sign where allowed.
		/// </summary>
		public static string StripNonNumeric(string text, bool allowDecimal, bool allowNegative)
		{
			if (text == null)
			{
				return "";
			}
			StringBuilder result = new StringBuilder();
			bool point = false;
			foreach (char c in text)
			{
				// Unwanted characters are dropped rather than rejected. With both flags set,
				// "a-1.2.3" becomes "-1.23"; a minus is kept only while nothing has been appended
				// yet, so "1-2" becomes "12".
				if (char.IsDigit(c))
				{
					result.Append(c);
				}
				else if (c == '.' && allowDecimal && !point)
				{
					point = true;
					result.Append(c);
				}
				else if (c == '-' && allowNegative && result.Length == 0)
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}

		public static string GetDatabaseFormattedDateTime(DateTime dateTime)
		{
			return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
		}

		#endregion
	}
}
