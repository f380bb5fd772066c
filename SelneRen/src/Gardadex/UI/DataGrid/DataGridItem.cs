/*
 * Holds one grid cell: its column name and text value, plus the TextBlock that shows it and the
 * DataGridRow it belongs to.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelneRen.Gardadex.UI.DataGrid
{
    /// <summary>
    /// Cell
    /// </summary>
    public class DataGridItem 
    {
        public string Value;
        public string Column;

        /// <summary>
        /// The constructor leaves TxtBlock and Row null.
        /// </summary>
        public TextBlock TxtBlock;
        public DataGridRow Row;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Value"></param>
        public DataGridItem(string Column, string Value)
        {
            this.Value = Value;
            this.Column = Column;
        }
    }
}
