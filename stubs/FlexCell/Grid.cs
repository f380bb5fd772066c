// Stand-in for FlexCell.Grid, the grid control of the commercial FlexCell library (FlexCell.dll), which no
// registry serves. It holds only the members the program calls and does their work over the WinForms
// DataGridView. As in FlexCell, row 0 and column 0 are the fixed header row and column and count in Rows
// and Cols.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace FlexCell
{
    public partial class Grid : UserControl
    {
        #region Enums, delegates and events

        public enum AlignmentEnum
        {
            Center,
            CenterCenter,
            RightCenter
        }

        public enum BorderStyleEnum
        {
            None,
            FixedSingle
        }

        public enum CellTypeEnum
        {
            TextBox,
            String,
            ComboBox,
            DropDown,
            CheckBox,
            Calendar,
            Button
        }

        public enum DateFormatEnum
        {
            MDY,
            MonthDayYear4digitYear
        }

        public enum MaskEnum
        {
            Currency
        }

        public enum SortEnum
        {
            Ascending
        }

        public enum ScrollBarsEnum
        {
            None,
            Both
        }

        public class CellChangeEventArgs : EventArgs
        {
            public int Row;
            public int Col;

            public CellChangeEventArgs(int row, int col)
            {
                Row = row;
                Col = col;
            }
        }

        public class ButtonClickEventArgs : EventArgs
        {
            public int Row;
            public int Col;

            public ButtonClickEventArgs(int row, int col)
            {
                Row = row;
                Col = col;
            }
        }

        public delegate void CellChangeEventHandler(object Sender, CellChangeEventArgs e);
        public delegate void ButtonClickEventHandler(object Sender, ButtonClickEventArgs e);

        /// <summary>
        /// Raised when the user changes a cell; changes made through the program raise nothing.
        /// </summary>
        public event CellChangeEventHandler CellChange;
        public event ButtonClickEventHandler ButtonClick;

        #endregion

        #region State

        internal DataGridView view = new DataGridView();
        private Hashtable cellTypes = new Hashtable();
        private Hashtable decimalLengths = new Hashtable();
        private Hashtable comboLists = new Hashtable();
        // Merged ranges as int[] { row1, col1, row2, col2 }.
        internal ArrayList merges = new ArrayList();
        private ArrayList pageBreaks = new ArrayList();
        private PageSetup pageSetup = new PageSetup();
        private bool extendLastCol = false;
        private bool allowUserSort = false;
        private bool autoRedraw = true;
        // True while the program itself writes cells, so no CellChange is raised.
        internal bool setting = false;
        private DateFormatEnum dateFormat = DateFormatEnum.MDY;
        private ToolStripDropDown dropDown;

        /// <summary>
        /// DisplayFocusRect, StartRowNumber, CheckedImage and UncheckedImage are never read in this
        /// stub, so setting them changes nothing, and check boxes are always drawn by ControlPaint.
        /// LastErrorMessage is never written. FlexCell draws with these settings.
        /// </summary>
        public bool DisplayFocusRect = true;
        public string LastErrorMessage;
        public byte StartRowNumber = 1;
        public Bitmap CheckedImage;
        public Bitmap UncheckedImage;

        #endregion

        public Grid()
        {
            view.Dock = DockStyle.Fill;
            view.AllowUserToAddRows = false;
            view.AllowUserToDeleteRows = false;
            view.ColumnHeadersVisible = false;
            view.RowHeadersVisible = false;
            view.BackgroundColor = SystemColors.Window;
            view.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            view.CellValueChanged += new DataGridViewCellEventHandler(view_CellValueChanged);
            view.CellClick += new DataGridViewCellEventHandler(view_CellClick);
            view.CellBeginEdit += new DataGridViewCellCancelEventHandler(view_CellBeginEdit);
            view.CellFormatting += new DataGridViewCellFormattingEventHandler(view_CellFormatting);
            view.CellPainting += new DataGridViewCellPaintingEventHandler(view_CellPainting);
            view.RowsAdded += new DataGridViewRowsAddedEventHandler(view_RowsAdded);
            Controls.Add(view);
            Cols = 6;
            Rows = 10;
        }

        #region Properties

        public int Rows
        {
            get { return view.RowCount; }
            set
            {
                setting = true;
                try
                {
                    view.RowCount = value;
                }
                finally
                {
                    setting = false;
                }
                for (int i = merges.Count - 1; i >= 0; i--)
                {
                    if (((int[])merges[i])[2] >= value)
                    {
                        merges.RemoveAt(i);
                    }
                }
            }
        }

        public int Cols
        {
            get { return view.ColumnCount; }
            set
            {
                while (view.ColumnCount < value)
                {
                    DataGridViewColumn column = new DataGridViewColumn(new DataGridViewTextBoxCell());
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    column.MinimumWidth = 2;
                    if (view.ColumnCount == 0)
                    {
                        // The fixed column.
                        column.ReadOnly = true;
                        column.DefaultCellStyle = FixedStyle();
                    }
                    view.Columns.Add(column);
                }
                while (view.ColumnCount > value)
                {
                    view.Columns.RemoveAt(view.ColumnCount - 1);
                }
                UpdateLastCol();
            }
        }

        public int DefaultRowHeight
        {
            get { return view.RowTemplate.Height; }
            set { view.RowTemplate.Height = value; }
        }

        public bool AllowUserResizing
        {
            get { return view.AllowUserToResizeColumns; }
            set
            {
                view.AllowUserToResizeColumns = value;
                view.AllowUserToResizeRows = value;
            }
        }

        /// <summary>
        /// A click on a cell of the fixed row sorts by that column.
        /// </summary>
        public bool AllowUserSort
        {
            get { return allowUserSort; }
            set { allowUserSort = value; }
        }

        /// <summary>
        /// The last visible column takes the rest of the width.
        /// </summary>
        public bool ExtendLastCol
        {
            get { return extendLastCol; }
            set
            {
                extendLastCol = value;
                UpdateLastCol();
            }
        }

        public bool MultiSelect
        {
            get { return view.MultiSelect; }
            set { view.MultiSelect = value; }
        }

        /// <summary>
        /// Set back to true after many cells were written, it repaints the grid.
        /// </summary>
        public bool AutoRedraw
        {
            get { return autoRedraw; }
            // In this stub false only stores the flag, and the view keeps repainting as cells
            // change. FlexCell holds back repainting while the flag is false.
            set
            {
                autoRedraw = value;
                if (value)
                {
                    view.Invalidate();
                }
            }
        }

        /// <summary>
        /// The back colour of every other row.
        /// </summary>
        public Color BackColor2
        {
            get { return view.AlternatingRowsDefaultCellStyle.BackColor; }
            set { view.AlternatingRowsDefaultCellStyle.BackColor = value; }
        }

        public Color BackColorActiveCellSel
        {
            get { return view.DefaultCellStyle.SelectionBackColor; }
            set { view.DefaultCellStyle.SelectionBackColor = value; }
        }

        public new BorderStyleEnum BorderStyle
        {
            get { return view.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyleEnum.None : BorderStyleEnum.FixedSingle; }
            set { view.BorderStyle = value == BorderStyleEnum.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public ScrollBarsEnum ScrollBars
        {
            get { return view.ScrollBars == System.Windows.Forms.ScrollBars.None ? ScrollBarsEnum.None : ScrollBarsEnum.Both; }
            set { view.ScrollBars = value == ScrollBarsEnum.None ? System.Windows.Forms.ScrollBars.None : System.Windows.Forms.ScrollBars.Both; }
        }

        /// <summary>
        /// How Calendar cells write the chosen date: MDY as 1-31-2026, MonthDayYear4digitYear as
        /// 01/31/2026.
        /// </summary>
        public DateFormatEnum DateFormat
        {
            get { return dateFormat; }
            set { dateFormat = value; }
        }

        /// <summary>
        /// PageSetup and HPageBreaks are only stored. Nothing in this stub prints, so they have no
        /// effect, while FlexCell uses them when it prints the grid.
        /// </summary>
        public PageSetup PageSetup
        {
            get { return pageSetup; }
        }

        /// <summary>
        /// Rows before which printing starts a new page.
        /// </summary>
        public ArrayList HPageBreaks
        {
            get { return pageBreaks; }
        }

        #endregion

        #region Methods

        public Cell Cell(int row, int col)
        {
            CheckCell(row, col);
            return new Cell(this, row, col);
        }

        public Range Range(int row1, int col1, int row2, int col2)
        {
            CheckCell(row1, col1);
            CheckCell(row2, col2);
            return new Range(this, Math.Min(row1, row2), Math.Min(col1, col2), Math.Max(row1, row2), Math.Max(col1, col2));
        }

        public Column Column(int col)
        {
            CheckCell(0, col);
            return new Column(this, col);
        }

        public Row Row(int row)
        {
            CheckCell(row, 0);
            return new Row(this, row);
        }

        /// <summary>
        /// The list that the ComboBox and DropDown cells of the column offer.
        /// </summary>
        public ListBox ComboBox(int col)
        {
            if (!comboLists.ContainsKey(col))
            {
                comboLists[col] = new ListBox();
            }
            return (ListBox)comboLists[col];
        }

        /// <summary>
        /// This stub shows a plain message box instead of FlexCell's own about dialog.
        /// </summary>
        public void AboutBox()
        {
            MessageBox.Show("FlexCell Grid\nStand-in over the WinForms DataGridView.", "About FlexCell");
        }

        #endregion

        #region Cells

        private void CheckCell(int row, int col)
        {
            if (row < 0 || row >= view.RowCount || col < 0 || col >= view.ColumnCount)
            {
                throw new ArgumentOutOfRangeException("row", "Cell (" + row + ", " + col + ") is outside the grid.");
            }
        }

        internal DataGridViewCell GetCell(int row, int col)
        {
            return view.Rows[row].Cells[col];
        }

        internal string GetText(int row, int col)
        {
            object value = GetCell(row, col).Value;
            return value == null ? "" : value.ToString();
        }

        internal void SetText(int row, int col, string text)
        {
            setting = true;
            try
            {
                GetCell(row, col).Value = text;
            }
            finally
            {
                setting = false;
            }
        }

        internal CellTypeEnum GetCellType(int col)
        {
            return cellTypes.ContainsKey(col) ? (CellTypeEnum)cellTypes[col] : CellTypeEnum.TextBox;
        }

        /// <summary>
        /// Every cell holds text; the type decides how the cells below the fixed row are drawn and
        /// edited (see view_CellClick and view_CellPainting).
        /// </summary>
        internal void SetCellType(int col, CellTypeEnum type)
        {
            cellTypes[col] = type;
            view.InvalidateColumn(col);
        }

        /// <summary>
        /// Raised for changes the user makes.
        /// </summary>
        private void OnCellChange(int row, int col)
        {
            if (CellChange != null)
            {
                CellChange(this, new CellChangeEventArgs(row, col));
            }
        }

        private void view_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (e.RowIndex == 0)
            {
                // The fixed row.
                view.Rows[0].Frozen = true;
                view.Rows[0].ReadOnly = true;
                view.Rows[0].DefaultCellStyle = FixedStyle();
            }
        }

        /// <summary>
        /// Fixed cells keep their colour when selected.
        /// </summary>
        private static DataGridViewCellStyle FixedStyle()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = SystemColors.Control;
            style.SelectionBackColor = SystemColors.Control;
            style.SelectionForeColor = SystemColors.ControlText;
            return style;
        }

        internal void SetDecimalLength(int col, int length)
        {
            decimalLengths[col] = length;
            view.InvalidateColumn(col);
        }

        internal void UpdateLastCol()
        {
            DataGridViewColumn last = null;
            foreach (DataGridViewColumn column in view.Columns)
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                if (column.Visible)
                {
                    last = column;
                }
            }
            if (extendLastCol && last != null)
            {
                last.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }

        /// <summary>
        /// Removes merges within the rows and moves those below up.
        /// </summary>
        internal void RowsRemoved(int row1, int row2)
        {
            for (int i = merges.Count - 1; i >= 0; i--)
            {
                int[] merge = (int[])merges[i];
                if (merge[2] >= row1 && merge[0] <= row2)
                {
                    merges.RemoveAt(i);
                }
                else if (merge[0] > row2)
                {
                    merge[0] -= row2 - row1 + 1;
                    merge[2] -= row2 - row1 + 1;
                }
            }
        }

        internal int[] MergeAt(int row, int col)
        {
            foreach (int[] merge in merges)
            {
                if (row >= merge[0] && row <= merge[2] && col >= merge[1] && col <= merge[3])
                {
                    return merge;
                }
            }
            return null;
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Sorts the rows below the fixed row by the column, with their styles; blank cells go last.
        /// Numbers compare as numbers, Calendar cells as dates.
        /// </summary>
        internal void Sort(int col)
        {
            ArrayList rows = new ArrayList();
            for (int row = 1; row < view.RowCount; row++)
            {
                object[] values = new object[view.ColumnCount];
                DataGridViewCellStyle[] styles = new DataGridViewCellStyle[view.ColumnCount];
                for (int c = 0; c < view.ColumnCount; c++)
                {
                    values[c] = GetText(row, c);
                    styles[c] = GetCell(row, c).HasStyle ? GetCell(row, c).Style : null;
                }
                rows.Add(new object[] { values, styles });
            }
            rows.Sort(new RowComparer(this, col));
            for (int row = 1; row < view.RowCount; row++)
            {
                object[] values = (object[])((object[])rows[row - 1])[0];
                DataGridViewCellStyle[] styles = (DataGridViewCellStyle[])((object[])rows[row - 1])[1];
                for (int c = 0; c < view.ColumnCount; c++)
                {
                    SetText(row, c, (string)values[c]);
                    GetCell(row, c).Style = styles[c];
                }
            }
        }

        internal bool TryParseDate(string text, out DateTime date)
        {
            return DateTime.TryParseExact(text, new string[] { "M-d-yyyy", "M/d/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private class RowComparer : IComparer
        {
            private Grid grid;
            private int col;

            public RowComparer(Grid grid, int col)
            {
                this.grid = grid;
                this.col = col;
            }

            public int Compare(object x, object y)
            {
                string a = (string)((object[])((object[])x)[0])[col];
                string b = (string)((object[])((object[])y)[0])[col];
                if (a.Length == 0 || b.Length == 0)
                {
                    return b.Length - a.Length;
                }
                DateTime dateA;
                DateTime dateB;
                decimal numberA;
                decimal numberB;
                if (grid.GetCellType(col) == CellTypeEnum.Calendar && grid.TryParseDate(a, out dateA) && grid.TryParseDate(b, out dateB))
                {
                    return dateA.CompareTo(dateB);
                }
                if (decimal.TryParse(a, out numberA) && decimal.TryParse(b, out numberB))
                {
                    return numberA.CompareTo(numberB);
                }
                return string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        #endregion

        #region View events

        private void view_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!setting && e.RowIndex >= 0)
            {
                OnCellChange(e.RowIndex, e.ColumnIndex);
            }
        }

        /// <summary>
        /// A click on the fixed row sorts when the user may sort. Below it a click works the cell:
        /// a check box toggles between "1" and "0", a button raises ButtonClick, a calendar or a
        /// combo box drops down its choice, and text is edited in place.
        /// </summary>
        private void view_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            if (e.RowIndex == 0)
            {
                if (allowUserSort)
                {
                    Sort(e.ColumnIndex);
                }
                return;
            }
            CellTypeEnum type = GetCellType(e.ColumnIndex);
            if (type == CellTypeEnum.Button)
            {
                if (ButtonClick != null)
                {
                    ButtonClick(this, new ButtonClickEventArgs(e.RowIndex, e.ColumnIndex));
                }
            }
            else if (GetCell(e.RowIndex, e.ColumnIndex).ReadOnly)
            {
                return;
            }
            else if (type == CellTypeEnum.CheckBox)
            {
                SetText(e.RowIndex, e.ColumnIndex, GetText(e.RowIndex, e.ColumnIndex) == "1" ? "0" : "1");
                view.InvalidateCell(e.ColumnIndex, e.RowIndex);
                OnCellChange(e.RowIndex, e.ColumnIndex);
            }
            else if (type == CellTypeEnum.Calendar)
            {
                ShowCalendar(e.RowIndex, e.ColumnIndex);
            }
            else if ((type == CellTypeEnum.ComboBox || type == CellTypeEnum.DropDown) && ComboBox(e.ColumnIndex).Items.Count > 0)
            {
                ShowList(e.RowIndex, e.ColumnIndex);
            }
            else
            {
                view.BeginEdit(true);
            }
        }

        /// <summary>
        /// Only text cells are typed into; the others change through view_CellClick.
        /// </summary>
        private void view_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            CellTypeEnum type = GetCellType(e.ColumnIndex);
            if (e.RowIndex > 0 && type != CellTypeEnum.TextBox && type != CellTypeEnum.String && type != CellTypeEnum.DropDown)
            {
                e.Cancel = true;
            }
        }

        private void ShowCalendar(int row, int col)
        {
            MonthCalendar calendar = new MonthCalendar();
            calendar.MaxSelectionCount = 1;
            DateTime current;
            if (TryParseDate(GetText(row, col), out current))
            {
                calendar.SetDate(current);
            }
            calendar.DateSelected += delegate(object sender, DateRangeEventArgs e)
            {
                Choose(row, col, e.Start.ToString(dateFormat == DateFormatEnum.MDY ? "M-d-yyyy" : "MM/dd/yyyy", CultureInfo.InvariantCulture));
            };
            ShowDropDown(calendar, row, col);
        }

        private void ShowList(int row, int col)
        {
            ListBox list = new ListBox();
            foreach (object item in ComboBox(col).Items)
            {
                list.Items.Add(item);
            }
            list.Width = Math.Max(view.Columns[col].Width, 80);
            list.Height = Math.Min(list.Items.Count, 8) * list.ItemHeight + 4;
            list.SelectedItem = GetText(row, col);
            list.MouseClick += delegate
            {
                if (list.SelectedItem != null)
                {
                    Choose(row, col, list.SelectedItem.ToString());
                }
            };
            ShowDropDown(list, row, col);
        }

        /// <summary>
        /// Drops content down under the cell.
        /// </summary>
        private void ShowDropDown(Control content, int row, int col)
        {
            if (dropDown != null)
            {
                dropDown.Close();
            }
            dropDown = new ToolStripDropDown();
            dropDown.Items.Add(new ToolStripControlHost(content));
            Rectangle bounds = view.GetCellDisplayRectangle(col, row, false);
            dropDown.Show(view, new Point(bounds.Left, bounds.Bottom));
        }

        private void Choose(int row, int col, string text)
        {
            dropDown.Close();
            SetText(row, col, text);
            OnCellChange(row, col);
        }

        /// <summary>
        /// Numbers show with the column's decimal length, and as money in Currency cells.
        /// </summary>
        private void view_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex <= 0 || e.ColumnIndex < 0 || !(e.Value is string))
            {
                return;
            }
            object mask = GetCell(e.RowIndex, e.ColumnIndex).Tag;
            if (!decimalLengths.ContainsKey(e.ColumnIndex) && mask == null)
            {
                return;
            }
            decimal number;
            if (decimal.TryParse((string)e.Value, out number))
            {
                int length = decimalLengths.ContainsKey(e.ColumnIndex) ? (int)decimalLengths[e.ColumnIndex] : 2;
                e.Value = number.ToString((mask == null ? "F" : "C") + length);
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Check box and button cells draw as such. A merged range paints as one cell: each of its
        /// cells draws the part of the whole that it covers, with the first cell's text and colours.
        /// </summary>
        private void view_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            CellTypeEnum type = GetCellType(e.ColumnIndex);
            if (e.RowIndex > 0 && (type == CellTypeEnum.CheckBox || type == CellTypeEnum.Button))
            {
                e.PaintBackground(e.ClipBounds, false);
                Rectangle inner = Rectangle.Inflate(e.CellBounds, -2, -2);
                if (type == CellTypeEnum.CheckBox)
                {
                    int size = Math.Min(13, Math.Min(inner.Width, inner.Height));
                    Rectangle box = new Rectangle(inner.X + (inner.Width - size) / 2, inner.Y + (inner.Height - size) / 2, size, size);
                    ControlPaint.DrawCheckBox(e.Graphics, box, GetText(e.RowIndex, e.ColumnIndex) == "1" ? ButtonState.Checked : ButtonState.Normal);
                }
                else
                {
                    ControlPaint.DrawButton(e.Graphics, inner, ButtonState.Normal);
                    TextRenderer.DrawText(e.Graphics, GetText(e.RowIndex, e.ColumnIndex), e.CellStyle.Font, inner, SystemColors.ControlText, TextFlags(DataGridViewContentAlignment.MiddleCenter));
                }
                e.Handled = true;
                return;
            }
            int[] merge = MergeAt(e.RowIndex, e.ColumnIndex);
            if (merge == null)
            {
                return;
            }
            Rectangle whole = e.CellBounds;
            for (int c = merge[1]; c <= merge[3]; c++)
            {
                if (!view.Columns[c].Visible)
                {
                    continue;
                }
                if (c < e.ColumnIndex)
                {
                    whole.X -= view.Columns[c].Width;
                }
                if (c != e.ColumnIndex)
                {
                    whole.Width += view.Columns[c].Width;
                }
            }
            for (int r = merge[0]; r <= merge[2]; r++)
            {
                if (r < e.RowIndex)
                {
                    whole.Y -= view.Rows[r].Height;
                }
                if (r != e.RowIndex)
                {
                    whole.Height += view.Rows[r].Height;
                }
            }
            DataGridViewCellStyle style = GetCell(merge[0], merge[1]).InheritedStyle;
            e.Graphics.SetClip(e.CellBounds);
            using (Brush back = new SolidBrush(style.BackColor))
            {
                e.Graphics.FillRectangle(back, whole);
            }
            TextRenderer.DrawText(e.Graphics, GetText(merge[0], merge[1]), style.Font, whole, style.ForeColor, TextFlags(style.Alignment));
            using (Pen line = new Pen(view.GridColor))
            {
                e.Graphics.DrawRectangle(line, whole.X - 1, whole.Y - 1, whole.Width, whole.Height);
            }
            e.Graphics.ResetClip();
            e.Handled = true;
        }

        internal static TextFormatFlags TextFlags(DataGridViewContentAlignment alignment)
        {
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
            if (alignment == DataGridViewContentAlignment.MiddleCenter)
            {
                flags |= TextFormatFlags.HorizontalCenter;
            }
            else if (alignment == DataGridViewContentAlignment.MiddleRight)
            {
                flags |= TextFormatFlags.Right;
            }
            return flags;
        }

        protected override void OnContextMenuChanged(EventArgs e)
        {
            view.ContextMenu = ContextMenu;
            base.OnContextMenuChanged(e);
        }

        #endregion
    }
}
