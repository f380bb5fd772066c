// Stand-in for the column object of FlexCell.Grid.Column(col) (FlexCell.dll).
using System.Windows.Forms;

namespace FlexCell
{
    /// <summary>
    /// Column settings of a Grid, written onto the matching DataGridView column. Sort(order)
    /// ignores its order and sorts ascending like Sort(), where FlexCell honours the order.
    /// </summary>
    public class Column
    {
        private Grid grid;
        private int col;

        internal Column(Grid grid, int col)
        {
            this.grid = grid;
            this.col = col;
        }

        public short Width
        {
            set { grid.view.Columns[col].Width = value < 2 ? 2 : (int)value; }
        }

        public bool Visible
        {
            set
            {
                if (!value && grid.view.CurrentCell != null && grid.view.CurrentCell.ColumnIndex == col)
                {
                    grid.view.CurrentCell = null;
                }
                grid.view.Columns[col].Visible = value;
                grid.UpdateLastCol();
            }
        }

        public bool Locked
        {
            set { grid.view.Columns[col].ReadOnly = value; }
        }

        public Grid.AlignmentEnum Alignment
        {
            set { grid.view.Columns[col].DefaultCellStyle.Alignment = ToContentAlignment(value); }
        }

        public Grid.CellTypeEnum CellType
        {
            set { grid.SetCellType(col, value); }
        }

        /// <summary>
        /// Numbers in the column show with this many decimals.
        /// </summary>
        public int DecimalLength
        {
            set { grid.SetDecimalLength(col, value); }
        }

        public void Sort()
        {
            grid.Sort(col);
        }

        public void Sort(Grid.SortEnum order)
        {
            grid.Sort(col);
        }

        internal static DataGridViewContentAlignment ToContentAlignment(Grid.AlignmentEnum alignment)
        {
            return alignment == Grid.AlignmentEnum.RightCenter ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleCenter;
        }
    }
}
