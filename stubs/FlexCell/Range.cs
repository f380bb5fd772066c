// Stand-in for FlexCell.Range (FlexCell.dll): a block of cells of a Grid.
using System.Drawing;
using System.Windows.Forms;

namespace FlexCell
{
    public class Range
    {
        private Grid grid;
        private int row1;
        private int col1;
        private int row2;
        private int col2;

        internal Range(Grid grid, int row1, int col1, int row2, int col2)
        {
            this.grid = grid;
            this.row1 = row1;
            this.col1 = col1;
            this.row2 = row2;
            this.col2 = col2;
        }

        /// <summary>
        /// Shows the block as one cell with the first cell's text.
        /// </summary>
        public void Merge()
        {
            for (int i = grid.merges.Count - 1; i >= 0; i--)
            {
                int[] merge = (int[])grid.merges[i];
                if (merge[0] <= row2 && merge[2] >= row1 && merge[1] <= col2 && merge[3] >= col1)
                {
                    grid.merges.RemoveAt(i);
                }
            }
            grid.merges.Add(new int[] { row1, col1, row2, col2 });
            grid.view.Invalidate();
        }

        public Color BackColor
        {
            set
            {
                for (int row = row1; row <= row2; row++)
                {
                    for (int col = col1; col <= col2; col++)
                    {
                        grid.GetCell(row, col).Style.BackColor = value;
                    }
                }
            }
        }

        public float FontSize
        {
            set
            {
                for (int row = row1; row <= row2; row++)
                {
                    for (int col = col1; col <= col2; col++)
                    {
                        Font font = grid.GetCell(row, col).InheritedStyle.Font;
                        grid.GetCell(row, col).Style.Font = new Font(font.FontFamily, value, font.Style);
                    }
                }
            }
        }

        /// <summary>
        /// Locked cells cannot be edited by the user.
        /// </summary>
        public bool Locked
        {
            set
            {
                for (int row = row1; row <= row2; row++)
                {
                    for (int col = col1; col <= col2; col++)
                    {
                        grid.GetCell(row, col).ReadOnly = value;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the cells and drops their formats and merges.
        /// </summary>
        public void ClearAll()
        {
            for (int row = row1; row <= row2; row++)
            {
                for (int col = col1; col <= col2; col++)
                {
                    grid.SetText(row, col, "");
                    grid.GetCell(row, col).Style = null;
                    grid.GetCell(row, col).Tag = null;
                }
            }
            for (int i = grid.merges.Count - 1; i >= 0; i--)
            {
                int[] merge = (int[])grid.merges[i];
                if (merge[0] >= row1 && merge[2] <= row2 && merge[1] >= col1 && merge[3] <= col2)
                {
                    grid.merges.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes the block's rows; the rows below move up.
        /// </summary>
        public void DeleteByRow()
        {
            grid.setting = true;
            try
            {
                for (int row = row2; row >= row1; row--)
                {
                    grid.view.Rows.RemoveAt(row);
                }
            }
            finally
            {
                grid.setting = false;
            }
            grid.RowsRemoved(row1, row2);
        }
    }
}
