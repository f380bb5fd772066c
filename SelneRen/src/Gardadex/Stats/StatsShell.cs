using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using SelneRen.Gardadex.Shell;
using ShellLib;

namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// The Stats area of the shell: a tab for each entry of the user's Stats menu, whose sub-entries
	/// make the tab's menu and the Quick Jump menu, and below them the screen of the chosen entry.
	/// An entry's client_id names a screen of the program; 0 means its url is a page of the server.
	/// </summary>
	public class StatsShell : GardadexControl
	{
		private StatsTabs statsTabs;
		private QuickJump quickJump;
		private System.Windows.Forms.Panel contentPanel;
		/// <summary>
		/// Every entry of the menu, tabs and sub-entries alike, by id.
		/// </summary>
		private Hashtable menuItems = new Hashtable();

		public StatsShell()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.statsTabs = new SelneRen.Gardadex.Stats.StatsTabs();
			this.quickJump = new SelneRen.Gardadex.Stats.QuickJump();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// statsTabs
			// 
			this.statsTabs.Dock = System.Windows.Forms.DockStyle.Top;
			this.statsTabs.Name = "statsTabs";
			this.statsTabs.TabIndex = 0;
			this.statsTabs.statsClicked += new SelneRen.Gardadex.Stats.StatsTabs.StatsClicked(this.statsTabs_statsClicked);
			// 
			// quickJump
			// 
			this.quickJump.Dock = System.Windows.Forms.DockStyle.Top;
			this.quickJump.Name = "quickJump";
			this.quickJump.TabIndex = 1;
			// 
			// contentPanel
			// 
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.TabIndex = 2;
			// 
			// StatsShell
			// 
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.quickJump);
			this.Controls.Add(this.statsTabs);
			this.Name = "StatsShell";
			this.Size = new System.Drawing.Size(700, 560);
			this.Load += new System.EventHandler(this.StatsShell_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void StatsShell_Load(object sender, EventArgs e)
		{
			Globals.uploadDataAsync(false, false, "stats/get_menu.php", new NameValueCollection(),
				new Globals.XmlCallBack(onMenuLoaded), true, null, this);
		}

		/// <summary>
		/// Top menu_item elements become tabs; the items nested in one become its sub-entries, and
		/// their menu items, in the order given. The first tab is then shown.
		/// </summary>
		private void onMenuLoaded(XmlTextReader xmlReader, object unused)
		{
			ArrayList tabs = new ArrayList();
			Hashtable menus = new Hashtable();
			Stack parents = new Stack();
			while (xmlReader.Read())
			{
				if (xmlReader.Name == "menu_item" && xmlReader.NodeType == XmlNodeType.Element)
				{
					StatsMenuItem item = new StatsMenuItem(xmlReader.GetAttribute("name"), xmlReader.GetAttribute("url"),
						Convert.ToInt32(xmlReader.GetAttribute("id")), Convert.ToInt32(xmlReader.GetAttribute("client_id")));
					item.SubMenuItems = new HybridDictionary();
					menuItems[item.Id] = item;
					if (parents.Count == 0)
					{
						tabs.Add(item);
						menus[item.Id] = new ContextMenu();
					}
					else
					{
						StatsMenuItem parent = (StatsMenuItem)parents.Peek();
						parent.SubMenuItems[item.Id] = item;
						MenuItem menuItem = new MenuItem(item.Name, new EventHandler(menuItem_Click));
						menuItem.Tag = item;
						((Menu)menus[parent.Id]).MenuItems.Add(menuItem);
						menus[item.Id] = menuItem;
					}
					if (!xmlReader.IsEmptyElement)
					{
						parents.Push(item);
					}
				}
				else if (xmlReader.Name == "menu_item" && xmlReader.NodeType == XmlNodeType.EndElement)
				{
					parents.Pop();
				}
			}

			statsTabs.ClearTabs();
			foreach (StatsMenuItem tab in tabs)
			{
				statsTabs.AddTab(tab.Name, tab.Id, (ContextMenu)menus[tab.Id]);
			}
			if (tabs.Count > 0)
			{
				statsTabs.SetCurrentTabByKey(((StatsMenuItem)tabs[0]).Id, true);
			}
		}

		private void statsTabs_statsClicked(object sender, StatsMenuItemEventArgs e)
		{
			quickJump.CurrentMenu = statsTabs.CurrentMenu;
			ShowItem((StatsMenuItem)menuItems[e.MenuId]);
		}

		private void menuItem_Click(object sender, EventArgs e)
		{
			ShowItem((StatsMenuItem)((MenuItem)sender).Tag);
		}

		private void ShowItem(StatsMenuItem item)
		{
			if (item.ClientId != 0)
			{
				ShowNativeScreen(item.ClientId);
			}
			else
			{
				ShowWebPage(item);
			}
		}

		/// <summary>
		/// The program's own Stats screens, by client_id.
		/// </summary>
		private void ShowNativeScreen(int clientId)
		{
			switch (clientId)
			{
				case 1:
					ShowScreen(new CommissionViewer.CommissionViewer(Globals.Token));
					break;
				case 2:
					ShowScreen(new PlansAndAddons.PlanAndAddons(Globals.Token));
					break;
				case 3:
					ShowInventoryReceiving();
					break;
				case 4:
					ShowScreen(new CarrierScrub.CarrierScrub());
					break;
			}
		}

		/// <summary>
		/// Inventory receiving is a WPF screen, hosted in an ElementHost; it runs only in the WPF program.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowInventoryReceiving()
		{
			System.Windows.Forms.Integration.ElementHost host = new System.Windows.Forms.Integration.ElementHost();
			host.Child = new SelneRen.Stats.AddInventory.AddInventory();
			ShowScreen(host);
		}

		/// <summary>
		/// A menu entry with no screen of its own is a page of the server, shown in a browser with
		/// the session's token.
		/// </summary>
		private void ShowWebPage(StatsMenuItem item)
		{
			SelneRen.Gardadex.Shell.WebBrowser browser = new SelneRen.Gardadex.Shell.WebBrowser();
			browser.NewBrowser += new SelneRen.Gardadex.Shell.WebBrowser.NewBrowserHandler(browser_NewBrowser);
			browser.TransactionView += new SelneRen.Gardadex.Shell.WebBrowser.TransactionViewHandler(browser_TransactionView);
			ShowScreen(browser);
			browser.Navigate(Globals.Server + item.Url + (item.Url.IndexOf('?') >= 0 ? "&" : "?") + "token=" + Globals.Token);
		}

		/// <summary>
		/// A page's new-window and transaction requests open tabs of the main window (WPF).
		/// </summary>
		private void browser_NewBrowser(string Name, string URL, bool focus, bool overwrite)
		{
			Globals.MainWindow.OpenNewBrowser(Name, URL, focus, overwrite);
		}

		private void browser_TransactionView(string TransactionID, bool focus, bool overwrite)
		{
			Globals.MainWindow.OpenTransactionView(TransactionID, focus, overwrite);
		}

		/// <summary>
		/// Puts screen in the content area in place of the one shown before, which is disposed.
		/// </summary>
		private void ShowScreen(Control screen)
		{
			Control[] shown = new Control[contentPanel.Controls.Count];
			contentPanel.Controls.CopyTo(shown, 0);
			contentPanel.Controls.Clear();
			foreach (Control control in shown)
			{
				control.Dispose();
			}
			screen.Dock = DockStyle.Fill;
			contentPanel.Controls.Add(screen);
		}
	}
}
