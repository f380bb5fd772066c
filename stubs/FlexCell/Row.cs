// Stand-in for the row object of FlexCell.Grid.Row(row) (FlexCell.dll).
namespace FlexCell
{
    public class Row
    {
        private Grid grid;
        private int row;

        internal Row(Grid grid, int row)
        {
            this.grid = grid;
            this.row = row;
        }

        public int Height
        {
            get { return grid.view.Rows[row].Height; }
        }

        public bool Visible
        {
            set
            {
                if (!value && grid.view.CurrentCell != null && grid.view.CurrentCell.RowIndex == row)
                {
                    grid.view.CurrentCell = null;
                }
                grid.view.Rows[row].Visible = value;
            }
        }
    }
}
