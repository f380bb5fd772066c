using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using ShellLib;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
	/// <summary>
	/// Summary description for WorkBook.
	/// </summary>
	[Serializable]
	public class WorkBook : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TabControl tabControl1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public Hashtable WorkSheets = new Hashtable();
		public ArrayList worksheetNames = new ArrayList();

		private int serialNumber = 0;

		private Dictionary<string, Type> columns = new Dictionary<string, Type>();
		private List<Type> columnsByIndex = new List<Type>();
		private string[] CachedColumns;
		private ArrayList columnOrder = new ArrayList();
		private Hashtable columnWidths = new Hashtable();

		private string workbookName = "";

        private System.Windows.Forms.TabControl tabControl;
		public WorkBook(string Name) 
		{
            InitializeComponent();
            tabControl = tabControl1;
            this.Name = Name;
            WorkbookName = Name;
        }

        public void Empty()
		{
			// Removing from the front keeps WorkSheets and worksheetNames in step; each sheet's
			// data is cleared before its entry goes.
			while (worksheetNames.Count > 0)
			{
                WorkSheet ws = (WorkSheet) WorkSheets[(string) worksheetNames[0]];
                ws.WorksheetData.Clear(); // Clear all the data in the worksheet.
                  
                WorkSheets.Remove(worksheetNames[0]);
                worksheetNames.RemoveAt(0);
			}

            // All four column stores are cleared together so names, types, order and widths never
            // disagree.
            CachedColumns = null;
			columns.Clear();
			columnsByIndex.Clear();
			columnOrder.Clear();
			columnWidths.Clear();
		}

		/// <summary>
		/// Used for generating unique identifiers.
		/// </summary>
		public int CurrentSerialNumber
		{
			get
			{
				return serialNumber;
			}
		}

		/// <summary>
		/// Used for generating unique identifiers.
		/// </summary>
		/// <returns></returns>
		public int IncrementSerialNumber()
		{
			// Pre-increment, so the first identifier handed out is 1, and CurrentSerialNumber then
			// reports the last one issued.
			return ++serialNumber;
		}

		/// <summary>
		/// array of column names in the order
		/// that the columns were added (zero based)
		/// </summary>
		public string[] Columns
		{
			get
			{
				// The array is rebuilt only after AddColumn or Empty reset it; callers share this
				// array, so changing its elements changes what later callers see.
				if (CachedColumns == null)
				{
					CachedColumns = (string[])columnOrder.ToArray(typeof(string));
				}
				return CachedColumns;
			}
		}
        // GetUniqueWorkbookName used in CarrierScrub because has better ideas what Workbooks are since all the info
        // is collected there.  Another way to do this is to even use a Dictionary collection so the table can enforce
        // unique keys.  This is beyond the scope of this project though.  It will work for now.
        public static string GetUniqueWorkbookName(Hashtable Workbooks)
        {
            string nameCandidate;
            int counter = 1;

            // Tries workbook1, workbook2 and so on, returning the first name not in the table;
            // with an empty table that is workbook1.
            do
            {
                nameCandidate = "workbook" + counter.ToString();
                counter++;
            }
            while (Workbooks.ContainsKey(nameCandidate));
            return nameCandidate;
        }

        public string GetUniqueWorksheetName()
        {
            string nameCandidate;
            int counter = 1;

            do
            {
                nameCandidate = "worksheet" + counter.ToString();
                counter++;
            }
            while (WorkSheets.ContainsKey(nameCandidate));
            return nameCandidate;
        }

        /// <summary>
        /// Should be used as little as possible, can not be guaranteed to show up
        /// in the same order the columns where added in.  When possible should get
        /// column by index instead.
        /// </summary>
        /// <param name="ColumnName">the column to get its type</param> 
        /// <returns>Type of column</returns> 
        public Type GetColumnType(string ColumnName)
        {
            // Throws KeyNotFoundException for an unknown column; check HasColumn first.
            return columns[ColumnName];
        }
        public Type GetColumnType(int columnIndex)
        {
            // Index matches the position in Columns, since both lists are appended in the same
            // step.
            return columnsByIndex[columnIndex];
        }

        /// <summary>
        /// Should be used as little as possible, can not be guaranteed to show up
        /// in the same order the columns where added in.  When possible should get
        /// column by index instead.
        /// </summary>
        /// <param name="ColumnName">the column to get its width</param> 
        /// <returns>width of column</returns>
        public Int16 GetColumnWidth(string ColumnName)
        {
            // Unboxes the stored short; an unknown name gives null and the cast throws.
            return (Int16)columnWidths[ColumnName];
        }
        public void SetColumnWidth(string ColumnName, Int16 Width)
        {
            columnWidths[ColumnName] = Width;
        }

        public TabControl TabControl
        {
            get
            {
                return tabControl;
            }

            set
            {
                tabControl = value;
            }
        }

        /// <summary>
        /// Tests if a given column exists.
        /// </summary>
        /// <param name="ColumnName">name of column to test for</param>
        /// <returns>whether the column exists</returns>
        public bool HasColumn(string ColumnName)
        {
            return columns.ContainsKey(ColumnName);
        }

		public void AddColumn(string ColumnName, Type columnType, short Width)
		{
			// A duplicate name is silently ignored, keeping the original type and width.
			if (HasColumn(ColumnName) == false)
			{
				columns.Add(ColumnName, columnType);
				columnOrder.Add(ColumnName);
				columnsByIndex.Add(columnType);
				columnWidths.Add(ColumnName, Width);
				CachedColumns = null;
			}
		}

		public WorkSheet AddSheet(string Name)
		{
			WorkSheet ws = new WorkSheet(Name, this);
			// Hashtable.Add throws on a duplicate name, so use GetUniqueWorksheetName for new
			// sheets.
			WorkSheets.Add(Name, ws);
			worksheetNames.Add(Name);

			return ws;
            }
            public void WorksheetNameUpdate(string OldName, string NewName)
            {
                WorkSheet ws = (WorkSheet)WorkSheets[OldName];

                // The index is taken before removal so the renamed sheet keeps its tab position;
                // if the old name was absent it is appended at the end.
                int index = worksheetNames.IndexOf(OldName);
                if (NewName == OldName)
                {
                    WorkSheets[NewName] = ws;
                }
                else
                {
                    WorkSheets.Add(NewName, ws);
                    WorkSheets.Remove(OldName);
                }
                worksheetNames.Remove(OldName);

                if (index == -1)
                {
                    worksheetNames.Add(NewName);
                }
                else
                {
                    worksheetNames.Insert(index, NewName);
                }
			}

		public string[] WorksheetNames
		{
			get 
			{
				// A fresh copy each call, so callers cannot change the internal order.
				return (string[]) worksheetNames.ToArray(typeof(string));
			}
		}

		public string WorkbookName
		{
			get
			{
				return workbookName;
			}
			set
			{
				workbookName = value;
			}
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(376, 368);
            this.tabControl1.TabIndex = 0;
            // 
            // WorkBook
            // 
            this.Controls.Add(this.tabControl1);
            this.Name = "WorkBook";
            this.Size = new System.Drawing.Size(376, 368);
            this.ResumeLayout(false);
        }
	}
}
