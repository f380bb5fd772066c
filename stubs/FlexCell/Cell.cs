// Stand-in for FlexCell.Cell (FlexCell.dll): one cell of a Grid, read and written through the grid.
using System.Drawing;
using System.Windows.Forms;

namespace FlexCell
{
    public class Cell
    {
        private Grid grid;
        private int row;
        private int col;

        internal Cell(Grid grid, int row, int col)
        {
            this.grid = grid;
            this.row = row;
            this.col = col;
        }

        private DataGridViewCell ViewCell
        {
            get { return grid.GetCell(row, col); }
        }

        /// <summary>
        /// The cell's text; a CheckBox cell reads "1" or "0".
        /// </summary>
        public string Text
        {
            get { return grid.GetText(row, col); }
            set { grid.SetText(row, col, value); }
        }

        public bool BooleanValue
        {
            get { return grid.GetText(row, col) == "1"; }
        }

        public Color BackColor
        {
            get { return ViewCell.InheritedStyle.BackColor; }
            set { ViewCell.Style.BackColor = value; }
        }

        public Color ForeColor
        {
            set { ViewCell.Style.ForeColor = value; }
        }

        public bool FontBold
        {
            set
            {
                Font font = ViewCell.InheritedStyle.Font;
                ViewCell.Style.Font = new Font(font, value ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        public Grid.AlignmentEnum Alignment
        {
            set { ViewCell.Style.Alignment = Column.ToContentAlignment(value); }
        }

        /// <summary>
        /// Currency shows the cell's number as money.
        /// </summary>
        public Grid.MaskEnum Mask
        {
            set { ViewCell.Tag = value; }
        }

        /// <summary>
        /// Makes this the current cell when it can be seen; a grid that shows no row at the time
        /// (while it is collapsed) keeps its current cell.
        /// </summary>
        public void SetFocus()
        {
            if (grid.view.Columns[col].Visible && grid.view.Rows[row].Visible && grid.view.DisplayedRowCount(false) > 0)
            {
                grid.view.CurrentCell = ViewCell;
            }
        }
    }
}
