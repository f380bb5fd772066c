/*
 * A tool window that finds the next worksheet cell whose text contains the search string, ignoring
 * case, limited to the columns selected in its list. The column list is refreshed from the scrub's
 * current workbook whenever the dialog loads or is entered. Searches read the current cell from
 * the scrub, scan rows left to right starting after it, move focus to the first match and wrap to
 * the top once. The window fades while inactive.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ShellLib;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
	public class FindRowDialog : System.Windows.Forms.Form
	{
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel1;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel2;
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.ListBox columnsListBox;
		private System.Windows.Forms.LinkLabel selectAllLabel;
		private System.Windows.Forms.LinkLabel selectNoneLabel;
        private SelneRen.Gardadex.UI.AquaButton FindButton;
		private System.Windows.Forms.TextBox searchTextBox;

		private CarrierScrub scrub = null;
		private WorkSheet workSheet = null;

		public FindRowDialog(CarrierScrub scrub, WorkSheet workSheet)
		{
			this.scrub = scrub;
			this.workSheet = workSheet;

			InitializeComponent();
		}


		private void SelectAll()
		{
			for (int i = 0; i < this.columnsListBox.Items.Count; i++)
			{
				this.columnsListBox.SetSelected(i, true);
			}
		}

		private void SelectNone()
		{
			for (int i = 0; i < this.columnsListBox.Items.Count; i++)
			{
				this.columnsListBox.SetSelected(i, false);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.columnsListBox = new System.Windows.Forms.ListBox();
			this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.searchTextBox = new System.Windows.Forms.TextBox();
            this.FindButton = new SelneRen.Gardadex.UI.AquaButton();
			this.selectAllLabel = new System.Windows.Forms.LinkLabel();
			this.selectNoneLabel = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// columnsListBox
			// 
			this.columnsListBox.Location = new System.Drawing.Point(2, 70);
			this.columnsListBox.Name = "columnsListBox";
			this.columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.columnsListBox.Size = new System.Drawing.Size(222, 108);
			this.columnsListBox.TabIndex = 2;
			// 
			// headerStyleLabel1
			// 
			this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Subheading;
			this.headerStyleLabel1.LabelText = "Columns:";
			this.headerStyleLabel1.Location = new System.Drawing.Point(2, 48);
			this.headerStyleLabel1.Name = "headerStyleLabel1";
			this.headerStyleLabel1.Size = new System.Drawing.Size(222, 22);
			this.headerStyleLabel1.TabIndex = 109;
			this.headerStyleLabel1.Text = "Columns:";
			this.headerStyleLabel1.ToolTip = "";
			// 
			// headerStyleLabel2
			// 
			this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Subheading;
			this.headerStyleLabel2.LabelText = "Search Text:";
			this.headerStyleLabel2.Location = new System.Drawing.Point(2, 2);
			this.headerStyleLabel2.Name = "headerStyleLabel2";
			this.headerStyleLabel2.Size = new System.Drawing.Size(138, 22);
			this.headerStyleLabel2.TabIndex = 110;
			this.headerStyleLabel2.Text = "Search Text:";
			this.headerStyleLabel2.ToolTip = "";
			// 
			// searchTextBox
			// 
			this.searchTextBox.Location = new System.Drawing.Point(2, 26);
			this.searchTextBox.Name = "searchTextBox";
			this.searchTextBox.Size = new System.Drawing.Size(138, 20);
			this.searchTextBox.TabIndex = 1;
			this.searchTextBox.Text = "";
			// 
			// FindButton
			// 
			this.FindButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.FindButton.BackColor = System.Drawing.SystemColors.Window;
			this.FindButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.FindButton.Location = new System.Drawing.Point(146, 10);
			this.FindButton.Name = "FindButton";
			this.FindButton.Size = new System.Drawing.Size(78, 30);
			this.FindButton.TabIndex = 3;
			this.FindButton.Text = "Find";
			this.FindButton.Click += new System.EventHandler(this.FindButton_Click);
			// 
			// selectAllLabel
			// 
			this.selectAllLabel.Location = new System.Drawing.Point(2, 180);
			this.selectAllLabel.Name = "selectAllLabel";
			this.selectAllLabel.Size = new System.Drawing.Size(58, 18);
			this.selectAllLabel.TabIndex = 4;
			this.selectAllLabel.TabStop = true;
			this.selectAllLabel.Text = "Select All";
			this.selectAllLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.selectAllLabel_LinkClicked);
			// 
			// selectNoneLabel
			// 
			this.selectNoneLabel.Location = new System.Drawing.Point(154, 180);
			this.selectNoneLabel.Name = "selectNoneLabel";
			this.selectNoneLabel.Size = new System.Drawing.Size(70, 18);
			this.selectNoneLabel.TabIndex = 5;
			this.selectNoneLabel.TabStop = true;
			this.selectNoneLabel.Text = "Select None";
			this.selectNoneLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.selectNoneLabel_LinkClicked);
			// 
			// FindRowDialog
			// 
			this.AcceptButton = this.FindButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.ClientSize = new System.Drawing.Size(226, 198);
			this.Controls.Add(this.selectNoneLabel);
			this.Controls.Add(this.selectAllLabel);
			this.Controls.Add(this.FindButton);
			this.Controls.Add(this.searchTextBox);
			this.Controls.Add(this.headerStyleLabel2);
			this.Controls.Add(this.headerStyleLabel1);
			this.Controls.Add(this.columnsListBox);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FindRowDialog";
			this.Text = "Find Row";
			this.Enter += new System.EventHandler(this.FindRowDialog_Enter);
			this.Load += new System.EventHandler(this.FindRowDialog_Load);
			this.Activated += new System.EventHandler(this.FindRowDialog_Activated);
			this.Deactivate += new System.EventHandler(this.FindRowDialog_Deactivate);
			this.ResumeLayout(false);

		}

		private void selectAllLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.SelectAll();
		}

		private void selectNoneLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.SelectNone();
		}

		/// <summary>
		/// Checks input before searching: an empty search box gets focus back, and a list with no
		/// columns selected shows a message.
		/// </summary>
		private void FindButton_Click(object sender, System.EventArgs e)
		{
			if (this.searchTextBox.Text.Length == 0)
			{
				this.FocusSearchTextbox();
				return ;
			}
			else if (this.columnsListBox.SelectedItems.Count == 0)
			{
				MessageBox.Show("No Columns Selected");
				return ;
			}

			this.FindNext();
		}

		/// <summary>
		/// Keeps the list and its selection when it already holds the same column names in any
		/// order; otherwise it reloads them and selects all. Example: a list of A, B, C with new
		/// columns C, A, B is kept, but A, B, D is reloaded. If there is no workbook, nothing
		/// changes.
		/// </summary>
		public void ReloadColumns()
		{
			bool reuseCurrentColumns = true;

			WorkBook wb = this.scrub.WorkBook;

			if (wb == null)
			{
				return ;
			}

			string[] newColumns = wb.Columns;

			if (this.columnsListBox.Items.Count == 0)
			{
				reuseCurrentColumns = false;
			}
			else if (this.columnsListBox.Items.Count == newColumns.Length)
			{
				for (int i = 0; i < newColumns.Length && reuseCurrentColumns != false; i ++)
				{
					if (this.columnsListBox.Items.IndexOf(newColumns[i]) < 0)
					{
						reuseCurrentColumns = false;
					}
				}
			}
			else
			{
				reuseCurrentColumns = false;
			}

			if (!reuseCurrentColumns)
			{
				this.columnsListBox.Items.Clear();
				this.columnsListBox.Items.AddRange(newColumns);
				this.SelectAll();
			}
			if (this.searchTextBox.Text.Length == 0)
			{
				this.FocusSearchTextbox();
			}
		}

		/// <summary>
		/// Public entry point that repeats the input checks silently and shows any error in a
		/// message box.
		/// </summary>
		public void FindNext()
		{
			try
			{
				this.Focus();

				if (this.searchTextBox.Text.Length == 0 ||
					this.columnsListBox.SelectedItems.Count == 0)
				{
					return ;
				}

				this.FindValue(this.scrub, this.searchTextBox.Text, true);
			}
			catch (Exception ex)
			{
				Globals.HandleUnexpectedError(ex);
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Workbook columns not selected in the list are flagged so the scan skips them, and each
		/// cell's lower-cased text is matched by substring.
		/// </summary>
		private bool FindValue(CarrierScrub scrub, string strValue, bool CanLoop)
		{
			strValue = strValue.ToLower();

			string[] columnsToSearch = new string[columnsListBox.SelectedItems.Count];
			for (int i = 0; i < columnsToSearch.Length && i < columnsListBox.SelectedItems.Count; i ++)
			{
				columnsToSearch[i] = (string) columnsListBox.SelectedItems[i];
			}

			WorkBook wb;
			WorkSheet workSheet;

			int selectedRow, selectedColumn;

			scrub.GetCurrentFocus(out wb, out workSheet, out selectedRow, out selectedColumn);

			string[] columns = wb.Columns;
			bool[] dontSearch = new bool[columns.Length];

			for (int i = 0; i < columns.Length; i ++)
			{
				int index = Array.IndexOf(columnsToSearch, columns[i]);
				if (index >= 0)
				{
					dontSearch[i] = false;
				}
				else
				{
					dontSearch[i] = true;
				}
			}
			

			//Starts at the next box; the pass after wrapping starts at (0,0) itself
			if (CanLoop)
			{
				selectedColumn ++;
			}
			// Stepping past the last column moves to the next row; with 3 columns and focus at row
			// 4, column 2, the scan starts at row 5, column 0.
			if (selectedColumn >= columns.Length)
			{
				selectedColumn = 0;
				selectedRow ++;
			}

			for (int j = selectedRow; j < workSheet.WorksheetData.Count; j ++)
			{
				WorkbookRow wsData = (WorkbookRow) workSheet.WorksheetData[j];
				for (int i = selectedColumn; i < columns.Length; i ++)
				{
					if (dontSearch[i])
					{
						continue;
					}
					if (wsData.rowValues[columns[i]] != null)
					{
						string testValue = wsData.rowValues[columns[i]].ToString();
						if (testValue != null)
						{
							testValue = testValue.ToLower();
						
							int offset = testValue.IndexOf(strValue);
							if (offset >= 0)
							{
								scrub.SetCurrentFocus(j, i);
								return true;
							}
						}
					}
				}
				// Rows after the first are scanned from column 0.
				selectedColumn = 0;
			}

			// The wrapped pass runs with CanLoop false, so it cannot wrap again. It scans the
			// whole sheet from the top, including cells before the original start.
			if (CanLoop)
			{
				scrub.SetCurrentFocus(0, 0);
				MessageBox.Show("Reached end of worksheet, wrapping");
				if (!this.FindValue(scrub, strValue, false))
				{
					MessageBox.Show("No Matches Found");
					return false;
				}
				else
				{
					return true;
				}
			}

			return false;
		}

		private void FocusSearchTextbox()
		{
			this.searchTextBox.Focus();
			this.searchTextBox.SelectAll();
		}

		private void FindRowDialog_Load(object sender, System.EventArgs e)
		{
			this.ReloadColumns();
		}

		private void FindRowDialog_Activated(object sender, System.EventArgs e)
		{
			this.Opacity = 1;
		}

		/// <summary>
		/// Fades to 20% opacity while another window is active; Activated restores full opacity.
		/// </summary>
		private void FindRowDialog_Deactivate(object sender, System.EventArgs e)
		{
			this.Opacity = 0.20;
		}

		private void FindRowDialog_Enter(object sender, System.EventArgs e)
		{
			this.ReloadColumns();
		}
	}
}
