/*
 * Hosts a retail point-of-sale screen: a shopping cart docked on the left and, on the right, a
 * wizard (MainView) that shows one step panel at a time for barcode scanning, phone activation
 * details, returns, customer lookup and entry, and pricing. The constructor starts a worker thread
 * that posts the token and reads store settings, tax, payment credentials and integration points
 * from an XML reply into instance and static fields. Each step panel raises NextClicked or
 * BackClicked, which look at the current panel's type and the shared currentSaleItem,
 * DynamicFieldIndex, customerInfo and Comment, then build the next panel through switchPanels,
 * which disposes the previous one. Checkout hides the cart and wizard behind a full-size Checkout
 * control, and CheckoutBack restores them. Integration tabs host browser elements that receive a
 * Hashtable of customer values, with the street address split into number, direction, name and
 * type using two street-type tables.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using SelneRen.Gardadex.Shell;
using SelneRen.Gardadex.Retail;
using SelneRen.Gardadex.Retail.CarrierIntegration;
using ShellLib;
using SelneRen.IGardadex_Interface;
using System.Collections.Generic;
using System.Web;
namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// Summary description for Retail.
	/// </summary>
	public class Retail : GardadexControl
	{

		/// <summary>
		/// These static strings are filled from the authorize_net_credentials element in LoadInfo
		/// and passed, with AuthNetTesting, to the AuthorizeDotNet constructor; being static, they
		/// hold whatever the most recent load in any Retail instance read.
		/// </summary>
		public static string AuthNetAPILogin;
		public static string AuthNetTansactionKey;

		/// <summary>
		/// The card-not-present pair; a non-empty login here is what turns CanProcessECheck on in
		/// LoadInfo.
		/// </summary>
		public static string AuthNetCNPAPILogin;
		public static string AuthNetCNPTansactionKey;

		/// <summary>
		/// Created only when the reply holds an authorize_net_credentials element, so it stays null
		/// without one, and also until the worker thread reaches that element.
		/// </summary>
		public AuthorizeDotNet AuthDotNet;
		public static bool AuthNetTesting;

        #region Members
		/// <summary>
		/// Designer-created cart docked left at width 232; its width sets MainView's left edge and
		/// width, and its listBox1 items are what IsCustomerRequired and Checkout read.
		/// </summary>
		public ShoppingCart shoppingCart1;
		/// <summary>
		/// After each switchPanels call it holds the one step panel on screen, which NextClicked
		/// and BackClicked fetch through GetCurrentPanel.
		/// </summary>
		private SimplePanel MainView;
		/// <summary>
		/// Static flags that LoadInfo only ever sets to true, so once any Retail instance loads
		/// credentials they stay on for the process.
		/// </summary>
		public static bool CanProcessCreditCards = false;
        public static bool CanProcessECheck = false;

		/// <summary>
		/// The customer for the current sale; a CustomerID of 0 or less means none has been chosen
		/// or saved, which steers the customer button, Checkout and AddAnother.
		/// </summary>
		private CustomerInfo customerInfo;
		/// <summary>
		/// The item being walked through the wizard; the phone, serialized and return steps cast it
		/// to their own types, so the barcode, direct-fulfilment, external-product or serial step
		/// must set it before those panels are reached.
		/// </summary>
		private SaleItem currentSaleItem;
		public ArrayList DynamicFields;
		public bool SaleCompleted;
		/// <summary>
		/// Set from the scan_id element; when true, the customer flow starts with the licence-scan
		/// panel instead of the yes/no lookup question.
		/// </summary>
		private bool ShowIDScan = false;
		/// <summary>
		/// Runs LoadInfo; the constructor does not wait for it, so settings can arrive while the
		/// first panel is already showing.
		/// </summary>
		private Thread thread;
		bool useChecklist = false;

		/// <summary>
		/// Set from the allow_no_activation element in LoadInfo and exposed through
		/// AllowNoAcitvaiton.
		/// </summary>
		private bool allowNoAcitvaiton = false;

		private bool requireAccountTypeSelection = false;

		/// <summary>
		/// Static setting from the show attribute of external_products; a missing attribute reads
		/// as false, because Convert.ToBoolean returns false for a null string.
		/// </summary>
		public static bool ExternalProducts = false;

		/// <summary>
		/// Static setting from the show attribute of direct_fulfillment, read the same way as
		/// ExternalProducts.
		/// </summary>
		public static bool DirectFulfillment = false;

		// this represents the FOXTABLE returns associated with the current active line of service
		public List<AvailablePaymentReturn> AvailablePaymentReturns = new List<AvailablePaymentReturn>();
		public List<AvailablePaymentReturn> UsedPaymentReturns = new List<AvailablePaymentReturn>();

		/// <summary>
		/// Parse state for ProcessDynamicFieldXmlIteration: it holds the field whose start tag was
		/// read last until its end tag adds it to a phone, and being static it is shared by every
		/// caller.
		/// </summary>
		private static DynamicField dynamicField = null;
		/// <summary>
		/// Index into the current PhoneSaleItem.DynamicFields of the carrier-field panel on screen,
		/// where -1 means none is shown; NextClicked raises it and resets it on the barcode step,
		/// and BackClicked lowers it.
		/// </summary>
		public int DynamicFieldIndex = -1;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Built once in the constructor so every panel passed to switchPanels is wired to the same
		/// two delegates.
		/// </summary>
		private EventHandler nextClickedEventHandler;
		private EventHandler backClickedEventHandler;
		/// <summary>
		/// Tab strip docked at the top with height 1 until a browser tab is added;
		/// IntegrationTab_SelectedIndexChanged grows or shrinks it.
		/// </summary>
		public TabControl IntegrationTab;
		/// <summary>
		/// Carries the comment typed on ItemPrice from step to step and into Checkout, and
		/// ItemPrice receives it back when shown again.
		/// </summary>
		string Comment = "";
		/// <summary>
		/// IntegrationPoint objects read from integration elements in LoadInfo, one per element
		/// met.
		/// </summary>
		public ArrayList IntegrationPoints = new ArrayList();

		/// <summary>
		/// Focus poller; see timer1_Tick.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Session token posted with the onload request.
		/// </summary>
		private string Token;
		private string state;
		public string State
		{
			get { return state; }
			set { state = value; }
		}

		/// <summary>
		/// Keyed by street-type spelling with a code as value, filled by LoadStreetTypes and
		/// searched by GetStreetType; the dictionary compares keys case-sensitively, while
		/// CheckStreetType lowercases both sides before matching.
		/// </summary>
		private HybridDictionary StreetTypes = new HybridDictionary();
		/// <summary>
		/// Second table with its own codes, filled by LoadStreetTypesCingular and searched by
		/// GetStreetTypeCingular.
		/// </summary>
		private HybridDictionary CingularStreetTypes = new HybridDictionary();
		#endregion

		#region Public Constructor
		/// <summary>
		/// InitializeComponent must run first, because MainView's Location uses
		/// shoppingCart1.Width; the two handlers must exist before OnLoad's first switchPanels call
		/// subscribes them.
		/// </summary>
		public Retail(string Token)
		{
			this.Token = Token;
			this.customerInfo = new CustomerInfo();
			InitializeComponent();
			this.MainView = new SimplePanel();
			// Places MainView right of the cart, at x 232 with the designer width.
			this.MainView.Location = new Point(shoppingCart1.Width, 0);
			this.Controls.Add(this.MainView); this.MainView.Parent = this;
			nextClickedEventHandler = new EventHandler(NextClicked);
			backClickedEventHandler = new EventHandler(BackClicked);
			// LoadInfo runs off the UI thread, so the constructor returns before settings, tax and
			// credentials are known.
			thread = new Thread(new ThreadStart(LoadInfo));
			thread.Start();

			// Polls every 50 ms until a step panel exists; see timer1_Tick.
			timer1.Interval = 50;
			timer1.Enabled = true;
			shoppingCart1.checkoutClicked += new EventHandler(this.Checkout);
			// Both tables are rebuilt for each new Retail; the Clear at the start of each loader
			// keeps a repeated call from throwing on duplicate keys.
			LoadStreetTypes();
			LoadStreetTypesCingular();
		}
		#endregion

        #region Public Static Functions
		/// <summary>
		/// Walks up the Parent chain until it finds a Retail. The control itself and up to
		/// LoopLimits ancestors are examined; with 100, the 101st step returns null. When the chain
		/// ends, reading Parent on null throws, and the catch turns that into null. So the caller
		/// gets null both when no Retail encloses the control and when the chain is too deep.
		/// </summary>
		public static Retail FindRetailParent(Control control, int LoopLimits)
		{
			try
			{
				int Limiter = 0;
				while (!(control is Retail))
				{
					control = control.Parent;
					Limiter += 1;
					if (Limiter > LoopLimits)
					{
						return null;
					}
				};
				return (Retail)control;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Same search with a limit of 100 ancestors.
		/// </summary>
		public static Retail FindRetailParent(Control control)
		{
			return FindRetailParent(control, 100);
		}
        #endregion

        #region Public Properties
		/// <summary>
		/// Passes through to the cart's Tax; LoadInfo adds to it from the worker thread, and
		/// Checkout reads it.
		/// </summary>
		public decimal Tax
		{
			get
			{
				return shoppingCart1.Tax;
			}
			set
			{
				this.shoppingCart1.Tax = value;
			}
		}

		public bool UseChecklist
		{
			get
			{
				return useChecklist;
			}
			set
			{
				useChecklist = value;
			}
		}

		public bool AllowNoAcitvaiton
		{
			get
			{
				return this.allowNoAcitvaiton;
			}
			set
			{
				this.allowNoAcitvaiton = value;
			}
		}

		public bool RequireAccountTypeSelection
		{
			get
			{
				return this.requireAccountTypeSelection;
			}
			set
			{
				this.requireAccountTypeSelection = value;
			}
		}
        #endregion

        #region Private Methods
		/// <summary>
		/// Posts the token to retail/onload.php and walks the XML reply node by node, acting on
		/// elements by name; the Read at the end of the loop skips any other node. Any exception,
		/// including a failed request, is reported through Globals.HandleUnexpectedError and a
		/// message box, and settings read before the failure are kept.
		/// </summary>
		private void LoadInfo()
		{
			try
			{
				NameValueCollection myPost = new NameValueCollection();
				myPost.Add("token", Token);
				XmlTextReader xmlReader = Globals.uploadDataGetXml(false, false, "retail/onload.php", myPost);
				xmlReader.MoveToFirstAttribute();
				SaleItem currentSaleItem = new SaleItem();
				while (!xmlReader.EOF)
				{
					// Example: two tax elements with percent 6 and 2 add up to a Tax of 8 on top
					// of the 0 set in InitializeComponent. When percent is absent, GetAttribute
					// gives null and the ToString call throws; a non-numeric value makes Convert
					// throw. In both cases the catch replaces Tax with the element's text instead
					// of adding to it.
					if (xmlReader.Name == "tax" && xmlReader.IsStartElement())
					{
						try
						{
							this.Tax += Convert.ToDecimal(xmlReader.GetAttribute("percent").ToString());
						}
						catch
						{
							this.Tax = Convert.ToDecimal(xmlReader.ReadString());
						}
					}
					else if (xmlReader.Name == "scan_id" && xmlReader.IsStartElement())
					{
						// ReadString moves the reader past the text, so the Read at the loop end
						// continues from there.
						this.ShowIDScan = Convert.ToBoolean(xmlReader.ReadString());
					}
					else if (xmlReader.Name == "external_products")
					{
						ExternalProducts = Convert.ToBoolean(xmlReader.GetAttribute("show"));
					}
					else if (xmlReader.Name == "direct_fulfillment")
					{
						DirectFulfillment = Convert.ToBoolean(xmlReader.GetAttribute("show"));
					}
					else if (xmlReader.Name == "use_checklist")
					{
						this.useChecklist = Convert.ToBoolean(xmlReader.GetAttribute("value"));
					}
					else if (xmlReader.Name == "allow_no_activation")
					{
						this.allowNoAcitvaiton = Convert.ToBoolean(xmlReader.GetAttribute("value"));
					}
					else if (xmlReader.Name == "integration")
					{
						// Each integration element adds one IntegrationPoint built from its
						// attributes; an attribute that is absent comes through as null.
						IntegrationPoint ip = new IntegrationPoint(xmlReader.GetAttribute("integration_url"), xmlReader.GetAttribute("carrier_name"), xmlReader.GetAttribute("carrier_id"), xmlReader.GetAttribute("integration_desciptor"), xmlReader.GetAttribute("integration_name"));
						ip.AuthenticationUsername = xmlReader.GetAttribute("authentication_username");
						ip.AuthenticationPassword = xmlReader.GetAttribute("authentication_password");
						IntegrationPoints.Add(ip);
					}
					else if (xmlReader.Name == "require_account_type_selection")
					{
						requireAccountTypeSelection = Convert.ToBoolean(xmlReader.GetAttribute("value"));
					}
					else if (xmlReader.Name == "authorize_net_credentials")
					{
						// The element's presence alone enables card processing, whatever its
						// attribute values.
						Retail.CanProcessCreditCards = true;
						AuthNetAPILogin = xmlReader.GetAttribute("api_login");
						AuthNetTansactionKey = xmlReader.GetAttribute("transaction_key");
						AuthNetCNPAPILogin = xmlReader.GetAttribute("cnp_api_login");
						AuthNetCNPTansactionKey = xmlReader.GetAttribute("cnp_transaction_key");
						AuthNetTesting = Convert.ToBoolean(xmlReader.GetAttribute("testing"));

						// E-check is enabled only when a non-empty card-not-present login came
						// with the credentials.
						if (AuthNetCNPAPILogin != null && AuthNetCNPAPILogin != String.Empty)
						{
							Retail.CanProcessECheck = true;
						}

						AuthDotNet = new AuthorizeDotNet(AuthNetAPILogin, AuthNetTansactionKey, AuthNetCNPAPILogin, AuthNetCNPTansactionKey, AuthNetTesting);
					}
					// Read advances one node; the loop ends when the reader reports EOF.
					xmlReader.Read();
				}
			}
			catch (Exception exc)
			{
				Globals.HandleUnexpectedError(exc);
				MessageBox.Show("Unable to load retail information item!\n" + exc.Message);
			}
		}

		/// <summary>
		/// Once the control loads, the first step shown is the barcode scan panel.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.switchPanels(new RetailScanBarcode());
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer layout: the cart is docked left at 232 px, and IntegrationTab is docked top at
		/// height 1, so it takes no visible room until tabs are added. The timer only ticks after
		/// the constructor sets its interval and enables it. Resize is hooked after Size is
		/// assigned, so Retail_Resize does not run for the designer size.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.shoppingCart1 = new SelneRen.Gardadex.Retail.ShoppingCart();
			this.IntegrationTab = new System.Windows.Forms.TabControl();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// shoppingCart1
			// 
			this.shoppingCart1.BackColor = System.Drawing.SystemColors.Window;
			this.shoppingCart1.Dock = System.Windows.Forms.DockStyle.Left;
			this.shoppingCart1.Location = new System.Drawing.Point(0, 1);
			this.shoppingCart1.Name = "shoppingCart1";
			this.shoppingCart1.Size = new System.Drawing.Size(232, 383);
			this.shoppingCart1.SubTitle = "Add Customer";
			this.shoppingCart1.TabIndex = 0;
			this.shoppingCart1.TabStop = false;
			this.shoppingCart1.Tax = new decimal(new int[] { 0, 0, 0, 0 });
			this.shoppingCart1.Title = "Shopping Cart";
			this.shoppingCart1.customerClicked += new ShoppingCart.CustomerClicked(this.shoppingCart1_customerClicked);
			// 
			// IntegrationTab
			// 
			this.IntegrationTab.Dock = System.Windows.Forms.DockStyle.Top;
			this.IntegrationTab.Location = new System.Drawing.Point(0, 0);
			this.IntegrationTab.Name = "IntegrationTab";
			this.IntegrationTab.SelectedIndex = 0;
			this.IntegrationTab.Size = new System.Drawing.Size(552, 1);
			this.IntegrationTab.TabIndex = 1;
			this.IntegrationTab.SelectedIndexChanged += new System.EventHandler(this.IntegrationTab_SelectedIndexChanged);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Retail
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this.shoppingCart1);
			this.Controls.Add(this.IntegrationTab);
			this.Name = "Retail";
			this.Size = new System.Drawing.Size(552, 384);
			this.Enter += new System.EventHandler(this.Retail_Enter);
			this.Resize += new System.EventHandler(this.Retail_Resize);
			this.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.ResumeLayout(false);


		}
		/// <summary>
		/// A CustomerID of 0 means no customer is attached yet. The ID-scan panel or the yes/no
		/// lookup question then opens with showCheckout false, so saving the customer leads back to
		/// scanning instead of checkout. Otherwise the details panel opens for the existing
		/// customer.
		/// </summary>
		private void shoppingCart1_customerClicked(object sender, EventArgs e)
		{
			if (this.customerInfo.CustomerID == 0)
			{
				if (this.ShowIDScan)
				{
					CustomerDLScan cs = new CustomerDLScan(false);
					this.switchPanels(cs);
				}
				else
				{
					CustomerLookupYesNo cy = new CustomerLookupYesNo(false);
					this.switchPanels(cy);
				}
			}
			else
			{
				RetailCustomerInfo rci = new RetailCustomerInfo(this.customerInfo, false, RequireAccountTypeSelection);
				this.switchPanels(rci);
			}

		}

		/// <summary>
		/// Disposes the children of MainView and clears the collection, so a panel's values must be
		/// read before it is replaced. NextClicked reads them in the arguments to the new panel's
		/// constructor, which run before this method. MainView is then sized to the area right of
		/// the cart, and the new panel is wired to the shared Next and Back handlers, added and
		/// focused.
		/// </summary>
		private void switchPanels(RetailPaneItem newControl)
		{
			for (int i = 0; i < this.MainView.Controls.Count; i++)
			{
				MainView.Controls[i].Dispose();

			}
			this.MainView.Controls.Clear();
			this.MainView.Size = new Size(this.Width - this.shoppingCart1.Width, this.Height);


			newControl.NextClicked += nextClickedEventHandler;
			newControl.BackClicked += backClickedEventHandler;

			this.MainView.Controls.Add(newControl); newControl.Parent = this.MainView;

			newControl.Focus();
		}

		/// <summary>
		/// Size is assigned inside InitializeComponent before MainView exists, which raises a
		/// resize while MainView is still null; the check skips that call.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (MainView != null && shoppingCart1 != null)
			{
				this.MainView.Size = new Size(this.Width - this.shoppingCart1.Width, this.Height);

			}
		}
		/// <summary>
		/// True as soon as any cart entry is a phone, a return, or a sale item carrying
		/// direct-fulfilment details; an empty cart gives false. Only these kinds of items make a
		/// customer mandatory at checkout.
		/// </summary>
		public bool IsCustomerRequired
		{
			get
			{
				ArrayList items = new ArrayList(this.shoppingCart1.listBox1.Items.Count);
				for (int iIndex = 0; iIndex < this.shoppingCart1.listBox1.Items.Count; iIndex++)
				{
					items.Add(this.shoppingCart1.listBox1.Items[iIndex]);
					if (this.shoppingCart1.listBox1.Items[iIndex] is PhoneSaleItem)
						return true;
					else if (this.shoppingCart1.listBox1.Items[iIndex] is ReturnSaleItem)
						return true;
					else if (this.shoppingCart1.listBox1.Items[iIndex] is SaleItem)
					{
						if (((SaleItem)this.shoppingCart1.listBox1.Items[iIndex]).directFulfillmentInfo != null)
							return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// With no customer (ID 0 or less) and an item that needs one, the lookup question opens
		/// with showCheckout true, so the customer flow calls Checkout again after saving.
		/// Otherwise the cart items and tax (0 when nonTaxed is checked) go to a new Checkout
		/// control covering the whole area, and the cart and MainView are hidden until
		/// CheckoutBack.
		/// </summary>
		public void Checkout(object sender, EventArgs e)
		{
			if (this.customerInfo.CustomerID <= 0 && IsCustomerRequired == true)
			{

				switchPanels(new CustomerLookupYesNo(true));
			}
			else
			{
				// A new ArrayList holding the cart's item objects is handed to Checkout.
				ArrayList items = new ArrayList(this.shoppingCart1.listBox1.Items);
				decimal tax = this.shoppingCart1.Tax;
				if (this.shoppingCart1.nonTaxed.Checked) tax = 0;

				Checkout checkoutItem = new Checkout(items, tax, this.customerInfo.CustomerID, this.Comment, this.customerInfo);
				checkoutItem.Location = new Point(0, 0);
				checkoutItem.backClicked = new EventHandler(CheckoutBack);
				checkoutItem.Size = new Size(this.Width, this.Height);
				// The cart is shrunk, hidden and disabled rather than removed, so its items are
				// still there when CheckoutBack shows it again.
				this.shoppingCart1.Size = new Size(0, 0);
				this.shoppingCart1.Visible = false;
				this.shoppingCart1.Enabled = false;
				this.MainView.Size = new Size(0, 0);
				this.MainView.Visible = false;
				this.MainView.Enabled = false;
				this.Controls.Add(checkoutItem);
			}
		}

		/// <summary>
		/// Undoes Checkout's hiding: the cart returns to width 232 (the designer width), MainView
		/// takes the remaining width, and a fresh barcode panel starts the next entry.
		/// </summary>
		public void CheckoutBack(object sender, EventArgs e)
		{
			Checkout checkoutItem = (Checkout)sender;
			this.MainView.Visible = true;
			this.MainView.Enabled = true;
			this.shoppingCart1.Visible = true;
			this.shoppingCart1.Enabled = true;
			this.shoppingCart1.Size = new Size(232, 384);
			this.MainView.Size = new Size(this.Width - this.shoppingCart1.Width, this.Height);
			this.switchPanels(new RetailScanBarcode());
		}

		/// <summary>
		/// Chooses the next step from the current panel's type, and only the first matching branch
		/// runs. The dynamic-field branch sits after every explicit panel type, so it can only fire
		/// for WirelessNumber or CarrierSpecificFields, which have no earlier branch. A panel type
		/// without a branch leaves the screen as it is.
		/// </summary>
		public void NextClicked(Object sender, EventArgs e)
		{
			RetailPaneItem control = (RetailPaneItem)this.MainView.GetCurrentPanel();
			bool MoreDynFields = false;

			//This is our check to see if we need more Wireless Number or Carrier Pages
			if (currentSaleItem != null)
			{
				if (currentSaleItem is PhoneSaleItem)
				{
					PhoneSaleItem pCurrentSaleItem = (PhoneSaleItem)currentSaleItem;
					if (control is WirelessNumber && pCurrentSaleItem.DynamicFields.Count > 0)
					{
						MoreDynFields = true;
					}
					if (control is CarrierSpecificFields && pCurrentSaleItem.DynamicFields.Count > DynamicFieldIndex+1)
					{
						MoreDynFields = true;
					}
				}
			}

			//#region Customer DL Scan

			if (control is CustomerDLScan)
			{
				CustomerDLScan cs = (CustomerDLScan)control;
				if (cs.Cancel)
				{
					this.switchPanels(new CustomerLookupYesNo(cs.ShowCheckout));
				}
				else
				{
					this.customerInfo = cs.customerInfo;
					this.switchPanels(new RetailCustomerInfo(this.customerInfo, cs.ShowCheckout, this.RequireAccountTypeSelection));

				}

			}

			//#region Customer LookupYesNo

			else if (control is CustomerLookupYesNo)
			{
				// The event args must be CustomerLookupYesNoEventArgs when this panel raises Next,
				// or the cast throws. Yes leads to the search and No to the details form; any
				// other button value shows nothing new.
				CustomerLookupYesNoEventArgs eReturn = (CustomerLookupYesNoEventArgs)e;
				if (eReturn.buttonClicked == CustomerLookupYesNo.ButtonClicked.Yes)
				{
					this.switchPanels(new CustomerLookup(this.customerInfo, ((CustomerLookupYesNo)control).ShowCheckout, null));

				}
				else if (eReturn.buttonClicked == CustomerLookupYesNo.ButtonClicked.No)
				{
					this.switchPanels(new RetailCustomerInfo(this.customerInfo, ((CustomerLookupYesNo)control).ShowCheckout, this.RequireAccountTypeSelection));
				}
			}

			//#endregion Customer LookupYesNo

			//#region Customer Lookup
			else if (control is CustomerLookup)
			{
				// Takes the picked customer and shows the name in the cart subtitle; the details
				// panel then opens for confirmation.
				CustomerLookup cl = (CustomerLookup)control;
				this.customerInfo = cl.CustomerInformation;
				this.shoppingCart1.SubTitle = customerInfo.FirstName + " " + customerInfo.LastName;
				bool showCheckout = cl.ShowCheckout;
				this.switchPanels(new RetailCustomerInfo(this.customerInfo, showCheckout, this.RequireAccountTypeSelection));

			}

			//#endregion Customer Lookup

			//#region Item Price
			else if (control is ItemPrice)
			{
				// Example: Quantity 2 with two items whose NoOfItems are 1 and 3 adds 2 × (1 + 3)
				// = 8 cart entries, each a separate Clone; a Quantity of 0 adds nothing. The
				// comment is kept so that the next ItemPrice starts with it.
				ItemPrice iControl = (ItemPrice)this.MainView.GetCurrentPanel();

				for (int i = 0; i < iControl.Quantity; i++)
				{
					foreach (SaleItem si in iControl.saleItems)
					{
						for (int y = 1; y <= si.NoOfItems; y++)
						{
							this.shoppingCart1.AddItem(si.Clone());

						}
					}
				}

				this.Comment = iControl.comment.Text;


				this.switchPanels(new AddAnother(this.currentSaleItem));


			}
			//#endregion Item Price

			//#region Add Another
			else if (control is AddAnother)
			{
				// Another goes back to scanning. Otherwise, with ID scan on and a needed customer
				// missing, the scan panel comes first; in any other case Checkout runs, and it
				// routes to the lookup question itself if a customer is still needed.
				AddAnother addAnother = (AddAnother)control;
				if (addAnother.Another)
				{
					this.switchPanels(new RetailScanBarcode());
				}
				else if (this.ShowIDScan && this.customerInfo.CustomerID <= 0 && IsCustomerRequired)
				{
					this.switchPanels(new CustomerDLScan(false));
				}
				else
				{
					this.Checkout(this, new EventArgs());
				}
			}
			//#endregion Add Another

			//#region Retail Customer Info
			else if (control is RetailCustomerInfo)
			{
				// Save runs before the completeness check, so the typed values become customerInfo
				// even when the form is incomplete and nothing is posted. When it is complete, the
				// fields are posted and the reply text is parsed as a base-10 integer to become
				// CustomerID. A reply that is not a number throws into the catch and leaves the
				// panel on screen.
				RetailCustomerInfo rci = (RetailCustomerInfo)control;
				this.customerInfo = rci.Save();
				try
				{
					if (rci.CheckFormCompletion())
					{
						NameValueCollection myPost = new NameValueCollection();
						myPost.Add("first_name", customerInfo.FirstName);
						myPost.Add("business_phone", customerInfo.BusinessPhone);
						myPost.Add("city", customerInfo.City);
						myPost.Add("customer_id", customerInfo.CustomerID.ToString());
						// The date parts are joined as YYYY-MM-DD exactly as stored, without
						// padding or checks here.
						myPost.Add("date_of_birth", customerInfo.DOB_YYYY + "-" + customerInfo.DOB_MM + "-" + customerInfo.DOB_DD);
						myPost.Add("email_address", customerInfo.EmailAddress);
						myPost.Add("employer", customerInfo.Employer);
						myPost.Add("home_phone", customerInfo.HomePhone);
						myPost.Add("id_number", customerInfo.IdentificationNumber);
						myPost.Add("id_type", customerInfo.IDType);
						myPost.Add("last_name", customerInfo.LastName);
						myPost.Add("middle_initial", customerInfo.MiddleInitial);
						myPost.Add("referral_id", customerInfo.ReferralID);
						myPost.Add("reference_type", customerInfo.ReferralType);
						// The SSN is sent as the Base64 form of its ASCII bytes.
						myPost.Add("ssn", Convert.ToBase64String(Encoding.ASCII.GetBytes(customerInfo.SocialSecurityNumber)));
						myPost.Add("state", customerInfo.State);
						myPost.Add("id_state", customerInfo.StateOfID);
						myPost.Add("street_address", customerInfo.StreetAddress);
						myPost.Add("street_address2", customerInfo.StreetAddress2);
						myPost.Add("zip_code", customerInfo.ZipCode);
						myPost.Add("account_type", customerInfo.AccountType);
						string result = Globals.uploadData(true, "retail/customer_data_save.php", myPost);
						this.customerInfo.CustomerID = Convert.ToInt32(result, 10);
						// ShowCheckout is true when this customer flow began from Checkout, so
						// checkout resumes; otherwise scanning starts again. The subtitle is set
						// after the switch, from the saved info.
						if (rci.ShowCheckout)
						{
							this.Checkout(this, new EventArgs());
						}
						else
						{
							this.switchPanels(new RetailScanBarcode());
						}
						this.shoppingCart1.SubTitle = customerInfo.FirstName + " " + customerInfo.LastName;
					}
				}
				catch (Exception exc)
				{
					Globals.HandleUnexpectedError(exc);
					MessageBox.Show("An Error occured while trying to save.\nCheck your internet connection and try again\nError:" + exc.Message);
				}
			}
			//#endregion Retail Customer Info

			//#region Scan Barcode
			else if (control is RetailScanBarcode)
			{
				// A new scan ends any earlier carrier-field walk, so the index starts again at -1.
				DynamicFieldIndex = -1;
				RetailScanBarcode rScanBarcode = (RetailScanBarcode)control;
				// The direct-fulfilment and external-product choices on the scan panel take
				// precedence over any scanned items.
				if (rScanBarcode.DirectFulfillment == true)
				{
					switchPanels(new DirectFulfillment());
				}
				else if (rScanBarcode.ExternalProductsBool == true)
				{
					switchPanels(new ExternalProducts(null));

				}
				else
				{

					// One scanned item is routed by its itemType, more than one goes to ItemPrice
					// as a list, and zero items leaves the scan panel showing.
					if (rScanBarcode.saleItems.Count == 1)
					{
						this.currentSaleItem = (SaleItem)rScanBarcode.saleItems[0];
						// A phone already in the cart stops the flow with a message, and the scan
						// panel stays.
						if (shoppingCart1.IsPhoneInCart(currentSaleItem))
						{
							MessageBox.Show("Phone already in cart!");
						}
						else
						{
							if (this.currentSaleItem.itemType == SaleItem.ItemType.product)
							{
								// A product with a ForeignProvider goes through ExternalProducts
								// and then WirelessNumber instead of straight to pricing.
								if (this.currentSaleItem.ForeignProvider != null)
								{

									switchPanels(new ExternalProducts(this.currentSaleItem));

								}
								else
								{
									this.switchPanels(new ItemPrice(this.currentSaleItem, this.Comment));


								}

							}
							else if (this.currentSaleItem.itemType == SaleItem.ItemType.phone)
							{
								PhoneSaleItem tempphoneSaleItem = (PhoneSaleItem)this.currentSaleItem;
								if (tempphoneSaleItem.CustomerProvidedEquipment == true)
								{
									switchPanels(new Esn(tempphoneSaleItem));
								}
								// A phone with no ESN yet goes to ESN entry, and one that already
								// has one skips to SIM entry; the later phone steps cast
								// currentSaleItem to PhoneSaleItem and rely on the assignment
								// above.
								if (tempphoneSaleItem.esn.Length == 0)
								{
									this.switchPanels(new Esn(tempphoneSaleItem));
								}
								else
								{
									switchPanels(new Sim(tempphoneSaleItem));
								}
							}
							else if (this.currentSaleItem.itemType == SaleItem.ItemType.serialize)
							{

								SerializeItem serializeItem = (SerializeItem)this.currentSaleItem;
								// A serialized item without a serial number goes to Sin first; one
								// that has a serial goes straight to pricing.
								if (string.IsNullOrEmpty(serializeItem.SerialNo))
								{
									this.switchPanels(new Sin(serializeItem));

								}
								else
								{
									this.switchPanels(new ItemPrice(serializeItem, this.Comment));
								}



							}
							else if (this.currentSaleItem.itemType == SaleItem.ItemType.returnitem)
							{
								// The Returns panel receives the transaction ID and the returns
								// already in the cart for it, so an earlier selection for that
								// transaction can be shown again.
								int transactionID = ((ReturnSaleItem)this.currentSaleItem).TransactionId;
								this.switchPanels(new Returns(transactionID, this.shoppingCart1.GetReturns(transactionID), ShellLib.Globals.Token));
							}
						}
					}
					else if (rScanBarcode.saleItems.Count > 1)
					{
						List<SaleItem> items = new List<SaleItem>();
						foreach (SaleItem item in rScanBarcode.saleItems)
						{
							items.Add(item);
						}
						this.switchPanels(new ItemPrice(items, this.Comment));
					}
				}

			}

			//#endregion Scan Barcode

			//#region Esn
			else if (control is Esn)
			{

				// The phone path runs Esn, Sim, PlanSelection, OldEsn when planId is 0, AddOns,
				// WirelessNumber, carrier fields, then ItemPrice; BackClicked walks the same chain
				// in reverse.
				this.switchPanels(new Sim((PhoneSaleItem)currentSaleItem));
			}
			//#endregion Esn

			//#region Sim
			else if (control is Sim)
			{

				this.switchPanels(new PlanSelection((PhoneSaleItem)this.currentSaleItem));
			}
			//#endregion Sim

			//#region PlanSelection
			else if (control is PlanSelection)
			{
				PhoneSaleItem phone = ((PhoneSaleItem)this.currentSaleItem);
				// A planId of 0 routes through OldEsn before AddOns; BackClicked on AddOns tests
				// the same value to decide where to return.
				if (phone.planId == 0)
				{
					this.switchPanels(new OldEsn((PhoneSaleItem)this.currentSaleItem));
				}
				else
				{
					this.switchPanels(new AddOns((PhoneSaleItem)this.currentSaleItem));
				}
			}
			//#endregion PlanSelection

			//#region OldEsn
			else if (control is OldEsn)
			{
				this.switchPanels(new AddOns((PhoneSaleItem)this.currentSaleItem));
			}
			//#endregion OldEsn

			//#region AddOns
			else if (control is AddOns)
			{
				// WirelessNumber takes a plain SaleItem because it also follows ExternalProducts
				// for non-phone items.
				this.switchPanels(new WirelessNumber(this.currentSaleItem));
			}
			//#endregion AddOns

			else if (MoreDynFields)
			{
				PhoneSaleItem pCurrentSaleItem = (PhoneSaleItem)currentSaleItem;
				// The index is raised before use, so the first carrier field shown is index 0.
				DynamicFieldIndex++;
				this.switchPanels(new CarrierSpecificFields((DynamicField)pCurrentSaleItem.DynamicFields[DynamicFieldIndex]));
			}
			//#region CarrierSpecificFields
			else if (control is WirelessNumber || control is CarrierSpecificFields)
			{
				// Reached from WirelessNumber or the last carrier field once MoreDynFields is
				// false, which includes a phone with no dynamic fields and any item that is not a
				// phone.
				this.switchPanels(new ItemPrice(this.currentSaleItem, this.Comment));
			}
			//#endregion CarrierSpecificFields

			//#region Returns
			else if (control is Returns)
			{
				Returns r = (Returns)control;
				this.switchPanels(new ReturnsDamaged(r.saleItems));
			}
			//#endregion Returns

			//#region ReturnsDamaged
			else if (control is ReturnsDamaged)
			{
				ReturnsDamaged r = (ReturnsDamaged)control;

				// The first item's transaction ID is used to clear returns already in the cart for
				// it, so passing through this step again does not add them twice; the list must
				// hold at least one item.
				ReturnSaleItem rsi = (ReturnSaleItem)r.saleItems[0];
				this.shoppingCart1.RemoveReturns(rsi.TransactionId);

				// determine if we need to proceed to the returns exchange page
				bool phoneExchange = false;
				// Any item with a non-empty ESN makes this a phone exchange. Without one, every
				// item goes to the cart here; in the exchange case ReturnPhoneExchange adds them
				// after its own step.
				for (int s = 0; s < r.saleItems.Count; ++s)
				{
					rsi = (ReturnSaleItem)r.saleItems[s];
					if (rsi.Esn.Length > 0)
					{
						phoneExchange = true;
					}
				}

				if (phoneExchange == false)
				{
					for (int s = 0; s < r.saleItems.Count; ++s)
					{
						this.shoppingCart1.AddItem((SaleItem)r.saleItems[s]);
					}

					// AddAnother receives the first returned item.
					this.switchPanels(new AddAnother((SaleItem)r.saleItems[0]));
				}
				else
				{
					ReturnPhoneExchange rpe = new ReturnPhoneExchange(r.saleItems);
					this.switchPanels(rpe);
				}

			}
			//#endregion ReturnsDamaged

			//#region ReturnPhoneExchange
			else if (control is ReturnPhoneExchange)
			{
				ReturnPhoneExchange rpe = (ReturnPhoneExchange)control;

				for (int s = 0; s < rpe.saleItems.Count; ++s)
				{
					this.shoppingCart1.AddItem((SaleItem)rpe.saleItems[s]);
				}

				this.switchPanels(new AddAnother((SaleItem)rpe.saleItems[0]));
			}
			//#endregion ReturnPhoneExchange

			//#region DirectFulfillment
			else if (control is DirectFulfillment)
			{
				// Direct fulfilment yields the item as a PhoneSaleItem, and the product chooser
				// may then replace it.
				DirectFulfillment df = (DirectFulfillment)control;
				currentSaleItem = df.saleItem;
				this.switchPanels(new DirectFulfillmentChooseProduct((PhoneSaleItem)this.currentSaleItem));

			}
			//#endregion DirectFulfillment

			//#region DirectFulfillmentChooseProduct
			else if (control is DirectFulfillmentChooseProduct)
			{
				DirectFulfillmentChooseProduct dfcp = (DirectFulfillmentChooseProduct)control;
				currentSaleItem = dfcp.saleItem;
				// The chooser's item leads to plan selection for a phone or pricing for a product;
				// any other item type leaves the chooser on screen.
				if (currentSaleItem.itemType == SaleItem.ItemType.phone)
				{
					this.switchPanels(new PlanSelection((PhoneSaleItem)this.currentSaleItem));
				}
				else if (currentSaleItem.itemType == SaleItem.ItemType.product)
				{

					this.switchPanels(new ItemPrice(this.currentSaleItem, this.Comment));
				}
			}
			//#endregion DirectFulfillmentChooseProduct

			//#region ExternalProducts
			else if (control is ExternalProducts)
			{
				// The chosen external product becomes current and skips the plan and add-on steps;
				// BackClicked from WirelessNumber uses ForeignProvider to return here.
				ExternalProducts ep = (ExternalProducts)control;
				this.currentSaleItem = ep.SaleItem;
				switchPanels(new WirelessNumber(this.currentSaleItem));

			}
			//#endregion ExternalProducts

				//#region Serialize
			else if (control is Sin)
			{
				// The Sin step hands back the item with its serial number, which is then priced.
				Sin sin = (Sin)control;
				this.currentSaleItem = sin.saleItem;
				this.switchPanels(new ItemPrice(this.currentSaleItem, this.Comment));
			}
			//#endregion Serialize
		}

		/// <summary>
		/// Handles one reader position of a dynamic-field listing and must be called for every node
		/// in order. A dynamic_field start element creates a new field in the static dynamicField,
		/// each dynamic_field_answer adds its text to that field, and the dynamic_field end node
		/// appends it to the phone. An answer must follow a field start. A field is appended only
		/// when the reader reports its end node, which XmlReader does not report for a self-closing
		/// element.
		/// </summary>
		public static void ProcessDynamicFieldXmlIteration(XmlTextReader xmlReader, PhoneSaleItem phoneSaleItem)
		{
			if (xmlReader.Name == "dynamic_field" && xmlReader.IsStartElement())
			{
				string fieldType = xmlReader.GetAttribute("field_type");
				// Convert.ToInt32 gives 0 for a missing attribute and throws FormatException for
				// non-numeric text.
				int id = Convert.ToInt32(xmlReader.GetAttribute("id"));
				string name = xmlReader.GetAttribute("name");
				bool required = Convert.ToBoolean(xmlReader.GetAttribute("required"));
				int carrier_id = Convert.ToInt32(xmlReader.GetAttribute("carrier_id"));
				dynamicField = new DynamicField(id, fieldType, name, required, carrier_id);

			}
			else if (xmlReader.Name == "dynamic_field_answer")
			{
				string text = xmlReader.GetAttribute("text");
				dynamicField.AddAnswer(text);
			}
			else if (xmlReader.Name == "dynamic_field")
			{
				// The same name without IsStartElement is the closing tag, so the finished field
				// is added here.
				phoneSaleItem.DynamicFields.Add(dynamicField);

			}
		}

		/// <summary>
		/// Maps each step to the one before it. Earlier panels are rebuilt from currentSaleItem and
		/// the stored flags, because switchPanels disposed them. Panels without a branch, such as
		/// AddAnother, leave the screen as it is.
		/// </summary>
		public void BackClicked(Object sender, EventArgs e)
		{
			RetailPaneItem control = (RetailPaneItem)this.MainView.GetCurrentPanel();
			if (control is CustomerLookup)
			{
				// Going back from search or details returns to the yes/no question and keeps
				// showCheckout.
				this.switchPanels(new CustomerLookupYesNo(((CustomerLookup)control).ShowCheckout));
			}
			else if (control is RetailCustomerInfo)
			{
				this.switchPanels(new CustomerLookupYesNo(((RetailCustomerInfo)control).ShowCheckout));
			}
			else if (control is Esn)
			{
				this.switchPanels(new RetailScanBarcode());
			}
			else if (control is Sim)
			{
				this.switchPanels(new Esn((PhoneSaleItem)currentSaleItem));
			}
			else if (control is DirectFulfillment)
			{
				this.switchPanels(new RetailScanBarcode());
			}
			else if (control is OldEsn)
			{
				this.switchPanels(new PlanSelection((PhoneSaleItem)this.currentSaleItem));
			}
			else if (control is DirectFulfillmentChooseProduct)
			{
				// Going back from the product chooser rebuilds the direct-fulfilment panel from
				// the phone's carrierID.
				this.switchPanels(new DirectFulfillment(((PhoneSaleItem)currentSaleItem).carrierID));
			}
			else if (control is PlanSelection)
			{
				// PlanSelection is reached either from Sim or from the direct-fulfilment chooser,
				// and the item's DirectFulfillment flag picks which one to return to.
				PhoneSaleItem psi = (PhoneSaleItem)this.currentSaleItem;
				if (psi.DirectFulfillment)
					this.switchPanels(new DirectFulfillmentChooseProduct((PhoneSaleItem)this.currentSaleItem));
				else
				this.switchPanels(new Sim((PhoneSaleItem)this.currentSaleItem));
			}
			else if (control is AddOns)
			{
				if (((PhoneSaleItem)this.currentSaleItem).planId == 0)
				{
					this.switchPanels(new OldEsn((PhoneSaleItem)this.currentSaleItem));
				}
				else
				{
					this.switchPanels(new PlanSelection((PhoneSaleItem)this.currentSaleItem));
				}
			}
			else if (control is WirelessNumber)
			{
				// WirelessNumber follows AddOns for phones and ExternalProducts for
				// foreign-provider items, so ForeignProvider decides the way back.
				if (currentSaleItem.ForeignProvider == null)
				{
					this.switchPanels(new AddOns((PhoneSaleItem)this.currentSaleItem));
				}
				else
				{
					this.switchPanels(new ExternalProducts(this.currentSaleItem));
				}
			}
			else if (control is ReturnsDamaged)
			{
				// The transaction ID comes from currentSaleItem, set on the barcode step when the
				// return was scanned, and the items picked so far are passed back in.
				ReturnsDamaged rd = (ReturnsDamaged)this.MainView.GetCurrentPanel();
				int transactionID = ((ReturnSaleItem)this.currentSaleItem).TransactionId;
				this.switchPanels(new Returns(transactionID, rd.saleItems, ShellLib.Globals.Token));
			}
			else if (control is ReturnPhoneExchange)
			{
				ReturnPhoneExchange pe = (ReturnPhoneExchange)this.MainView.GetCurrentPanel();
				this.switchPanels(new ReturnsDamaged(pe.saleItems));
			}
			else if (control is ItemPrice)
			{
				// The comment is saved so it survives going back. With one item that is a phone or
				// an external product, the step before is the last carrier field shown (index
				// above -1) or else WirelessNumber. Any other single item, and any list of
				// several, goes back to scanning.
				ItemPrice ip = (ItemPrice)this.MainView.GetCurrentPanel();
				this.Comment = ip.comment.Text;
				if (ip.saleItems.Count == 1)
				{
					if ((this.currentSaleItem is PhoneSaleItem)||(this.currentSaleItem.ForeignProvider != null))
					{
						if (DynamicFieldIndex > -1)
						{
							this.switchPanels(new CarrierSpecificFields((DynamicField)((PhoneSaleItem)this.currentSaleItem).DynamicFields[DynamicFieldIndex]));
						}
						else
						{
							this.switchPanels(new WirelessNumber(this.currentSaleItem));
						}
					}
					else
					{
						this.switchPanels(new RetailScanBarcode());
					}
				}
				else
				{
					this.switchPanels(new RetailScanBarcode());
				}
			}
			else if (control is CarrierSpecificFields)
			{
				// Example: at field 1 the index drops to 0 and field 0 shows; at field 0 it drops
				// to -1 and WirelessNumber shows, matching the -1 that NextClicked expects there.
				DynamicFieldIndex--;
				if (DynamicFieldIndex > -1)
				{
					this.switchPanels(new CarrierSpecificFields((DynamicField)((PhoneSaleItem)this.currentSaleItem).DynamicFields[DynamicFieldIndex]));
				}
				else
				{
					this.switchPanels(new WirelessNumber(this.currentSaleItem));
				}
			}
			else if (control is Returns)
			{
				this.switchPanels(new RetailScanBarcode());
			}
			else if (control is CustomerLookupYesNo)
			{
				switchPanels(new RetailScanBarcode());
			}
			else if (control is ExternalProducts)
			{
				this.switchPanels(new RetailScanBarcode());

			}
			else if (control is CustomerDLScan)
			{
				this.switchPanels(new RetailScanBarcode());
			}
			else if (control is Sin)
			{
				this.switchPanels(new RetailScanBarcode());
			}
		}
		#endregion

		#region Event Handlers
		private void Retail_Resize(object sender, EventArgs e)
		{
			// SimplePanel places the step again when its size changes.
			MainView.Size = new Size(Width - shoppingCart1.Width, Height);
		}
		#endregion

		#region Integration Browsers

		/// <summary>
		/// The first browser also adds a placeholder "Sale In Progress" tab at index 0, which
		/// IntegrationTab_SelectedIndexChanged treats as the collapsed state. The browser is hosted
		/// in an ElementHost that fills the tab page, the layout that handler expects when it reads
		/// Controls[0]. Selecting the new tab changes the index, which raises SelectedIndexChanged
		/// and expands the strip.
		/// </summary>
		public void AddChildIntegrationBrowser(AutocompleteWebBrowser browser)
		{
			if (this.IntegrationTab.TabCount == 0) this.IntegrationTab.TabPages.Add(new TabPage("Sale In Progress"));
			// Gives the browser a way back to this Retail.
			browser.ParentRetail = this;
			TabPage tp = new TabPage(browser.Title);
			System.Windows.Forms.Integration.ElementHost element = new System.Windows.Forms.Integration.ElementHost();
			element.Dock = DockStyle.Fill;
			element.Child = browser;
			tp.Controls.Add(element);
			this.IntegrationTab.TabPages.Add(tp);
			this.IntegrationTab.SelectedIndex = this.IntegrationTab.TabCount - 1;
		}
		/// <summary>
		/// Builds a browser from one loaded IntegrationPoint's URL, descriptor and login values,
		/// and titles the tab with its name.
		/// </summary>
		public void AddIntegrationTab(IntegrationPoint integrationPoint)
		{
			AutocompleteWebBrowser browser = new AutocompleteWebBrowser(integrationPoint.IntegrationUrl, integrationPoint.IntegrationDescriptor, integrationPoint.AuthenticationUsername, integrationPoint.AuthenticationPassword);
			browser.Title = integrationPoint.IntegrationName;
			AddChildIntegrationBrowser(browser);
		}

		#endregion

		#region Autocompleting Variables

		/// <summary>
		/// Returns the details panel only while it is the current step, and null otherwise;
		/// AutocompleteVariables uses it to read the values being typed rather than the last saved
		/// ones.
		/// </summary>
		public RetailCustomerInfo RetailCustomerInfo
		{
			get
			{
				RetailPaneItem control = (RetailPaneItem)this.MainView.GetCurrentPanel();
				if (control is RetailCustomerInfo)
					return (RetailCustomerInfo)control;
				return null;
			}
		}

		/// <summary>
		/// this function will return 1 character numbers - demand is greater then having it in the universal function
		/// </summary>
		private string GetStreetNumber(string StreetAddress, ref int IndexOfNumberEnds)
		{
			// Skips leading whitespace, then collects a run of digits plus one letter directly
			// after it. IndexOfNumberEnds is where the run stopped, and GetStreetName starts the
			// name there. Example: "12 Oak Rd" gives "12" with index 2, so the name is "Oak Rd".
			// If the first non-space character is not a digit, the number is empty and the index
			// points at that character, so the whole address becomes the name.
			IndexOfNumberEnds = -1;
			StringBuilder strbStreetNumber = new StringBuilder();
			bool FindingNumber = false;

			for (int i = 0; i < StreetAddress.Length; ++i)
			{
				if (FindingNumber == true)
				{
					if (Char.IsNumber(StreetAddress[i]))
					{
						strbStreetNumber.Append(StreetAddress[i]);
					}
					else
					{
						if (Char.IsLetter(StreetAddress[i]))
						{
							strbStreetNumber.Append(StreetAddress[i]);
						}
						IndexOfNumberEnds = i;
						break;
					}
				}
				else
				{
					if (Char.IsNumber(StreetAddress[i]))
					{
						strbStreetNumber.Append(StreetAddress[i]);
						FindingNumber = true;
					}
					else if (!Char.IsWhiteSpace(StreetAddress[i]))
					{
						IndexOfNumberEnds = i;
						break;
					}
				}
			}

			// Reached when the loop ran out of characters without stopping; the index becomes the
			// run length minus one. An empty or all-space address therefore gives -1, which
			// GetStreetName turns into an empty name.
			if (IndexOfNumberEnds == -1)
			{
				IndexOfNumberEnds = strbStreetNumber.Length - 1;
			}

			return strbStreetNumber.ToString();
		}

		/// <summary>
		/// Returns the trimmed text from startPoint on; a start equal to Length gives an empty
		/// string, and one outside 0 to Length, such as -1, also gives an empty string.
		/// </summary>
		private string GetStreetName(string StreetAddress, int startPoint)
		{
			if ((startPoint <= StreetAddress.Length) && (startPoint >= 0))
			{
				return StreetAddress.Substring(startPoint).Trim();
			}
			else
				return "";
		}

		/// <summary>
		/// Both sides are lowercased, so matching ignores case, and OffsetFromTrimmed adds back the
		/// leading whitespace that Trim removed so the start indexes the untrimmed input. Example:
		/// "  N Elm" has offset 2, so the start is 2 + 1 + 1 = 4, the index of "E". A name that is
		/// only a direction, such as "North", has nothing after it and is not split.
		/// </summary>
		private bool CheckStreetDirection(string StreetName, ref int StreetNameOnlyStart, string Direction)
		{
			StreetNameOnlyStart = 0;
			int StreetNameLength = StreetName.Length;
			StreetName = StreetName.Trim();
			int TrimmedStreetNameLength = StreetName.Length;
			int OffsetFromTrimmed = StreetNameLength - TrimmedStreetNameLength;
			StreetName = StreetName.ToLower();
			string LC_Direction = Direction.ToLower();
			string direction_abbreviation = GetStreetDirectionAbbreviation(Direction);


			// The abbreviation is tried first; the full word is tried only when the name begins
			// with the abbreviation or the word and the abbreviation is followed by a non-space.
			// For example, "north main" fails on "n" (next char "o") and then matches "north", and
			// "northeast main" does not begin with "ne" but matches "northeast". For "N Main St",
			// the text lowers to "n main st" and "n" is followed by a space, so
			// StreetNameOnlyStart is 0 + 2 and the remainder is "Main St".
			if ((StreetName.StartsWith(direction_abbreviation.ToLower()) || StreetName.StartsWith(LC_Direction)) && StreetName.Length > direction_abbreviation.Length)
			{
				if (Char.IsWhiteSpace(StreetName[direction_abbreviation.Length]))
				{
					StreetNameOnlyStart = OffsetFromTrimmed + direction_abbreviation.Length + 1;
					return true;
				}
				else
				{
					if ((StreetName.StartsWith(LC_Direction) && StreetName.Length > LC_Direction.Length))
					{
						if (Char.IsWhiteSpace(StreetName[LC_Direction.Length]))
						{
							StreetNameOnlyStart = OffsetFromTrimmed + LC_Direction.Length + 1;
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Maps the eight mixed-case direction words used by GetStreetDirection; the switch is
		/// case-sensitive, and any other spelling gives an empty string.
		/// </summary>
		private string GetStreetDirectionAbbreviation(string Direction)
		{
			switch (Direction)
			{
				case "North": return "N";
				case "South": return "S";
				case "East": return "E";
				case "West": return "W";
				case "NorthEast": return "NE";
				case "NorthWest": return "NW";
				case "SouthWest": return "SW";
				case "SouthEast": return "SE";
				default: return "";
			}
		}

		private string GetStreetDirection(string StreetName, ref int StreetNameOnlyStart)
		{
			// Single-letter directions are checked before the two-letter ones. "NE Main" fails the
			// North check because "n" is followed by "e" rather than a space, and then matches
			// NorthEast with start 3. The first direction that matches wins.
			string[] StreetDirectionList = new string[] { "East", "West", "North", "South", "NorthEast", "NorthWest", "SouthWest", "SouthEast" };
			foreach (string Direction in StreetDirectionList)
			{
				if (CheckStreetDirection(StreetName, ref StreetNameOnlyStart, Direction))
				{
					return GetStreetDirectionAbbreviation(Direction);
				}
			}
			// With no match, the start is reset to 0 so the caller keeps the whole name, and the
			// direction is empty.
			StreetNameOnlyStart = 0;
			return "";
		}

		/// <summary>
		/// Matches only when the name ends with a space followed by the type, compared in lower
		/// case, so "Elm Rd" matches "Rd" but "Elmrd" does not. The start points at that space:
		/// "elm rd" has length 6 and " rd" has length 3, so the start is 3 and Substring(0, 3)
		/// gives "Elm". A name that is only the type has no space before it and does not match.
		/// </summary>
		private bool CheckStreetType(string StreetNameWithType, ref int StreetNameTypeStart, string StreetType)
		{
			StreetNameTypeStart = 0;
			int StreetNameWithTypeLength = StreetNameWithType.Length;
			StreetNameWithType = StreetNameWithType.Trim();
			int TrimmedStreetNameWithTypeLength = StreetNameWithType.Length;
			int TrimmedOffset = StreetNameWithTypeLength - TrimmedStreetNameWithTypeLength;
			StreetNameWithType = StreetNameWithType.ToLower();
			string LC_StreetType = " " + StreetType.ToLower();

			if (StreetNameWithType.EndsWith(LC_StreetType))
			{
				StreetNameTypeStart = TrimmedOffset + StreetNameWithType.Length - LC_StreetType.Length;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds every spelling mapped to a code. Forms with a trailing period and two-word forms
		/// such as "Park Way" are separate keys. An exact repeat of a key would make Add throw
		/// during construction.
		/// </summary>
		private void LoadStreetTypes()
		{
			StreetTypes.Clear();

			StreetTypes.Add("Rd", "RD");
			StreetTypes.Add("Rd.", "RD");
			StreetTypes.Add("St", "ST");
			StreetTypes.Add("St.", "ST");
			StreetTypes.Add("Street", "ST");
			StreetTypes.Add("Blvd", "BL");
			StreetTypes.Add("Blvd.", "BL");
			StreetTypes.Add("Boulevard", "BL");
			StreetTypes.Add("Avenue", "AV");
			StreetTypes.Add("Alley", "AL");
			StreetTypes.Add("Circle", "CI");

			StreetTypes.Add("Center", "CE");
			StreetTypes.Add("Cove", "CV");
			StreetTypes.Add("Crescent", "CR");
			StreetTypes.Add("Crossing", "XI");
			StreetTypes.Add("Court", "CT");
			StreetTypes.Add("Dale", "DA");
			StreetTypes.Add("Drive", "DR");
			StreetTypes.Add("Expressway", "EX");
			StreetTypes.Add("Freeway", "FY");
			StreetTypes.Add("Garden", "GA");
			StreetTypes.Add("Grove", "GR");
			StreetTypes.Add("Hill", "HI");
			StreetTypes.Add("Heights", "HE");
			StreetTypes.Add("Hieghts", "HE");
			StreetTypes.Add("Highway", "HY");
			StreetTypes.Add("Knoll", "KN");
			StreetTypes.Add("Lane", "LN");
			StreetTypes.Add("Loop", "LP");
			StreetTypes.Add("Mall", "MA");
			StreetTypes.Add("Oval", "OV");
			StreetTypes.Add("Path", "PA");
			StreetTypes.Add("Pike", "PI");
			StreetTypes.Add("Park", "PK");
			StreetTypes.Add("Place", "PL");
			StreetTypes.Add("Point", "PT");
			StreetTypes.Add("Parkway", "PY");
			StreetTypes.Add("Plaza", "PZ");
			StreetTypes.Add("Road", "RD");
			StreetTypes.Add("Run", "RU");
			StreetTypes.Add("Row", "RO");
			StreetTypes.Add("Route", "RT");
			StreetTypes.Add("Square", "SQ");
			StreetTypes.Add("Terrace", "TE");
			StreetTypes.Add("Turnpike", "TP");
			StreetTypes.Add("Trail", "TR");
			StreetTypes.Add("Thruway", "TY");
			StreetTypes.Add("viaduct", "VI");

			StreetTypes.Add("AL", "AL");
			StreetTypes.Add("AL.", "AL");
			StreetTypes.Add("Ave", "AV");
			StreetTypes.Add("Ave.", "AV");
			StreetTypes.Add("Ci", "CI");
			StreetTypes.Add("Ci.", "CI");
			StreetTypes.Add("Cl", "CI");
			StreetTypes.Add("Cl.", "CI");
			StreetTypes.Add("Cv", "CV");
			StreetTypes.Add("Cv.", "CV");
			StreetTypes.Add("Ct", "CT");
			StreetTypes.Add("Ct.", "CT");
			StreetTypes.Add("Da", "DA");
			StreetTypes.Add("Da.", "DA");
			StreetTypes.Add("Drv", "DR");
			StreetTypes.Add("Drv.", "DR");
			StreetTypes.Add("Dr", "DR");
			StreetTypes.Add("Dr.", "DR");
			StreetTypes.Add("Ex", "EX");
			StreetTypes.Add("Ex.", "EX");
			StreetTypes.Add("Fy", "FY");
			StreetTypes.Add("Fy.", "FY");
			StreetTypes.Add("Frwy", "FY");
			StreetTypes.Add("Frwy.", "FY");
			StreetTypes.Add("Ga", "GA");
			StreetTypes.Add("Ga.", "GA");
			StreetTypes.Add("Gr", "GR");
			StreetTypes.Add("Gr.", "GR");
			StreetTypes.Add("Hi", "HI");
			StreetTypes.Add("Hi.", "HI");
			StreetTypes.Add("Hl", "HL");
			StreetTypes.Add("Hl.", "HL");
			StreetTypes.Add("He", "HE");
			StreetTypes.Add("He.", "HE");
			StreetTypes.Add("Hghts", "HE");
			StreetTypes.Add("Hghts.", "HE");
			StreetTypes.Add("Hy", "HY");
			StreetTypes.Add("Hy.", "HY");
			StreetTypes.Add("Hwy", "HY");
			StreetTypes.Add("Hwy.", "HY");
			StreetTypes.Add("Kn", "KN");
			StreetTypes.Add("Kn.", "KN");
			StreetTypes.Add("Kl", "KL");
			StreetTypes.Add("Kl.", "KL");
			StreetTypes.Add("Ln", "LN");
			StreetTypes.Add("Ln.", "LN");
			StreetTypes.Add("Lp", "LP");
			StreetTypes.Add("Lp.", "LP");
			StreetTypes.Add("Ma", "MA");
			StreetTypes.Add("Ma.", "MA");
			StreetTypes.Add("Ov", "OV");
			StreetTypes.Add("Ov.", "OV");
			StreetTypes.Add("Pa", "PA");
			StreetTypes.Add("Pa.", "PA");
			StreetTypes.Add("Pl", "PL");
			StreetTypes.Add("Pl.", "PL");
			StreetTypes.Add("Pt", "PT");
			StreetTypes.Add("Pt.", "PT");
			StreetTypes.Add("Py", "PY");
			StreetTypes.Add("Py.", "PY");
			StreetTypes.Add("Pkwy", "PY");
			StreetTypes.Add("Pkwy.", "PY");
			StreetTypes.Add("Pz", "PZ");
			StreetTypes.Add("Pz.", "PZ");
			StreetTypes.Add("Rt", "RT");
			StreetTypes.Add("Rt.", "RT");
			StreetTypes.Add("Rte", "RT");
			StreetTypes.Add("Sq", "SQ");
			StreetTypes.Add("Sq.", "SQ");

			StreetTypes.Add("Express Way", "EX");
			StreetTypes.Add("Park Way", "PY");
			StreetTypes.Add("Thru Way", "TY");
			StreetTypes.Add("Via Duct", "VI");

			StreetTypes.Add("Bl", "BL");
			StreetTypes.Add("Bl.", "BL");
			StreetTypes.Add("Boul", "BL");
			StreetTypes.Add("Boul.", "BL");
			StreetTypes.Add("Bvd", "BL");
			StreetTypes.Add("Bvd.", "BL");

			StreetTypes.Add("Way", "WY");
		}
		/// <summary>
		/// Holds the same spellings with a different set of codes, plus entries whose key equals
		/// its code, so input already written in one of those codes maps to itself.
		/// </summary>
		private void LoadStreetTypesCingular()
		{
			CingularStreetTypes.Clear();

			CingularStreetTypes.Add("Rd", "RD");
			CingularStreetTypes.Add("Rd.", "RD");
			CingularStreetTypes.Add("St", "ST");
			CingularStreetTypes.Add("St.", "ST");
			CingularStreetTypes.Add("Street", "ST");
			CingularStreetTypes.Add("Blvd", "BLVD");
			CingularStreetTypes.Add("Blvd.", "BLVD");
			CingularStreetTypes.Add("Boulevard", "BLVD");
			CingularStreetTypes.Add("Avenue", "AVE");
			CingularStreetTypes.Add("Alley", "ALY");
			CingularStreetTypes.Add("Circle", "CIR");

			CingularStreetTypes.Add("Center", "CE");
			CingularStreetTypes.Add("Cove", "CV");
			CingularStreetTypes.Add("Crescent", "CR");
			CingularStreetTypes.Add("Crossing", "XING");
			CingularStreetTypes.Add("Court", "CT");
			CingularStreetTypes.Add("Dale", "DL");
			CingularStreetTypes.Add("Drive", "DR");
			CingularStreetTypes.Add("Expressway", "EXPY");
			CingularStreetTypes.Add("Freeway", "FWY");
			CingularStreetTypes.Add("Garden", "GDN");
			CingularStreetTypes.Add("Grove", "GRV");
			CingularStreetTypes.Add("Hill", "HL");
			CingularStreetTypes.Add("Heights", "HTS");
			CingularStreetTypes.Add("Hieghts", "HTS");
			CingularStreetTypes.Add("Highway", "HWY");
			CingularStreetTypes.Add("Knoll", "KNL");
			CingularStreetTypes.Add("Lane", "LN");
			CingularStreetTypes.Add("Loop", "LOOP");
			CingularStreetTypes.Add("Mall", "MALL");
			CingularStreetTypes.Add("Oval", "OVAL");
			CingularStreetTypes.Add("Path", "PATH");
			CingularStreetTypes.Add("Pike", "PIKE");
			CingularStreetTypes.Add("Park", "PK");
			CingularStreetTypes.Add("Place", "PL");
			CingularStreetTypes.Add("Point", "PT");
			CingularStreetTypes.Add("Parkway", "PKWY");
			CingularStreetTypes.Add("Plaza", "PLZ");
			CingularStreetTypes.Add("Road", "RD");
			CingularStreetTypes.Add("Run", "RU");
			CingularStreetTypes.Add("Row", "RO");
			CingularStreetTypes.Add("Route", "RTE");
			CingularStreetTypes.Add("Square", "SQ");
			CingularStreetTypes.Add("Terrace", "TER");
			CingularStreetTypes.Add("Turnpike", "TP");
			CingularStreetTypes.Add("Trail", "TRL");
			CingularStreetTypes.Add("Thruway", "TRWY");
			CingularStreetTypes.Add("viaduct", "VIA");

			CingularStreetTypes.Add("AL", "ALY");
			CingularStreetTypes.Add("AL.", "ALY");
			CingularStreetTypes.Add("Ave", "AVE");
			CingularStreetTypes.Add("Ave.", "AVE");
			CingularStreetTypes.Add("Ci", "CIR");
			CingularStreetTypes.Add("Ci.", "CIR");
			CingularStreetTypes.Add("Cl", "CIR");
			CingularStreetTypes.Add("Cl.", "CIR");
			CingularStreetTypes.Add("Cv", "CV");
			CingularStreetTypes.Add("Cv.", "CV");
			CingularStreetTypes.Add("Ct", "CT");
			CingularStreetTypes.Add("Ct.", "CT");
			CingularStreetTypes.Add("Da", "DL");
			CingularStreetTypes.Add("Da.", "DL");
			CingularStreetTypes.Add("Drv", "DR");
			CingularStreetTypes.Add("Drv.", "DR");
			CingularStreetTypes.Add("Dr", "DR");
			CingularStreetTypes.Add("Dr.", "DR");
			CingularStreetTypes.Add("Ex", "EXPY");
			CingularStreetTypes.Add("Ex.", "EXPY");
			CingularStreetTypes.Add("Fy", "FWY");
			CingularStreetTypes.Add("Fy.", "FWY");
			CingularStreetTypes.Add("Frwy", "FWY");
			CingularStreetTypes.Add("Frwy.", "FWY");
			CingularStreetTypes.Add("Ga", "GDN");
			CingularStreetTypes.Add("Ga.", "GDN");
			CingularStreetTypes.Add("Gr", "GRV");
			CingularStreetTypes.Add("Gr.", "GRV");
			CingularStreetTypes.Add("Hi", "HL");
			CingularStreetTypes.Add("Hi.", "HL");
			CingularStreetTypes.Add("Hl", "HL");
			CingularStreetTypes.Add("Hl.", "HL");
			CingularStreetTypes.Add("He", "HTS");
			CingularStreetTypes.Add("He.", "HTS");
			CingularStreetTypes.Add("Hghts", "HTS");
			CingularStreetTypes.Add("Hghts.", "HTS");
			CingularStreetTypes.Add("Hy", "HWY");
			CingularStreetTypes.Add("Hy.", "HWY");
			CingularStreetTypes.Add("Hwy", "HWY");
			CingularStreetTypes.Add("Hwy.", "HWY");
			CingularStreetTypes.Add("Kn", "KNL");
			CingularStreetTypes.Add("Kn.", "KNL");
			CingularStreetTypes.Add("Kl", "KL");
			CingularStreetTypes.Add("Kl.", "KL");
			CingularStreetTypes.Add("Ln", "LN");
			CingularStreetTypes.Add("Ln.", "LN");
			CingularStreetTypes.Add("Lp", "LOOP");
			CingularStreetTypes.Add("Lp.", "LOOP");
			CingularStreetTypes.Add("Ma", "MALL");
			CingularStreetTypes.Add("Ma.", "MALL");
			CingularStreetTypes.Add("Ov", "OVAL");
			CingularStreetTypes.Add("Ov.", "OVAL");
			CingularStreetTypes.Add("Pa", "PATH");
			CingularStreetTypes.Add("Pa.", "PATH");
			CingularStreetTypes.Add("Pl", "PL");
			CingularStreetTypes.Add("Pl.", "PL");
			CingularStreetTypes.Add("Pt", "PT");
			CingularStreetTypes.Add("Pt.", "PT");
			CingularStreetTypes.Add("Py", "PKWY");
			CingularStreetTypes.Add("Py.", "PKWY");
			CingularStreetTypes.Add("Pkwy", "PKWY");
			CingularStreetTypes.Add("Pkwy.", "PKWY");
			CingularStreetTypes.Add("Pz", "PLZ");
			CingularStreetTypes.Add("Pz.", "PLZ");
			CingularStreetTypes.Add("Rt", "RTE");
			CingularStreetTypes.Add("Rt.", "RTE");
			CingularStreetTypes.Add("Rte", "RTE");
			CingularStreetTypes.Add("Sq", "SQ");
			CingularStreetTypes.Add("Sq.", "SQ");

			CingularStreetTypes.Add("Express Way", "EXPY");
			CingularStreetTypes.Add("Park Way", "PKWY");
			CingularStreetTypes.Add("Thru Way", "TRWY");
			CingularStreetTypes.Add("Via Duct", "VIA");

			CingularStreetTypes.Add("Bl", "BLVD");
			CingularStreetTypes.Add("Bl.", "BLVD");
			CingularStreetTypes.Add("Boul", "BLVD");
			CingularStreetTypes.Add("Boul.", "BLVD");
			CingularStreetTypes.Add("Bvd", "BLVD");
			CingularStreetTypes.Add("Bvd.", "BLVD");

			CingularStreetTypes.Add("Way", "WY");

			//new ones from CSG
			CingularStreetTypes.Add("AVE", "AVE");
			CingularStreetTypes.Add("ALY", "ALY");
			CingularStreetTypes.Add("ANX", "ANX");
			CingularStreetTypes.Add("ARC", "ARC");
			CingularStreetTypes.Add("BLVD", "BLVD");
			CingularStreetTypes.Add("BCH", "BCH");
			CingularStreetTypes.Add("BG", "BG");
			CingularStreetTypes.Add("BGS", "BGS");
			CingularStreetTypes.Add("BLF", "BLF");
			CingularStreetTypes.Add("BLFS", "BLFS");
			CingularStreetTypes.Add("BND", "BND");
			CingularStreetTypes.Add("BR", "BR");
			CingularStreetTypes.Add("BRG", "BRG");
			CingularStreetTypes.Add("BRK", "BRK");
			CingularStreetTypes.Add("BRKS", "BRKS");
			CingularStreetTypes.Add("BTM", "BTM");
			CingularStreetTypes.Add("BYP", "BYP");
			CingularStreetTypes.Add("BYU", "BYU");
			CingularStreetTypes.Add("CT", "CT");
			CingularStreetTypes.Add("CIR", "CIR");
			CingularStreetTypes.Add("CIRS", "CIRS");
			CingularStreetTypes.Add("CLB", "CLB");
			CingularStreetTypes.Add("CLF", "CLF");
			CingularStreetTypes.Add("CLFS", "CLFS");
			CingularStreetTypes.Add("CMN", "CMN");
			CingularStreetTypes.Add("COR", "COR");
			CingularStreetTypes.Add("CORS", "CORS");
			CingularStreetTypes.Add("CP", "CP");
			CingularStreetTypes.Add("CPE", "CPE");
			CingularStreetTypes.Add("CRES", "CRES");
			CingularStreetTypes.Add("CRK", "CRK");
			CingularStreetTypes.Add("CRSE", "CRSE");
			CingularStreetTypes.Add("CRST", "CRST");
			CingularStreetTypes.Add("CSWY", "CSWY");
			CingularStreetTypes.Add("CTR", "CTR");
			CingularStreetTypes.Add("CTRS", "CTRS");
			CingularStreetTypes.Add("CTS", "CTS");
			CingularStreetTypes.Add("CURV", "CURV");
			CingularStreetTypes.Add("CV", "CV");
			CingularStreetTypes.Add("CVS", "CVS");
			CingularStreetTypes.Add("CYN", "CYN");
			CingularStreetTypes.Add("DR", "DR");
			CingularStreetTypes.Add("DL", "DL");
			CingularStreetTypes.Add("DM", "DM");
			CingularStreetTypes.Add("DRS", "DRS");
			CingularStreetTypes.Add("DV", "DV");
			CingularStreetTypes.Add("EXPY", "EXPY");
			CingularStreetTypes.Add("EST", "EST");
			CingularStreetTypes.Add("ESTS", "ESTS");
			CingularStreetTypes.Add("EXT", "EXT");
			CingularStreetTypes.Add("EXTS", "EXTS");
			CingularStreetTypes.Add("FWY", "FWY");
			CingularStreetTypes.Add("FALL", "FALL");
			CingularStreetTypes.Add("FLD", "FLD");
			CingularStreetTypes.Add("FLDS", "FLDS");
			CingularStreetTypes.Add("FLS", "FLS");
			CingularStreetTypes.Add("FLT", "FLT");
			CingularStreetTypes.Add("FLTS", "FLTS");
			CingularStreetTypes.Add("FRD", "FRD");
			CingularStreetTypes.Add("FRDS", "FRDS");
			CingularStreetTypes.Add("FRG", "FRG");
			CingularStreetTypes.Add("FRGS", "FRGS");
			CingularStreetTypes.Add("FRK", "FRK");
			CingularStreetTypes.Add("FRKS", "FRKS");
			CingularStreetTypes.Add("FRST", "FRST");
			CingularStreetTypes.Add("FRY", "FRY");
			CingularStreetTypes.Add("FT", "FT");
			CingularStreetTypes.Add("GDN", "GDN");
			CingularStreetTypes.Add("GDNS", "GDNS");
			CingularStreetTypes.Add("GLN", "GLN");
			CingularStreetTypes.Add("GLNS", "GLNS");
			CingularStreetTypes.Add("GRN", "GRN");
			CingularStreetTypes.Add("GRNS", "GRNS");
			CingularStreetTypes.Add("GRV", "GRV");
			CingularStreetTypes.Add("GRVS", "GRVS");
			CingularStreetTypes.Add("GTWY", "GTWY");
			CingularStreetTypes.Add("HWY", "HWY");
			CingularStreetTypes.Add("HBR", "HBR");
			CingularStreetTypes.Add("HBRS", "HBRS");
			CingularStreetTypes.Add("HL", "HL");
			CingularStreetTypes.Add("HLS", "HLS");
			CingularStreetTypes.Add("HOLW", "HOLW");
			CingularStreetTypes.Add("HTS", "HTS");
			CingularStreetTypes.Add("HVN", "HVN");
			CingularStreetTypes.Add("INLT", "INLT");
			CingularStreetTypes.Add("IS", "IS");
			CingularStreetTypes.Add("ISLE", "ISLE");
			CingularStreetTypes.Add("ISS", "ISS");
			CingularStreetTypes.Add("JCT", "JCT");
			CingularStreetTypes.Add("JCTS", "JCTS");
			CingularStreetTypes.Add("KNL", "KNL");
			CingularStreetTypes.Add("KNLS", "KNLS");
			CingularStreetTypes.Add("KY", "KY");
			CingularStreetTypes.Add("KYS", "KYS");
			CingularStreetTypes.Add("LN", "LN");
			CingularStreetTypes.Add("LAND", "LAND");
			CingularStreetTypes.Add("LCK", "LCK");
			CingularStreetTypes.Add("LCKS", "LCKS");
			CingularStreetTypes.Add("LDG", "LDG");
			CingularStreetTypes.Add("LF", "LF");
			CingularStreetTypes.Add("LGT", "LGT");
			CingularStreetTypes.Add("LGTS", "LGTS");
			CingularStreetTypes.Add("LK", "LK");
			CingularStreetTypes.Add("LKS", "LKS");
			CingularStreetTypes.Add("LNDG", "LNDG");
			CingularStreetTypes.Add("LOOP", "LOOP");
			CingularStreetTypes.Add("MALL", "MALL");
			CingularStreetTypes.Add("MDW", "MDW");
			CingularStreetTypes.Add("MDWS", "MDWS");
			CingularStreetTypes.Add("MEWS", "MEWS");
			CingularStreetTypes.Add("ML", "ML");
			CingularStreetTypes.Add("MLS", "MLS");
			CingularStreetTypes.Add("MNR", "MNR");
			CingularStreetTypes.Add("MNRS", "MNRS");
			CingularStreetTypes.Add("MSN", "MSN");
			CingularStreetTypes.Add("MT", "MT");
			CingularStreetTypes.Add("MTN", "MTN");
			CingularStreetTypes.Add("MTNS", "MTNS");
			CingularStreetTypes.Add("MTWY", "MTWY");
			CingularStreetTypes.Add("NCK", "NCK");
			CingularStreetTypes.Add("OPAS", "OPAS");
			CingularStreetTypes.Add("ORCH", "ORCH");
			CingularStreetTypes.Add("OVAL", "OVAL");
			CingularStreetTypes.Add("PARK", "PARK");
			CingularStreetTypes.Add("PASS", "PASS");
			CingularStreetTypes.Add("PATH", "PATH");
			CingularStreetTypes.Add("PIKE", "PIKE");
			CingularStreetTypes.Add("PKWY", "PKWY");
			CingularStreetTypes.Add("PL", "PL");
			CingularStreetTypes.Add("PLN", "PLN");
			CingularStreetTypes.Add("PLNS", "PLNS");
			CingularStreetTypes.Add("PLZ", "PLZ");
			CingularStreetTypes.Add("PNE", "PNE");
			CingularStreetTypes.Add("PNES", "PNES");
			CingularStreetTypes.Add("PR", "PR");
			CingularStreetTypes.Add("PRT", "PRT");
			CingularStreetTypes.Add("PRTS", "PRTS");
			CingularStreetTypes.Add("PSGE", "PSGE");
			CingularStreetTypes.Add("PT", "PT");
			CingularStreetTypes.Add("PTS", "PTS");
			CingularStreetTypes.Add("RD", "RD");
			CingularStreetTypes.Add("RADL", "RADL");
			CingularStreetTypes.Add("RAMP", "RAMP");
			CingularStreetTypes.Add("RDG", "RDG");
			CingularStreetTypes.Add("RDGS", "RDGS");
			CingularStreetTypes.Add("RDS", "RDS");
			CingularStreetTypes.Add("RIV", "RIV");
			CingularStreetTypes.Add("RNCH", "RNCH");
			CingularStreetTypes.Add("ROW", "ROW");
			CingularStreetTypes.Add("RPD", "RPD");
			CingularStreetTypes.Add("RPDS", "RPDS");
			CingularStreetTypes.Add("RST", "RST");
			CingularStreetTypes.Add("RTE", "RTE");
			CingularStreetTypes.Add("RUE", "RUE");
			CingularStreetTypes.Add("RUN", "RUN");
			CingularStreetTypes.Add("ST", "ST");
			CingularStreetTypes.Add("SHL", "SHL");
			CingularStreetTypes.Add("SHLS", "SHLS");
			CingularStreetTypes.Add("SHR", "SHR");
			CingularStreetTypes.Add("SHRS", "SHRS");
			CingularStreetTypes.Add("SKWY", "SKWY");
			CingularStreetTypes.Add("SMT", "SMT");
			CingularStreetTypes.Add("SPG", "SPG");
			CingularStreetTypes.Add("SPGS", "SPGS");
			CingularStreetTypes.Add("SPUR", "SPUR");
			CingularStreetTypes.Add("SQ", "SQ");
			CingularStreetTypes.Add("SQS", "SQS");
			CingularStreetTypes.Add("STA", "STA");
			CingularStreetTypes.Add("STRA", "STRA");
			CingularStreetTypes.Add("STRM", "STRM");
			CingularStreetTypes.Add("STS", "STS");
			CingularStreetTypes.Add("TER", "TER");
			CingularStreetTypes.Add("TPKE", "TPKE");
			CingularStreetTypes.Add("TRAK", "TRAK");
			CingularStreetTypes.Add("TRCE", "TRCE");
			CingularStreetTypes.Add("TRFY", "TRFY");
			CingularStreetTypes.Add("TRL", "TRL");
			CingularStreetTypes.Add("TRWY", "TRWY");
			CingularStreetTypes.Add("TUNL", "TUNL");
			CingularStreetTypes.Add("UN", "UN");
			CingularStreetTypes.Add("UNS", "UNS");
			CingularStreetTypes.Add("UPAS", "UPAS");
			CingularStreetTypes.Add("VIA", "VIA");
			CingularStreetTypes.Add("VIS", "VIS");
			CingularStreetTypes.Add("VL", "VL");
			CingularStreetTypes.Add("VLG", "VLG");
			CingularStreetTypes.Add("VLGS", "VLGS");
			CingularStreetTypes.Add("VLY", "VLY");
			CingularStreetTypes.Add("VLYS", "VLYS");
			CingularStreetTypes.Add("VW", "VW");
			CingularStreetTypes.Add("VWS", "VWS");
			CingularStreetTypes.Add("WALK", "WALK");
			CingularStreetTypes.Add("WALL", "WALL");
			CingularStreetTypes.Add("WAY", "WAY");
			CingularStreetTypes.Add("WAYS", "WAYS");
			CingularStreetTypes.Add("WL", "WL");
			CingularStreetTypes.Add("WLS", "WLS");
			CingularStreetTypes.Add("XING", "XING");
			CingularStreetTypes.Add("XRD", "XRD");
		}

		/// <summary>
		/// Plain lookup; a spelling that is not a key gives an empty string.
		/// </summary>
		private string GetStreetTypeAbbreviation(string StreetType)
		{
			if (StreetTypes.Contains(StreetType))
			{
				return (string)StreetTypes[StreetType];
			}
			else
				return "";
		}
		private string GetCingularStreetTypeAbbreviation(string StreetType)
		{
			if (CingularStreetTypes.Contains(StreetType))
			{
				return (string)CingularStreetTypes[StreetType];
			}
			else
				return "";
		}
		/// <summary>
		/// Tries each key and returns the code for the first one the name ends with. A
		/// HybridDictionary this large enumerates through its internal hash table, not in Add
		/// order. So when a name ends with several keys, as "Oak Park Way" ends with both " park
		/// way" and " way", the order of the Add calls does not decide which code is returned.
		/// </summary>
		private string GetStreetType(string StreetNameWithType, ref int StreetTypeStart)
		{
			foreach (string StreetType in StreetTypes.Keys)
			{
				if (CheckStreetType(StreetNameWithType, ref StreetTypeStart, StreetType))
				{
					return GetStreetTypeAbbreviation(StreetType);
				}
			}
			// When no type matches, StreetTypeStart is Length, so the name without type is the
			// whole name. AutocompleteVariables' Length > 0 test skips an empty name.
			StreetTypeStart = StreetNameWithType.Length;
			return "";
		}
		/// <summary>
		/// Same search over CingularStreetTypes, with the same result when nothing matches.
		/// </summary>
		private string GetStreetTypeCingular(string StreetNameWithType, ref int StreetTypeStart)
		{
			foreach (string StreetType in CingularStreetTypes.Keys)
			{
				if (CheckStreetType(StreetNameWithType, ref StreetTypeStart, StreetType))
				{
					return GetCingularStreetTypeAbbreviation(StreetType);
				}
			}
			StreetTypeStart = StreetNameWithType.Length;
			return "";
		}

/// <summary>
/// Builds a new Hashtable on every read, from the details panel on screen if there is one,
/// otherwise from the saved customer. Example: "12 N Elm Rd" gives number "12", street name "N Elm
/// Rd", direction "N", name without direction "Elm Rd", type code "RD" and name without type "Elm".
/// Every string field read must be non-null, since methods such as ToUpper and Replace are called
/// on them.
/// </summary>
public Hashtable AutocompleteVariables
		{
			get
			{
				Hashtable variables = new Hashtable();
				RetailCustomerInfo retailCustomerInfo = RetailCustomerInfo;
				CustomerInfo customerInfo;
				if (retailCustomerInfo != null)
				{
					customerInfo = retailCustomerInfo.CustomerInformation;
				}
				else
				{
					customerInfo = this.customerInfo;
				}

				variables.Add("customer_first_name", customerInfo.FirstName);
				variables.Add("customer_last_name", customerInfo.LastName);
				variables.Add("customer_middle_initial", customerInfo.MiddleInitial);

				int IndexOfNumberEnds = -1;
				variables.Add("customer_street_number", GetStreetNumber(customerInfo.StreetAddress, ref IndexOfNumberEnds));
				string trimmed_street_name = GetStreetName(customerInfo.StreetAddress, IndexOfNumberEnds);

				variables.Add("customer_street_name", trimmed_street_name);

				int StreetNameOnlyStart = -1;
				try
				{
					// A failure here is reported and this key is left out, and the getter still
					// returns the rest.
					variables.Add("customer_street_direction", GetStreetDirection(trimmed_street_name, ref StreetNameOnlyStart));
				}
				catch(Exception e)
				{
					Globals.HandleUnexpectedError(e);
					MessageBox.Show(e.Message);
				}
				
				// StreetNameOnlyStart stays -1 only if GetStreetDirection threw before setting it;
				// 0 then keeps the whole name.
				if (StreetNameOnlyStart < 0) StreetNameOnlyStart = 0;
				string trimmed_street_name_without_direction = trimmed_street_name.Substring(StreetNameOnlyStart);

				int StreetTypeStart = -1;

				string streetTypeCode = GetStreetType(trimmed_street_name_without_direction, ref StreetTypeStart);
				
				variables.Add("customer_street_type", streetTypeCode);

				// The Length > 0 test leaves the key out when the name is empty.
				if (StreetTypeStart <= trimmed_street_name_without_direction.Length && trimmed_street_name_without_direction.Length > 0)
				{
					variables.Add("customer_street_name_without_type", trimmed_street_name_without_direction.Substring(0, StreetTypeStart));
				}

				int StreetTypeStartCingular = -1;

				string cingularStreetTypeCode = GetStreetTypeCingular(trimmed_street_name_without_direction, ref StreetTypeStartCingular);

				variables.Add("customer_street_type_cingular", cingularStreetTypeCode);

				if (StreetTypeStartCingular <= trimmed_street_name_without_direction.Length && trimmed_street_name_without_direction.Length > 0)
				{
					variables.Add("customer_street_name_without_type_cingular", trimmed_street_name_without_direction.Substring(0, StreetTypeStartCingular));
				}

				variables.Add("customer_address_line_one", customerInfo.StreetAddress);
				variables.Add("customer_address_line_two", customerInfo.StreetAddress2);
				variables.Add("customer_city", customerInfo.City);
				// The state and ID state are upper-cased; the other values are passed on as
				// stored.
				variables.Add("customer_state", customerInfo.State.ToUpper());
				variables.Add("customer_zip_code", customerInfo.ZipCode);
				variables.Add("customer_ssn", customerInfo.SocialSecurityNumber);
                string ssn_clean = customerInfo.SocialSecurityNumber.Replace("-", "");
				// Dashes are removed, so an SSN stored with dashes becomes its nine digits.
				variables.Add("customer_ssn_clean", customerInfo.SocialSecurityNumber.Replace("-", ""));
				variables.Add("customer_id_number", customerInfo.IdentificationNumber);
				variables.Add("customer_id_state", customerInfo.StateOfID.ToUpper());
				variables.Add("customer_home_phone", customerInfo.HomePhone);
				variables.Add("customer_home_phone_clean", customerInfo.HomePhone.Replace("-", ""));
				// The date parts are joined without separators as MMDDYYYY. The next key uses
				// slashes and the last two characters of a year of at least four characters, or
				// the year as stored when it is shorter.
				variables.Add("customer_dob", customerInfo.DOB_MM + customerInfo.DOB_DD + customerInfo.DOB_YYYY);
				variables.Add("customer_dob_mm_dd_yy", customerInfo.DOB_MM + "/" + customerInfo.DOB_DD + "/" + (customerInfo.DOB_YYYY.Length >= 4 ? customerInfo.DOB_YYYY.Substring(2, 2) : customerInfo.DOB_YYYY));
				variables.Add("customer_work_phone", customerInfo.BusinessPhone);
				variables.Add("customer_work_phone_clean", customerInfo.BusinessPhone.Replace("-", ""));
				variables.Add("customer_email_address", customerInfo.EmailAddress);
				variables.Add("customer_employer", customerInfo.Employer);
				variables.Add("customer_dob_mm", customerInfo.DOB_MM);
				variables.Add("customer_dob_dd", customerInfo.DOB_DD);
				variables.Add("customer_dob_yyyy", customerInfo.DOB_YYYY);
				// customer_dob_yy is present only when the year has exactly four characters.
				if (customerInfo.DOB_YYYY.Length == 4) variables.Add("customer_dob_yy", customerInfo.DOB_YYYY.Substring(2));

				// A phone is split only when it has at least 10 characters after dashes are
				// removed, into the first three, the next three and the four after those.
				// Characters past the tenth are ignored, and shorter numbers get none of the three
				// keys.
				string homePhoneDigits = customerInfo.HomePhone.Replace("-", "");
				if (homePhoneDigits.Length >= 10)
				{
					variables.Add("customer_home_phone_area_code", homePhoneDigits.Substring(0, 3));
					variables.Add("customer_home_phone_prefix", homePhoneDigits.Substring(3, 3));
					variables.Add("customer_home_phone_last_four", homePhoneDigits.Substring(6, 4));
				}

				string businessPhoneDigits = customerInfo.BusinessPhone.Replace("-", "");
				if (businessPhoneDigits.Length >= 10)
				{
					variables.Add("customer_business_phone_area_code", businessPhoneDigits.Substring(0, 3));
					variables.Add("customer_business_phone_prefix", businessPhoneDigits.Substring(3, 3));
					variables.Add("customer_business_phone_last_four", businessPhoneDigits.Substring(6, 4));
				}

				// Each SSN part needs enough digits: three for the first part, five for the middle
				// two, nine for the last four. A partial number gives only the parts it can fill.
				if (ssn_clean.Length >= 3) variables.Add("customer_ssn_first_three", ssn_clean.Substring(0, 3));
				if (ssn_clean.Length >= 5) variables.Add("customer_ssn_middle_two", ssn_clean.Substring(3, 2));
				if (ssn_clean.Length >= 9) variables.Add("customer_ssn_last_four", ssn_clean.Substring(5, 4));

				return variables;
			}
		}
		#endregion
		/// <summary>
		/// Index 0 is the placeholder tab, so the strip shrinks to 23 px and shows only tab headers
		/// over the sale. Any other tab grows the strip to the full height, covering the cart and
		/// wizard, and hands that tab's browser a fresh AutocompleteVariables snapshot that
		/// includes values typed since the last switch. Any failure in the cast or the property is
		/// reported and shown.
		/// </summary>
		private void IntegrationTab_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.IntegrationTab.SelectedIndex == 0)
			{
				this.IntegrationTab.Height = 23;
			}
			else
			{
				this.IntegrationTab.Height = this.Height;
				if (IntegrationTab.SelectedTab != null)
				{
					try
					{
						System.Windows.Forms.Integration.ElementHost eHost = (System.Windows.Forms.Integration.ElementHost)IntegrationTab.SelectedTab.Controls[0];
						AutocompleteWebBrowser autocompleteBrowser = (AutocompleteWebBrowser)eHost.Child;
						autocompleteBrowser.AutocompleteVariables = AutocompleteVariables;
					}
					catch (Exception exc)
					{
                       Globals.HandleUnexpectedError(exc);
						ErrorShow.Show(exc.Message + "\r\n" + exc.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Entering the control puts focus on the current step panel.
		/// </summary>
		private void Retail_Enter(object sender, System.EventArgs e)
		{
			if (MainView.Controls.Count > 0)
			{
				MainView.Controls[0].Focus();
			}
		}

		/// <summary>
		/// Runs every 50 ms from construction until MainView has a child, then focuses it and turns
		/// itself off, covering the gap before OnLoad adds the first panel.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (MainView.Controls.Count > 0)
			{
				MainView.Controls[0].Focus();
				timer1.Enabled = false;
			}
		}

		/// <summary>
		/// Passes Closed on to direct children of this control that implement INotifyOnClosed;
		/// panels inside MainView or the tab pages are not reached by this loop.
		/// </summary>
		public override void Closed()
		{
			foreach (Control c in this.Controls)
			{
				if (c is INotifyOnClosed)
				{
					((INotifyOnClosed)c).Closed();
				}
			}
		}
	}
}
