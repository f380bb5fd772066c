/*
 * Shows one completed sales transaction, loaded from the server by its ID. The constructor calls
 * RefreshData, which posts the ID to the server, gets XML back and passes it to onXmlData.
 * onXmlData fills the shared fields: header strings, the SaleItems, Comments and
 * AssociatedDocuments arrays, and the exception and adjustment lists. It then rebuilds the
 * exception controls, repaints, and sets refreshGrid so the timer tick rebuilds the sale items
 * grid. The paint handlers draw from those fields and resize their panels. The link handlers open
 * dialogs, and their Closed handlers upload the result and usually reload the view.
 */
namespace SelneRen.Gardadex.Stats {
	using System;
	using System.Xml;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using FlexCell;
	using System.Threading;
	using ShellLib;
	/// <summary>
	/// The view of a previously completed transaction.
	/// </summary>
	public class TransactionView : System.Windows.Forms.UserControl {
		#region class TransactionViewSaleItem
		/// <summary>
		/// Small class fill only with data required for viewing a transaction.
		/// </summary>
		public class TransactionViewSaleItem {
			/// <summary>
			/// Copied from the owning view's ID when the XML is parsed, so every item in one load
			/// carries the same transaction.
			/// </summary>
			public int TransactionID;
            public int ItemNumber;
			public string ProductName;
			public decimal Price;
			public string Plan;
			public bool Returned;
			/// <summary>
			/// Filled from the XML "commission" attribute, not from any attribute named for profit.
			/// </summary>
			public decimal Profit;
		}
		#endregion

		#region class Comment
		/// <summary>
		/// Private class for keeping a comment's text, and employee name.
		/// </summary>
		private class Comment {
			public string EmployeeName;
			public string CommentType;
			public string Text;
		}
		#endregion

		#region class AssociatedDocument
		/// <summary>
		/// Keeps an associated document's text, and url information.
		/// </summary>
		private class AssociatedDocument {
			public string URL;
			public string Text;
		}
		#endregion

		#region Instance Variables
		private System.Windows.Forms.Panel transactionInfoPanel;
		private System.Windows.Forms.Panel saleItemsPanel;
		private System.Windows.Forms.Panel CommentsPanel;
		private System.Windows.Forms.Panel AssociatedDocumentsPanel;
		private System.Windows.Forms.Panel ExceptionsPanel;

		/// <summary>
		/// Parsed once in the constructor and sent as "transaction_id" on every load and upload.
		/// </summary>
		private int TransactionID;

		private FlexCell.Grid saleItemsGrid;

		// Load Data
		private System.DateTime SaleDate;
		private string CustomerName = "";
		private string EmployeeName = "";
		private string LocationName = "";
		/// <summary>
		/// These arrays start empty rather than null, so PrepGrid and the paint handlers can run
		/// before the first load finishes. Each load replaces them.
		/// </summary>
		private TransactionViewSaleItem[] SaleItems = new TransactionViewSaleItem[0];
		private Comment[] Comments = new Comment[0];
		private AssociatedDocument[] AssociatedDocuments = new AssociatedDocument[0];

		/// <summary>
		/// Enabled by the designer with no Interval set, so it ticks at the WinForms default of 100
		/// ms and only acts when refreshGrid is set.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.LinkLabel requestExceptionLinkLabel;
		/// <summary>
		/// Holds ExceptionRequestInfo objects. onXmlData clears and refills it on each load, and
		/// LoadExceptionPanel and ExceptionsPanel_Paint both read it in the same order.
		/// </summary>
		private System.Collections.ArrayList exceptionRequests = new ArrayList();

		// Flag to see if we need to refresh grid
		private bool refreshGrid = false;
		// Flag to see if we can approve exceptions
		private bool canApproveExceptions = false;

		// Lock for variables associated with the sale items grid.
		private object lockGrid = new object();

		private System.Windows.Forms.Panel AdjustmentsPanel;
		private System.Windows.Forms.LinkLabel addAdjustmentLinkLabel;
		/// <summary>
		/// Holds CommissionAdjustment objects from the last load, drawn by AdjustmentsPanel_Paint.
		/// </summary>
		private System.Collections.ArrayList CommissionAdjustments = new ArrayList();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		/// <summary>
		/// Convert.ToInt32 throws FormatException on non-numeric text and gives 0 for null.
		/// </summary>
		public TransactionView(String TransactionID) {
			InitializeComponent();

			this.TransactionID = Convert.ToInt32(TransactionID);

			// Must come after InitializeComponent, because loading writes to the grid and panels
			// it creates.
			RefreshData();
		}

		private void RefreshData() {
			// The grid is rebuilt first from the current SaleItems, which are still the previous
			// load's items. On the first call the array is empty, so only the header row is left.
			PrepGrid();
			// Load the Data.
			NameValueCollection nvc = new NameValueCollection();
			nvc.Add("transaction_id", TransactionID.ToString());

			// Returns the server's reply as a reader, which onXmlData consumes fully right away.
			XmlTextReader xmlReader = Globals.uploadDataGetXml(false, false, "stats/transaction_viewer.php", nvc, this);
			onXmlData(xmlReader, null);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TransactionView));
			this.transactionInfoPanel = new System.Windows.Forms.Panel();
			this.saleItemsPanel = new System.Windows.Forms.Panel();
			this.saleItemsGrid = new FlexCell.Grid();
			this.CommentsPanel = new System.Windows.Forms.Panel();
			this.AssociatedDocumentsPanel = new System.Windows.Forms.Panel();
			this.ExceptionsPanel = new System.Windows.Forms.Panel();
			this.requestExceptionLinkLabel = new System.Windows.Forms.LinkLabel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.AdjustmentsPanel = new System.Windows.Forms.Panel();
			this.addAdjustmentLinkLabel = new System.Windows.Forms.LinkLabel();
			this.saleItemsPanel.SuspendLayout();
			this.ExceptionsPanel.SuspendLayout();
			this.AdjustmentsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// transactionInfoPanel
			// 
			this.transactionInfoPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(197)), ((System.Byte)(208)), ((System.Byte)(221)));
			this.transactionInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.transactionInfoPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.transactionInfoPanel.Location = new System.Drawing.Point(0, 0);
			this.transactionInfoPanel.Name = "transactionInfoPanel";
			this.transactionInfoPanel.Size = new System.Drawing.Size(711, 60);
			this.transactionInfoPanel.TabIndex = 1;
			this.transactionInfoPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.transactionInfoPanel_Paint);
			// 
			// saleItemsPanel
			// 
			this.saleItemsPanel.Controls.Add(this.saleItemsGrid);
			this.saleItemsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.saleItemsPanel.Location = new System.Drawing.Point(0, 60);
			this.saleItemsPanel.Name = "saleItemsPanel";
			this.saleItemsPanel.Size = new System.Drawing.Size(711, 100);
			this.saleItemsPanel.TabIndex = 2;
			// 
			// saleItemsGrid
			// 
			this.saleItemsGrid.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("saleItemsGrid.CheckedImage")));
			this.saleItemsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.saleItemsGrid.Location = new System.Drawing.Point(0, 0);
			this.saleItemsGrid.Name = "saleItemsGrid";
			this.saleItemsGrid.Size = new System.Drawing.Size(711, 100);
			this.saleItemsGrid.StartRowNumber = ((System.Byte)(0));
			this.saleItemsGrid.TabIndex = 0;
			this.saleItemsGrid.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("saleItemsGrid.UncheckedImage")));
			// 
			// CommentsPanel
			// 
			this.CommentsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.CommentsPanel.Location = new System.Drawing.Point(0, 160);
			this.CommentsPanel.Name = "CommentsPanel";
			this.CommentsPanel.Size = new System.Drawing.Size(711, 100);
			this.CommentsPanel.TabIndex = 3;
			this.CommentsPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.CommentsPanel_Paint);
			// 
			// AssociatedDocumentsPanel
			// 
			this.AssociatedDocumentsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.AssociatedDocumentsPanel.Location = new System.Drawing.Point(0, 260);
			this.AssociatedDocumentsPanel.Name = "AssociatedDocumentsPanel";
			this.AssociatedDocumentsPanel.Size = new System.Drawing.Size(711, 100);
			this.AssociatedDocumentsPanel.TabIndex = 4;
			this.AssociatedDocumentsPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.AssociatedDocumentsPanel_Paint);
			// 
			// ExceptionsPanel
			// 
			this.ExceptionsPanel.Controls.Add(this.requestExceptionLinkLabel);
			this.ExceptionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ExceptionsPanel.Location = new System.Drawing.Point(0, 360);
			this.ExceptionsPanel.Name = "ExceptionsPanel";
			this.ExceptionsPanel.Size = new System.Drawing.Size(711, 100);
			this.ExceptionsPanel.TabIndex = 5;
			this.ExceptionsPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.ExceptionsPanel_Paint);
			// 
			// requestExceptionLinkLabel
			// 
			this.requestExceptionLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.requestExceptionLinkLabel.Location = new System.Drawing.Point(280, 0);
			this.requestExceptionLinkLabel.Name = "requestExceptionLinkLabel";
			this.requestExceptionLinkLabel.Size = new System.Drawing.Size(136, 16);
			this.requestExceptionLinkLabel.TabIndex = 0;
			this.requestExceptionLinkLabel.TabStop = true;
			this.requestExceptionLinkLabel.Text = "[Request Exception]";
			this.requestExceptionLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.requestExceptionLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.requestExceptionLinkLabel_LinkClicked);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// AdjustmentsPanel
			// 
			this.AdjustmentsPanel.Controls.Add(this.addAdjustmentLinkLabel);
			this.AdjustmentsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.AdjustmentsPanel.Location = new System.Drawing.Point(0, 460);
			this.AdjustmentsPanel.Name = "AdjustmentsPanel";
			this.AdjustmentsPanel.Size = new System.Drawing.Size(711, 100);
			this.AdjustmentsPanel.TabIndex = 6;
			this.AdjustmentsPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.AdjustmentsPanel_Paint);
			// 
			// addAdjustmentLinkLabel
			// 
			this.addAdjustmentLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.addAdjustmentLinkLabel.Location = new System.Drawing.Point(287, 0);
			this.addAdjustmentLinkLabel.Name = "addAdjustmentLinkLabel";
			this.addAdjustmentLinkLabel.Size = new System.Drawing.Size(136, 16);
			this.addAdjustmentLinkLabel.TabIndex = 1;
			this.addAdjustmentLinkLabel.TabStop = true;
			this.addAdjustmentLinkLabel.Text = "[Add Adjustment]";
			this.addAdjustmentLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addAdjustmentLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.addAdjustmentLinkLabel_LinkClicked);
			// 
			// TransactionView
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.AdjustmentsPanel);
			this.Controls.Add(this.ExceptionsPanel);
			this.Controls.Add(this.AssociatedDocumentsPanel);
			this.Controls.Add(this.CommentsPanel);
			this.Controls.Add(this.saleItemsPanel);
			this.Controls.Add(this.transactionInfoPanel);
			this.Name = "TransactionView";
			this.Size = new System.Drawing.Size(711, 504);
			this.saleItemsPanel.ResumeLayout(false);
			this.ExceptionsPanel.ResumeLayout(false);
			this.AdjustmentsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Prepping Grid
		/// <summary>
		/// Populate grid with the sales items.
		/// Doesn't redraw other things or re-sizes, etc.
		/// </summary>
		private void PrepGrid() {
			// Clear grid
			saleItemsGrid.Range(0, 0, saleItemsGrid.Rows - 1, saleItemsGrid.Cols - 1).ClearAll();

			// Only the header and row fill run under the lock; the range clear above it does not.
			lock (lockGrid) {
				// Header
				saleItemsGrid.Cell(0, 1).Text = "Item Number";
				saleItemsGrid.Cell(0, 2).Text = "Product";
				saleItemsGrid.Cell(0, 3).Text = "Price";
				saleItemsGrid.Cell(0, 4).Text = "Plan";
				saleItemsGrid.Cell(0, 5).Text = "Returned";

				// Row 0 is the header, so the count is one more than the items. For example, 3
				// items give 4 rows.
				saleItemsGrid.Rows = SaleItems.Length + 1;

				// Shows the price column with two decimal places.
				saleItemsGrid.Column(3).DecimalLength = 2;

				// Lock all columns.
				saleItemsGrid.Column(1).Locked = true;
				saleItemsGrid.Column(2).Locked = true;
				saleItemsGrid.Column(3).Locked = true;
				saleItemsGrid.Column(4).Locked = true;
				saleItemsGrid.Column(5).Locked = true;

				for (int i = 0; i < SaleItems.Length; i++) {
					saleItemsGrid.Cell(i + 1, 1).Text = SaleItems[i].ItemNumber.ToString();
					saleItemsGrid.Cell(i + 1, 2).Text = SaleItems[i].ProductName;
					// The currency mask is set per cell, so only filled rows get it.
					saleItemsGrid.Cell(i + 1, 3).Mask = FlexCell.Grid.MaskEnum.Currency;
					saleItemsGrid.Cell(i + 1, 3).Text = SaleItems[i].Price.ToString();
					saleItemsGrid.Cell(i + 1, 4).Text = SaleItems[i].Plan;
					// bool.ToString writes "True" or "False" into the cell.
					saleItemsGrid.Cell(i + 1, 5).Text = SaleItems[i].Returned.ToString();

				}

				// The panel is sized to fit every row with no scrolling. For example, 4 rows at a
				// default row height of 20 give 4 * 20 + 5 = 85.
				saleItemsPanel.Height = saleItemsGrid.Rows * saleItemsGrid.DefaultRowHeight + 5;
			} // End 'lockGrid'

		}
		#endregion

		/// <summary>
		/// Retrieves all of the information for the general part of the transaction view.
		/// </summary>
		private void onXmlData(XmlTextReader xmlReader, object unused) {
			// Clear out exception requests.
			exceptionRequests.Clear();
			// Both lists are emptied before parsing, so a reload never duplicates requests or
			// adjustments.
			CommissionAdjustments.Clear();

			ArrayList items = new ArrayList();
			ArrayList comments = new ArrayList();
			ArrayList documents = new ArrayList();
			xmlReader.MoveToFirstAttribute();
			// Read advances one node per pass until EOF. Each branch matches only on the node's
			// name, and records are collected in document order.
			while (!xmlReader.EOF) {
				if (xmlReader.Name == "transaction_info" && xmlReader.IsStartElement()) {
					CustomerName = xmlReader.GetAttribute("customer_name");
					EmployeeName = xmlReader.GetAttribute("employee_name");
					LocationName = xmlReader.GetAttribute("location_name");
					// A missing attribute gives false through Convert.ToBoolean(null). "true" and
					// "false" parse in any case, and other text throws FormatException. The same
					// flag decides whether adjustments can be added and exceptions answered.
					canApproveExceptions = Convert.ToBoolean(xmlReader.GetAttribute("can_edit"));
					AdjustmentsPanel.Visible = canApproveExceptions;
					// A missing date becomes DateTime.MinValue, because Convert.ToDateTime(null)
					// returns it.
					SaleDate = Convert.ToDateTime(xmlReader.GetAttribute("sale_date"));
				}
				else if (xmlReader.Name == "sale_item") {
					TransactionViewSaleItem ttvsi = new TransactionViewSaleItem();
					ttvsi.ItemNumber = Convert.ToInt32(xmlReader.GetAttribute("item_number"));
					ttvsi.ProductName = xmlReader.GetAttribute("product");
					ttvsi.Price = Convert.ToDecimal(xmlReader.GetAttribute("price"));
					ttvsi.Plan = xmlReader.GetAttribute("plan");
					ttvsi.Returned = Convert.ToBoolean(xmlReader.GetAttribute("returned"));
					ttvsi.Profit = Convert.ToDecimal(xmlReader.GetAttribute("commission"));
					ttvsi.TransactionID = Convert.ToInt32(this.TransactionID);

					items.Add(ttvsi);
				}
				else if (xmlReader.Name == "comment") {
					Comment c = new Comment();
					c.Text = xmlReader.GetAttribute("text");
					c.CommentType = xmlReader.GetAttribute("comment_type");
					c.EmployeeName = xmlReader.GetAttribute("employee_name");
					comments.Add(c);
				}
				else if (xmlReader.Name == "associated_documents") {
					AssociatedDocument ad = new AssociatedDocument();
					ad.Text = xmlReader.GetAttribute("text");
					ad.URL = xmlReader.GetAttribute("url");
					documents.Add(ad);
				}
				else if (xmlReader.Name == "exception_request") {
					// Create Exception Request
					ExceptionRequestInfo eri = new ExceptionRequestInfo();
					string accepted = xmlReader.GetAttribute("accepted");
					
					// Empty or missing means pending. Only the exact lowercase "true" means
					// accepted, so "True" or "false" both map to denied.
					if (accepted == null || accepted.Length == 0)
						eri.AcceptedRequest = ExceptionRequestInfo.Accepted.pending;
					else if (accepted == "true")
						eri.AcceptedRequest = ExceptionRequestInfo.Accepted.accepted;
					else
						eri.AcceptedRequest = ExceptionRequestInfo.Accepted.denied;
					
					eri.RequestReason = xmlReader.GetAttribute("request_reason");
					eri.ManagerReason = xmlReader.GetAttribute("manager_reason");
					eri.ItemNumber = Convert.ToInt32(xmlReader.GetAttribute("item_number"));
					eri.TransactionID = TransactionID;
					// The ID stays a string here and is converted only when an adjustment is
					// opened for it.
					eri.ExceptionID = xmlReader.GetAttribute("commission_exception_id");

					exceptionRequests.Add(eri);
				}
				else if (xmlReader.Name == "commission_adjustment") {
					// Create an Adjustment
					CommissionAdjustment ca = new CommissionAdjustment();
					ca.Amount = Convert.ToDecimal(xmlReader.GetAttribute("adjustment_amount"));

					// Kept as the raw attribute string; the adjustments paint handler concatenates
					// it as text.
					ca.ItemNumber = xmlReader.GetAttribute("item_number");
					
					CommissionAdjustments.Add(ca);
				}
				xmlReader.Read();
			}
			
			// ToArray with a type builds strongly typed arrays, which replace the previous load's
			// arrays all at once.
			SaleItems = (TransactionViewSaleItem[])items.ToArray(typeof(TransactionViewSaleItem));
			Comments = (Comment[])comments.ToArray(typeof(Comment));
			AssociatedDocuments = (AssociatedDocument[])documents.ToArray(typeof(AssociatedDocument));

			// A panel with nothing to draw is hidden so it takes no space in the stacked layout.
			if (Comments.Length == 0) {
                this.CommentsPanel.Visible = false;
			}
			else {
				this.CommentsPanel.Visible = true;
			}

			if (AssociatedDocuments.Length == 0) {
                this.AssociatedDocumentsPanel.Visible = false;
			}
			else {
				this.AssociatedDocumentsPanel.Visible = true;
			}

			// Reload the exception panel
			LoadExceptionPanel();

			// Refresh repaints the panels now. The grid is rebuilt later by the timer once
			// refreshGrid is seen.
			Refresh();
			refreshGrid = true;
		}

		/// <summary>
		/// Paints the SaleDate, Customer Name, Employee Name, Reprint Reciept, Location.
		/// </summary>
		private void transactionInfoPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			// Paint stuff
			// Left side first
			Graphics gr = e.Graphics;
			Font fnt = new Font("sans-serif", 12f, FontStyle.Regular);
			PointF pos = new PointF(0f, 0f);
			// Text wraps at half the control's width, so the left column and right column each use
			// one half.
			SizeF siz = gr.MeasureString(CustomerName, fnt, Width / 2, StringFormat.GenericDefault);
			gr.DrawString(CustomerName, fnt, Brushes.Black,
				new RectangleF(0f, pos.Y, siz.Width, siz.Height));
			pos.Y += siz.Height;

			String tDate = SaleDate.ToLongDateString() + ' ' + SaleDate.ToShortTimeString();
			siz = gr.MeasureString(tDate, fnt, Width / 2, StringFormat.GenericDefault);
			gr.DrawString(tDate, fnt, Brushes.Black,
				new RectangleF(0f, pos.Y, siz.Width, siz.Height));
			pos.Y += siz.Height;

			// Reuses the date's measured size, so the receipt label gets the same box as the date
			// line.
			gr.DrawString("Reprint Receipt", fnt, Brushes.Blue,
				new RectangleF(0f, pos.Y, siz.Width, siz.Height));

			// Right stuff
			pos = new PointF(0f, 0f);
			siz = gr.MeasureString(TransactionID.ToString(), fnt, Width / 2, StringFormat.GenericDefault);
			// The right column is right-aligned by starting each string at the panel width minus
			// its measured width.
			gr.DrawString(TransactionID.ToString(), fnt, Brushes.Black,
				new RectangleF(transactionInfoPanel.Width - siz.Width, pos.Y, siz.Width, siz.Height));
			pos.Y += siz.Height;

			siz = gr.MeasureString(EmployeeName, fnt, Width / 2, StringFormat.GenericDefault);
			gr.DrawString(EmployeeName, fnt, Brushes.Black, 
				new RectangleF(transactionInfoPanel.Width - siz.Width, pos.Y, siz.Width, siz.Height));
			pos.Y += siz.Height;

			siz = gr.MeasureString(LocationName, fnt, Width / 2, StringFormat.GenericDefault);
			gr.DrawString(LocationName, fnt, Brushes.Black, 
				new RectangleF(transactionInfoPanel.Width - siz.Width, pos.Y, siz.Width, siz.Height));
			pos.Y += siz.Height;
		}

		/// <summary>
		/// Use a timer to refresh the sale items grid.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e) {
			// The flag is cleared before the rebuild, so a load that sets it again during PrepGrid
			// still triggers another rebuild.
			if (refreshGrid) {
				refreshGrid = false;
				PrepGrid();
			}
		}

		#region Paint Methods
		private void CommentsPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			// Paint all the comments.
			float lastY = 0f;
			// Each comment takes two bands: a coloured header band with the employee name and a
			// colon, then a light grey band with the text wrapped to the control width.
			Font fnt = new Font("sans-serif", 12f, FontStyle.Regular);
			for (int i = 0; i < Comments.Length; i++) {
				SizeF siz = e.Graphics.MeasureString(Comments[i].EmployeeName + ':', fnt, Width,
					StringFormat.GenericDefault);
				e.Graphics.FillRectangle(new SolidBrush(ShellLib.Globals.LabelColor), 0f, lastY, Width, siz.Height);
				e.Graphics.DrawString(Comments[i].EmployeeName + ':', fnt, Brushes.Black,
					new RectangleF(0f, lastY, Width, siz.Height), StringFormat.GenericDefault);
				lastY += siz.Height;

				siz = e.Graphics.MeasureString(Comments[i].Text, fnt, Width, StringFormat.GenericDefault);
				e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(240,240,240)), 0f, lastY, Width, siz.Height);
				e.Graphics.DrawString(Comments[i].Text, fnt, Brushes.Black,
					new RectangleF(0f, lastY, Width, siz.Height), StringFormat.GenericDefault);
				lastY += siz.Height;
			}

			// Height follows the drawn content only once something was drawn. With no comments the
			// panel keeps its size and is hidden by onXmlData.
			if (lastY > 5f)
				CommentsPanel.Height = (int)lastY;
		}

		private void AssociatedDocumentsPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			// Paint all the associated documents.
			float lastY = 0f;
			Font fnt = new Font("sans-serif", 12f, FontStyle.Regular);
			// The heading is always drawn, then one line per document with only its Text. The
			// panel height is not changed here, so it stays at its designer size.
			SizeF siz = e.Graphics.MeasureString("Associated Documents", fnt, Width, StringFormat.GenericDefault);
			e.Graphics.FillRectangle(new SolidBrush(ShellLib.Globals.LabelColor), 0f, lastY, Width, siz.Height);
			e.Graphics.DrawString("Associated Documents", fnt, Brushes.Black,
				new RectangleF(0f, lastY, Width, siz.Height), StringFormat.GenericDefault);
			lastY += siz.Height;

			for (int i = 0; i < AssociatedDocuments.Length; i++) {
				siz = e.Graphics.MeasureString(AssociatedDocuments[i].Text, fnt, Width, StringFormat.GenericDefault);
				e.Graphics.DrawString(AssociatedDocuments[i].Text, fnt, Brushes.Black,
					new RectangleF(0f, lastY, Width, siz.Height), StringFormat.GenericDefault);
				lastY += siz.Height;
			}

		}
		#endregion

		#region Exception Methods

		/// <summary>
		/// Create an exception request window.
		/// </summary>
		private void requestExceptionLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			// The dialog receives the current SaleItems. Its result is handled in excReq_Closed.
			ExceptionRequest er = new ExceptionRequest(SaleItems);
			er.Closed += new EventHandler(excReq_Closed);
			Globals.MainWindow.AddSubWindow(er, this);
		}

		/// <summary>
		/// Add links to panel
		/// Designed so it works when some links are pending, some approved, and some
		/// refused.
		/// </summary>
		private void LoadExceptionPanel() {
			// Rows start under the fixed request link. It sits at y 0 with height 16, so the first
			// row is at 16.
			float lastY = requestExceptionLinkLabel.Bottom;
			// Clearing also removes the fixed link, so it is added back before the per-request
			// rows are rebuilt.
			this.ExceptionsPanel.Controls.Clear();
			this.ExceptionsPanel.Controls.Add(requestExceptionLinkLabel);
			// Add all the exception requests
			for (int i = 0; i < exceptionRequests.Count; i++) {
				ExceptionRequestInfo eri = (ExceptionRequestInfo)exceptionRequests[i];
				// IF exception request is pending -> create a way to respond to the manager.
				if (eri.AcceptedRequest == ExceptionRequestInfo.Accepted.pending && canApproveExceptions) {
					LinkLabel tLink = new LinkLabel();
					tLink.Size = new Size(100, 18);

					String acceptString = "[Accept]";
					String denyString = "[Deny]";
                    String space = "     ";

					// The full text is "[Accept]     [Deny]". The two link regions below cover
					// only the bracketed words.
					tLink.Text = acceptString + space + denyString;
					tLink.Location = new System.Drawing.Point(0, (int)lastY);
					tLink.Font = new Font(Font.FontFamily, 8.5f, FontStyle.Bold);
					tLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ExceptionsLinkLabel_LinkClicked);

                    (this.ExceptionsPanel).Controls.Add(tLink);
					eri.AcceptedRequest = ExceptionRequestInfo.Accepted.accepted;

					// Create the Accept Link
					ExceptionRequestInfo copy = (ExceptionRequestInfo)eri.Clone();
					copy.AcceptedRequest = ExceptionRequestInfo.Accepted.accepted;
					// The first link spans characters 0 to 8 ("[Accept]"). It carries its own
					// clone marked accepted, so the click handler can tell the choice from
					// LinkData alone.
					tLink.Links.Add(0, acceptString.Length, copy);

					// Create the Deny Link
					copy = (ExceptionRequestInfo)eri.Clone();
					copy.AcceptedRequest = ExceptionRequestInfo.Accepted.denied;
					// The deny region starts at 8 + 5 = 13 and is 6 characters long ("[Deny]"). It
					// carries a clone marked denied.
					tLink.Links.Add(acceptString.Length + space.Length, denyString.Length, copy);

					// Each row is 18 pixels high from the fixed Size, which keeps it level with
					// the text rows in ExceptionsPanel_Paint.
					lastY += tLink.Height;
				}
				else {
					Label tLabel = new Label();
					tLabel.Size = new Size(100, 18);
					// The enum name ("pending", "accepted" or "denied") is shown as the status
					// text.
					tLabel.Text = eri.AcceptedRequest.ToString();
					tLabel.Location = new Point(0, (int)lastY);

					if (eri.AcceptedRequest == ExceptionRequestInfo.Accepted.pending)
						tLabel.ForeColor = Color.Yellow;
					else if (eri.AcceptedRequest == ExceptionRequestInfo.Accepted.accepted)
						tLabel.ForeColor = Color.Green;
					else if (eri.AcceptedRequest == ExceptionRequestInfo.Accepted.denied)
						tLabel.ForeColor = Color.Red;

					tLabel.Font = new Font(Font.FontFamily, 8.5f, FontStyle.Bold);

					ExceptionsPanel.Controls.Add(tLabel);
					lastY += tLabel.Height;
				}
			}
			ExceptionsPanel.Refresh();
		}

		/// <summary>
		/// Paint all exceptions.
		/// </summary>
		private void ExceptionsPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			// Drawn text starts at the same y and steps by the same 18 as the controls from
			// LoadExceptionPanel, so each reason lines up with its status.
			float lastY = requestExceptionLinkLabel.Bottom;
            string s;
            foreach (ExceptionRequestInfo eri in exceptionRequests) {
                s = "Item Number #" + eri.ItemNumber + " " + eri.RequestReason;
				// Text is drawn from x 100, beside the 100-wide status controls, and wraps in the
				// width that remains.
				SizeF size = e.Graphics.MeasureString(s, this.Font, ExceptionsPanel.Width - 100, StringFormat.GenericDefault);
				e.Graphics.DrawString(s, this.Font, Brushes.Black,
					new RectangleF(new PointF(100, lastY), size), StringFormat.GenericDefault);
				lastY += 18;
			}
			// Height is 16 plus 18 per request. For example, 2 requests give 16 + 36 = 52.
			ExceptionsPanel.Height = (int)lastY;
		}

		/// <summary>
		/// Add Adjustment' Link Clicked
		/// </summary>
		private void addAdjustmentLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			// Opened with no sale item or exception ID. Closing is handled by
			// addAdjustmentEntry_Closed.
			AdjustmentsEntry ae = new AdjustmentsEntry(SaleItems);
			ae.Closed += new EventHandler(addAdjustmentEntry_Closed);
			Globals.MainWindow.AddSubWindow(ae, this);
		}

		/// <summary>
		/// Paint the Adjustments
		/// </summary>
		private void AdjustmentsPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			float lastY = addAdjustmentLinkLabel.Bottom;

            string s;
            foreach (CommissionAdjustment ca in CommissionAdjustments) {
                // '#' plus the string item number concatenates as text. For item "3" with amount
                // 12.50 this gives "#3 12.50".
                s = '#' + ca.ItemNumber + " " + ca.Amount.ToString();
				SizeF size = e.Graphics.MeasureString(s, this.Font, ExceptionsPanel.Width, StringFormat.GenericDefault);
				e.Graphics.DrawString(s, this.Font, Brushes.Black,
					new RectangleF(new PointF(0, lastY), size), StringFormat.GenericDefault);
				lastY += size.Height;
			}

			// Height ends at the last line drawn, or 16 with no adjustments, since the link's
			// Bottom is 16.
			AdjustmentsPanel.Height = (int)lastY;
		}
		#endregion

		#region ExceptionLinkLabel Stuff
		private void ExceptionsLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			// LinkData is the clone attached in LoadExceptionPanel, with the chosen answer already
			// set.
			if (e.Link.LinkData is ExceptionRequestInfo) {
				ExceptionRequestInfo eri = (ExceptionRequestInfo)e.Link.LinkData;
				if (eri.AcceptedRequest == ExceptionRequestInfo.Accepted.accepted) {
					TransactionViewSaleItem si = null;

					// Find the proper sales item.
					for (int i = 0; i < SaleItems.Length; i++) {
                        // Takes the first sale item whose number matches the request's item.
                        if (SaleItems[i].ItemNumber == Convert.ToInt32(eri.ItemNumber)) {
							si = SaleItems[i];
							break;
						}
					}

					// If no sale item matches, the click does nothing.
					if (si != null) {
						// The dialog gets the exception ID, which adjEntry_Closed adds to the
						// upload.
						AdjustmentsEntry ae = new AdjustmentsEntry(SaleItems, si, Convert.ToInt32(eri.ExceptionID));
						ae.Closed += new EventHandler(adjEntry_Closed);
						ShowSubWindow(ae);
					}
				}
				else if (eri.AcceptedRequest == ExceptionRequestInfo.Accepted.denied) {
					// A denial is uploaded straight away with no dialog, and the view reloads so the
					// clicked row is rebuilt from the server's state.
					Globals.uploadData(false, "stats/update_commission_exception.php", eri.NameValueCollection, this);
					RefreshData();
				}
			}
		}
		#endregion

		#region Window Form Events

		/// <summary>
		/// The main window is WPF; its step has a method of its own so that the rest of the caller
		/// runs where there is none.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowSubWindow(Form sub) {
			Globals.MainWindow.AddSubWindow(sub, this);
		}

		/// <summary>
		/// After closing the exception window.
		/// Upload the exception.
		/// </summary>
		private void excReq_Closed(object sender, System.EventArgs e) {
			if (sender is ExceptionRequest) {
				ExceptionRequest request = (ExceptionRequest)sender;
				if (request.DialogResult == DialogResult.OK) {
					// Upload to DB
                    System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
					// Nothing is uploaded unless the dialog closed with OK. The view is not
					// reloaded here, so the new request appears only after a later load.
					nvc.Add("manager_id", request.ManagerID);
					nvc.Add("reason", request.Reason);
					nvc.Add("item_number", request.TransactionViewSaleItem.ItemNumber.ToString());
					nvc.Add("transaction_id", TransactionID.ToString());
					Globals.uploadData(false, "stats/request_exception.php", nvc, this);
				}
			}
		}

		/// <summary>
		/// Attached to allow a manager to add an adjustment.
		/// </summary>
		private void adjEntry_Closed(object sender, EventArgs e) {
			if (sender is AdjustmentsEntry) {
				AdjustmentsEntry entry = (AdjustmentsEntry)sender;
				if (entry.DialogResult == DialogResult.OK) {
					NameValueCollection nvc = entry.NameValueCollection;
					// The exception ID is added to the dialog's own collection, tying the
					// adjustment to the accepted request.
					nvc.Add("exception_id", entry.ExceptionID.ToString());
					
					Globals.uploadData(false, "stats/add_adjustment.php", nvc, this);
					RefreshData();
				}
			}
		}

		/// <summary>
		/// If from link label.
		/// </summary>
		private void addAdjustmentEntry_Closed(object sender, EventArgs e) {
			if (sender is AdjustmentsEntry) {
				AdjustmentsEntry entry = (AdjustmentsEntry)sender;
				if (entry.DialogResult == DialogResult.OK) {
					// Unlike adjEntry_Closed, no exception ID is added, because this dialog was
					// opened without one.
					Globals.uploadData(false, "stats/add_adjustment.php", entry.NameValueCollection, this);
					RefreshData();
				}
			}
		}
		#endregion
	}
}
