using System.Windows.Controls;

namespace SelneRen.Gardadex.UI.DataGrid
{
    /// <summary>
    /// Column
    /// </summary>
    public class DataGridColumn
    {
        /// <summary>
        /// ColumnNumber is the grid column, ColumnName the attribute name the items use, Alias the
        /// shown header text; Label stays null until ShowDataGrid adds the header.
        /// </summary>
        public int ColumnNumber;
        public string ColumnName;
        public string Alias;
        public Label Label;
    }
}
