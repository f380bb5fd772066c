/*
 * Finds rows that repeat across chosen sheets of the screen's current workbook and moves them to
 * one sheet. On load the worksheet and column lists are filled from that workbook; Find checks
 * that a worksheet, a column and a target name are given, disables the dialog and runs
 * FindDuplicateRows. That pools the rows of the chosen sheets, compares them pairwise on the
 * chosen columns with WorkSheet.CompareValues, takes every matched row out of its sheet into the
 * target sheet, then closes the dialog. CarrierScrub re-shows the workbook's sheets when this
 * dialog closes, so a target sheet created here gets its tab then.
 */
namespace SelneRen.Gardadex.Stats.CarrierScrub
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;
	using SelneRen.Gardadex.UI;
	using ShellLib;
	using System.Web;

	using System.Collections.Specialized;

	/// <summary>
	/// Summary description for FindDuplicates.
	/// </summary>
	public class FindDuplicates : System.Windows.Forms.Form
	{
		private LinkLabel selectNoneLabel;
		private LinkLabel selectAllLabel;

		private AquaButton FindButton;
		private HeaderStyleLabel headerStyleLabel1;
		private ListBox columnsListBox;
		private HeaderStyleLabel headerStyleLabel2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		CarrierScrub scrub = null;
		private string WorksheetToMoveTo = "";
		private System.Windows.Forms.ComboBox matchworksheet;
		private LinkLabel linkLabel1;
		private HeaderStyleLabel headerStyleLabel3;
		private System.Windows.Forms.ListBox worksheetsListing;
		private LinkLabel SelectAllWorksheetsLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		WorkSheet workSheet = null;

		public FindDuplicates(CarrierScrub scrub, WorkSheet workSheet)
		{
			//
			// Required for Windows Form Designer support
			//
			this.scrub = scrub;
			this.workSheet = workSheet;
			InitializeComponent();
		}

		private void SelectAllColumns()
		{
			for (int i = 0; i < columnsListBox.Items.Count; i++)
			{
				columnsListBox.SetSelected(i, true);
			}
		}

		private void SelectNoneColumns()
		{
			for (int i = 0; i < columnsListBox.Items.Count; i++)
			{
				columnsListBox.SetSelected(i, false);
			}
		}

		private void SelectAllWorksheets()
		{
			for (int i = 0; i < worksheetsListing.Items.Count; i++)
			{
				worksheetsListing.SetSelected(i, true);
			}
		}

		private void SelectNoneWorksheets()
		{
			for (int i = 0; i < worksheetsListing.Items.Count; i++)
			{
				worksheetsListing.SetSelected(i, false);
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
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.selectNoneLabel = new System.Windows.Forms.LinkLabel();
            this.selectAllLabel = new System.Windows.Forms.LinkLabel();
            this.FindButton = new SelneRen.Gardadex.UI.AquaButton();
            this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.columnsListBox = new System.Windows.Forms.ListBox();
            this.matchworksheet = new System.Windows.Forms.ComboBox();
            this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.SelectAllWorksheetsLabel = new System.Windows.Forms.LinkLabel();
            this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.worksheetsListing = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // selectNoneLabel
            // 
            this.selectNoneLabel.Location = new System.Drawing.Point(182, 288);
            this.selectNoneLabel.Name = "selectNoneLabel";
            this.selectNoneLabel.Size = new System.Drawing.Size(70, 18);
            this.selectNoneLabel.TabIndex = 115;
            this.selectNoneLabel.TabStop = true;
            this.selectNoneLabel.Text = "Select None";
            this.selectNoneLabel.Click += new System.EventHandler(this.selectNoneLabel_Click);
            // 
            // selectAllLabel
            // 
            this.selectAllLabel.Location = new System.Drawing.Point(2, 288);
            this.selectAllLabel.Name = "selectAllLabel";
            this.selectAllLabel.Size = new System.Drawing.Size(58, 18);
            this.selectAllLabel.TabIndex = 114;
            this.selectAllLabel.TabStop = true;
            this.selectAllLabel.Text = "Select All";
            this.selectAllLabel.Click += new System.EventHandler(this.selectAllLabel_Click);
            // 
            // FindButton
            // 
            this.FindButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.FindButton.BackColor = System.Drawing.SystemColors.Window;
            this.FindButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FindButton.Location = new System.Drawing.Point(174, 326);
            this.FindButton.Name = "FindButton";
            this.FindButton.Size = new System.Drawing.Size(78, 30);
            this.FindButton.TabIndex = 113;
            this.FindButton.Text = "Find";
            this.FindButton.Click += new System.EventHandler(this.FindButton_Click);
            // 
            // headerStyleLabel1
            // 
            this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Subheading;
            this.headerStyleLabel1.LabelText = "Columns:";
            this.headerStyleLabel1.Location = new System.Drawing.Point(2, 154);
            this.headerStyleLabel1.Name = "headerStyleLabel1";
            this.headerStyleLabel1.Size = new System.Drawing.Size(250, 22);
            this.headerStyleLabel1.TabIndex = 116;
            this.headerStyleLabel1.Text = "Columns:";
            this.headerStyleLabel1.ToolTip = "";
            // 
            // columnsListBox
            // 
            this.columnsListBox.Location = new System.Drawing.Point(2, 178);
            this.columnsListBox.Name = "columnsListBox";
            this.columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.columnsListBox.Size = new System.Drawing.Size(250, 108);
            this.columnsListBox.TabIndex = 112;
            // 
            // matchworksheet
            // 
            this.matchworksheet.Location = new System.Drawing.Point(2, 328);
            this.matchworksheet.Name = "matchworksheet";
            this.matchworksheet.Size = new System.Drawing.Size(168, 21);
            this.matchworksheet.TabIndex = 117;
            this.matchworksheet.Text = "Matches";
            // 
            // headerStyleLabel2
            // 
            this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Subheading;
            this.headerStyleLabel2.LabelText = "Move Duplicates To:";
            this.headerStyleLabel2.Location = new System.Drawing.Point(2, 304);
            this.headerStyleLabel2.Name = "headerStyleLabel2";
            this.headerStyleLabel2.Size = new System.Drawing.Size(250, 22);
            this.headerStyleLabel2.TabIndex = 118;
            this.headerStyleLabel2.Text = "Move Duplicates To:";
            this.headerStyleLabel2.ToolTip = "";
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 352);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(256, 10);
            this.progressBar.TabIndex = 119;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(182, 136);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(70, 18);
            this.linkLabel1.TabIndex = 122;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Select None";
            this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
            // 
            // SelectAllWorksheetsLabel
            // 
            this.SelectAllWorksheetsLabel.Location = new System.Drawing.Point(2, 136);
            this.SelectAllWorksheetsLabel.Name = "SelectAllWorksheetsLabel";
            this.SelectAllWorksheetsLabel.Size = new System.Drawing.Size(58, 18);
            this.SelectAllWorksheetsLabel.TabIndex = 121;
            this.SelectAllWorksheetsLabel.TabStop = true;
            this.SelectAllWorksheetsLabel.Text = "Select All";
            this.SelectAllWorksheetsLabel.Click += new System.EventHandler(this.SelectAllWorksheetsLabel_Click);
            // 
            // headerStyleLabel3
            // 
            this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Subheading;
            this.headerStyleLabel3.LabelText = "Worksheets:";
            this.headerStyleLabel3.Location = new System.Drawing.Point(2, 2);
            this.headerStyleLabel3.Name = "headerStyleLabel3";
            this.headerStyleLabel3.Size = new System.Drawing.Size(250, 22);
            this.headerStyleLabel3.TabIndex = 123;
            this.headerStyleLabel3.Text = "Worksheets:";
            this.headerStyleLabel3.ToolTip = "";
            // 
            // worksheetsListing
            // 
            this.worksheetsListing.Location = new System.Drawing.Point(2, 26);
            this.worksheetsListing.Name = "worksheetsListing";
            this.worksheetsListing.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.worksheetsListing.Size = new System.Drawing.Size(250, 108);
            this.worksheetsListing.TabIndex = 120;
            // 
            // FindDuplicates
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.ClientSize = new System.Drawing.Size(256, 362);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.SelectAllWorksheetsLabel);
            this.Controls.Add(this.headerStyleLabel3);
            this.Controls.Add(this.worksheetsListing);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.headerStyleLabel2);
            this.Controls.Add(this.matchworksheet);
            this.Controls.Add(this.selectNoneLabel);
            this.Controls.Add(this.selectAllLabel);
            this.Controls.Add(this.FindButton);
            this.Controls.Add(this.headerStyleLabel1);
            this.Controls.Add(this.columnsListBox);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindDuplicates";
            this.Text = "Find Duplicates";
            this.Load += new System.EventHandler(this.FindDuplicates_Load);
            this.ResumeLayout(false);

		}
		#endregion

		private void selectAllLabel_Click(object sender, System.EventArgs e)
		{
			SelectAllColumns();
		}

		private void selectNoneLabel_Click(object sender, System.EventArgs e)
		{
			SelectNoneColumns();
		}

		/// <summary>
		/// Both worksheet lists are filled from the same names, in the workbook's order, so names
		/// picked in one match the other. All worksheets start selected and no columns do.
		/// </summary>
		public void ReloadColumns()
		{
			WorkBook workBook = scrub.WorkBook;
			// Columns belong to the workbook, so one list serves every worksheet.
			string[] columns = workBook.Columns;

			matchworksheet.Items.Clear();
			worksheetsListing.Items.Clear();

			foreach(string workSheetName in workBook.worksheetNames)
			{
				worksheetsListing.Items.Add(workSheetName);
				matchworksheet.Items.Add(workSheetName);
			}
			
			columnsListBox.Items.Clear();
			columnsListBox.Items.AddRange(columns);
			SelectAllWorksheets();
		}

		private void FindDuplicates_Load(object sender, System.EventArgs e)
		{
			ReloadColumns();
		}

		private void FindButton_Click(object sender, System.EventArgs e)
		{
			if (worksheetsListing.SelectedIndices.Count == 0)
			{
				worksheetsListing.Focus();
				ShellApi.PlayErrorSound();
				return;
			}
			
			if (columnsListBox.SelectedIndices.Count == 0)
			{
				columnsListBox.Focus();
				ShellApi.PlayErrorSound();
				return;
			}

			// The combo box is editable, so this may be a name no sheet has yet; FindDuplicateRows
			// then creates that sheet.
			if (matchworksheet.Text.Length == 0)
			{
				matchworksheet.Focus();
				ShellApi.PlayErrorSound();
				return;
			}

			WorksheetToMoveTo = matchworksheet.Text;

			// Nothing is re-enabled, because FindDuplicateRows always ends by closing the dialog.
			foreach(Control control in Controls)
			{
				control.Enabled = false;
			}

			FindDuplicateRows();
		}

		private void FindDuplicateRows()
		{
			WorkBook wb = scrub.WorkBook;

			// SelectedItems keeps list order, which is the workbook's worksheetNames order, so
			// every name found here is a key of wb.WorkSheets.
			WorkSheet[] compareWorkSheets = new WorkSheet[worksheetsListing.SelectedItems.Count];

			for(int i = 0; i < compareWorkSheets.Length; i++)
			{
				string selectedItem = (string) worksheetsListing.SelectedItems[i];
				compareWorkSheets[i] = (WorkSheet) wb.WorkSheets[selectedItem];
			}

			string[] matchBySelectedColumns = new string[columnsListBox.SelectedItems.Count];
			
			for(int i = 0; i < matchBySelectedColumns.Length; i++)
			{
				matchBySelectedColumns[i] = (string) columnsListBox.SelectedItems[i];
			}
			
			ArrayList wholeDataSet = new ArrayList();
			
			for(int i = 0; i < compareWorkSheets.Length; i++)
			{
				wholeDataSet.AddRange(compareWorkSheets[i].WorksheetData);
			}

			progressBar.Maximum = wholeDataSet.Count;
			
			ArrayList duplicateRows = new ArrayList();
			// Each row is compared with every later row, about n²/2 comparisons; for 1,000 pooled
			// rows that is roughly 500,000.
			for(int i = 0; i < wholeDataSet.Count; i++)
			{
				for(int j = i + 1; j < wholeDataSet.Count; j++)
				{
					WorkbookRow currentRow = (WorkbookRow) wholeDataSet[i];
					WorkbookRow otherRow = (WorkbookRow) wholeDataSet[j];
					
					bool areDuplicateRows = true;
					// Two rows are duplicates only when every chosen column compares equal; the
					// first differing column stops the check.
					foreach(string columnName in matchBySelectedColumns)
					{
						int compareRes = WorkSheet.CompareValues(currentRow.GetValue(columnName), otherRow.GetValue(columnName));
						if (compareRes != 0)
						{
							areDuplicateRows = false;
							break;
						}
					}

					if (areDuplicateRows)
					{
						// Contains keeps each row in the list once, so a row that matches several
						// others is moved once.
						if (!duplicateRows.Contains(wholeDataSet[i]))
							duplicateRows.Add(wholeDataSet[i]);
						if (!duplicateRows.Contains(wholeDataSet[j]))
							duplicateRows.Add(wholeDataSet[j]);
						// The bar's range grows by the duplicates found, which the move phase
						// below fills in. With 10 pooled rows and 3 duplicates, the maximum
						// becomes 13: the scan reaches 9 and the move phase reaches 13.
						progressBar.Maximum = duplicateRows.Count + wholeDataSet.Count;
						// Only the first later match of row i is recorded; that later row finds
						// its own matches when it becomes row i.
						break;
					}
				}
				progressBar.Value = i;
			}
			
			if (duplicateRows.Count > 0)
			{
				string moveToWorkSheetName = matchworksheet.Text;
				WorkSheet moveToWorkSheet;
				
				if (wb.worksheetNames.Contains(moveToWorkSheetName))
				{
					moveToWorkSheet = (WorkSheet) wb.WorkSheets[moveToWorkSheetName];
				}
				else
				{
					// The new sheet has no tab yet; it gets one when CarrierScrub re-shows the
					// workbook's sheets after this dialog closes.
					moveToWorkSheet = wb.AddSheet(moveToWorkSheetName);
				}

				int counter = duplicateRows.Count;				

				foreach(WorkSheet currentWorkSheet in compareWorkSheets)
				{
					ArrayList indicesToRemove = new ArrayList();

					// Indices are collected first and removed in a single GetRowsAndRemove call,
					// so positions stay valid while the loop runs.
					for (int j = 0; j < currentWorkSheet.WorksheetData.Count; j++)
					{
						// n-squared, acceptable as long as the row count stays moderate
						if (duplicateRows.Contains((WorkbookRow) currentWorkSheet.WorksheetData[j]))
						{
							indicesToRemove.Add(j);
							// Taking each found row out of duplicateRows shortens the list that
							// later Contains calls scan.
							duplicateRows.Remove((WorkbookRow) currentWorkSheet.WorksheetData[j]);
							// Pool size plus rows moved so far, so the bar ends at its maximum
							// once the last duplicate is moved.
							progressBar.Value = wholeDataSet.Count + counter - duplicateRows.Count;
						}
					}
					ArrayList copiedRows = currentWorkSheet.GetRowsAndRemove((int[]) indicesToRemove.ToArray(typeof(int)));
					// A sheet with no duplicates adds nothing to the target.
					if (copiedRows != null && copiedRows.Count > 0)
					{
						moveToWorkSheet.AddRows(copiedRows);
					}
				}
			}
			// Closing raises Closed, which is what makes CarrierScrub show any new sheet and
			// refill every grid.
			Close();
		}

        private void linkLabel1_Click(object sender, EventArgs e)
        {
            SelectNoneWorksheets();
        }

        private void SelectAllWorksheetsLabel_Click(object sender, EventArgs e)
        {
            SelectAllWorksheets();
        }
	}
}
