/*
 * Defines two retail panes. CustomerLookupYesNo asks whether the customer is on file: Yes and No
 * both leave through FireNext, with the choice carried in a CustomerLookupYesNoEventArgs, and Back
 * leaves through FireBack. AutocompleteWebBrowser is a browser pane that fills page forms from an
 * XML rule file. Setting AutoCompletionXmlUrl downloads that file into a memory stream. Each
 * finished page starts a short one-shot timer whose tick calls RepopulateVariables; that walks the
 * rules in AutoCompleteFrame and writes the matching values into inputs and selects through
 * PopulateValues. The stream, the ignore list and the authentication settings are shared by these
 * steps, and the stream is swapped under the same lock that guards its parsing.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using ShellLib;
using System.Xml.Serialization;
using System.Xml.Xsl;
using SelneRen.Gardadex.Shell;
using SHDocVw;

namespace SelneRen.Gardadex.Retail
{
	public class CustomerLookupYesNoEventArgs:EventArgs
	{
		/// <summary>
		/// The button that closed the pane; this is the only data the event carries.
		/// </summary>
		public CustomerLookupYesNo.ButtonClicked buttonClicked;

		public CustomerLookupYesNoEventArgs(CustomerLookupYesNo.ButtonClicked buttonClicked)
		{
			this.buttonClicked=buttonClicked;
		}
	}

	/// <summary>
	/// Asks whether the customer is already on file: Yes goes on to the lookup, No to a new
	/// customer's form. The answer travels in the CustomerLookupYesNoEventArgs of NextClicked.
	/// </summary>
	public class CustomerLookupYesNo : RetailPaneItem
	{
		public enum ButtonClicked
		{
			Yes,
			No
		}

		/// <summary>
		/// The customer is asked for by checkout, which goes on once the customer is saved.
		/// </summary>
		public bool ShowCheckout;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private SelneRen.Gardadex.UI.AquaButton yes;
		private SelneRen.Gardadex.UI.AquaButton no;
		private SelneRen.Gardadex.UI.AquaButton back;

		public CustomerLookupYesNo(bool showCheckout)
		{
			this.ShowCheckout = showCheckout;
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.yes = new SelneRen.Gardadex.UI.AquaButton();
			this.no = new SelneRen.Gardadex.UI.AquaButton();
			this.back = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(384, 32);
			this.label6.Text = "Customer";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 23);
			this.label1.Text = "Is this customer already on file?";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// yes
			// 
			this.yes.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.yes.Cursor = System.Windows.Forms.Cursors.Hand;
			this.yes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.yes.Location = new System.Drawing.Point(112, 80);
			this.yes.Name = "yes";
			this.yes.Size = new System.Drawing.Size(75, 30);
			this.yes.Text = "Yes";
			this.yes.UseVisualStyleBackColor = false;
			this.yes.Click += new System.EventHandler(this.yes_Click);
			// 
			// no
			// 
			this.no.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.no.Cursor = System.Windows.Forms.Cursors.Hand;
			this.no.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.no.Location = new System.Drawing.Point(216, 80);
			this.no.Name = "no";
			this.no.Size = new System.Drawing.Size(75, 30);
			this.no.Text = "No";
			this.no.UseVisualStyleBackColor = false;
			this.no.Click += new System.EventHandler(this.no_Click);
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(8, 128);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 30);
			this.back.Text = "Back";
			this.back.UseVisualStyleBackColor = false;
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// CustomerLookupYesNo
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.yes);
			this.Controls.Add(this.no);
			this.Controls.Add(this.back);
			this.Name = "CustomerLookupYesNo";
			this.Size = new System.Drawing.Size(400, 168);
			this.Load += new System.EventHandler(this.CustomerLookupYesNo_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void CustomerLookupYesNo_Load(object sender, EventArgs e)
		{
			// Yes becomes the pane's accept button once the pane has loaded.
			AcceptButton = yes;
		}

		private void yes_Click(object sender, EventArgs e)
		{
			// Yes and No both go forward through FireNext, and only the event args tell them
			// apart, so a handler must cast the args to read buttonClicked.
			FireNext(new CustomerLookupYesNoEventArgs(ButtonClicked.Yes));
		}

		private void no_Click(object sender, EventArgs e)
		{
			FireNext(new CustomerLookupYesNoEventArgs(ButtonClicked.No));
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}

namespace SelneRen.Gardadex.Retail.CarrierIntegration
{
	/// <summary>
	/// COM-visible browser pane that fills page forms from the rules behind AutoCompletionXmlUrl.
	/// Pop-up windows open as new panes of the same type, handed to ParentRetail.
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(true),System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class AutocompleteWebBrowser:SelneRen.Gardadex.Shell.GardadexBrowser
	{
		public string Title;
		/// <summary>
		/// Must be set before a page opens a pop-up, because coreBrowser_NewWindow3 reaches its
		/// IntegrationTab without a null check.
		/// </summary>
		public Retail ParentRetail;
		/// <summary>
		/// This is here since C# currently doesn't allow us to handle events on a composited member class
		/// (in this case the GardadexBrowser control).  This member points to the GardadexBrowsers internal SHDocVw.WebBrowser
		/// </summary>
		public SHDocVw.WebBrowser coreBrowser;

        /// <summary>
        /// One-shot delay between a finished page and the fill. OnDocumentComplete starts it, and
        /// its tick stops it before filling.
        /// </summary>
        private System.Windows.Forms.Timer populateTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Values that the rule file's variable references look up. Assigning the property refills
		/// the current page at once.
		/// </summary>
		private Hashtable autocompleteVariables;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The whole rule file is kept in memory, so every fill can rewind and parse it again
		/// without downloading it.
		/// </summary>
		private System.IO.MemoryStream autocompletionXmlStream;
		private string autoCompletionXmlUrl;
		/// <summary>
		/// Set once, when the inner browser's handle is destroyed, and never cleared. From then on,
		/// pop-ups are cancelled.
		/// </summary>
		private bool handleDestroyed=false;
		/// <summary>
		/// Plain URLs or regular expressions for pages that must not be auto-filled. The list is
		/// rebuilt from the rule file's ignore elements on every AutoCompleteFrame pass, so it
		/// stays empty until the first pass has run.
		/// </summary>
		private ArrayList IgnoreUrlList = new ArrayList();
		/// <summary>
		/// Guards the rule stream so the parser and the AutoCompletionXmlUrl setter, which swaps in
		/// a new stream, do not overlap.
		/// </summary>
		private object autocompletionXmlReaderLock = "Lock";

		/// <summary>
		/// Hooks the inner browser's page-complete and handle-destroyed events and arms the 25 ms
		/// timer. Every other constructor chains through this one first.
		/// </summary>
		public AutocompleteWebBrowser() : base()
		{
			Initialize();
			browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
			browser.HandleDestroyed += new EventHandler(browser_HandleDestroyed);
            populateTimer.Interval=25;
            populateTimer.Tick+=new EventHandler(populateTimer_Tick);

		}
		public AutocompleteWebBrowser(string Url) : this()
		{
            Navigate(Url);
		}

		/// <summary>
		/// Navigation starts before the rule file is fetched, and the setter blocks until the
		/// download finishes.
		/// </summary>
		public AutocompleteWebBrowser(string Url, string AutoCompletionXmlUrl) : this(Url)
		{
			this.AutoCompletionXmlUrl=AutoCompletionXmlUrl;
            
		}

		public AutocompleteWebBrowser(string Url, string AutoCompletionXmlUrl, string AuthenticationUsername, string AuthenticationPassword) : this(Url, AutoCompletionXmlUrl)
		{
			// These values are assigned after the rule file has loaded; an auth element in the
			// file overwrites them on the next fill.
			this.AuthenticationUsername=AuthenticationUsername;
			this.AuthenticationPassword=AuthenticationPassword;
		}

		private void coreBrowser_NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
		{
			// A pop-up raised after the handle is gone is cancelled, so no new pane is created.
			if(handleDestroyed)
			{
				Cancel=true;
				return;
			}

			AutocompleteWebBrowser newBrowser=new AutocompleteWebBrowser();

			// The new pane gets the same rule URL, which makes it download the rule file again,
			// and the same Title.
			if(AutoCompletionXmlUrl!=null)
				newBrowser.AutoCompletionXmlUrl=AutoCompletionXmlUrl;
			newBrowser.Title = Title;

			// When more than one tab is open, the currently selected tab is removed before the new
			// pane is handed to ParentRetail.
			if(ParentRetail.IntegrationTab.TabCount>1)
			{
				ParentRetail.IntegrationTab.TabPages.RemoveAt(ParentRetail.IntegrationTab.SelectedIndex);
			}

			ParentRetail.AddChildIntegrationBrowser(newBrowser);

			((IWebBrowser2)newBrowser.coreBrowser).RegisterAsBrowser=true;
			// Handing back the new browser's Application object makes IE open the pop-up inside
			// that pane instead of in a separate window.
			ppDisp=((IWebBrowser2)newBrowser.coreBrowser).Application;
		}

		private void browser_HandleDestroyed(object sender, EventArgs e)
		{
			handleDestroyed=true;
		}

        private void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The IE object behind the browser exists once a page has loaded; from then on its
            // pop-ups open as integration tabs.
            if (coreBrowser == null)
            {
                // The null check means NewWindow3 is subscribed once, not again on every page that
                // loads.
                coreBrowser = (SHDocVw.WebBrowser)browser.ActiveXInstance;
                coreBrowser.NewWindow3 += new DWebBrowserEvents2_NewWindow3EventHandler(coreBrowser_NewWindow3);
            }
            OnDocumentComplete(e.Url.ToString());
        }

		/// <summary>
		/// Called when a document completes, override in a derived class to also handle when document changes
		/// </summary>
		/// <param name="Url">The url of the complete page</param>
		protected void OnDocumentComplete(String Url)
		{
            // A page is skipped when its URL equals an ignore entry or matches that entry as a
            // regular expression. For example, the entry "logout" matches any URL that contains
            // "logout".
            foreach (string url in IgnoreUrlList)
            {
                if (Url == url)
                {
                    return;
                }
                System.Text.RegularExpressions.Regex rfx = new System.Text.RegularExpressions.Regex(url);

                if (rfx.IsMatch(Url))
                {
                    return;
                }
            }
            // The fill is deferred to the timer tick instead of being done inside the completion
            // event.
            populateTimer.Start();
		}

		/// <summary>
		/// Writes values into the document's input and select elements, keyed by their name
		/// attribute. An element changes only when it has a name, the map holds a non-empty value
		/// for it and its current value differs, so empty values never clear a field and unchanged
		/// fields fire no event.
		/// </summary>
		public void PopulateValues(HtmlDocument document, Dictionary<string,string> variablesToSet, bool CallOnChange)
		{
            HtmlElementCollection col;

            col=document.GetElementsByTagName("input");

            foreach(HtmlElement el in col)
            {
				if((el.Name!=null && el.Name.Length >0) && (variablesToSet.ContainsKey(el.Name) && variablesToSet[el.Name].Length >0))
				{
					string originalValue = el.GetAttribute("value");
					if (originalValue!=variablesToSet[el.Name])
					{
						// Focusing the field, then setting its value and invoking onChange, lets
						// page scripts react as if the user had typed. A failed focus is logged
						// and the value is still written.
						if(CallOnChange)
						{
							try
							{
								if(el.Enabled)
									el.Focus();
							}
							catch(Exception e)
							{
								Globals.HandleExpectedError(e,"There was an HTML element that we changed that we could not focus... Most likely an input type=hidden");
							}
						}
						el.SetAttribute("value", variablesToSet[el.Name]);

						if(CallOnChange)
						{
							el.InvokeMember("onChange");
						}
					}
				}
            }

            HtmlElementCollection selects;

            selects = document.GetElementsByTagName("select");

            // Selects get the same test as inputs but are never focused.
            foreach (HtmlElement el in selects)
            {
                string origSelect = el.GetAttribute("value");
                if ((el.Name != null && el.Name.Length > 0) && (variablesToSet.ContainsKey(el.Name)  && variablesToSet[el.Name].Length > 0) && origSelect != variablesToSet[el.Name])
                {
                    el.SetAttribute("value", variablesToSet[el.Name]);
                    if (CallOnChange)
                    {
                        el.InvokeMember("onChange");
                    }
                }
            }
		}

		public Hashtable AutocompleteVariables
		{
			get
			{
				return autocompleteVariables;
			}
			set
			{
				autocompleteVariables=value;
				RepopulateVariables();
			}
		}

		/// <summary>
		/// Nothing happens before a document exists. Any error is shown to the user and reported,
		/// not rethrown.
		/// </summary>
		public void RepopulateVariables()
		{
			try
			{
				if(browser!=null && browser.Document!=null)
				{
					AutoCompleteFrame(browser.Document.Window);
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
				Globals.HandleUnexpectedError(e);
			}
		}

		public void AutoCompleteFrame(HtmlWindow frame)
		{
			// Any fitting rule with call_on_change="false" turns events off for the whole frame,
			// whatever the other rules say.
			bool CallOnChange=true;
			if(autocompletionXmlStream!=null)
			{
				IgnoreUrlList.Clear();
				// Rewinding lets the same stream be parsed again on every fill and by each nested
				// frame pass.
				autocompletionXmlStream.Seek(0,SeekOrigin.Begin);
				XmlTextReader reader=new XmlTextReader(autocompletionXmlStream);
				reader.XmlResolver=null;
				// Monitor locks are re-entrant, so the recursive calls for child frames, on the
				// same thread, take this lock again without blocking.
				lock(autocompletionXmlReaderLock)
				{
					try                
					{
						reader.MoveToFirstAttribute();
                        Dictionary<string, string> toSet = new Dictionary<string,string>();


						while(!reader.EOF)
						{
							if(reader.Name=="auth")
							{
								AuthenticationUsername=reader.GetAttribute("user");
								AuthenticationPassword=reader.GetAttribute("password");
							}
							else
							{
								if(reader.Name=="match")
								{
									bool foundMatch=false;
									char [] toStrip = {'&'};

									if(reader.GetAttribute("url") == Url.TrimEnd(toStrip))
									{
										foundMatch=true;
										if(reader.GetAttribute("call_on_change")=="false")
										{
											CallOnChange=false;
										}
									}
									else
									{
										System.Text.RegularExpressions.Regex rfx= new System.Text.RegularExpressions.Regex(reader.GetAttribute("url"));

										if(rfx.IsMatch(Url.TrimEnd(toStrip)))													  
										{
											foundMatch=true;
											if(reader.GetAttribute("call_on_change")=="false")
											{
												CallOnChange=false;
											}
										}
										else
										{
											while(!reader.EOF)
											{
												if(reader.Name=="match"&&!reader.IsStartElement())
												{
													break;
												}
												reader.Read();
											}
										}

									}


									if(foundMatch)
									{
										while(!reader.EOF)
										{
											

											if(reader.Name=="match"&&!reader.IsStartElement())
											{
												break;
											}
											if(reader.Name=="set")
											{
												string name = reader.GetAttribute("name");
												string val = reader.GetAttribute("value");

												// A value whose first character has code 222 names a
												// variable: the rest is looked up in
												// autocompleteVariables. A missing key gives an
												// empty string, which PopulateValues then skips.
												// When no variables are assigned, the value is used
												// exactly as written.
												if(val.Length > 0 && val[0]==222)
												{
													if(autocompleteVariables!=null)
													{
														if (autocompleteVariables.ContainsKey(val.Substring(1)))
														{
															val=(string)autocompleteVariables[val.Substring(1)];
														}
														else
														{
															val="";
														}
													}
												}

												// Dictionary.Add throws on a name that was already
												// collected, even one from another fitting rule. The
												// outer catch then shows and reports the error, and
												// nothing is filled.
												toSet.Add(name,val);
											}
											reader.Read();
										}
									}
								}
								else if (reader.Name == "ignore")
								{
                                    IgnoreUrlList.Add(reader.GetAttribute("url"));
								}
							}
							// The inner loops can stop at EOF, so Read is called only while data
							// remains.
							if(!reader.EOF)
							{
								reader.Read();
							}
						}

						
						// Child frames are filled first, each by its own pass over the rules, and
						// only after that this frame's own document. All of this happens only when
						// this frame collected at least one value.
						if(toSet.Count > 0)
						{
							for(int x=0;x<frame.Frames.Count;x++)
							{
								AutoCompleteFrame(frame.Frames[x]);
							}
							// An UnauthorizedAccessException from the frame's document is
							// swallowed, leaving that frame unfilled.
							try
							{
								PopulateValues(frame.Document,toSet,CallOnChange);
							}
							catch(UnauthorizedAccessException)
							{
							}
						}
					}
					catch(Exception e)
					{
                        SelneRen.Gardadex.Shell.ErrorShow.Show(e.Message + "\r\n" + e.ToString());

						Globals.HandleUnexpectedError(e);
					}
				}
			}
		}

		public string AutoCompletionXmlUrl
		{
			get
			{
				return autoCompletionXmlUrl;
			}
			set
			{
				lock(autocompletionXmlReaderLock)
				{
					autoCompletionXmlUrl=value;
					if(!autoCompletionXmlUrl.StartsWith("http://")&&!autoCompletionXmlUrl.StartsWith("https://"))
					{
						string baseUrl = Globals.EncryptedBaseUrl;
						if(autoCompletionXmlUrl.StartsWith("/"))
						{
							autoCompletionXmlUrl = autoCompletionXmlUrl.Substring(1);
						}
						if(!baseUrl.EndsWith("/"))
						{
							baseUrl+="/";
						}
						autoCompletionXmlUrl = baseUrl + autoCompletionXmlUrl;
					}

					System.Net.WebClient client = new System.Net.WebClient();
					byte [] data = client.DownloadData(autoCompletionXmlUrl);
					if(autocompletionXmlStream!=null)
					{
						autocompletionXmlStream.Close();
					}
					// The previous stream is closed first, and the new one is a read-only view
					// over the downloaded bytes.
					autocompletionXmlStream = new MemoryStream(data,0,data.Length,false,false);
				}
			}
		}

        private void populateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping before the fill makes each start of the timer lead to a single fill.
                populateTimer.Stop();
                RepopulateVariables();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Globals.HandleUnexpectedError(ex);
            }
        }

	}
}
