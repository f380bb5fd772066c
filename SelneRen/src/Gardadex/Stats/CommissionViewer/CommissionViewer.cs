/*
 * Requests commission data for an employee (Retail tab) or a store (Agency tab) over a period,
 * parses the XML reply and lays it out in a FlexCell grid. The grid shows transaction lines and
 * totals, the tier-based commission, losses, adjustments, overtime bonus and final pay. On load
 * the control first asks the server for permission flags, and each flag with value true reveals or
 * enables one control. The OK buttons make asynchronous calls whose replies go to onXmlData, which
 * fills shared tables (employee info, adjustments, tiers, non-guaranteed plans, finalizer data)
 * before rebuilding the grid. The finalize path later posts those tables and then reloads the
 * report.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using FlexCell;
using ShellLib;
using SelneRen.Gardadex.UI;
namespace SelneRen.Gardadex.Stats.CommissionViewer
{
	/// <summary>
	/// Summary description for CommissionViewer.
	/// </summary>
	public class CommissionViewer : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Backing field of Row: the grid row that the next write goes to while onXmlData rebuilds
        /// the report.
        /// </summary>
        private int row=0;

        /// <summary>
        /// Period of the last request, used for the date-range heading in grid row 1. It is set by
        /// LoadCommissionData, the Agency OK handler and FinalizeCommissions.
        /// </summary>
        private DateTime StartDate;
        private DateTime EndDate;

        /// <summary>
        /// EmployeeInfo per employee name, refilled from the employee elements of each reply and
        /// read while the grid is built.
        /// </summary>
        private System.Collections.Hashtable EmployeeInfos = new Hashtable();

        /// <summary>
        /// Adjustment lists keyed by employee name. A list is stored only when that employee's end
        /// element is read.
        /// </summary>
        private System.Collections.Hashtable Adjustments = new Hashtable();
        /// <summary>
        /// NonGuaranteedCommission records keyed by plan_commission_id, kept only for lines with a
        /// positive NG amount. The finalize flow hands this table to the payment dialog and
        /// afterwards reads each record's Pay flag.
        /// </summary>
        private System.Collections.Hashtable NonGuaranteedCommissions = new Hashtable();

        /// <summary>
        /// Tiers in the order received. One reply's tiers serve every employee in it, and the first
        /// matching tier wins.
        /// </summary>
        private System.Collections.ArrayList CommissionTiers = new ArrayList();

        /// <summary>
        /// FinalizerData keyed by each employee's reference value. onXmlData rebuilds it and
        /// FinalizeCommissions posts it.
        /// </summary>
        private System.Collections.Hashtable FinalizerDataEntries = new Hashtable();
        /// <summary>
        /// Retail period picker, created in CommissionViewer_Load. Its dates drive both Retail
        /// loading and finalizing.
        /// </summary>
        private CommissionPeriod commissionPeriod;
        /// <summary>
        /// Retail employee picker, created in CommissionViewer_Load. Its EmployeeID goes into load
        /// and finalize requests.
        /// </summary>
        private ManagedEmployees employeeList;
        /// <summary>
        /// Agency period picker, created in CommissionViewer_Load and read only by the Agency OK
        /// handler.
        /// </summary>
        private CommissionPeriod commissionPeriod2;
        private FlexCell.Grid grid1;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem exportToExcelMenuItem;
        private System.Windows.Forms.MenuItem PrintMenuItem;
        private System.Windows.Forms.TabControl tabControl1;
        private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel2;
        private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel1;
        private SelneRen.Gardadex.UI.AquaButton OKButton;
        private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel3;
        private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel4;
        private System.Windows.Forms.TabPage retailTabPage;
        private System.Windows.Forms.TabPage agencyTabPage;
        private SelneRen.Gardadex.UI.AquaButton OK_Button2;
        private SelneRen.Gardadex.UI.AquaButton finalizeButton;
        private SelneRen.Gardadex.UI.AquaButton addAdjustment;
        /// <summary>
        /// Agency store picker, created in CommissionViewer_Load. Its LocationID goes into mode 2
        /// requests.
        /// </summary>
        private ManagedStores locationList;
        private System.Windows.Forms.MenuItem exportODFMenuItem;
        private System.Windows.Forms.CheckBox summarizedReportCheckbox;
        private SelneRen.Gardadex.UI.AquaButton modifyTiers;
        /// <summary>
        /// When true, onXmlData writes one Final Pay row per employee instead of the full
        /// breakdown, and Finalize is not enabled.
        /// </summary>
        private bool SummaryOnly = false;
        private System.Windows.Forms.MenuItem printPreviewMenuItem;
        private SelneRen.Gardadex.Stats.CarrierScrub.LoadingControl loadingControl1;
        private SelneRen.Gardadex.UI.AquaButton keyButton;
        /// <summary>
        /// Set to true when the finalize permission arrives.
        /// </summary>
        private bool allowFinalize = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stamped when a Retail load starts.
        /// </summary>
        private DateTime debugStartTime;
		/// <summary>
		/// Token is not kept. The child pickers and the permission request are created later, in
		/// the Load handler.
		/// </summary>
		public CommissionViewer( String Token)
        {
            InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CommissionViewer));
            this.panel2 = new System.Windows.Forms.Panel();
            this.loadingControl1 = new SelneRen.Gardadex.Stats.CarrierScrub.LoadingControl();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.retailTabPage = new System.Windows.Forms.TabPage();
            this.summarizedReportCheckbox = new System.Windows.Forms.CheckBox();
            this.addAdjustment = new SelneRen.Gardadex.UI.AquaButton();
            this.finalizeButton = new SelneRen.Gardadex.UI.AquaButton();
            this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.modifyTiers = new SelneRen.Gardadex.UI.AquaButton();
            this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
            this.agencyTabPage = new System.Windows.Forms.TabPage();
            this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.headerStyleLabel4 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.OK_Button2 = new SelneRen.Gardadex.UI.AquaButton();
            this.grid1 = new FlexCell.Grid();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.exportToExcelMenuItem = new System.Windows.Forms.MenuItem();
            this.exportODFMenuItem = new System.Windows.Forms.MenuItem();
            this.PrintMenuItem = new System.Windows.Forms.MenuItem();
            this.printPreviewMenuItem = new System.Windows.Forms.MenuItem();
            this.keyButton = new SelneRen.Gardadex.UI.AquaButton();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.retailTabPage.SuspendLayout();
            this.agencyTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Controls.Add(this.loadingControl1);
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(672, 152);
            this.panel2.TabIndex = 1;
            this.panel2.Resize += new System.EventHandler(this.panel2_Resize);
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            // 
            // loadingControl1
            // 
            this.loadingControl1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this.loadingControl1.Location = new System.Drawing.Point(280, 72);
            this.loadingControl1.Name = "loadingControl1";
            this.loadingControl1.Size = new System.Drawing.Size(192, 42);
            this.loadingControl1.TabIndex = 105;
            this.loadingControl1.Visible = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.retailTabPage);
            this.tabControl1.Controls.Add(this.agencyTabPage);
            this.tabControl1.Enabled = false;
            this.tabControl1.Location = new System.Drawing.Point(148, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(422, 146);
            this.tabControl1.TabIndex = 1;
            // 
            // retailTabPage
            // 
            this.retailTabPage.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this.retailTabPage.Controls.Add(this.summarizedReportCheckbox);
            this.retailTabPage.Controls.Add(this.addAdjustment);
            this.retailTabPage.Controls.Add(this.finalizeButton);
            this.retailTabPage.Controls.Add(this.headerStyleLabel1);
            this.retailTabPage.Controls.Add(this.modifyTiers);
            this.retailTabPage.Controls.Add(this.headerStyleLabel2);
            this.retailTabPage.Controls.Add(this.OKButton);
            this.retailTabPage.Controls.Add(this.keyButton);
            this.retailTabPage.Location = new System.Drawing.Point(4, 22);
            this.retailTabPage.Name = "retailTabPage";
            this.retailTabPage.Size = new System.Drawing.Size(414, 120);
            this.retailTabPage.TabIndex = 0;
            this.retailTabPage.Text = "Retail";
            // 
            // summarizedReportCheckbox
            // 
            this.summarizedReportCheckbox.Location = new System.Drawing.Point(130, 92);
            this.summarizedReportCheckbox.Name = "summarizedReportCheckbox";
            this.summarizedReportCheckbox.Size = new System.Drawing.Size(132, 20);
            this.summarizedReportCheckbox.TabIndex = 109;
            this.summarizedReportCheckbox.Text = "Summarized Report";
            // 
            // addAdjustment
            // 
            this.addAdjustment.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.addAdjustment.BackColor = System.Drawing.Color.Transparent;
            this.addAdjustment.Cursor = System.Windows.Forms.Cursors.Hand;
            this.addAdjustment.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.addAdjustment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.addAdjustment.Location = new System.Drawing.Point(-2, 82);
            this.addAdjustment.Name = "addAdjustment";
            this.addAdjustment.Size = new System.Drawing.Size(128, 30);
            this.addAdjustment.TabIndex = 107;
            this.addAdjustment.Text = "Add Adjustment";
            this.addAdjustment.Click += new System.EventHandler(this.addAdjustment_Click);
            // 
            // finalizeButton
            // 
            this.finalizeButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.finalizeButton.BackColor = System.Drawing.Color.Transparent;
            this.finalizeButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.finalizeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.finalizeButton.Enabled = false;
            this.finalizeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.finalizeButton.Location = new System.Drawing.Point(322, 82);
            this.finalizeButton.Name = "finalizeButton";
            this.finalizeButton.Size = new System.Drawing.Size(90, 30);
            this.finalizeButton.TabIndex = 106;
            this.finalizeButton.Text = "Finalize";
            this.finalizeButton.Click += new System.EventHandler(this.finalizeButton_Click);
            // 
            // headerStyleLabel1
            // 
            this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel1.LabelText = "Employee:";
            this.headerStyleLabel1.Location = new System.Drawing.Point(0, 0);
            this.headerStyleLabel1.Name = "headerStyleLabel1";
            this.headerStyleLabel1.Size = new System.Drawing.Size(195, 22);
            this.headerStyleLabel1.TabIndex = 102;
            this.headerStyleLabel1.Text = "Employee:";
            this.headerStyleLabel1.ToolTip = null;
            // 
            // modifyTiers
            // 
            this.modifyTiers.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.modifyTiers.BackColor = System.Drawing.Color.Transparent;
            this.modifyTiers.Cursor = System.Windows.Forms.Cursors.Hand;
            this.modifyTiers.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.modifyTiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.modifyTiers.Location = new System.Drawing.Point(-2, 50);
            this.modifyTiers.Name = "modifyTiers";
            this.modifyTiers.Size = new System.Drawing.Size(128, 30);
            this.modifyTiers.TabIndex = 104;
            this.modifyTiers.Text = "Tier Settings";
            this.modifyTiers.Click += new System.EventHandler(this.modifyTiers_Click);
            // 
            // headerStyleLabel2
            // 
            this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel2.LabelText = "Commission Period:";
            this.headerStyleLabel2.Location = new System.Drawing.Point(196, 0);
            this.headerStyleLabel2.Name = "headerStyleLabel2";
            this.headerStyleLabel2.Size = new System.Drawing.Size(216, 22);
            this.headerStyleLabel2.TabIndex = 103;
            this.headerStyleLabel2.Text = "Commission Period:";
            this.headerStyleLabel2.ToolTip = null;
            // 
            // OKButton
            // 
            this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.OKButton.BackColor = System.Drawing.Color.Transparent;
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OKButton.Location = new System.Drawing.Point(322, 50);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(88, 30);
            this.OKButton.TabIndex = 3;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click_1);
            // 
            // agencyTabPage
            // 
            this.agencyTabPage.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this.agencyTabPage.Controls.Add(this.headerStyleLabel3);
            this.agencyTabPage.Controls.Add(this.headerStyleLabel4);
            this.agencyTabPage.Controls.Add(this.OK_Button2);
            this.agencyTabPage.Location = new System.Drawing.Point(4, 22);
            this.agencyTabPage.Name = "agencyTabPage";
            this.agencyTabPage.Size = new System.Drawing.Size(414, 116);
            this.agencyTabPage.TabIndex = 1;
            this.agencyTabPage.Text = "Agency";
            // 
            // headerStyleLabel3
            // 
            this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel3.LabelText = "Store Name:";
            this.headerStyleLabel3.Location = new System.Drawing.Point(1, -1);
            this.headerStyleLabel3.Name = "headerStyleLabel3";
            this.headerStyleLabel3.Size = new System.Drawing.Size(195, 22);
            this.headerStyleLabel3.TabIndex = 106;
            this.headerStyleLabel3.Text = "Store Name:";
            this.headerStyleLabel3.ToolTip = null;
            // 
            // headerStyleLabel4
            // 
            this.headerStyleLabel4.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel4.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel4.LabelText = "Commission Period:";
            this.headerStyleLabel4.Location = new System.Drawing.Point(197, -1);
            this.headerStyleLabel4.Name = "headerStyleLabel4";
            this.headerStyleLabel4.Size = new System.Drawing.Size(195, 22);
            this.headerStyleLabel4.TabIndex = 107;
            this.headerStyleLabel4.Text = "Commission Period:";
            this.headerStyleLabel4.ToolTip = null;
            // 
            // OK_Button2
            // 
            this.OK_Button2.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.OK_Button2.BackColor = System.Drawing.Color.Transparent;
            this.OK_Button2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OK_Button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_Button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OK_Button2.Location = new System.Drawing.Point(307, 49);
            this.OK_Button2.Name = "OK_Button2";
            this.OK_Button2.Size = new System.Drawing.Size(88, 30);
            this.OK_Button2.TabIndex = 105;
            this.OK_Button2.Text = "OK";
            this.OK_Button2.Click += new System.EventHandler(this.OK_Button2_Click);
            // 
            // grid1
            // 
            this.grid1.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.CheckedImage")));
            this.grid1.Cols = 9;
            this.grid1.ContextMenu = this.contextMenu1;
            this.grid1.ExtendLastCol = true;
            this.grid1.Location = new System.Drawing.Point(-4, 116);
            this.grid1.Name = "grid1";
            this.grid1.Size = new System.Drawing.Size(672, 0);
            this.grid1.TabIndex = 3;
            this.grid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.UncheckedImage")));
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.exportToExcelMenuItem,
            this.exportODFMenuItem,
            this.PrintMenuItem,
            this.printPreviewMenuItem});
            // 
            // exportToExcelMenuItem
            // 
            this.exportToExcelMenuItem.Index = 0;
            this.exportToExcelMenuItem.Text = "Export To Excel (XLS)";
            this.exportToExcelMenuItem.Click += new System.EventHandler(this.exportToExcelMenuItem_Click);
            // 
            // exportODFMenuItem
            // 
            this.exportODFMenuItem.Index = 1;
            this.exportODFMenuItem.Text = "Export to OpenOffice.Org (ODF)";
            this.exportODFMenuItem.Click += new System.EventHandler(this.exportODFMenuItem_Click);
            // 
            // PrintMenuItem
            // 
            this.PrintMenuItem.Index = 2;
            this.PrintMenuItem.Text = "Print";
            this.PrintMenuItem.Click += new System.EventHandler(this.PrintMenuItem_Click);
            // 
            // printPreviewMenuItem
            // 
            this.printPreviewMenuItem.Index = 3;
            this.printPreviewMenuItem.Text = "Print Preview";
            this.printPreviewMenuItem.Click += new System.EventHandler(this.printPreviewMenuItem_Click);
            // 
            // keyButton
            // 
            this.keyButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.keyButton.BackColor = System.Drawing.Color.Transparent;
            this.keyButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.keyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.keyButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.keyButton.Location = new System.Drawing.Point(270, 82);
            this.keyButton.Name = "keyButton";
            this.keyButton.Size = new System.Drawing.Size(50, 30);
            this.keyButton.TabIndex = 110;
            this.keyButton.Text = "Key";
            this.keyButton.Click += new System.EventHandler(this.keyButton_Click);
            // 
            // CommissionViewer
            // 
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.grid1);
            this.Controls.Add(this.panel2);
            this.Name = "CommissionViewer";
            this.Size = new System.Drawing.Size(672, 520);
            this.Load += new System.EventHandler(this.CommissionViewer_Load);
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.retailTabPage.ResumeLayout(false);
            this.agencyTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
        /// <summary>
        /// Starts a Retail (mode 1) load for the selected employee and Retail period. The tab
        /// control stays disabled and the loading indicator visible until onXmlData turns them
        /// back.
        /// </summary>
        private void LoadCommissionData()
        {
            this.tabControl1.Enabled=false;
            loadingControl1.Visible=true;
            NameValueCollection uploadData = new NameValueCollection();
            uploadData.Add("employee_id", employeeList.EmployeeID);
            uploadData.Add("commission_mode_id", "1");

            // The "u" format gives year-month-day hours:minutes:seconds followed by Z. Trimming
            // the Z leaves a plain date and time for the server.
            string start_date_str = commissionPeriod.StartDate.ToString("u").TrimEnd(new char[]{'Z'});
            string end_date_str= commissionPeriod.EndDate.ToString("u").TrimEnd(new char[]{'Z'});

            // The period is copied so the grid heading shows the dates actually requested, even if
            // the picker changes before the reply arrives.
            StartDate = commissionPeriod.StartDate;
            EndDate = commissionPeriod.EndDate;

            uploadData.Add("start_date", start_date_str );
            uploadData.Add("end_date", end_date_str );
            debugStartTime = System.DateTime.Now;
            // Undocking the grid and setting its height to zero hides the old report while the
            // request runs. onXmlData docks it to Fill again.
            this.grid1.Dock = DockStyle.None;
            this.grid1.Height = 0;
            // The mode id string is passed as the callback state, and onXmlData compares it with
            // "1" before it enables Finalize.
            Globals.uploadDataAsync(false, false, "stats/commission_viewer.php", uploadData,new Globals.XmlCallBack(onXmlData), true, uploadData["commission_mode_id"], this);
        }    

        /// <summary>
        /// Requests the Retail report and records the checkbox state in SummaryOnly, which
        /// onXmlData reads when it lays out the grid.
        /// </summary>
        private void OKButton_Click_1(object sender, EventArgs e)
        {
            LoadCommissionData();
            this.SummaryOnly = this.summarizedReportCheckbox.Checked;
        }
        
        /// <summary>
        /// Predicts the full-report row count so the grid can be sized before writing. The count
        /// starts at 2 for the column-title row and the date row. Each employee with transactions
        /// adds 12 fixed rows: name, column headings, Total Total, Commission, Losses, Overtime
        /// Bonus, Final Pay and five information rows. Each transaction adds its lines plus one
        /// Transaction Total row, and each adjustment adds one row. Example: two transactions of 3
        /// and 1 lines and one adjustment give 2 + 12 + 4 + 2 + 1 = 21. Employees without
        /// transactions add nothing.
        /// </summary>
        private int GetRowCount( Hashtable EmployeeCommissions )
        {
            int rows = 2;
            Hashtable commissionInfos;
            foreach(string employee_name in EmployeeCommissions.Keys )
            {
                commissionInfos = (Hashtable) EmployeeCommissions[employee_name];
                if(commissionInfos.Count!=0)
                {
                    rows+=12;//Header and Totals
                    foreach(int transaction_id in commissionInfos.Keys)
                    {
                        rows++;//Transaction Header
                        rows+=((ArrayList)commissionInfos[transaction_id]).Count;
                    }
                    if(Adjustments.ContainsKey(employee_name))
                    {
                        rows+=((ArrayList)Adjustments[employee_name]).Count;
                    }
                }
            }

            return rows;
        }

        /// <summary>
        /// Write cursor for the grid. The setter clamps values above the last row index, so writes
        /// past the sized row count overwrite the last row instead of failing.
        /// </summary>
        private int Row
        {
            get
            {
                return row;
            }
            set
            {
                row = value;
                if(row > grid1.Rows-1)
                {
                    row = grid1.Rows-1;
                }
            }
        }

        /// <summary>
        /// Writes a summary row whose Description column is left empty.
        /// </summary>
        private void WriteSummaryRow(String Text, decimal guaranteed, decimal nonGuaranteed, System.Drawing.Color BackColor, System.Drawing.Color ForeColor)
        {
            WriteSummaryRow(Text, guaranteed, nonGuaranteed, BackColor, ForeColor, "");
        }
        /// <summary>
        /// Writes one bold row at the cursor, all in the given colors: the label merged over
        /// columns 1 to 4, guaranteed in 5, non-guaranteed in 6, their sum in 7 and SubText in 8.
        /// It then advances Row by one. Column 0 is not touched.
        /// </summary>
        private void WriteSummaryRow(String Text,  decimal guaranteed, decimal nonGuaranteed,  System.Drawing.Color BackColor, System.Drawing.Color ForeColor, String SubText)
        {
            grid1.Cell(Row, 1).Text = Text;
            grid1.Cell(Row, 1).Alignment = FlexCell.Grid.AlignmentEnum.RightCenter;
            grid1.Cell(Row, 1).FontBold = true;
            grid1.Cell(Row, 1).ForeColor = ForeColor;
            grid1.Cell(Row, 1).BackColor = BackColor;
            grid1.Range(Row, 1, Row, 4).Merge();

            grid1.Cell(Row, 5).Text = ToNumberFormat(guaranteed);
            grid1.Cell(Row, 5).ForeColor = ForeColor;
            grid1.Cell(Row, 5).FontBold = true;
            grid1.Cell(Row, 5).BackColor = BackColor;
            grid1.Cell(Row, 5).Alignment = FlexCell.Grid.AlignmentEnum.RightCenter;

            grid1.Cell(Row, 6).Text = ToNumberFormat(nonGuaranteed);
            grid1.Cell(Row, 6).ForeColor = ForeColor;
            grid1.Cell(Row, 6).FontBold = true;
            grid1.Cell(Row, 6).BackColor = BackColor;
            grid1.Cell(Row, 6).Alignment = FlexCell.Grid.AlignmentEnum.RightCenter;

            grid1.Cell(Row, 7).Text = ToNumberFormat(guaranteed + nonGuaranteed);
            grid1.Cell(Row, 7).ForeColor = ForeColor;
            grid1.Cell(Row, 7).FontBold = true;
            grid1.Cell(Row, 7).BackColor = BackColor;
            grid1.Cell(Row, 7).Alignment = FlexCell.Grid.AlignmentEnum.RightCenter;

            grid1.Cell(Row, 8).BackColor = BackColor;
            grid1.Cell(Row, 8).ForeColor = ForeColor;
            grid1.Cell(Row, 8).Text = SubText;

            Row++;
        }
        /// <summary>
        /// Formats an amount as cell text. Zero gives "0.00". A value whose string has no point
        /// gets ".00" appended, so 5m becomes "5.00". Otherwise the decimal's own scale is kept, so
        /// 12.5m stays "12.5" and 1.234m stays "1.234".
        /// </summary>
        public static String ToNumberFormat(decimal decimalAmount) 
        {

            if (decimalAmount == 0) 
            {
                return "0.00";
            }

            String tempStr = decimalAmount.ToString();
            if (tempStr.IndexOf(".") == -1) 
            {
                return tempStr + ".00";
            }
            return tempStr;
        }

        /// <summary>
        /// Reply handler for commission_viewer.php from both tabs. It first parses the whole XML
        /// into the shared tables and a map of each employee's transactions, then rebuilds the
        /// grid. Row 0 holds column titles, row 1 the period, and from row 2 down there is one
        /// block per employee in name order. A parsing exception is reported and the grid is still
        /// built from what was read. An exception while writing, such as a missing tier, is
        /// reported and stops the remaining employees.
        /// </summary>
        private void onXmlData(XmlTextReader xmlReader, object commissionModeId)
        {
            FinalizerDataEntries.Clear();
            NonGuaranteedCommissions.Clear();
            grid1.Visible = true;
            bool anyTransactionsAreInPending = false;
            // Shrinking to one row drops the previous report. 100 rows give room for the heading
            // rows until the real count is known.
            grid1.Rows = 1;
            grid1.Rows = 100;
            bool anyEmployeeUnfinalized = false;
            xmlReader.MoveToFirstAttribute();

            // Maps each employee name to an inner Hashtable of transaction id to the ArrayList of
            // that transaction's CommissionInfo lines.
            Hashtable allCommissions = new Hashtable();
            Hashtable transactions = new Hashtable(); //Hashtable containing a list of arrays. The hashtable's keys are transaction ids
            ArrayList adjustments = new ArrayList();
            String employee_name = "";
            this.EmployeeInfos.Clear();
            Adjustments.Clear();
            CommissionTiers.Clear();
            EmployeeInfo tempEmployeeInfo;
            CommissionInfo tempCommissionInfo;
            NonGuaranteedCommission nongtee_comm;
            CommissionTier tempTier;
            try
            {
                // Walks every node in document order, and the element name picks the record it
                // feeds. Employee start and end elements bracket the commission and adjustment
                // elements that belong to that employee.
                while(!xmlReader.EOF)
                {
                    if(xmlReader.Name=="employee" && xmlReader.IsStartElement())
                    {
                        // Fresh collections for each employee. The commission and adjustment
                        // elements that follow are added to them until the end element.
                        employee_name =  xmlReader.GetAttribute("employee_name");
                        transactions = new Hashtable();
                        adjustments = new ArrayList();

                        tempEmployeeInfo = new EmployeeInfo();
                        tempEmployeeInfo.EmployeeName = employee_name;
                        // Convert turns a missing attribute into zero or false. Text that is not a
                        // number throws, which ends parsing through the outer catch.
                        tempEmployeeInfo.TierPercentage = Convert.ToDecimal( xmlReader.GetAttribute("tier_percentage"));
                        tempEmployeeInfo.Finalized = Convert.ToBoolean( xmlReader.GetAttribute("finalized") );
                        tempEmployeeInfo.HoursWorked = (float) Convert.ToDouble( xmlReader.GetAttribute("hours_worked") );
                        tempEmployeeInfo.OvertimeHoursWorked = (float) Convert.ToDouble( xmlReader.GetAttribute("overtime_hours_worked") );

                        // ReferenceVal later keys this employee's finalizer entry. A null value
                        // leaves the employee out of finalizing.
                        tempEmployeeInfo.ReferenceVal= xmlReader.GetAttribute("refernce_val");
                        tempEmployeeInfo.TermDate = xmlReader.GetAttribute("term_date");
                        tempEmployeeInfo.AssignedStore = xmlReader.GetAttribute("assigned_store");

                        // The stored totals are read only for finalized employees, because the
                        // grid later shows them in place of recomputed figures. A bad value here
                        // is reported and parsing goes on.
                        if(tempEmployeeInfo.Finalized)
                        {
                            try
                            {
                                tempEmployeeInfo.Losses = Convert.ToDecimal( xmlReader.GetAttribute("losses") );
                                tempEmployeeInfo.OvertimeBonus = Convert.ToDecimal( xmlReader.GetAttribute("overtime_bonus") );
                                tempEmployeeInfo.CommissionSubtotal = Convert.ToDecimal( xmlReader.GetAttribute("commission_subtotal") );
                                tempEmployeeInfo.TotalProfits = Convert.ToDecimal( xmlReader.GetAttribute("total_profits") );
                            }
                            catch(Exception ex)
                            {
                                Globals.HandleUnexpectedError(ex);
                                MessageBox.Show(ex.Message);
                            }
                        }
                        else
                        {
                            // Any unfinalized employee meets one of the conditions for enabling
                            // Finalize.
                            anyEmployeeUnfinalized = true;
                        }

                        // A repeated employee name makes Hashtable.Add throw, which stops parsing.
                        EmployeeInfos.Add(employee_name, tempEmployeeInfo);
                    }
                    else if(xmlReader.Name=="employee" && !xmlReader.IsStartElement())
                    {
                        // On the end element, the collected adjustments and transactions are
                        // stored under the current employee name.
                        Adjustments.Add(employee_name, adjustments);
                        allCommissions.Add(employee_name, transactions);
                    }
                    else if(xmlReader.Name=="commission")
                    {
                        tempCommissionInfo = new CommissionInfo();
                        tempCommissionInfo.TransactionID = Convert.ToInt32( xmlReader.GetAttribute("transaction_id") );
                        tempCommissionInfo.ItemNumber = Convert.ToInt32( xmlReader.GetAttribute("item_number") );
                        tempCommissionInfo.Date = Convert.ToDateTime( xmlReader.GetAttribute("date") );
                        tempCommissionInfo.Description = xmlReader.GetAttribute("description");
                        tempCommissionInfo.GuaranteedCommission = Convert.ToDecimal( xmlReader.GetAttribute("ga_amount") );
                        tempCommissionInfo.NonGuaranteedCommission = Convert.ToDecimal( xmlReader.GetAttribute("ng_amount") );
                        tempCommissionInfo.EmployeeID = Convert.ToInt32( xmlReader.GetAttribute("employee_id") );
                        tempCommissionInfo.PreviouslyFinalized =Convert.ToBoolean( xmlReader.GetAttribute("previously_finalized") );
                        
                        try
                        {
                            // A pending line gets an asterisk in column 0 and keeps Finalize
                            // disabled for the whole report.
                            tempCommissionInfo.Pending =  Convert.ToBoolean( xmlReader.GetAttribute("pending") );
                            anyTransactionsAreInPending = anyTransactionsAreInPending || tempCommissionInfo.Pending;
                        }
                        catch(System.NullReferenceException ex_e)
                        {
                            Globals.HandleUnexpectedError(ex_e);
                        }
                        
                        // Only positive NG amounts are tracked, per plan_commission_id. The first
                        // line seen sets the record's amount and description. Later lines of the
                        // same plan only widen its earliest and latest sale dates.
                        if (tempCommissionInfo.NonGuaranteedCommission > 0 )
                        {
                            if (!NonGuaranteedCommissions.ContainsKey( xmlReader.GetAttribute("plan_commission_id") ) )
                            {
                                NonGuaranteedCommissions.Add( xmlReader.GetAttribute("plan_commission_id"), new NonGuaranteedCommission( tempCommissionInfo.NonGuaranteedCommission, tempCommissionInfo.Date, tempCommissionInfo.Description ) );
                            }
                            else //update times
                            {
                                nongtee_comm = (NonGuaranteedCommission)NonGuaranteedCommissions[xmlReader.GetAttribute("plan_commission_id")];

                                if (tempCommissionInfo.Date < nongtee_comm.EarliestSaleDate)
                                {
                                    nongtee_comm.EarliestSaleDate = tempCommissionInfo.Date;
                                }
                                if (tempCommissionInfo.Date > nongtee_comm.LatestSaleDate)
                                {
                                    nongtee_comm.LatestSaleDate = tempCommissionInfo.Date;
                                }
                            }
                        }

                        // Lines are grouped by transaction id within the employee currently open.
                        if(!transactions.ContainsKey(tempCommissionInfo.TransactionID) )
                        {
                            transactions.Add(tempCommissionInfo.TransactionID, new ArrayList());
                        }
                        ((ArrayList)transactions[tempCommissionInfo.TransactionID]).Add(tempCommissionInfo);
                    }
                    else if(xmlReader.Name=="adjustment")
                    {
                        // The adjustment joins the list of the employee element currently open.
                        adjustments.Add(new Adjustment(Convert.ToDecimal( xmlReader.GetAttribute("amount")),  xmlReader.GetAttribute("description") ));
                    }
                    else if(xmlReader.Name=="tier")
                    {
                        // Tiers are not tied to an employee. They go into one list for the whole
                        // reply.
                        tempTier = new CommissionTier();
                        tempTier.Percent = Convert.ToDecimal( xmlReader.GetAttribute("percent") );
                        tempTier.TierMin = Convert.ToDecimal( xmlReader.GetAttribute("tier_min") );

                        // A missing or empty tier_max marks an open-ended tier. It is stored as
                        // decimal.MaxValue, which the matching loop checks for.
                        if(xmlReader.GetAttribute("tier_max")==null || xmlReader.GetAttribute("tier_max").Length==0 )
                        {
                            tempTier.TierMax = decimal.MaxValue;
                        }
                        else
                        {
                            tempTier.TierMax = Convert.ToDecimal( xmlReader.GetAttribute("tier_max") );
                        }

                        CommissionTiers.Add(tempTier);
                    }

                    xmlReader.Read();
                }
            }
            catch(Exception ex)
            {
                Globals.HandleUnexpectedError(ex);
                MessageBox.Show(ex.Message);
            }

            grid1.Cell(0,0).Text = "Pending";
            grid1.Cell(0,1).Text = "Trans #";
            grid1.Cell(0,2).Text = "Date";
            grid1.Cell(0,3).Text = "Time";
            grid1.Cell(0,4).Text = "Item";
            grid1.Cell(0,5).Text = "Amount";
            grid1.Cell(0,6).Text = "NG Amount";
            grid1.Cell(0,7).Text = "Total";
            grid1.Cell(0,8).Text = "Description";

            // Row 1 shows the requested period, with month name, two-digit day and year, merged
            // across columns 1 to 8.
            Cell a_cell = grid1.Cell(1,1);
            a_cell.BackColor = Color.LightYellow;
            StringBuilder range = new StringBuilder();
            range.Append(StartDate.ToString("MMMM dd yyyy"));
            range.Append(" through ");
            range.Append(EndDate.ToString("MMMM dd yyyy"));
            a_cell.Text = range.ToString();
            a_cell.Alignment = FlexCell.Grid.AlignmentEnum.CenterCenter;
            grid1.Range(1,1,1,8).Merge();

            grid1.Column(0).Width = 12;
            grid1.Column(1).Width = 50;
            grid1.Column(2).Width = 60;
            grid1.Column(3).Width = 50;

            grid1.Column(4).Width = 25;
            grid1.Column(5).Width = 60;
            grid1.Column(6).Width = 60;
            grid1.Column(7).Width = 60;
            grid1.Column(8).Width = 275;

            // Two decimals for the three money columns.
            grid1.Column(5).DecimalLength = 2;
            grid1.Column(6).DecimalLength = 2;
            grid1.Column(7).DecimalLength = 2;

            // The size comes from the full layout. In summary mode the count is set again for each
            // employee further down.
            int row_count = GetRowCount(allCommissions);

            grid1.Cell(1,1).SetFocus();
            grid1.Rows = row_count;
            Row = 2;
            // Employee blocks follow sorted name order. Transactions inside a block follow
            // ascending id.
            ArrayList employee_names = new ArrayList(allCommissions.Keys);
            employee_names.Sort();

            // Redraw stays off while cells are filled and is turned on again after the loop.
            grid1.AutoRedraw = false;
            try
            {
               
                for(int j = 0;j<employee_names.Count;j++)
                {
                    // Running sums of guaranteed and non-guaranteed amounts over all of this
                    // employee's transactions.
                    decimal emp_guaranteed_commission = 0.0m;
                    decimal emp_nongteed_commission = 0.0m;
                    employee_name = (String)employee_names[j];
                    EmployeeInfo cur_emp_info = (EmployeeInfo)EmployeeInfos[employee_name];
                    FinalizerData finalizer_data = new FinalizerData();
                    transactions = (Hashtable)allCommissions[employee_name];
                    // An employee with no commission lines gets no rows and no finalizer entry.
                    if(transactions.Count!=0)
                    {
                      


                        Range emp_row;
                        // Full mode writes a green name row, with " Finalized" appended for
                        // finalized employees, and a black column-heading row before the lines.
                        if(!SummaryOnly)
                        {
                            if(cur_emp_info.Finalized)
                            {
                                grid1.Cell(Row, 1).Text = employee_name + " Finalized";
                            }
                            else
                            {
                                grid1.Cell(Row, 1).Text = employee_name;
                            }
                            grid1.Cell(Row, 1).BackColor = Color.PaleGreen;
                            grid1.Cell(Row, 1).Alignment = FlexCell.Grid.AlignmentEnum.CenterCenter;

                            emp_row = grid1.Range(Row,1,Row, 8);
                            emp_row.Merge();
                            Row++;


                            grid1.Cell(Row, 1).Text = "Trans #";
                            grid1.Cell(Row, 1).ForeColor=Color.White;
                            grid1.Cell(Row, 1).BackColor = Color.Black;


                            grid1.Cell(Row, 2).Text = "Date";
                            grid1.Cell(Row, 2).ForeColor=Color.White;
                            grid1.Cell(Row, 2).BackColor = Color.Black;


                            grid1.Cell(Row, 3).Text = "Time";
                            grid1.Cell(Row, 3).ForeColor=Color.White;
                            grid1.Cell(Row, 3).BackColor = Color.Black;


                            grid1.Cell(Row, 4).Text = "Item";
                            grid1.Cell(Row, 4).ForeColor=Color.White;
                            grid1.Cell(Row, 4).BackColor = Color.Black;


                            grid1.Cell(Row, 5).Text = "Amount";
                            grid1.Cell(Row, 5).ForeColor=Color.White;
                            grid1.Cell(Row, 5).BackColor = Color.Black;


                            grid1.Cell(Row, 6).Text = "NG Amount";
                            grid1.Cell(Row, 6).ForeColor=Color.White;
                            grid1.Cell(Row, 6).BackColor = Color.Black;

                            grid1.Cell(Row, 7).Text = "Total";
                            grid1.Cell(Row, 7).ForeColor=Color.White;
                            grid1.Cell(Row, 7).BackColor = Color.Black;


                            grid1.Cell(Row, 8).Text = "Description";
                            grid1.Cell(Row, 8).ForeColor=Color.White;
                            grid1.Cell(Row, 8).BackColor = Color.Black;

                            Row++;
                        }

                        ArrayList keys = new ArrayList(transactions.Keys);
                        keys.Sort();
                        // Sum of negative transaction totals, later turned into the Losses row.
                        decimal NegativeTotal = 0;
                        foreach(int key in keys)
                        {
                            ArrayList transaction = (ArrayList)transactions[key];

                            decimal transactionTotalG = new decimal(0);
                            decimal transactionTotalNG = new decimal(0);
                            bool previously_finalized = false;

                            // Each line adds to its transaction's totals. In full mode it also
                            // gets a row of its own.
                            foreach(CommissionInfo info in transaction)
                            {
                                transactionTotalG += info.GuaranteedCommission;
                                transactionTotalNG += info.NonGuaranteedCommission;

                                if(!SummaryOnly)
                                {
                                    // Row color is white by default, blue-grey for pending lines
                                    // and light green for lines finalized earlier. A line that is
                                    // both is green but still starred.
                                    Color c = Color.White;
                                    grid1.Cell(Row, 0).Text = "";
                                    if(info.Pending)
                                    {
                                        grid1.Cell(Row, 0).Text = "*";
                                        c = Color.FromArgb(175,175,225);
                                    }
                                    if(info.PreviouslyFinalized)
                                    {
                                        c = Color.FromArgb(230,255,230);
                                    }
                                    grid1.Cell(Row, 1).Text = info.TransactionID.ToString();
                                    grid1.Cell(Row, 2).Text = info.Date.ToShortDateString();
                                    grid1.Cell(Row, 3).Text = info.Date.ToShortTimeString();
                                    grid1.Cell(Row, 4).Text = info.ItemNumber.ToString();


                                    grid1.Cell(Row, 5).Text = ToNumberFormat(info.GuaranteedCommission);
                                    grid1.Cell(Row, 5).Alignment = FlexCell.Grid.AlignmentEnum.RightCenter;

                                    grid1.Cell(Row, 6).Text = ToNumberFormat(info.NonGuaranteedCommission);
                                    grid1.Cell(Row, 6).Alignment = FlexCell.Grid.AlignmentEnum.RightCenter;
                                    grid1.Cell(Row, 7).Text = ToNumberFormat(info.GuaranteedCommission + info.NonGuaranteedCommission);
                                    grid1.Cell(Row, 7).Alignment = FlexCell.Grid.AlignmentEnum.RightCenter;
                                    grid1.Cell(Row, 8).Text = info.Description;

                                    grid1.Range(Row, 1, Row, 8).BackColor = c;
                                    Row++;
                                }
                                if(info.PreviouslyFinalized)
                                {
                                    previously_finalized = true;
                                }
                            }
                            if(!SummaryOnly)
                            {
                                WriteSummaryRow("Transaction Total", transactionTotalG , transactionTotalNG, Color.Yellow, Color.Black );
                            }
                            emp_guaranteed_commission+=transactionTotalG;
                            emp_nongteed_commission+=transactionTotalNG;

                            // A transaction with a negative combined total adds to losses unless
                            // one of its lines was finalized earlier. Example: lines of -40 and 10
                            // give -30, which is added.
                            if(transactionTotalG+transactionTotalNG < 0 && !previously_finalized)
                            {
                                NegativeTotal+=transactionTotalG+transactionTotalNG;
                            }
                        }

                        // For a finalized employee the server's commission subtotal replaces the
                        // summed guaranteed amount and NG becomes zero, so the later rows use
                        // stored figures.
                        if(cur_emp_info.Finalized)
                        {
                            emp_guaranteed_commission = cur_emp_info.CommissionSubtotal;
                            emp_nongteed_commission = 0;
                        }

                        if(!SummaryOnly)
                        {
                            WriteSummaryRow("Total Total", emp_guaranteed_commission , emp_nongteed_commission, Color.Gray, Color.Black );
                        }

                        // The combined total selects the tier and is sent as total_total when
                        // finalizing.
                        decimal dtotal_total= (emp_guaranteed_commission + emp_nongteed_commission);
                        finalizer_data.TotalTotal = dtotal_total;
                        decimal TheCommissionRate = 0;
                        {
                            CommissionTier matchingTier = null;
                            decimal tier_min;
                            decimal tier_max;
                            // A finalized employee keeps the stored rate, TierPercentage, and the
                            // stored losses. The tier list is not consulted.
                            if(cur_emp_info.Finalized)
                            {
                                TheCommissionRate = cur_emp_info.TierPercentage;

                            
                                NegativeTotal = cur_emp_info.Losses;
                            }
                            else
                            {
                                // Tiers are tried in received order, and the first whose scaled
                                // band holds the total wins, with both bounds inclusive. Bounds
                                // are scaled by the employee's base percentage: at 80, a 1000 to
                                // 2000 tier becomes 800 to 1600, so a total of 1200 matches. A
                                // negative minimum is used unscaled.
                                foreach( CommissionTier tier in CommissionTiers)
                                {
                                    tier_min = cur_emp_info.TierPercentage/100m * tier.TierMin;
                                    if(tier.TierMin < 0)
                                    {
                                        tier_min = tier.TierMin;
                                    }


                                    if(dtotal_total < tier_min)
                                    {
                                        continue;
                                    }

                                    // An open tier has TierMax set to decimal.MaxValue and no
                                    // upper bound to scale; scaling it by a percentage above 100
                                    // would overflow decimal.
                                    if(tier.TierMax != decimal.MaxValue)
                                    {
                                        tier_max = cur_emp_info.TierPercentage/100m * tier.TierMax;
                                        if(dtotal_total > tier_max)
                                        {
                                            continue;
                                        }
                                    }

                                    matchingTier = tier;
                                    break;
                                }

                                // When no tier matches, the exception is reported by the outer
                                // catch and no further employees are written.
                                if (matchingTier == null)
                                    throw new Exception("Unable to find correct tier for " + dtotal_total.ToString() + ", rep " + employee_name);

                                TheCommissionRate = matchingTier.Percent;
                            }

                            finalizer_data.CommissionPercent = TheCommissionRate;
                            if(!SummaryOnly)
                            {
                                // Shows the rate applied to each column, rounded to cents.
                                // Example: rate 30 on 1000 guaranteed shows 300.00.
                                WriteSummaryRow("Commission " + TheCommissionRate.ToString() + "%", Math.Round(TheCommissionRate * emp_guaranteed_commission / 100.0m, 2) , Math.Round(TheCommissionRate * emp_nongteed_commission / 100.0m, 2), Color.DarkGray, Color.Black);
                            }

                            // Losses keep the share not offset by commission: NegativeTotal times
                            // (1 - rate/100), computed in float and rounded to cents. Example:
                            // -100 at rate 30 gives -70.00. The stored losses of a finalized
                            // employee are scaled the same way.
                            NegativeTotal = (decimal)((float)NegativeTotal * (1.0f - ((float)TheCommissionRate/100.0f)));
                            NegativeTotal = decimal.Round(NegativeTotal, 2);
                        
                            finalizer_data.Losses = NegativeTotal;

                            if(!SummaryOnly)
                            {
                                WriteSummaryRow("Losses", NegativeTotal, 0.0m, Color.LightGray, Color.Red); 
                            }

                            // The guaranteed subtotal is commission plus the negative losses, for
                            // example 300 + -70 = 230.00. Each adjustment then adds its amount and
                            // gets its own blue row.
                            decimal guaranteed_subtotal = Math.Round(TheCommissionRate * emp_guaranteed_commission / 100.0m+NegativeTotal,2) ;
                            decimal nongteed_subtotal = Math.Round(TheCommissionRate * emp_nongteed_commission / 100.0m, 2);
                            decimal overtimeBonus = 0;
                            if(Adjustments.ContainsKey(employee_name))
                            {
                                ArrayList adj = (ArrayList)Adjustments[employee_name];

                                foreach(Adjustment a in adj)
                                {
                                    if(!SummaryOnly)
                                    {
                                        WriteSummaryRow(a.Description, a.Amount , 0, Color.LightGray, Color.Blue);
                                    }
                                    guaranteed_subtotal+=a.Amount;
                                }
                            }

                            // A finalized employee takes the overtime bonus and total profits from
                            // the server. These replace the subtotals computed above, adjustments
                            // included, and the NG subtotal becomes zero.
                            if(cur_emp_info.Finalized)
                            {
                                overtimeBonus = cur_emp_info.OvertimeBonus;
                                guaranteed_subtotal=cur_emp_info.TotalProfits;
                                nongteed_subtotal = 0;
                            }
                            else if(cur_emp_info.OvertimeHoursWorked > 0)
                            {
                                // For unfinalized employees with overtime, the bonus is based on
                                // guaranteed plus NG subtotal, rounded to cents and added to the
                                // guaranteed side.
                                overtimeBonus =  Convert.ToDecimal(this.overtimeBonus(cur_emp_info.HoursWorked, cur_emp_info.OvertimeHoursWorked, (float) (guaranteed_subtotal+nongteed_subtotal)));
                                overtimeBonus = Math.Round(overtimeBonus, 2);
                                guaranteed_subtotal += overtimeBonus;
                            }

                            if(!SummaryOnly)
                            {
                                WriteSummaryRow("Overtime Bonus", overtimeBonus, 0, Color.Gray, Color.Black); 
                            }

                            finalizer_data.OvertimeBonus = overtimeBonus;


                            // Summary mode sizes the grid to the two heading rows plus one row per
                            // employee. The row has black text for a finalized employee and red
                            // for an unfinalized one. Full mode writes white on black.
                            if(SummaryOnly)
                            {
                                this.grid1.Rows = 2 + employee_names.Count;
                                if(cur_emp_info.Finalized)
                                {
                                    WriteSummaryRow(cur_emp_info.EmployeeName + " Final Pay", guaranteed_subtotal, nongteed_subtotal ,Color.White, Color.Black);
                                }
                                else
                                {
                                    WriteSummaryRow(cur_emp_info.EmployeeName + " Final Pay", guaranteed_subtotal, nongteed_subtotal ,Color.White, Color.Red);
                                }
                            }
                            else
                            {
                                WriteSummaryRow(cur_emp_info.EmployeeName + " Final Pay", guaranteed_subtotal, nongteed_subtotal ,Color.Black, Color.White);
                            }
                            if (!SummaryOnly)
                            {
                                // These information rows carry their value in the NG column, and
                                // so in Total, with zero as guaranteed. The last two put text in
                                // the Description column instead.
                                WriteSummaryRow("Employee Base Percentage", 0, Math.Round(cur_emp_info.TierPercentage, 1), Color.LightPink, Color.Black ,"*Additional Information on "+cur_emp_info.EmployeeName);
                            }
                            if (!SummaryOnly)
                            {
                                WriteSummaryRow("Total Hours worked",0,(decimal)Math.Round(cur_emp_info.HoursWorked, 1), Color.LightPink, Color.Black, "*Additional Information on "+cur_emp_info.EmployeeName);

                            }
                            if (!SummaryOnly)
                            {
                                WriteSummaryRow("Total Overtime Hours worked", 0, (decimal)Math.Round(cur_emp_info.OvertimeHoursWorked, 1), Color.LightPink, Color.Black,"*Additional Information on "+cur_emp_info.EmployeeName);
                            }
                            if (!SummaryOnly)
                            {
                                WriteSummaryRow("Currently Assigned Store",0,0,Color.LightPink, Color.Black, cur_emp_info.AssignedStore);
                            }
                            if (!SummaryOnly)
                            {
                                WriteSummaryRow("Termination Date",0,0,Color.LightPink, Color.Black, cur_emp_info.TermDate);
                            }
                        }    

                        // An entry is recorded only when the server gave a reference value. A
                        // repeated value makes Add throw, which the catch below reports.
                        if(cur_emp_info.ReferenceVal!=null)
                        {
                            FinalizerDataEntries.Add(cur_emp_info.ReferenceVal, finalizer_data);
                        }

                        // Inside the loop this condition always holds, so a page break follows
                        // every written employee block.
                        if(employee_names.Count>0)
                        {
                            grid1.HPageBreaks.Add(Row);
                        }
                    }
                }
               
            }
            catch(IndexOutOfRangeException ex)
            {
                Globals.HandleUnexpectedError(ex);
                MessageBox.Show(ex.Message+"\n" + ex.StackTrace);
            }
            catch(Exception ex)
            {
                Globals.HandleUnexpectedError(ex);
                MessageBox.Show(ex.Message+"\n" + ex.StackTrace);
            }
            if(grid1.Rows > 2)
            {
                a_cell.SetFocus();
            }
            grid1.AutoRedraw = true;
            grid1.Refresh();
            // Restores the layout hidden by LoadCommissionData.
            grid1.Dock=DockStyle.Fill;
            loadingControl1.Visible=false;
            tabControl1.Enabled=true;
            // Finalize is enabled only for a Retail-tab report (mode 1) with an unfinalized employee,
            // the full report shown and no line pending. Changing the employee or period disables it again.
            if(anyEmployeeUnfinalized && !SummaryOnly && !anyTransactionsAreInPending && (string)commissionModeId == "1")
            {
                finalizeButton.Enabled=true;
            }
        }

        /// <summary>
        /// Opens the tier settings window as a sub window. The report is not reloaded when it
        /// closes.
        /// </summary>
        private void modifyTiers_Click(object sender, EventArgs e)
        {
            CommissionPeriods comPeriods = new CommissionPeriods();
            Globals.MainWindow.AddSubWindow(comPeriods, this);
          
        }
        /// <summary>
        /// Shrinks the Description column font across all rows to 5 points. PostPrintCleanup below
        /// restores 8.25.
        /// </summary>
        private void PrePrintSetup()
        {
            grid1.Range(0,8,grid1.Rows-1,8).FontSize = 5.0F;
        }

        private void PostPrintCleanup()
        {
            grid1.Range(0,8,grid1.Rows-1,8).FontSize = 8.25F;
        }

        /// <summary>
        /// Sets fixed margins on the grid's page setup and prints. Print preview below uses the
        /// same margins.
        /// </summary>
        private void PrintMenuItem_Click(object sender, System.EventArgs e)
        {
            FlexCell.PageSetup pageSetup = grid1.PageSetup;
            pageSetup.LeftMargin = 0.75F;
            pageSetup.RightMargin = 0.50F;
            pageSetup.TopMargin = 0.50F;
            pageSetup.BottomMargin = 0.50F;
            grid1.Print();
        }

        /// <summary>
        /// The bonus is half the commission total, scaled by the ratio of overtime hours to hours
        /// worked. Example: 8 overtime hours over 40 hours on 230 gives 0.2 × 0.5 × 230 = 23.
        /// </summary>
        private float overtimeBonus(float hoursWorked, float hoursOvertime, float commissionTotal )
        {
            //a=o/h*0.5*T
            float a = hoursOvertime/hoursWorked;
            return commissionTotal*a*.5f;
        }

        /// <summary>
        /// Exports the grid to the chosen .xls file. A cancelled dialog does nothing.
        /// </summary>
        private void exportToExcelMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.Filter = "Excel File(*.xls;)|*.xls";
            if( saveFileDlg.ShowDialog()==DialogResult.OK)
            {
                grid1.ExportToExcel(saveFileDlg.FileName,false,false);
            }
        }

        /// <summary>
        /// Builds the pickers in code. The Retail employee and period pickers start disabled, and
        /// Finalize, Add Adjustment, Tier Settings and the summary checkbox start hidden. It then
        /// requests permission levels, and onPermissionLevelsLoaded unlocks what the user may use.
        /// The Agency pickers are left enabled.
        /// </summary>
        private void CommissionViewer_Load(object sender, System.EventArgs e)
        {
            employeeList = new ManagedEmployees(this);
            this.employeeList.Location = new System.Drawing.Point(0, 24);
            this.employeeList.Name = "comboBox1";
            this.employeeList.Size = new System.Drawing.Size(195, 21);
            this.employeeList.TabIndex = 104;
            this.employeeList.Text = "comboBox1";
            this.employeeList.Enabled = false;
            this.employeeList.SelectedIndexChanged += new System.EventHandler(this.employeeList_SelectedIndexChanged);
            this.retailTabPage.Controls.Add(this.employeeList);
            commissionPeriod = new CommissionPeriod(this);
            this.commissionPeriod.Location = new System.Drawing.Point(198, 24);
            this.commissionPeriod.Name = "commissionPeriod";
            this.commissionPeriod.Size = new System.Drawing.Size(195, 21);
            this.commissionPeriod.TabIndex = 105;
            this.commissionPeriod.Enabled = false;
            this.commissionPeriod.SelectedIndexChanged += new System.EventHandler(this.commissionPeriod_SelectedIndexChanged);
            this.retailTabPage.Controls.Add(this.commissionPeriod);

            locationList = new ManagedStores(this);
            this.locationList.Location = new System.Drawing.Point(0, 24);
            this.locationList.Name = "comboBox1";
            this.locationList.Size = new System.Drawing.Size(195, 21);
            this.locationList.TabIndex = 104;
            this.locationList.Text = "comboBox1";
            this.agencyTabPage.Controls.Add(this.locationList);
            commissionPeriod2 = new CommissionPeriod(this);
            this.commissionPeriod2.Location = new System.Drawing.Point(198, 24);
            this.commissionPeriod2.Name = "commissionPeriod2";
            this.commissionPeriod2.Size = new System.Drawing.Size(195, 21);
            this.commissionPeriod2.TabIndex = 105;
            this.agencyTabPage.Controls.Add(this.commissionPeriod2);
            this.finalizeButton.Visible = false;
            this.addAdjustment.Visible = false;
            this.modifyTiers.Visible = false;
            this.summarizedReportCheckbox.Visible = false;
            NameValueCollection uploadData = new NameValueCollection();
            Globals.uploadDataAsync(false, false, "stats/commission_viewer/employee_permission_levels.php",
                uploadData, 
                new Globals.XmlCallBack(onPermissionLevelsLoaded), 
                true, 
                null,
                this);
        }
        /// <summary>
        /// Only permission elements with value "true" act, and each known name calls one Allow
        /// method. Unknown names are ignored. The cleanup runs once, after the whole reply is read.
        /// </summary>
        private void onPermissionLevelsLoaded(XmlTextReader xmlReader, object ObjectRequested)
        {
            xmlReader.MoveToFirstAttribute();
            while(!xmlReader.EOF)
            {
                if(xmlReader.Name=="permission" && xmlReader.IsStartElement() && xmlReader.GetAttribute("value")=="true")
                {

                    switch (xmlReader.GetAttribute("name"))
                    {
                        case ("can_change_employee"):
                            AllowChangeEmployee();
                            break;
                        case ("can_access_other_commission_types"):
                            AllowChangeTabs();
                            break;
                        case ("can_modify_tiers"):
                            AllowModifyTiers();
                            break;
                        case ("can_click_ok"):
                            AllowClickOK();
                            break;
                        case ("can_change_period"):
                            AllowChangePeriod();
                            break;
                        case ("can_view_summaries"):
                            AllowSummaryView();
                            break;
                        case ("can_add_adjustment"):
                            AllowAdjustmentAdd();
                            break;
                        case ("finalize_employees"):
                            AllowFinalize();
                            break;
                        default:
                            break;
                    }
                    
                }
                xmlReader.Read();
            }

            CommissionPermissionCleanup();
        }
        private void AllowChangeEmployee()
        {
            this.employeeList.Enabled = true;
        }
        private void AllowChangeTabs()
        {
            this.tabControl1.Enabled = true;
        }
        private void AllowModifyTiers()
        {
            this.modifyTiers.Visible = true;
        }
        private void AllowClickOK()
        {
            this.OKButton.Visible = true;
        }
        private void AllowChangePeriod()
        {
            this.commissionPeriod.Enabled = true;
        }
        private void AllowSummaryView()
        {
            this.summarizedReportCheckbox.Visible = true;
        }
        private void AllowAdjustmentAdd()
        {
            this.addAdjustment.Visible = true;
        }
        /// <summary>
        /// Shows Finalize. It stays disabled until onXmlData loads a report that qualifies.
        /// </summary>
        private void AllowFinalize()
        {
            this.allowFinalize = true;
            this.finalizeButton.Visible = true;
        }

        /// <summary>
        /// Without can_access_other_commission_types the tab control is still disabled here. The
        /// Agency tab, at index 1, is then removed and the control enabled so only Retail stays
        /// usable.
        /// </summary>
        private void CommissionPermissionCleanup()
        {
            if(!this.tabControl1.Enabled)
            {
                this.tabControl1.TabPages.RemoveAt(1);
                this.tabControl1.Enabled = true;
            }
        }

        

        /// <summary>
        /// Agency (mode 2) load by store. It disables Finalize, and because the state passed is
        /// "2", onXmlData does not enable it again. Unlike the Retail load, it leaves the tabs, the
        /// loading indicator and the grid size unchanged.
        /// </summary>
        private void OK_Button2_Click(object sender, EventArgs e)
        {
            if(locationList.Enabled && commissionPeriod2.Enabled)
            {
                finalizeButton.Enabled=false;
                NameValueCollection uploadData = new NameValueCollection();
                uploadData.Add("location_id", locationList.LocationID);
                uploadData.Add("commission_mode_id", "2");

                string start_date_str = commissionPeriod2.StartDate.ToString("u").TrimEnd(new char[]{'Z'});
                string end_date_str= commissionPeriod2.EndDate.ToString("u").TrimEnd(new char[]{'Z'});

                this.StartDate = commissionPeriod2.StartDate;
                this.EndDate = commissionPeriod2.EndDate;

                uploadData.Add("start_date", start_date_str );
                uploadData.Add("end_date", end_date_str );
                Globals.uploadDataAsync(false, false, "stats/commission_viewer.php", uploadData,new Globals.XmlCallBack(onXmlData), true, uploadData["commission_mode_id"], this);
            }
        }

        /// <summary>
        /// Centers the tab control in the panel and moves the loading indicator by the same offset.
        /// Example: a panel of width 672 and a tab control of width 422 give Left 125, so from 148
        /// both shift by -23.
        /// </summary>
        private void panel2_Resize(object sender, System.EventArgs e)
        {
            int old_left = tabControl1.Left;
            tabControl1.Left = panel2.Width/2 - tabControl1.Width/2;
            loadingControl1.Left += tabControl1.Left - old_left;
        }

        /// <summary>
        /// Changing the employee invalidates the loaded figures for finalizing.
        /// </summary>
        private void employeeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            finalizeButton.Enabled=false;
            loadingControl1.Refresh();
        }

        /// <summary>
        /// Changing the Retail period invalidates the loaded figures for finalizing.
        /// </summary>
        private void commissionPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            finalizeButton.Enabled=false;
        }

        /// <summary>
        /// Adds the employee id, the finalizer figures, mode 1 and the Retail period to uploadData,
        /// then posts to commission_finalizer.php. OnFinalizedData reloads the report afterwards.
        /// Each employee reference becomes four keys of the form commission_data[ref][field]. The
        /// figures come from the last onXmlData, which Finalize could only follow if the employee
        /// and period were not changed since.
        /// </summary>
        private void FinalizeCommissions(NameValueCollection uploadData)
        {
            uploadData.Add("employee_id", employeeList.EmployeeID);

            foreach(string key in FinalizerDataEntries.Keys)
            {
                FinalizerData findata = (FinalizerData)FinalizerDataEntries[key];
                uploadData.Add("commission_data[" + key +"][tier_percent]", findata.CommissionPercent.ToString() );
                uploadData.Add("commission_data[" + key +"][losses]",  findata.Losses.ToString() );
                uploadData.Add("commission_data[" + key +"][overtime_bonus]",  findata.OvertimeBonus.ToString() );
                uploadData.Add("commission_data[" + key +"][total_total]",  findata.TotalTotal.ToString() );

            }

            uploadData.Add("commission_mode_id", "1");
                
            string start_date_str = commissionPeriod.StartDate.ToString("u").TrimEnd(new char[]{'Z'});
            string end_date_str= commissionPeriod.EndDate.ToString("u").TrimEnd(new char[]{'Z'});

            this.StartDate = commissionPeriod.StartDate;
            this.EndDate = commissionPeriod.EndDate;

            uploadData.Add("start_date", start_date_str );
            uploadData.Add("end_date", end_date_str );

            Globals.uploadDataAsync(false, false, "stats/commission_finalizer.php", uploadData, new Globals.XmlCallBack(OnFinalizedData),true, null, this);
        }

        /// <summary>
        /// Disables Finalize at once so the button cannot be pressed twice. When NG plans exist,
        /// the payment dialog's close handler continues the flow. Otherwise a confirmation with
        /// Cancel as default guards the post. Cancelling either way leaves Finalize disabled until
        /// the next qualifying load.
        /// </summary>
        private void finalizeButton_Click(object sender, System.EventArgs e)
        {
            finalizeButton.Enabled=false;
            NameValueCollection uploadData = new NameValueCollection();

            if (NonGuaranteedCommissions.Count > 0)
            {
                NonGuaranteedsToPay pay = new NonGuaranteedsToPay(NonGuaranteedCommissions);
                pay.Closed += new EventHandler(nonGuaranteeds_Closed);
                ShowSubWindow(pay);
            }
            else
            {
                if (DialogResult.Cancel == MessageBox.Show("Are you sure you you want to finalize these commissions?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
                {
                    return;
                }
                FinalizeCommissions(uploadData);
            }
        }

        /// <summary>
        /// The main window is WPF; its step has a method of its own so that the rest of the caller
        /// runs where there is none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowSubWindow(Form sub)
        {
            Globals.MainWindow.AddSubWindow(sub, this);
        }

        /// <summary>
        /// Opens the adjustment dialog with the Retail period index. Its close handler posts the
        /// entry.
        /// </summary>
        private void addAdjustment_Click(object sender, System.EventArgs e)
        {
            AdjustmentEntry add = new AdjustmentEntry(commissionPeriod.SelectedIndex);
            add.Closed += new EventHandler(adjEntry_Closed);
            Globals.MainWindow.AddSubWindow(add, this);
        }

        /// <summary>
        /// After finalizing, the full report is reloaded with summary mode turned off.
        /// </summary>
        private void OnFinalizedData(XmlTextReader xmlReader, object unused)
        {
            SummaryOnly=false;
            LoadCommissionData();
        }

        private void exportODFMenuItem_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("This is not yet supported");
        }

        

        /// <summary>
        /// Turns on summary mode and reloads the Retail report.
        /// </summary>
        private void summarizedReport_Click(object sender, System.EventArgs e)
        {
            SummaryOnly = true;
            LoadCommissionData();
        }

        /// <summary>
        /// Once the dialog closes with OK, each plan marked Pay is added and the finalize request
        /// is posted. The counter advances for every plan, paid or not, so indexes can skip: with
        /// the middle one of three unpaid, the keys use 0 and 2. Any other result posts nothing.
        /// </summary>
        private void nonGuaranteeds_Closed(object sender, EventArgs e)
        {
            if (sender is NonGuaranteedsToPay)
            {
                NonGuaranteedsToPay ngtp = (NonGuaranteedsToPay)sender;

                if(ngtp.DialogResult==DialogResult.OK)
                {
                    NameValueCollection uploadData = new NameValueCollection();

                    int counter = 0;
                    foreach (string plan_commission_id in NonGuaranteedCommissions.Keys)
                    {
                        NonGuaranteedCommission nongtee = (NonGuaranteedCommission)NonGuaranteedCommissions[plan_commission_id];
                        if (nongtee.Pay)
                        {
                            uploadData.Add("plan_commission_ids_to_accept[" + counter.ToString() + "]", plan_commission_id);
                        }
                        counter++;

                    }
                    FinalizeCommissions(uploadData);
                }
            }
        }

        /// <summary>
        /// Posts an accepted adjustment synchronously and shows the reason of the first error
        /// element in the reply. The report is not reloaded.
        /// </summary>
        private void adjEntry_Closed(object sender, EventArgs e)
        {
            if (sender is AdjustmentEntry)
            {
                AdjustmentEntry ae = (AdjustmentEntry)sender;

                if(ae.DialogResult==DialogResult.OK)
                {
                    NameValueCollection uploadData = new NameValueCollection();
                    uploadData.Add("employee_id", ae.EmployeeID);
                    uploadData.Add("amount", ae.Amount.ToString());
                    uploadData.Add("description", ae.Description);

                    TimeSpan periodLength = ae.commissionPeriod.EndDate - ae.commissionPeriod.StartDate;

                    // The effective date is the midpoint of the chosen period. Example: a 14-day
                    // period gives start plus 7 days.
                    DateTime effectiveDate= ae.commissionPeriod.StartDate + new TimeSpan(periodLength.Ticks / 2);

                    uploadData.Add("effective_date",effectiveDate.ToString("u").TrimEnd(new char[]{'Z'}) );

                    XmlReader reader = Globals.uploadDataGetXml(false, false, "stats/add_adjustment_by_period.php", uploadData, this);
                    reader.MoveToFirstAttribute();
                    while (!reader.EOF)
                    {
                        if(reader.Name=="error")
                        {
                            System.Windows.Forms.MessageBox.Show(reader.GetAttribute("reason"), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
                            return;
                        }
                        reader.Read();
                    }
                }
            }
        }

        private void printPreviewMenuItem_Click(object sender, EventArgs e)
        {
            FlexCell.PageSetup pageSetup = grid1.PageSetup;
            pageSetup.LeftMargin = 0.75F;
            pageSetup.RightMargin = 0.50F;
            pageSetup.TopMargin = 0.50F;
            pageSetup.BottomMargin = 0.50F;
            grid1.PrintPreview();
        }

        private void panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        
        }

        /// <summary>
        /// Opens the key window as a sub window.
        /// </summary>
        private void keyButton_Click(object sender, EventArgs e)
        {
            CommissionViewerKey comKey = new CommissionViewerKey();
            Globals.MainWindow.AddSubWindow(comKey, this);
        }

        /// <summary>
        /// Tier band as sent by the server. TierMin and TierMax are scaled by the employee's base
        /// percentage when matched, and a TierMax of decimal.MaxValue marks an open-ended tier.
        /// Percent is the commission rate applied to the totals.
        /// </summary>
        public class CommissionTier
        {
            public decimal TierMin;
            public decimal TierMax;
            public decimal Percent;
        }

        /// <summary>
        /// A per-employee adjustment. Amount is added to the guaranteed subtotal and Description
        /// labels its row.
        /// </summary>
        private class Adjustment
        {
            public decimal Amount;
            public String Description;

            public Adjustment(decimal Amount, String Description)
            {
                this.Amount = Amount;
                this.Description = Description;
            }
        }

        /// <summary>
        /// Figures computed for one employee in onXmlData and posted by FinalizeCommissions as
        /// tier_percent, losses, overtime_bonus and total_total.
        /// </summary>
        private class FinalizerData
        {
            public decimal CommissionPercent;
            public decimal Losses;
            public decimal OvertimeBonus;
            public decimal TotalTotal;
        }
    }
}
