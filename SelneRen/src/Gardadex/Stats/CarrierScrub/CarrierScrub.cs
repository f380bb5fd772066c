using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
using ShellLib;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
	/// <summary>
	/// The carrier scrub screen: each opened carrier file is a WorkBook in its own tab, its sheets
	/// as tabs of rows. The current focus is the selected workbook, sheet and cell. Sort, Find,
	/// Find Duplicates and Append Scrub Data work on the current sheet through their dialogs.
	/// </summary>
	public class CarrierScrub : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel buttonPanel;
		private AquaButton openButton;
		private AquaButton recentButton;
		private AquaButton sortButton;
		private AquaButton findButton;
		private AquaButton findDuplicatesButton;
		private AquaButton appendButton;
		private System.Windows.Forms.TabControl workbookTabs;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary>
		/// The open workbooks by name.
		/// </summary>
		private Hashtable Workbooks = new Hashtable();
		private MRUMenu recentFiles;
		private FindRowDialog findRowDialog = null;

		public CarrierScrub()
		{
			InitializeComponent();
			recentFiles = new MRUMenu("CarrierScrubRecentFile", 8);
			recentFiles.MRUItemClicked += new MRUMenu.MRUItemClickedHandler(recentFiles_MRUItemClicked);
			recentButton.ContextMenu = recentFiles;
			UpdateButtons();
		}

		#region Current focus
		/// <summary>
		/// The workbook of the selected tab; null when no file is open.
		/// </summary>
		public WorkBook WorkBook
		{
			get
			{
				if (workbookTabs.SelectedTab == null)
				{
					return null;
				}
				return (WorkBook) workbookTabs.SelectedTab.Controls[0];
			}
		}

		private WorkSheet CurrentWorkSheet
		{
			get
			{
				WorkBook wb = this.WorkBook;
				if (wb == null)
				{
					return null;
				}
				foreach (WorkSheet ws in wb.WorkSheets.Values)
				{
					if (ws.TabPage != null && ws.TabPage == wb.TabControl.SelectedTab)
					{
						return ws;
					}
				}
				return null;
			}
		}

		private DataGridView GridOf(WorkSheet ws)
		{
			return (DataGridView) ws.TabPage.Controls[0];
		}

		/// <summary>
		/// The selected workbook and sheet and the grid's current cell; row indexes WorksheetData
		/// and column indexes wb.Columns. With no current cell it is (0, -1), before the first cell.
		/// </summary>
		public void GetCurrentFocus(out WorkBook wb, out WorkSheet ws, out int row, out int column)
		{
			wb = this.WorkBook;
			ws = CurrentWorkSheet;
			row = 0;
			column = -1;
			if (ws != null && GridOf(ws).CurrentCell != null)
			{
				row = GridOf(ws).CurrentCell.RowIndex;
				column = GridOf(ws).CurrentCell.ColumnIndex;
			}
		}

		public void SetCurrentFocus(int row, int column)
		{
			WorkSheet ws = CurrentWorkSheet;
			if (ws == null)
			{
				return;
			}
			DataGridView grid = GridOf(ws);
			if (row < grid.Rows.Count && column < grid.Columns.Count)
			{
				grid.CurrentCell = grid.Rows[row].Cells[column];
			}
		}
		#endregion

		#region Opening files
		/// <summary>
		/// Reads a delimited carrier file (comma or tab, a header row first) into a new workbook
		/// with one sheet, shows it in its own tab and puts it first in the recent files.
		/// </summary>
		public WorkBook OpenFile(string FileName)
		{
			string[] header;
			ArrayList records = new ArrayList();
			using (TextFieldParser parser = new TextFieldParser(FileName))
			{
				parser.SetDelimiters(new string[] {",", "\t"});
				parser.HasFieldsEnclosedInQuotes = true;
				parser.TrimWhiteSpace = true;
				header = parser.ReadFields();
				while (!parser.EndOfData)
				{
					records.Add(parser.ReadFields());
				}
			}
			if (header == null)
			{
				throw new Exception("The file has no header row");
			}

			string name = Path.GetFileNameWithoutExtension(FileName);
			if (Workbooks.ContainsKey(name))
			{
				name = WorkBook.GetUniqueWorkbookName(Workbooks);
			}
			WorkBook wb = new WorkBook(name);
			string[] columns = new string[header.Length];
			for (int i = 0; i < header.Length; i++)
			{
				// AddColumn ignores a name it has, so blank and repeated names are made unique.
				columns[i] = header[i].Length > 0 ? header[i] : "Column " + (i + 1).ToString();
				if (wb.HasColumn(columns[i]))
				{
					columns[i] += " " + (i + 1).ToString();
				}
				wb.AddColumn(columns[i], GetColumnType(columns[i], records, i), 100);
			}

			WorkSheet ws = wb.AddSheet(wb.GetUniqueWorksheetName());
			foreach (string[] fields in records)
			{
				WorkbookRow row = new WorkbookRow();
				for (int i = 0; i < columns.Length && i < fields.Length; i++)
				{
					if (fields[i].Length > 0)
					{
						row.rowValues[columns[i]] = MakeCell(wb.GetColumnType(i), fields[i]);
					}
				}
				ws.AddRow(row);
			}

			Workbooks.Add(name, wb);
			TabPage page = new TabPage(name);
			wb.Dock = DockStyle.Fill;
			page.Controls.Add(wb);
			workbookTabs.TabPages.Add(page);
			workbookTabs.SelectedTab = page;
			ShowWorkSheets(wb);
			UpdateButtons();

			recentFiles.AddFile(FileName, Path.GetFileName(FileName));
			return wb;
		}

		/// <summary>
		/// The cell type all of a column's values fit: payment statuses, dollar amounts, phone or
		/// serial numbers (ten digits or more), or names (a column named so, each value in two
		/// parts); otherwise string.
		/// </summary>
		private static Type GetColumnType(string column, ArrayList records, int index)
		{
			bool any = false;
			bool statuses = true;
			bool dollars = true;
			bool numbers = true;
			bool names = column.ToLower().IndexOf("name") >= 0;
			foreach (string[] fields in records)
			{
				if (index >= fields.Length || fields[index].Length == 0)
				{
					continue;
				}
				string value = fields[index];
				string digits = value.Replace("(", "").Replace(")", "").Replace("-", "").Replace(".", "").Replace(" ", "");
				any = true;
				statuses = statuses && Array.IndexOf(FieldTypes.PaymentStatus.PaymentStatuses, value) >= 0;
				dollars = dollars && value.IndexOf('$') >= 0 && Globals.IsNumeric(value.Replace("$", "").Replace(",", ""), true, true);
				numbers = numbers && digits.Length >= 10 && Globals.IsNumeric(digits);
				names = names && (value.IndexOf(',') > 0 || value.IndexOf(' ') > 0);
			}
			if (!any)
			{
				return typeof(string);
			}
			if (statuses)
			{
				return typeof(FieldTypes.PaymentStatus);
			}
			if (dollars)
			{
				return typeof(FieldTypes.Dollar);
			}
			if (numbers)
			{
				return typeof(FieldTypes.NumericOnly);
			}
			if (names)
			{
				return typeof(FieldTypes.NameObject);
			}
			return typeof(string);
		}

		private static object MakeCell(Type type, string value)
		{
			if (type == typeof(FieldTypes.PaymentStatus))
			{
				return new FieldTypes.PaymentStatus(value);
			}
			if (type == typeof(FieldTypes.Dollar))
			{
				return new FieldTypes.Dollar(value);
			}
			if (type == typeof(FieldTypes.NumericOnly))
			{
				return new FieldTypes.NumericOnly(value);
			}
			if (type == typeof(FieldTypes.NameObject))
			{
				// "Smith, John" is last name first; "John Q Smith Jr" is first name first.
				return new FieldTypes.NameObject(value, value.IndexOf(',') > 0 ?
					FieldTypes.NameObject.FullNameTypeEnum.LastCmFirst : FieldTypes.NameObject.FullNameTypeEnum.FirstSpMiddleSpLastSpSuffix);
			}
			return value;
		}

		private void OpenFileShowingErrors(string FileName)
		{
			try
			{
				OpenFile(FileName);
			}
			catch (Exception ex)
			{
				Globals.HandleExpectedError(ex, "Carrier scrub: open " + FileName, "Unable to open " + FileName + "\n" + ex.Message);
			}
		}
		#endregion

		#region Showing sheets
		/// <summary>
		/// Gives each sheet of the workbook that has none a tab with a grid, and fills every grid.
		/// </summary>
		private void ShowWorkSheets(WorkBook wb)
		{
			foreach (string name in wb.worksheetNames)
			{
				WorkSheet ws = (WorkSheet) wb.WorkSheets[name];
				if (ws.TabPage == null)
				{
					DataGridView grid = new DataGridView();
					grid.Dock = DockStyle.Fill;
					grid.ReadOnly = true;
					grid.AllowUserToAddRows = false;
					grid.AllowUserToDeleteRows = false;
					grid.RowHeadersVisible = false;
					grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
					ws.TabPage = new TabPage(name);
					ws.TabPage.Controls.Add(grid);
					wb.TabControl.TabPages.Add(ws.TabPage);
					ws.WorksheetUpdated += new WorkSheet.WorksheetUpdatedEventHandler(WorkSheet_WorksheetUpdated);
				}
				FillGrid(ws);
			}
		}

		/// <summary>
		/// Shows the sheet's rows in WorksheetData order under the workbook's columns.
		/// </summary>
		private void FillGrid(WorkSheet ws)
		{
			DataGridView grid = GridOf(ws);
			string[] columns = ws.Parent.Columns;
			grid.Rows.Clear();
			grid.Columns.Clear();
			foreach (string column in columns)
			{
				int index = grid.Columns.Add(column, column);
				grid.Columns[index].Width = ws.Parent.GetColumnWidth(column);
				grid.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			foreach (WorkbookRow row in ws.WorksheetData)
			{
				object[] values = new object[columns.Length];
				for (int i = 0; i < columns.Length; i++)
				{
					object value = row.GetValue(columns[i]);
					values[i] = value == null ? null : value.ToString();
				}
				grid.Rows.Add(values);
			}
		}

		private void WorkSheet_WorksheetUpdated(WorkSheet sheet, int[] RowsUpdated)
		{
			FillGrid(sheet);
		}

		private void UpdateButtons()
		{
			bool open = workbookTabs.TabPages.Count > 0;
			sortButton.Enabled = open;
			findButton.Enabled = open;
			findDuplicatesButton.Enabled = open;
			appendButton.Enabled = open;
		}

		/// <summary>
		/// Shows a dialog of this screen: owned by the shell window where there is one.
		/// </summary>
		private void ShowSubWindow(Form sub)
		{
			if (Globals.HasMainWindow)
			{
				AddSubWindow(sub);
			}
			else
			{
				sub.Show();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AddSubWindow(Form sub)
		{
			Globals.MainWindow.AddSubWindow(sub, this);
		}
		#endregion

		#region Appending scrub data
		/// <summary>
		/// Adds the chosen columns of Worksheet2 to Worksheet1's workbook and copies their values
		/// into each row of Worksheet1 that matches a row of Worksheet2: on every column pair
		/// (ALL) or on one of them (ANY). The first matching row gives the values; a blank value
		/// matches nothing.
		/// </summary>
		public void MergeScrubData(WorkSheet Worksheet1, WorkSheet Worksheet2, Hashtable ComparisonValues, bool RequiresAllToMatch, List<string> ColumnsToImport)
		{
			foreach (string column in ColumnsToImport)
			{
				Worksheet1.Parent.AddColumn(column, Worksheet2.Parent.GetColumnType(column), Worksheet2.Parent.GetColumnWidth(column));
			}
			foreach (WorkbookRow row1 in Worksheet1.WorksheetData)
			{
				foreach (WorkbookRow row2 in Worksheet2.WorksheetData)
				{
					if (RowsMatch(row1, row2, ComparisonValues, RequiresAllToMatch))
					{
						foreach (string column in ColumnsToImport)
						{
							row1.rowValues[column] = row2.GetValue(column);
						}
						break;
					}
				}
			}
		}

		private static bool RowsMatch(WorkbookRow row1, WorkbookRow row2, Hashtable ComparisonValues, bool RequiresAllToMatch)
		{
			foreach (DictionaryEntry pair in ComparisonValues)
			{
				object value1 = row1.GetValue((string) pair.Key);
				bool equal = value1 != null && WorkSheet.CompareValues(value1, row2.GetValue((string) pair.Value)) == 0;
				if (RequiresAllToMatch && !equal)
				{
					return false;
				}
				if (!RequiresAllToMatch && equal)
				{
					return true;
				}
			}
			return RequiresAllToMatch;
		}
		#endregion

		#region Commands
		private void openButton_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				OpenFileShowingErrors(openFileDialog.FileName);
			}
		}

		private void recentButton_Click(object sender, System.EventArgs e)
		{
			recentFiles.Show(recentButton, new Point(0, recentButton.Height));
		}

		private void recentFiles_MRUItemClicked(MRUItem item)
		{
			OpenFileShowingErrors(item.FileName);
		}

		/// <summary>
		/// Sorts the current sheet by the columns chosen in SortUI, the current cell's column
		/// offered first.
		/// </summary>
		private void sortButton_Click(object sender, System.EventArgs e)
		{
			WorkBook wb;
			WorkSheet ws;
			int row, column;
			GetCurrentFocus(out wb, out ws, out row, out column);
			if (ws == null)
			{
				return;
			}
			SortUI sort = new SortUI(wb.Columns, column >= 0 ? new string[] {wb.Columns[column]} : null);
			sort.Closed += delegate(object closedSender, System.EventArgs closedArgs)
			{
				if (sort.DialogResult == DialogResult.OK)
				{
					ws.SortRows(0, ws.WorksheetData.Count, sort.Columns, sort.Ascending);
					FillGrid(ws);
				}
			};
			ShowSubWindow(sort);
		}

		private void findButton_Click(object sender, System.EventArgs e)
		{
			if (CurrentWorkSheet == null)
			{
				return;
			}
			if (findRowDialog == null || findRowDialog.IsDisposed)
			{
				findRowDialog = new FindRowDialog(this, CurrentWorkSheet);
				ShowSubWindow(findRowDialog);
			}
			else
			{
				findRowDialog.ReloadColumns();
				findRowDialog.Activate();
			}
		}

		/// <summary>
		/// FindDuplicates may add a sheet to the workbook, so its sheets are shown again after it
		/// closes.
		/// </summary>
		private void findDuplicatesButton_Click(object sender, System.EventArgs e)
		{
			WorkSheet ws = CurrentWorkSheet;
			if (ws == null)
			{
				return;
			}
			FindDuplicates duplicates = new FindDuplicates(this, ws);
			duplicates.Closed += delegate(object closedSender, System.EventArgs closedArgs)
			{
				ShowWorkSheets(ws.Parent);
			};
			ShowSubWindow(duplicates);
		}

		private void appendButton_Click(object sender, System.EventArgs e)
		{
			WorkSheet ws = CurrentWorkSheet;
			if (ws == null)
			{
				return;
			}
			List<WorkBook> workBooks = new List<WorkBook>();
			foreach (TabPage page in workbookTabs.TabPages)
			{
				workBooks.Add((WorkBook) page.Controls[0]);
			}
			AppendScrubData append = new AppendScrubData(ws, workBooks);
			append.Closed += delegate(object closedSender, System.EventArgs closedArgs)
			{
				if (append.DialogResult == DialogResult.OK)
				{
					MergeScrubData(append.Worksheet1, append.Worksheet2, append.ComparisonValues, append.RequiresAllToMatch, append.ColumnsToImportFromWorksheet2);
					ShowWorkSheets(append.Worksheet1.Parent);
				}
			};
			ShowSubWindow(append);
		}
		#endregion

		private void InitializeComponent()
		{
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.openButton = new SelneRen.Gardadex.UI.AquaButton();
			this.recentButton = new SelneRen.Gardadex.UI.AquaButton();
			this.sortButton = new SelneRen.Gardadex.UI.AquaButton();
			this.findButton = new SelneRen.Gardadex.UI.AquaButton();
			this.findDuplicatesButton = new SelneRen.Gardadex.UI.AquaButton();
			this.appendButton = new SelneRen.Gardadex.UI.AquaButton();
			this.workbookTabs = new System.Windows.Forms.TabControl();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.openButton);
			this.buttonPanel.Controls.Add(this.recentButton);
			this.buttonPanel.Controls.Add(this.sortButton);
			this.buttonPanel.Controls.Add(this.findButton);
			this.buttonPanel.Controls.Add(this.findDuplicatesButton);
			this.buttonPanel.Controls.Add(this.appendButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(640, 38);
			this.buttonPanel.TabIndex = 0;
			// 
			// openButton
			// 
			this.openButton.Location = new System.Drawing.Point(4, 4);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(80, 30);
			this.openButton.TabIndex = 0;
			this.openButton.Text = "Open";
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// 
			// recentButton
			// 
			this.recentButton.Location = new System.Drawing.Point(88, 4);
			this.recentButton.Name = "recentButton";
			this.recentButton.Size = new System.Drawing.Size(100, 30);
			this.recentButton.TabIndex = 1;
			this.recentButton.Text = "Recent Files";
			this.recentButton.Click += new System.EventHandler(this.recentButton_Click);
			// 
			// sortButton
			// 
			this.sortButton.Location = new System.Drawing.Point(192, 4);
			this.sortButton.Name = "sortButton";
			this.sortButton.Size = new System.Drawing.Size(70, 30);
			this.sortButton.TabIndex = 2;
			this.sortButton.Text = "Sort";
			this.sortButton.Click += new System.EventHandler(this.sortButton_Click);
			// 
			// findButton
			// 
			this.findButton.Location = new System.Drawing.Point(266, 4);
			this.findButton.Name = "findButton";
			this.findButton.Size = new System.Drawing.Size(70, 30);
			this.findButton.TabIndex = 3;
			this.findButton.Text = "Find";
			this.findButton.Click += new System.EventHandler(this.findButton_Click);
			// 
			// findDuplicatesButton
			// 
			this.findDuplicatesButton.Location = new System.Drawing.Point(340, 4);
			this.findDuplicatesButton.Name = "findDuplicatesButton";
			this.findDuplicatesButton.Size = new System.Drawing.Size(110, 30);
			this.findDuplicatesButton.TabIndex = 4;
			this.findDuplicatesButton.Text = "Find Duplicates";
			this.findDuplicatesButton.Click += new System.EventHandler(this.findDuplicatesButton_Click);
			// 
			// appendButton
			// 
			this.appendButton.Location = new System.Drawing.Point(454, 4);
			this.appendButton.Name = "appendButton";
			this.appendButton.Size = new System.Drawing.Size(130, 30);
			this.appendButton.TabIndex = 5;
			this.appendButton.Text = "Append Scrub Data";
			this.appendButton.Click += new System.EventHandler(this.appendButton_Click);
			// 
			// workbookTabs
			// 
			this.workbookTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.workbookTabs.Name = "workbookTabs";
			this.workbookTabs.TabIndex = 1;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Carrier files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*";
			this.openFileDialog.Title = "Open Carrier File";
			// 
			// CarrierScrub
			// 
			this.Controls.Add(this.workbookTabs);
			this.Controls.Add(this.buttonPanel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.Name = "CarrierScrub";
			this.Size = new System.Drawing.Size(640, 480);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
