/*
 * Shows carriers in a tree with either their plan folders and plans or their addons, and shows
 * details for the selected node in an embedded browser pane. Changing the type or month combo
 * calls LoadPlansAsync, which runs LoadPlans on a worker thread. LoadPlans clears the shared
 * hashtables, reads XML rows from the server and builds nodes, passing every tree change to the UI
 * thread through Invoke. NodeInfo maps each node to its info object, and selection, the context
 * menu, removal and renaming all branch on that object's type. The browser page calls the public
 * methods with URL-encoded argument strings, and DoNotRefreshData stops AfterSelect from reloading
 * the pane while the code itself changes the tree.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using ShellLib;
using System.Xml;
using System.Threading;
using System.Collections.Specialized;

using SelneRen.Gardadex.UI;
using SelneRen.Gardadex.Shell;
using SelneRen.Gardadex.Stats.MonthYear;

namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
	public class PlanAndAddons : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Carrier id to carrier TreeNode. Loaded rows use it to find their parent, and the update
		/// and remove callbacks use it as the root of their searches.
		/// </summary>
		private Hashtable carriers = new Hashtable();
		/// <summary>
		/// Ids of carriers whose "locked" attribute was exactly "true". The context menu keeps edit
		/// items disabled for nodes of these carriers.
		/// </summary>
		private Hashtable lockedCarriers = new Hashtable();
		/// <summary>
		/// Plan type nodes whose locked argument was "true", keyed by node.
		/// </summary>
		private Hashtable LockedNodes = new Hashtable();
		/// <summary>
		/// Marks the per-carrier copies that AddPlanType creates for a plan type with no carrier
		/// id. When Remove reaches such a copy inside a larger removal, it drops the copy from the
		/// tree without a server call.
		/// </summary>
		private Hashtable NullCarrierIds = new Hashtable();
		/// <summary>
		/// Node to CarrierInfo, PlanTypeInfo, PlanInfo or AddonInfo. Almost every handler reads a
		/// node's meaning from here rather than from its text.
		/// </summary>
		private Hashtable NodeInfo = new Hashtable();
		/// <summary>
		/// Key "carrierId,rootPlanTypeId" to an ArrayList of plan type nodes that arrived before
		/// their parent folder. ProcessChildren moves them into the tree once the parent is added.
		/// </summary>
		private Hashtable ParentLessFolders = new Hashtable();
		/// <summary>
		/// Plan id to plan node. Hashtable.Add throws on a repeated id.
		/// </summary>
		private Hashtable PlanNodesById = new Hashtable();
		/// <summary>
		/// Addon id to addon node. plan_commission rows use it to find the addon that owns a
		/// commission.
		/// </summary>
		private Hashtable AddonNodesById = new Hashtable();
		private Hashtable FolderNodesById = new Hashtable();
		/// <summary>
		/// Key "carrier node text + space + item name" to the plan or addon node, handed to the
		/// quick search box. Add throws on a repeated key; callers report it and keep the first
		/// node.
		/// </summary>
		private Hashtable allNodeLookup = new Hashtable();
		/// <summary>
		/// Key "carrierId,planTypeId" to the folder node. Plans and sub folders use it to find
		/// their parent.
		/// </summary>
		private Hashtable plan_types = new Hashtable();

		private TreeView planTree;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// True while code changes the tree or its selection, so planTree_AfterSelect skips
		/// RefreshCommissionData. Both the UI thread and the load thread write it.
		/// </summary>
		bool DoNotRefreshData;

		string Token;
		private MenuItem newPlanMenuItem;
		private MenuItem newFolderMenuItem;
		private MenuItem removeMenuItem;
		private ContextMenu plansAndAddonsMenu;
		/// <summary>
		/// The running LoadPlans thread. LoadPlansAsync aborts it before starting the next one.
		/// </summary>
		private Thread workerThread;
		private ImageList iconsImageList;
		private SelneRen.Gardadex.Shell.WebBrowser browserBox;
		private ProgressBar plansProgressBar;
		/// <summary>
		/// Node under the last right-click, or null when the click hit empty space. The context
		/// menu and its handlers act on this node.
		/// </summary>
		private TreeNode lastNodeClicked;
		private Panel panel1;
		private HeaderStyleLabel headerStyleLabel7;
		/// <summary>
		/// "Plans" or "Addons" from typeCombo. The worker thread reads it through GetTypeSelected
		/// on the UI thread. If nothing is selected yet, SelectedItem is null and the ToString call
		/// throws.
		/// </summary>
		public string TypeSelected
		{
			get
			{
				if (typeCombo.SelectedItem is string)
				{
					return (string)typeCombo.SelectedItem;
				}
				else
				{
					return typeCombo.SelectedItem.ToString();
				}
			}
		}
		private ComboBox typeCombo;
		private HeaderStyleLabel headerStyleLabel1;
		private QuickSearchBox searchTextBox;
		private HeaderStyleLabel headerStyleLabel2;
		private ComboBox monthDateSpan;
		private ListBox searchItemListBox;
		private Splitter splitter1;
		private MenuItem newAddonMenuItem;
		#region Constructor
		/// <summary>
		/// The tree is not loaded here. PlanAndAddons_Load sets the type combo, and that selection
		/// change starts the first load.
		/// </summary>
		public PlanAndAddons(string Token)
		{
			InitializeComponent();
			Font = new Font(Font.FontFamily, 8.25f);
			this.Token = Token;
			// Lets scripts in the browser page call this control's public methods, such as AddPlan
			// and UpdatePlanName.
			browserBox.CallFunctionObject = this;
			// Makes a blocking server call on the UI thread before the control is shown.
			fillMonthYearCombo();
			browserBox.Navigate(Globals.Server + "stats/PlansAndAddons/right_pane.php?token=" + Globals.Token);
		}

		private void showBrowserBox()
		{
			browserBox.Visible = true;
		}
		private void hideBrowserBox()
		{
			browserBox.Visible = false;
		}
		/// <summary>
		/// Fills the month filter with "Active" followed by one MonthYear for each month_year
		/// element the server returns. "Active" is a plain string, so AddMonthYearIfNecessary sends
		/// no month for it.
		/// </summary>
		private void fillMonthYearCombo()
		{
			monthDateSpan.Items.Clear();
			monthDateSpan.Items.Add("Active");
			NameValueCollection uploadData = new NameValueCollection();
			XmlTextReader textReader = Globals.uploadDataGetXml(false, false, "stats/PlansAndAddons/load_month_year.php", uploadData);
			textReader.MoveToFirstAttribute();
			// Walks every node until EOF and acts only on month_year elements, skipping every
			// other node name.
			while (!textReader.EOF)
			{
				if (textReader.Name == "month_year")
				{
					monthDateSpan.Items.Add(new MonthYear.MonthYear(textReader.GetAttribute("value"), textReader.GetAttribute("text")));
				}
				textReader.Read();
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanAndAddons));
			this.plansProgressBar = new System.Windows.Forms.ProgressBar();
			this.iconsImageList = new System.Windows.Forms.ImageList(this.components);
			this.planTree = new System.Windows.Forms.TreeView();
			this.plansAndAddonsMenu = new System.Windows.Forms.ContextMenu();
			this.newFolderMenuItem = new System.Windows.Forms.MenuItem();
			this.newPlanMenuItem = new System.Windows.Forms.MenuItem();
			this.newAddonMenuItem = new System.Windows.Forms.MenuItem();
			this.removeMenuItem = new System.Windows.Forms.MenuItem();
			this.browserBox = new SelneRen.Gardadex.Shell.WebBrowser();
			this.panel1 = new System.Windows.Forms.Panel();
			this.monthDateSpan = new System.Windows.Forms.ComboBox();
			this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.searchTextBox = new SelneRen.Gardadex.Stats.PlansAndAddons.QuickSearchBox();
			this.searchItemListBox = new System.Windows.Forms.ListBox();
			this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.typeCombo = new System.Windows.Forms.ComboBox();
			this.headerStyleLabel7 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// plansProgressBar
			// 
			this.plansProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.plansProgressBar.Location = new System.Drawing.Point(0, 505);
			this.plansProgressBar.Name = "plansProgressBar";
			this.plansProgressBar.Size = new System.Drawing.Size(840, 23);
			this.plansProgressBar.TabIndex = 2;
			// 
			// iconsImageList
			// 
			this.iconsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconsImageList.ImageStream")));
			this.iconsImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.iconsImageList.Images.SetKeyName(0, "");
			this.iconsImageList.Images.SetKeyName(1, "");
			this.iconsImageList.Images.SetKeyName(2, "");
			// 
			// planTree
			// 
			this.planTree.ContextMenu = this.plansAndAddonsMenu;
			this.planTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.planTree.FullRowSelect = true;
			this.planTree.HideSelection = false;
			this.planTree.ImageIndex = 0;
			this.planTree.ImageList = this.iconsImageList;
			this.planTree.Location = new System.Drawing.Point(0, 21);
			this.planTree.Name = "planTree";
			this.planTree.SelectedImageIndex = 0;
			this.planTree.Size = new System.Drawing.Size(493, 484);
			this.planTree.Sorted = true;
			this.planTree.TabIndex = 0;
			this.planTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.planTree_AfterSelect);
			this.planTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.planTree_MouseDown);
			// 
			// plansAndAddonsMenu
			// 
			this.plansAndAddonsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.newFolderMenuItem,
            this.newPlanMenuItem,
            this.newAddonMenuItem,
            this.removeMenuItem});
			this.plansAndAddonsMenu.Popup += new System.EventHandler(this.plansAndAddonsMenu_Popup);
			// 
			// newFolderMenuItem
			// 
			this.newFolderMenuItem.Index = 0;
			this.newFolderMenuItem.Text = "New Folder";
			this.newFolderMenuItem.Click += new System.EventHandler(this.newFolderMenuItem_Click);
			// 
			// newPlanMenuItem
			// 
			this.newPlanMenuItem.Index = 1;
			this.newPlanMenuItem.Text = "New Plan";
			this.newPlanMenuItem.Click += new System.EventHandler(this.newPlanMenuItem_Click);
			// 
			// newAddonMenuItem
			// 
			this.newAddonMenuItem.Index = 2;
			this.newAddonMenuItem.Text = "New Addon";
			this.newAddonMenuItem.Click += new System.EventHandler(this.newAddonMenuItem_Click);
			// 
			// removeMenuItem
			// 
			this.removeMenuItem.Index = 3;
			this.removeMenuItem.Text = "Remove";
			this.removeMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
			// 
			// browserBox
			// 
			this.browserBox.CallFunctionObject = null;
			this.browserBox.Dock = System.Windows.Forms.DockStyle.Right;
			this.browserBox.Location = new System.Drawing.Point(496, 21);
			this.browserBox.Name = "browserBox";
			this.browserBox.Size = new System.Drawing.Size(344, 484);
			this.browserBox.TabIndex = 7;
			this.browserBox.Visible = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.monthDateSpan);
			this.panel1.Controls.Add(this.headerStyleLabel2);
			this.panel1.Controls.Add(this.searchTextBox);
			this.panel1.Controls.Add(this.headerStyleLabel1);
			this.panel1.Controls.Add(this.typeCombo);
			this.panel1.Controls.Add(this.headerStyleLabel7);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(840, 21);
			this.panel1.TabIndex = 2;
			// 
			// monthDateSpan
			// 
			this.monthDateSpan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.monthDateSpan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.monthDateSpan.Location = new System.Drawing.Point(600, 0);
			this.monthDateSpan.Name = "monthDateSpan";
			this.monthDateSpan.Size = new System.Drawing.Size(144, 21);
			this.monthDateSpan.TabIndex = 39;
			this.monthDateSpan.SelectedIndexChanged += new System.EventHandler(this.monthDateSpan_SelectedIndexChanged);
			// 
			// headerStyleLabel2
			// 
			this.headerStyleLabel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel2.LabelText = "Restrict by Month Sold:";
			this.headerStyleLabel2.Location = new System.Drawing.Point(432, 0);
			this.headerStyleLabel2.Name = "headerStyleLabel2";
			this.headerStyleLabel2.Size = new System.Drawing.Size(168, 21);
			this.headerStyleLabel2.TabIndex = 38;
			this.headerStyleLabel2.Text = "Restrict by Month Sold:";
			this.headerStyleLabel2.ToolTip = null;
			// 
			// searchTextBox
			// 
			this.searchTextBox.Dock = System.Windows.Forms.DockStyle.Left;
			this.searchTextBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.searchTextBox.Location = new System.Drawing.Point(280, 0);
			this.searchTextBox.Name = "searchTextBox";
			this.searchTextBox.SearchItemListBox = this.searchItemListBox;
			this.searchTextBox.SearhableData = null;
			this.searchTextBox.Size = new System.Drawing.Size(152, 21);
			this.searchTextBox.TabIndex = 37;
			this.searchTextBox.Text = "Search Text Here";
			// 
			// searchItemListBox
			// 
			this.searchItemListBox.Location = new System.Drawing.Point(280, 24);
			this.searchItemListBox.Name = "searchItemListBox";
			this.searchItemListBox.Size = new System.Drawing.Size(280, 56);
			this.searchItemListBox.TabIndex = 8;
			// 
			// headerStyleLabel1
			// 
			this.headerStyleLabel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel1.LabelText = "Quick Search:";
			this.headerStyleLabel1.Location = new System.Drawing.Point(176, 0);
			this.headerStyleLabel1.Name = "headerStyleLabel1";
			this.headerStyleLabel1.Size = new System.Drawing.Size(104, 21);
			this.headerStyleLabel1.TabIndex = 36;
			this.headerStyleLabel1.Text = "Quick Search:";
			this.headerStyleLabel1.ToolTip = null;
			// 
			// typeCombo
			// 
			this.typeCombo.Dock = System.Windows.Forms.DockStyle.Left;
			this.typeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typeCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.typeCombo.Items.AddRange(new object[] {
            "Plans",
            "Addons"});
			this.typeCombo.Location = new System.Drawing.Point(48, 0);
			this.typeCombo.Name = "typeCombo";
			this.typeCombo.Size = new System.Drawing.Size(128, 21);
			this.typeCombo.TabIndex = 35;
			this.typeCombo.SelectedIndexChanged += new System.EventHandler(this.typeCombo_SelectedIndexChanged);
			// 
			// headerStyleLabel7
			// 
			this.headerStyleLabel7.Dock = System.Windows.Forms.DockStyle.Left;
			this.headerStyleLabel7.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.headerStyleLabel7.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel7.LabelText = "Type:";
			this.headerStyleLabel7.Location = new System.Drawing.Point(0, 0);
			this.headerStyleLabel7.Name = "headerStyleLabel7";
			this.headerStyleLabel7.Size = new System.Drawing.Size(48, 21);
			this.headerStyleLabel7.TabIndex = 34;
			this.headerStyleLabel7.Text = "Type:";
			this.headerStyleLabel7.ToolTip = null;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter1.Location = new System.Drawing.Point(493, 21);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 484);
			this.splitter1.TabIndex = 9;
			this.splitter1.TabStop = false;
			// 
			// PlanAndAddons
			// 
			this.Controls.Add(this.planTree);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.browserBox);
			this.Controls.Add(this.searchItemListBox);
			this.Controls.Add(this.plansProgressBar);
			this.Controls.Add(this.panel1);
			this.Name = "PlanAndAddons";
			this.Size = new System.Drawing.Size(840, 528);
			this.Load += new System.EventHandler(this.PlanAndAddons_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion END Component Designer generated code

		/// <summary>
		/// Setting index 0 raises typeCombo_SelectedIndexChanged, which starts the first load of
		/// "Plans".
		/// </summary>
		private void PlanAndAddons_Load(object sender, System.EventArgs e)
		{
			typeCombo.SelectedIndex = 0;
			searchTextBox.ItemChosen += new QuickSearchBox.ItemChosenEventHandler(searchTextBox_ItemChosen);
		}
		#endregion END Constructor

		#region Search
		/// <summary>
		/// Expands each ancestor up to the root, recursing on the parent, so a chosen node is
		/// visible before it is selected.
		/// </summary>
		private void ExpandParents(TreeNode node)
		{
			if (node.Parent != null)
			{
				node.Parent.Expand();
				ExpandParents(node.Parent);
			}
		}

		/// <summary>
		/// Values in the search data are the TreeNodes from allNodeLookup. Any other item is
		/// ignored. Setting SelectedNode raises AfterSelect, which loads the chosen node into the
		/// browser pane.
		/// </summary>
		private void searchTextBox_ItemChosen(object sender, object item)
		{
			if (item is TreeNode)
			{
				TreeNode pNode = (TreeNode)item;
				ExpandParents(pNode);
				planTree.Focus();
				planTree.SelectedNode = pNode;
			}
		}
		#endregion END Search

		#region Thread Handlers
		/// <summary>
		/// This function LoadPlansAsync() is the entry into load everything from the server.
		/// It calls LoadPlans() as a new thread
		/// It destroys any threads still running first...
		/// So you should be able to call this every time you need to re-initialize everything
		/// </summary>
		private void LoadPlansAsync()
		{
			try
			{
				if (workerThread != null)
				{
					// Abort raises ThreadAbortException in the previous LoadPlans run. That run's
					// catch block then skips closing the progress bar and re-enabling the tree,
					// and leaves both to the new run.
					workerThread.Abort();
				}
			}
			catch (Exception exception)
			{
				Globals.HandleUnexpectedError(exception);
			}
			workerThread = new Thread(new ThreadStart(this.LoadPlans));
			workerThread.Start();
		}
		#endregion END Thread Handlers

		#region Code to add nodes to TreeView

		/// <summary>
		/// This is a helper-method which can be called from any thread.  Calling PlanAndAddons.Invoke(NodeDelegate, node) will indirectly
		/// call this method on the main thread.  This is neccessary because the underlying API to the TreeView is NOT thread-safe.
		/// In our case, a user may use the program when it it fetching data... and these methods were being called from the wrong thread.
		/// So, we use this hack to allow this.
		/// </summary>
		public delegate void AddNodeToTree(TreeNode parentNode, TreeNode node);

		/// <summary>
		/// This function add the node to the TreeView, while making sure it is added on the main thread
		/// </summary>
		/// <param name="node"></param>
		private void AddNodeToPlanTree(TreeNode parentNode, TreeNode node)
		{
			// Runs on the UI thread through Invoke. A null parent adds the node at the root, which
			// is where carrier nodes go.
			if (parentNode == null)
			{
				planTree.Nodes.Add(node);
			}
			else
			{
				parentNode.Nodes.Add(node);
			}
		}
		// CarrierID and PlanTypeID are the carrier and plan type that the node we are going to process is the parent of
		private void ProcessChildren(string CarrierID, string PlanTypeID, TreeNode planTypeNode)
		{
			// Uses the same key that AddPlanType used when it parked nodes whose parent had not
			// been loaded yet. The entry is removed so each parked node is attached once. For
			// example, folder 7 with root 3 of carrier 12 waits under "12,3" until folder 3 of
			// carrier 12 arrives and ProcessChildren("12","3",node) adds it there.
			string key = CarrierID + "," + PlanTypeID;
			if (ParentLessFolders.ContainsKey(key))
			{
				ArrayList folders = (ArrayList)ParentLessFolders[key];
				foreach (TreeNode folderNode in folders)
				{
					planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { planTypeNode, folderNode });
				}
				folders.Clear();
				ParentLessFolders.Remove(key);
			}
		}
		/// <summary>
		/// This function sets up the TreeNode for the plan type in the tree.
		/// It also set up the NodeInfo, NodeLookup, and LockedNode hashtables.
		/// </summary>
		private void AddPlanType(string CarrierID, string PlanTypeName, string PlanTypeID, string RootPlanTypeID, string Locked, bool SelectType)
		{
			// Keeps AfterSelect from loading the pane when SelectType sets the selection below.
			// The flag goes back to false when the method ends.
			DoNotRefreshData = true;
			TreeNode planTypeNode = new TreeNode(PlanTypeName, 1, 1);
			// With a carrier id, one node is placed. Without one, the folder is copied under every
			// carrier that has been loaded so far.
			if (CarrierID != null)
			{
				// Registered before placement so that later rows can find it as a parent. A
				// repeated carrier and plan type pair makes Add throw.
				plan_types.Add(CarrierID + "," + PlanTypeID, planTypeNode);

				// A null, empty or literal "null" root id means a top-level folder directly under
				// the carrier node.
				if (RootPlanTypeID == null || RootPlanTypeID.Length == 0 || RootPlanTypeID == "null")
				{
					TreeNode carrierNode = (TreeNode)carriers[CarrierID];
					planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { carrierNode, planTypeNode });
				}
				else
				{
					// Key is in the form carrier_id,plan_type_id so we use it to find the root node parent
					string key = CarrierID + "," + RootPlanTypeID;
					if (plan_types.ContainsKey(key))
					{
						TreeNode planTypeParentNode = (TreeNode)plan_types[key];
						// parent node should already exist in the tree
						planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { planTypeParentNode, planTypeNode });
					}
					else // This will trap for nodes that have a parent id but are returned before its parent
					{
						// The parent folder has not been read yet. The node waits in
						// ParentLessFolders until ProcessChildren attaches it.
						if (ParentLessFolders.ContainsKey(key) == false)
						{
							ParentLessFolders.Add(key, new ArrayList());
						}
						ArrayList PlanTypes = (ArrayList)ParentLessFolders[key];
						PlanTypes.Add(planTypeNode);
					}
				}
				// Folders read before this one, waiting for it as their parent, go under it now.
				ProcessChildren(CarrierID, PlanTypeID, planTypeNode);

				if (Locked == "true")
				{
					LockedNodes.Add(planTypeNode, true);
				}
				// Added even for parked nodes, so the node's info is ready once it joins the tree.
				NodeInfo.Add(planTypeNode, new PlanTypeInfo(PlanTypeID, CarrierID, RootPlanTypeID, PlanTypeName));
				if (SelectType)
				{
					planTree.SelectedNode = planTypeNode;
				}
			}
			else
			{
				// The node created above is only a source for the text here. Each carrier gets its
				// own new node, because a TreeNode can sit under only one parent. Carriers loaded
				// after this row get no copy, and Hashtable key order is unspecified. For example,
				// with carriers 1 and 2, nodes "1,PlanTypeID" and "2,PlanTypeID" are created.
				foreach (string key in carriers.Keys)
				{
					TreeNode carrierNode = (TreeNode)carriers[key];

					planTypeNode = new TreeNode(planTypeNode.Text, 1, 1);
					planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { carrierNode, planTypeNode });

					plan_types.Add(key + "," + PlanTypeID, planTypeNode);

					if (Locked == "true")
					{
						LockedNodes.Add(planTypeNode, true);
					}
					NullCarrierIds.Add(planTypeNode, true);
					// Each copy records that carrier's id, so the menu, the pane and plans under
					// it treat it as belonging to that carrier.
					NodeInfo.Add(planTypeNode, new PlanTypeInfo(PlanTypeID, key, RootPlanTypeID, PlanTypeName));

					ProcessChildren(key, PlanTypeID, planTypeNode);
				}
			}
			DoNotRefreshData = false;
		}
		/// <summary>
		/// LoadPlans uses this overload, which never changes the selection.
		/// </summary>
		private void AddPlanType(string CarrierID, string PlanTypeName, string PlanTypeID, string RootPlanTypeID, string Locked)
		{
			AddPlanType(CarrierID, PlanTypeName, PlanTypeID, RootPlanTypeID, Locked, false);
		}
		/// <summary>
		/// This function adds a plan to the TreeView
		/// </summary>
		private void AddPlan(string PlanName, string CarrierID, string PlanSubTypeID, string PlanID)
		{
			// The parent is found by "carrierId,planSubTypeId". If that folder is not in
			// plan_types, the lookup gives null and AddNodeToPlanTree puts the plan at the root.
			PlanInfo plan = new PlanInfo(PlanName, CarrierID, PlanSubTypeID, PlanID);

			TreeNode planTypeNode = (TreeNode)plan_types[CarrierID + "," + PlanSubTypeID];

			TreeNode planNode = new TreeNode(PlanName, 2, 2);
			planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { planTypeNode, planNode });
			
			NodeInfo.Add(planNode, plan);
			// A repeated plan id throws here. That ends a LoadPlans run through its catch, while
			// the public AddPlan reports the error itself.
			PlanNodesById.Add(plan.PlanID, planNode);
			try
			{
				// For loaded plans the name already carries the cost, e.g. a carrier "Carrier A"
				// and a plan "Gold 19.99" give the key "Carrier A Gold 19.99". A repeated key is
				// reported and skipped.
				string lookupKey = ((TreeNode)carriers[CarrierID]).Text + " " + plan.Name;
				allNodeLookup.Add(lookupKey, planNode);
			}
			catch (ArgumentException error)
			{
				Globals.HandleUnexpectedError(error);
			}
		}
		/// <summary>
		/// This function adds an addon to the TreeView
		/// </summary>
		private void AddAddon(string AddonName, string CarrierID, string AddonID)
		{
			// Addons hang directly under their carrier node, with no folder level.
			AddonInfo addon = new AddonInfo(AddonID, CarrierID, AddonName);
			TreeNode carrierNode = (TreeNode)carriers[CarrierID];

			TreeNode addonNode = new TreeNode(AddonName, 2, 2);
			planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { carrierNode, addonNode });
			NodeInfo.Add(addonNode, addon);

			AddonNodesById.Add(addon.AddonID, addonNode);

			try
			{
				string lookupKey = ((TreeNode)carriers[CarrierID]).Text + " " + addon.Name;
				allNodeLookup.Add(lookupKey, addonNode);
			}
			catch (ArgumentException error)
			{
				Globals.HandleUnexpectedError(error);
			}
		}
		/// <summary>
		/// This function adds a plan to the TreeView from a url encoded string
		/// </summary>
		public void AddPlan(string UrlEncodedArguments)
		{
			// Called from the browser page. A key missing from the string gives null, and
			// exceptions are reported rather than returned to the script.
			Hashtable table = ParseUrlEncodedArguments(UrlEncodedArguments);
			string planID = (string)table["plan_id"];
			string planSubTypeID = (string)table["plan_sub_type_id"];
			string carrierID = (string)table["carrier_id"];
			string name = (string)table["plan_name"];
			try
			{
				AddPlan(name, carrierID, planSubTypeID, planID);
			}
			catch (Exception exception)
			{
				Globals.HandleUnexpectedError(exception);
			}
		}
		/// <summary>
		/// This function adds an addon to the TreeView from a url encoded string
		/// </summary>
		public void AddAddon(string UrlEncodedArguments)
		{
			Hashtable table = ParseUrlEncodedArguments(UrlEncodedArguments);
			string addonID = (string)table["addon_id"];
			string carrierID = (string)table["carrier_id"];
			string name = (string)table["addon_name"];
			try
			{
				AddAddon(name, carrierID, addonID);
			}
			catch (Exception exception)
			{
				Globals.HandleUnexpectedError(exception);
			}
		}
		#endregion END Code to add nodes to TreeView

		#region Code to Handle Month Year

		/// <summary>
		/// Lets the worker thread run AddMonthYearIfNecessary on the UI thread, where monthDateSpan
		/// may be read. The method adds to the collection it is given, so the worker's uploadData
		/// holds the entry after Invoke returns.
		/// </summary>
		public delegate void RefNameValueCollectionDelegate(ref NameValueCollection uploadData);
		private void AddMonthYearIfNecessary(ref NameValueCollection uploadData)
		{
			// A MonthYear item adds its InternalValue as "month_year". The "Active" string adds
			// nothing.
			if (monthDateSpan.SelectedItem is MonthYear.MonthYear)
			{
				uploadData.Add("month_year", ((MonthYear.MonthYear)monthDateSpan.SelectedItem).InternalValue);
			}
		}
		#endregion END Code to Handle Month Year

		#region Code to Load Stuff
		public delegate string NoArgumentsDelegateReturnsString();
		/// <summary>
		/// Wraps TypeSelected so the worker thread can read the combo through Invoke.
		/// </summary>
		private string GetTypeSelected()
		{
			return TypeSelected;
		}
		/// <summary>
		/// This function disables the plan Tree
		/// </summary>
		private void DisablePlanTree()
		{
			planTree.Enabled = false;
		}
		/// <summary>
		/// This function re-enables the plan tree
		/// </summary>
		private void EnablePlanTree()
		{
			planTree.Enabled = true;
		}
		/// <summary>
		/// This function Initializes the Progress Bar
		/// </summary>
		private void InitializeProgressBar(int MaxValue)
		{
			// The value is reset before Maximum changes, and the bar becomes visible for the new
			// load.
			plansProgressBar.Minimum = 0;
			plansProgressBar.Value = 0;
			plansProgressBar.Visible = true;
			plansProgressBar.Maximum = MaxValue;
		}
		/// <summary>
		/// This function updates the Progress Bar
		/// </summary>
		private void UpdateProgressBar(int CurrValue)
		{
			plansProgressBar.Value = CurrValue;
		}
		/// <summary>
		/// This function re-initializes the progress bar
		/// </summary>
		private void CloseProgressBar()
		{
			plansProgressBar.Value = 0;
			plansProgressBar.Visible = false;
		}
		/// <summary>
		/// This function clears all of the plans in the TreeView
		/// </summary>
		private void ClearNodes()
		{
			planTree.Nodes.Clear();
		}
		/// <summary>
		/// This is the real worker function.
		/// It fetches all of the plan or addon information from the server
		/// and puts it into the tree and any neccessary lookup tables
		/// </summary>
		private void LoadPlans()
		{
			// Order matters. The tree is emptied on the UI thread first, then every lookup table
			// is cleared, and then the filter and type are read from the UI. Rows are then added
			// in stream order, so a carrier row has to come before any row that refers to it.
			DoNotRefreshData = true;
			try
			{
				Invoke(new Globals.NoArgumentDelegate(ClearNodes));

				carriers.Clear();
				lockedCarriers.Clear();
				plan_types.Clear();
				LockedNodes.Clear();
				NodeInfo.Clear();
				ParentLessFolders.Clear();
				PlanNodesById.Clear();
				AddonNodesById.Clear();
				FolderNodesById.Clear();
				allNodeLookup.Clear();

				NameValueCollection uploadData = new NameValueCollection();
				// The month filter must go into uploadData before the request below is built from
				// it.
				Invoke(new RefNameValueCollectionDelegate(AddMonthYearIfNecessary), new object[] { uploadData });
				string type = (string)Invoke(new NoArgumentsDelegateReturnsString(GetTypeSelected));

				if (type == "Plans")
				{
					Invoke(new Globals.NoArgumentDelegate(DisablePlanTree));
					int lineCount;
					XmlTextReader textReader =
						Globals.uploadDataGetXml(false, false, "stats/PlansAndAddons/load_plans.php", uploadData, out lineCount);
					Invoke(new Globals.SingleIntArgument(InitializeProgressBar), new object[] { lineCount });
					textReader.MoveToFirstAttribute();
					while (!textReader.EOF)
					{
						// Progress is the reader's current line within the reply.
						Invoke(new Globals.SingleIntArgument(UpdateProgressBar), new object[] { textReader.LineNumber });
						if (textReader.Name == "carrier")
						{
							string carrierID = textReader.GetAttribute("carrier_id");
							string carrierName = textReader.GetAttribute("carrier_name");
							TreeNode carrierNode = new TreeNode(carrierName, 0, 0);
							planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { null, carrierNode });
							// A repeated carrier id throws here and ends the load through the
							// catch block.
							carriers.Add(carrierID, carrierNode);
							if (textReader.GetAttribute("locked") == "true")
							{
								lockedCarriers.Add(carrierID, carrierNode);
							}
							// Convert.ToBoolean returns false for a missing attribute and throws
							// FormatException for text other than true or false.
							NodeInfo.Add(carrierNode,
								new CarrierInfo(carrierID, carrierName, 
													Convert.ToBoolean(textReader.GetAttribute("allow_direct_fulfillment"))));
						}
						if (textReader.Name == "plan_type")
						{
							string carrierparent = textReader.GetAttribute("carrier_id");
							AddPlanType(carrierparent,
								textReader.GetAttribute("plan_type_name"),
								textReader.GetAttribute("plan_type_id"),
								textReader.GetAttribute("root_plan_type_id"),
								textReader.GetAttribute("locked"));
						}
						else if (textReader.Name == "plan")
						{
							// The cost is appended to the plan name, so the tree text, the search
							// key and PlanInfo.Name all show it.
							AddPlan(
								textReader.GetAttribute("plan_name")
								+" "
								+textReader.GetAttribute ("plan_cost"),
								textReader.GetAttribute("carrier_id"),
								textReader.GetAttribute("plan_sub_type_id"),
								textReader.GetAttribute("plan_id"));
						}
						textReader.Read();
					}
					Invoke(new Globals.NoArgumentDelegate(CloseProgressBar));
					Invoke(new Globals.NoArgumentDelegate(EnablePlanTree));
				}

				if (type == "Addons")
				{
					Invoke(new Globals.NoArgumentDelegate(DisablePlanTree));
					int lineCount;
					XmlTextReader textReader = Globals.uploadDataGetXml(false, false, "stats/PlansAndAddons/load_addons.php", uploadData, out lineCount);
					Invoke(new Globals.SingleIntArgument(InitializeProgressBar), new object[] { lineCount });
					textReader.MoveToFirstAttribute();
					while (!textReader.EOF)
					{
						Invoke(new Globals.SingleIntArgument(UpdateProgressBar), new object[] { textReader.LineNumber });

						if (textReader.Name == "carrier")
						{
							TreeNode carrierNode = new TreeNode(textReader.GetAttribute("carrier_name"), 0, 0);
							planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { null, carrierNode });
							carriers.Add(textReader.GetAttribute("carrier_id"), carrierNode);
							if (textReader.GetAttribute("locked") == "true")
							{
								lockedCarriers.Add(textReader.GetAttribute("carrier_id"), carrierNode);
							}
							NodeInfo.Add(carrierNode,
								new CarrierInfo(textReader.GetAttribute("carrier_id"),
												textReader.GetAttribute("carrier_name"),
													Convert.ToBoolean(textReader.GetAttribute("allow_direct_fulfillment"))));
						}
						else if (textReader.Name == "addon")
						{
							// Addons are built inline here rather than through AddAddon. Their
							// info and id lookup exist before the node joins the tree.
							TreeNode carrierparent = (TreeNode)carriers[textReader.GetAttribute("carrier_id")];
							TreeNode addonNode = new TreeNode(textReader.GetAttribute("addon_name"), 2, 2);
							AddonInfo addon = new AddonInfo(textReader.GetAttribute("addon_id"),
															textReader.GetAttribute("carrier_id"),
															textReader.GetAttribute("addon_name"));
							NodeInfo.Add(addonNode, addon);

							AddonNodesById.Add(addon.AddonID, addonNode);

							planTree.Invoke(new AddNodeToTree(AddNodeToPlanTree), new object[] { carrierparent, addonNode });

							string lookupKey = ((TreeNode)carriers[addon.CarrierID]).Text + " " + addon.Name;
							try
							{
								allNodeLookup.Add(lookupKey, addonNode);
							}
							catch (ArgumentException error)
							{
								Globals.HandleUnexpectedError(error);
							}
						}
						else if (textReader.Name == "plan_commission")
						{
							PlanCommissionInfo planCommission = new PlanCommissionInfo();
							planCommission.Commission = Convert.ToDecimal(textReader.GetAttribute("plan_commission"));
							planCommission.Guaranteed = Convert.ToBoolean(textReader.GetAttribute("guaranteed"));
							planCommission.Description = textReader.GetAttribute("description");
							planCommission.StartDate = Convert.ToDateTime(textReader.GetAttribute("commission_start_date"));
							planCommission.EndDate = Convert.ToDateTime(textReader.GetAttribute("commission_end_date"));
							planCommission.ReferenceID = textReader.GetAttribute("plan_commission_reference_id");
							planCommission.CommissionID = textReader.GetAttribute("plan_commission_id");
							if (textReader.GetAttribute("plan_commission_type") == "addon")
							{
								planCommission.CommissionType = typeof(AddonInfo);
								planCommission.ParentNode = (TreeNode)AddonNodesById[planCommission.ReferenceID];
								AddonInfo addon = (AddonInfo)NodeInfo[planCommission.ParentNode];
								addon.CommissionItems.Add(planCommission);
							}

						}
						textReader.Read();
					}
					Invoke(new Globals.NoArgumentDelegate(CloseProgressBar));
					Invoke(new Globals.NoArgumentDelegate(EnablePlanTree));
				}
				// Folders still parked here never found their parent in this load, so they are
				// dropped and do not appear in the tree.
				ParentLessFolders.Clear();
				searchTextBox.SearhableData = allNodeLookup;
			}
			catch (Exception error)
			{
				// A failed load gives the tree back; an aborted one leaves it to the load that
				// replaces it.
				if (!(error is ThreadAbortException) && IsHandleCreated)
				{
					BeginInvoke(new Globals.NoArgumentDelegate(CloseProgressBar));
					BeginInvoke(new Globals.NoArgumentDelegate(EnablePlanTree));
				}
				// Shown from the worker thread, so the box is not owned by this control's window.
				MessageBox.Show(error.Message);
				Globals.HandleUnexpectedError(error);
			}
			// For an aborted run, the ThreadAbortException is raised again at the end of the catch
			// block, so this line is not reached.
			DoNotRefreshData = false;
		}
		#endregion END Code to Load Stuff

		#region Code that displays plan/folder data

		/// <summary>
		/// Couts the number of rows counts the sub categories down to the bottom
		/// </summary>
		private int CountRowsRequired(TreeNode node)
		{
			// Starts at 2 rows and then climbs the ancestor chain.
			return CountRowsRequired(node, 2);
		}
		/// <summary>
		/// Adds item count + 2 for each node in the chain that has commission items. For example,
		/// an addon with 3 items under a carrier with none gives 2 + 3 + 2 = 7. A failed lookup or
		/// cast is reported, and the count so far is returned.
		/// </summary>
		private int CountRowsRequired(TreeNode node, int currentCount)
		{
			try
			{
				PlanAndAddonInfoType info = (PlanAndAddonInfoType)NodeInfo[node];
				if (info.CommissionItems.Count > 0)
				{
					currentCount += info.CommissionItems.Count + 2;
				}
				
				if (node.Parent != null)
				{
					return CountRowsRequired(node.Parent, currentCount);
				}
				else
				{
					return currentCount;
				}
			}
			catch (Exception error)
			{
				Globals.HandleUnexpectedError(error);
				return currentCount;
			}
		}
		/// <summary>
		/// This function loads the plan type (folder) data in the browser pane
		/// </summary>
		private void LoadPlanTypeInfo(string PlanTypeID, string CarrierID)
		{

			// The pane script takes the plan type id first and the carrier id second.
			browserBox.ExecuteJavascript("load_folder", new string[] { PlanTypeID, CarrierID });
		}
		/// <summary>
		/// This function loads the plan data in the browser pane
		/// </summary>
		private void LoadPlanInfo(string PlanID)
		{
			browserBox.ExecuteJavascript("load_plan", new string[] { PlanID });
		}
		/// <summary>
		/// This function loads the addon data in the browser pane
		/// </summary>
		private void LoadAddonInfo(string AddonID)
		{

			browserBox.ExecuteJavascript("load_addon", new string[] { AddonID });
		}
		#endregion END Code that displays plan/folder data

		#region Tree Node Selected
		private void planTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (DoNotRefreshData == false)
			{
				RefreshCommissionData();
			}
		}
		/// <summary>
		/// A selected node with no NodeInfo entry gives null, and the GetType call throws. The pane
		/// is shown for plans, folders and addons and hidden for carriers, but the carrier is still
		/// sent to load_carrier.
		/// </summary>
		private void RefreshCommissionData()
		{
			TreeNode selected = planTree.SelectedNode;
			object nodeInfo = NodeInfo[selected];
			System.Type type = nodeInfo.GetType();

			if (nodeInfo is PlanInfo || nodeInfo is PlanTypeInfo || nodeInfo is AddonInfo)
			{
				showBrowserBox();
			}
			else if (nodeInfo is CarrierInfo)
			{
				hideBrowserBox();
			}

			if (nodeInfo is PlanInfo)
			{
				LoadPlanInfo(((PlanInfo)nodeInfo).PlanID);
			}
			else if (nodeInfo is PlanTypeInfo)
			{
				PlanTypeInfo info = (PlanTypeInfo)nodeInfo;
				LoadPlanTypeInfo(info.PlanTypeID, info.CarrierID);
			}
			else if (nodeInfo is AddonInfo)
			{
				LoadAddonInfo(((AddonInfo)nodeInfo).AddonID);
			}
			else if (nodeInfo is CarrierInfo)
			{
				CarrierInfo info = (CarrierInfo)nodeInfo;
				browserBox.ExecuteJavascript("load_carrier", new string[] { info.CarrierID, info.CarrierName });
			}
		}
		#endregion END Tree Node Selected

		#region Remove
		/// <summary>
		/// Climbs parents until a CarrierInfo node is reached. If no carrier is found, the parent
		/// eventually becomes null and the NodeInfo lookup throws.
		/// </summary>
		private string GetParentCarrier(TreeNode node)
		{
			if (NodeInfo[node] is CarrierInfo)
			{
				return ((CarrierInfo)NodeInfo[node]).CarrierID;
			}
			else
			{
				return GetParentCarrier(node.Parent);

			}
		}

		private void Remove(TreeNode node)
		{
			Remove(node, false);
		}

		/// <summary>
		/// Removes children depth first, always taking Nodes[0] because each removal shrinks the
		/// collection. Every removed node gets its own server deactivation, so removing a folder
		/// deactivates each plan and sub folder inside it.
		/// </summary>
		private void Remove(TreeNode node, bool nested)
		{
			while (node.Nodes.Count > 0)
			{
				Remove(node.Nodes[0], true);
			}

			if (NodeInfo[node] is CarrierInfo)
			{
				NameValueCollection uploadData = new NameValueCollection();
				uploadData.Add("carrier_id", ((CarrierInfo)NodeInfo[node]).CarrierID);

				Globals.uploadDataRaw(false, "stats/PlansAndAddons/deactivate_carrier.php", uploadData);
				// Carriers are root nodes, so they are removed from planTree.Nodes rather than
				// from a parent.
				planTree.Nodes.Remove(node);
			}
			else if (NodeInfo[node] is AddonInfo)
			{
				AddonInfo addon = (AddonInfo)NodeInfo[node];

				Globals.uploadDataRaw(false, "stats/PlansAndAddons/deactivate_addon.php", addon.NameValueCollection);
				node.Parent.Nodes.Remove(node);
			}
			else if (NodeInfo[node] is PlanTypeInfo)
			{
				// A per-carrier copy of a folder without a carrier id is only taken out of this
				// tree when it is reached through a parent. A direct removal still deactivates it
				// on the server.
				if (nested && NullCarrierIds.ContainsKey(node))
				{
					node.Parent.Nodes.Remove(node);
					return;
				}
				PlanTypeInfo info = (PlanTypeInfo)NodeInfo[node];
				NameValueCollection uploadData = new NameValueCollection();
				uploadData.Add("plan_type_id", info.PlanTypeID);
				// The carrier comes from the ancestor chain rather than from the folder's stored
				// info.
				uploadData.Add("carrier_id", GetParentCarrier(node));
				Globals.uploadData(false, "stats/PlansAndAddons/deactivate_plan_type.php", uploadData);
				node.Parent.Nodes.Remove(node);
			}
			else if (NodeInfo[node] is PlanInfo)
			{
				NameValueCollection uploadData = new NameValueCollection();
				PlanInfo info = (PlanInfo)NodeInfo[node];
				uploadData.Add("plan_id", info.PlanID);
				Globals.uploadDataRaw(false, "stats/PlansAndAddons/deactivate_plan.php", uploadData);
				node.Parent.Nodes.Remove(node);
			}
		}

		private void removeMenuItem_Click(object sender, System.EventArgs e)
		{
			// This handler changes nothing in the tree. It passes the item to the page's confirm
			// scripts. RemovePlan, RemoveAddon and RemovePlanTypeIDFromList are the public entry
			// points that take nodes out.
			if (lastNodeClicked != null)
			{
				if (NodeInfo[lastNodeClicked] is AddonInfo)
				{
					string addonID = ((AddonInfo)NodeInfo[lastNodeClicked]).AddonID;
					string carrierID = ((AddonInfo)NodeInfo[lastNodeClicked]).CarrierID;
					string name = ((AddonInfo)NodeInfo[lastNodeClicked]).Name;
					browserBox.ExecuteJavascript("confirm_delete_addon", new string[] { addonID, carrierID, name });
				}
				else if (NodeInfo[lastNodeClicked] is CarrierInfo)
				{
					MessageBox.Show("You can not delete a carrier From this section");
				}
				else if (NodeInfo[lastNodeClicked] is PlanTypeInfo)
				{
					// Unlike the plan and addon cases, no ids are passed.
					browserBox.ExecuteJavascript("confirm_delete_folder", new string[] { });
				}
				else if (NodeInfo[lastNodeClicked] is PlanInfo)
				{
					string planid = ((PlanInfo)NodeInfo[lastNodeClicked]).PlanID;
					string carrierid = ((PlanInfo)NodeInfo[lastNodeClicked]).CarrierID;
					string PlanName = ((PlanInfo)NodeInfo[lastNodeClicked]).Name;
					browserBox.ExecuteJavascript("confirm_delete_plan", new string[] { planid, carrierid, PlanName });
				}
			}
		}
		#endregion END Remove

		#region Right Click Stuff
		/// <summary>
		/// Determines what node is being right clicked
		/// </summary>
		private void planTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right-click also selects the node under the pointer, so the menu target, the
			// selection and the pane content match. A click on empty space leaves lastNodeClicked
			// null, and the menu then shows nothing.
			if (e.Button == MouseButtons.Right)
			{
				TreeView tree = planTree;
				lastNodeClicked = tree.GetNodeAt(e.X, e.Y);

				if (lastNodeClicked != null)
				{
					tree.SelectedNode = lastNodeClicked;
				}
			}
		}
		/// <summary>
		/// Appropriately sets popup menu items
		/// </summary>
		private void plansAndAddonsMenu_Popup(object sender, System.EventArgs e)
		{
			// set defaults -- make nothing visible or active
			newPlanMenuItem.Enabled = false;
			// Every item starts hidden and disabled, and the branches below turn on only what fits
			// the clicked node.
			newAddonMenuItem.Enabled = false;
			removeMenuItem.Enabled = false;
			newFolderMenuItem.Enabled = false;
			newPlanMenuItem.Visible = false;
			newAddonMenuItem.Visible = false;
			removeMenuItem.Visible = false;
			newFolderMenuItem.Visible = false;

			// Without a clicked node, every item stays hidden.
			if (lastNodeClicked == null)
			{
				return;
			}

			// we highlight the menu items depending on type being looked at
			if (TypeSelected == "Addons")
			{
				// In addon mode, a carrier offers New Addon and an addon offers Remove.
				string carrierID = null;
				if (NodeInfo[lastNodeClicked] is CarrierInfo)
				{
					newAddonMenuItem.Visible = true;
					newAddonMenuItem.Enabled = true;
					carrierID = ((CarrierInfo)NodeInfo[lastNodeClicked]).CarrierID;
				}
				else if (NodeInfo[lastNodeClicked] is AddonInfo)
				{
					removeMenuItem.Visible = true;
					removeMenuItem.Enabled = true;
					carrierID = ((AddonInfo)NodeInfo[lastNodeClicked]).CarrierID;
				}

				// if carrier is locked... disable edits
				if (carrierID != null && lockedCarriers.ContainsKey(carrierID))
				{
					removeMenuItem.Enabled = false;
					newAddonMenuItem.Enabled = false;
				}
			}
			else if (TypeSelected == "Plans")
			{
				// In plan mode, a carrier offers New Folder, a plan offers Remove, and a folder
				// offers New Folder, New Plan and Remove.
				string carrierID = null;
				if (NodeInfo[lastNodeClicked] is CarrierInfo)
				{
					newFolderMenuItem.Visible = true;
					newFolderMenuItem.Enabled = true;
					carrierID = ((CarrierInfo)NodeInfo[lastNodeClicked]).CarrierID;
				}
				else if (NodeInfo[lastNodeClicked] is PlanInfo)
				{
					removeMenuItem.Visible = true;
					removeMenuItem.Enabled = true;
					carrierID = ((PlanInfo)NodeInfo[lastNodeClicked]).CarrierID;
				}
				else if (NodeInfo[lastNodeClicked] is PlanTypeInfo)
				{
					newFolderMenuItem.Visible = true;
					newFolderMenuItem.Enabled = true;
					newPlanMenuItem.Visible = true;
					newPlanMenuItem.Enabled = true;
					removeMenuItem.Visible = true;
					removeMenuItem.Enabled = true;
					carrierID = ((PlanTypeInfo)NodeInfo[lastNodeClicked]).CarrierID;
				}
				
				// if carrier is locked... disable edits
				if (carrierID != null && lockedCarriers.ContainsKey(carrierID))
				{
					newFolderMenuItem.Enabled = false;
					newPlanMenuItem.Enabled = false;
					removeMenuItem.Enabled = false;
				}
			}
		}
		#endregion END Right Click Stuff

		#region Code that handles menus
		/// <summary>
		/// Climbs until the parent is a carrier and returns the node just below it. Called on a
		/// carrier node, the null parent makes the lookup throw.
		/// </summary>
		private TreeNode GetNonCarrierRoot(TreeNode node)
		{
			if (NodeInfo[node.Parent] is CarrierInfo)
			{
				return node;
			}
			else
			{
				return GetNonCarrierRoot(node.Parent);
			}
		}
		/// <summary>
		/// This function opens a new plan window
		/// </summary>
		private void newPlanMenuItem_Click(object sender, System.EventArgs e)
		{
			// SelectedNode is the right-clicked node, because planTree_MouseDown selected it
			// before the menu opened.
			TreeNode selected = planTree.SelectedNode;
			object nodeInfo = NodeInfo[selected];
			System.Type type = nodeInfo.GetType();
			if (nodeInfo is PlanTypeInfo)
			{
				PlanTypeInfo info = (PlanTypeInfo)nodeInfo;
				string carrierid = info.CarrierID;
				string plantypeid = info.PlanTypeID;
				browserBox.ExecuteJavascript("add_plan", new string[] { carrierid, plantypeid });
			}
		}

		/// <summary>
		/// This function opens a new plan type window
		/// </summary>
		private void newFolderMenuItem_Click(object sender, System.EventArgs e)
		{
			// The pane is made visible first, because carrier selections hide it.
			browserBox.Visible = true;
			browserBox.ExecuteJavascript("add_folder", new string[] { });
		}
		#endregion END Code that handles menus

		private void plansAndAddonsTabs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Reloads the whole tree.
			LoadPlansAsync();
		}
		#region Code that handles menus
		/// <summary>
		/// This function opens a new addon window
		/// </summary>
		private void newAddonMenuItem_Click(object sender, System.EventArgs e)
		{
			// The popup offers this item only on carrier nodes.
			CarrierInfo info = null;
			if (NodeInfo[lastNodeClicked] is CarrierInfo)
			{
				info = (CarrierInfo)NodeInfo[lastNodeClicked];
			}
			else // should never ever happen...
			{
				return;
			}

			browserBox.Visible = true;
			browserBox.ExecuteJavascript("add_addon", new string[] { info.CarrierID, info.CarrierName });
		}
		#endregion END Code that handles menus

		private void addonsMenu_Popup(object sender, System.EventArgs e)
		{

		}
		/// <summary>
		/// This function is used to parse arguments sent from the browser object... via our scripting interface...
		/// Since this is a .NET object, we have to handle with strings... all the strings are url encoded
		/// </summary>
		/// <param name="Arguments"></param>
		public Hashtable ParseUrlEncodedArguments(string Arguments)
		{
			// Splits on '&' before decoding, so an encoded '&' inside a value survives. For
			// example, "plan_id=5&plan_name=Gold%20Plan&x" gives plan_id "5", plan_name "Gold
			// Plan" and x null, and "a=" gives a null value. A repeated key makes Add throw.
			Hashtable table = new Hashtable();
			// split the parameters and values
			string[] items = Arguments.Split('&');
			foreach (string item in items)
			{
				int seperator = item.IndexOf("=");
				// With no '=', the whole decoded item is the key.
				string key = System.Web.HttpUtility.UrlDecode(item);
				string value = null;
				if (seperator >= 0)
				{
					key = System.Web.HttpUtility.UrlDecode(item.Substring(0, seperator));
					if (seperator + 1 < item.Length)
					{
						value = System.Web.HttpUtility.UrlDecode(item.Substring(seperator + 1));
					}
				}
				table.Add(key, value);
			}
			return table;
		}

		/// <summary>
		/// Helper function for update plan/plantype/addon name... this function searches down the tree until the
		/// plantypeID is found
		/// </summary>
		public TreeNode SearchDownTreeForPlanType(string PlanTypeID, TreeNode startNode)
		{
			// Depth-first, returning the first folder with a matching id below startNode, or null.
			// A null startNode, such as one from an unknown carrier id, makes the NodeInfo lookup
			// throw.
			if (NodeInfo[startNode] is PlanTypeInfo)
			{
				PlanTypeInfo info = (PlanTypeInfo)NodeInfo[startNode];
				if (info.PlanTypeID == PlanTypeID)
				{
					return startNode;
				}
			}
			foreach (TreeNode node in startNode.Nodes)
			{
				TreeNode foundNode = SearchDownTreeForPlanType(PlanTypeID, node);
				if (foundNode != null)
				{
					return foundNode;
				}
			}
			return null;
		}
		/// <summary>
		/// Helper function for update plan/plantype/addon name... this function searches down the tree until the
		/// planID is found
		/// </summary>
		public TreeNode SearchDownTreeForPlan(string PlanID, TreeNode startNode)
		{
			// Same walk as the plan type search, matching on PlanInfo.PlanID.
			if (NodeInfo[startNode] is PlanInfo)
			{
				PlanInfo info = (PlanInfo)NodeInfo[startNode];
				if (info.PlanID == PlanID)
				{
					return startNode;
				}
			}
			foreach (TreeNode node in startNode.Nodes)
			{
				TreeNode foundNode = this.SearchDownTreeForPlan(PlanID, node);
				if (foundNode != null)
				{
					return foundNode;
				}
			}
			return null;
		}
		/// <summary>
		/// Helper function for update plan/plantype/addon name... this function searches down the tree until the
		/// addonID is found
		/// </summary>
		public TreeNode SearchDownTreeForAddon(string AddonID, TreeNode startNode)
		{
			// Same walk, matching on AddonInfo.AddonID.
			if (NodeInfo[startNode] is AddonInfo)
			{
				AddonInfo info = (AddonInfo)NodeInfo[startNode];
				if (info.AddonID == AddonID)
				{
					return startNode;
				}
			}
			foreach (TreeNode node in startNode.Nodes)
			{
				TreeNode foundNode = this.SearchDownTreeForAddon(AddonID, node);
				if (foundNode != null)
				{
					return foundNode;
				}
			}
			return null;
		}
		/// <summary>
		/// Gives a renamed node's info the new name, and moves a plan or addon to the new name in
		/// the quick search lookup.
		/// </summary>
		private void RenameNodeInfo(TreeNode node, string CarrierID, string name)
		{
			// The old key is built from the stored name before it changes. It is moved only if the
			// lookup still points to this node. For example, renaming "Gold" under carrier
			// "Carrier A" moves "Carrier A Gold" to "Carrier A Silver". Folders are not in the
			// lookup, so for them only the name changes.
			PlanAndAddonInfoType info = (PlanAndAddonInfoType)NodeInfo[node];
			string oldKey = ((TreeNode)carriers[CarrierID]).Text + " " + info.Name;
			if (allNodeLookup[oldKey] == node)
			{
				allNodeLookup.Remove(oldKey);
				allNodeLookup[((TreeNode)carriers[CarrierID]).Text + " " + name] = node;
				// Reassigned so the search box receives the changed table.
				searchTextBox.SearhableData = allNodeLookup;
			}
			info.Name = name;
		}
		/// <summary>
		/// This function updates the plan type name after successfully creating it from scripting
		/// </summary>
		public void UpdatePlanTypeName(string Arguments)
		{
			// Set so that the selection change below does not reload the pane.
			DoNotRefreshData = true;
			Hashtable table = ParseUrlEncodedArguments(Arguments);

			string planTypeID = ((string)table["plan_type_id"]);
			string carrierID = ((string)table["carrier_id"]);
			string name = ((string)table["plan_type_name"]);
			if ((carrierID != null) && (planTypeID != null))
			{
				TreeNode startNode = (TreeNode)carriers[carrierID];
				TreeNode node = SearchDownTreeForPlanType(planTypeID, startNode);
				// An id not found under that carrier leaves node null, and this line throws.
				node.Text = name;
				RenameNodeInfo(node, carrierID, name);
				planTree.Update();
				TreeNode parent = node.Parent;
				// Removing and re-adding the node lets the sorted tree place it by its new text.
				parent.Nodes.Remove(node);
				parent.Nodes.Add(node);
				planTree.SelectedNode = node;
			}
			DoNotRefreshData = false;
		}
		/// <summary>
		/// This function updates the plan name after successfully creating it from scripting
		/// </summary>
		public void UpdatePlanName(string Arguments)
		{
			// Same steps as UpdatePlanTypeName, for a plan node.
			DoNotRefreshData = true;
			Hashtable table = ParseUrlEncodedArguments(Arguments);

			string planID = ((string)table["plan_id"]);
			string carrierID = ((string)table["carrier_id"]);
			string name = ((string)table["plan_name"]);
			if ((carrierID != null) && (planID != null))
			{
				TreeNode startNode = (TreeNode)carriers[carrierID];
				TreeNode node = SearchDownTreeForPlan(planID, startNode);
				node.Text = name;
				RenameNodeInfo(node, carrierID, name);
				planTree.Update();
				TreeNode parent = node.Parent;
				parent.Nodes.Remove(node);
				parent.Nodes.Add(node);
				planTree.SelectedNode = node;
			}
			DoNotRefreshData = false;
		}
		/// <summary>
		/// This function updates the Addon name after successfully creating it from scripting
		/// </summary>
		public void UpdateAddonName(string Arguments)
		{
			// Same steps as UpdatePlanTypeName, for an addon node.
			DoNotRefreshData = true;
			Hashtable table = ParseUrlEncodedArguments(Arguments);

			string AddonID = ((string)table["addon_id"]);
			string carrierID = ((string)table["carrier_id"]);
			string name = ((string)table["addon_name"]);
			if ((carrierID != null) && (AddonID != null))
			{
				TreeNode startNode = (TreeNode)carriers[carrierID];
				TreeNode node = SearchDownTreeForAddon(AddonID, startNode);
				node.Text = name;
				RenameNodeInfo(node, carrierID, name);
				planTree.Update();
				TreeNode parent = node.Parent;
				parent.Nodes.Remove(node);
				parent.Nodes.Add(node);
				planTree.SelectedNode = node;
			}
			DoNotRefreshData = false;
		}
		/// <summary>
		/// This function adds a plantype from the encoded arguments... used after using scripting to look at a plantype this function
		/// is called to add it to the tree.
		/// </summary>
		public void AddPlanType(string UrlEncodedArguments)
		{
			DoNotRefreshData = true;
			Hashtable table = ParseUrlEncodedArguments(UrlEncodedArguments);
			string planTypeID = (string)table["plan_type_id"];
			string rootPlanTypeID = (string)table["root_plan_type_id"];
			string carrierID = (string)table["carrier_id"];
			string name = (string)table["plan_type_name"];
			string locked = (string)table["locked"];
			// Selects the new folder while the flag is set, so the pane is loaded once,
			// explicitly, by the call below.
			AddPlanType(carrierID, name, planTypeID, rootPlanTypeID, locked, true);


			browserBox.ExecuteJavascript("load_folder", new string[] { planTypeID, carrierID });
			DoNotRefreshData = false;
		}
		/// <summary>
		/// This functio removes the plantypeid from the tree
		/// </summary>
		public void RemovePlanTypeIDFromList(string Arguments)
		{
			// Only the tree changes here. Child nodes go with the folder.
			Hashtable table = ParseUrlEncodedArguments(Arguments);

			string planTypeID = ((string)table["plan_type_id"]);
			string carrierID = ((string)table["carrier_id"]);
			if ((carrierID != null) && (planTypeID != null))
			{
				TreeNode startNode = (TreeNode)carriers[carrierID];
				TreeNode node = SearchDownTreeForPlanType(planTypeID, startNode);
				node.Parent.Nodes.Remove(node);
			}
		}
		/// <summary>
		/// This functio removes the plan from the tree
		/// </summary>
		public void RemovePlan(string Arguments)
		{
			// Removes the plan node from the tree only.
			Hashtable table = ParseUrlEncodedArguments(Arguments);
			string planID = ((string)table["plan_id"]);
			string carrierID = ((string)table["carrier_id"]);

			if ((carrierID != null) && (planID != null))
			{
				TreeNode startNode = (TreeNode)carriers[carrierID];
				TreeNode node = SearchDownTreeForPlan(planID, startNode);
				node.Parent.Nodes.Remove(node);
			}
		}
		/// <summary>
		/// This functio removes the Addon from the tree
		/// </summary>
		public void RemoveAddon(string Arguments)
		{
			// Removes the addon node from the tree only.
			Hashtable table = ParseUrlEncodedArguments(Arguments);
			string addonID = ((string)table["addon_id"]);
			string carrierID = ((string)table["carrier_id"]);

			if ((carrierID != null) && (addonID != null))
			{
				TreeNode startNode = (TreeNode)carriers[carrierID];
				TreeNode node = SearchDownTreeForAddon(addonID, startNode);
				node.Parent.Nodes.Remove(node);
			}
		}

		private void typeCombo_SelectedIndexChanged (object sender, System.EventArgs e)
		{
			// Clears the pane before the tree is rebuilt for the other type.
			browserBox.ExecuteJavascript("hide_all", new string[] { });
			browserBox.ExecuteJavascript("clear_title", new string[] { });
			LoadPlansAsync();
		}

		private void monthDateSpan_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reloads with the newly chosen month sent as month_year, or with none for "Active".
			LoadPlansAsync();
		}
	}
}
