/*
 * A row of a data grid that stores one DataGridItem per column name. Items or their values are
 * looked up by column, and unknown columns return null.
 */
using System.Collections.Generic;

namespace SelneRen.Gardadex.UI.DataGrid
{
    public class DataGridRow
    {
        private Dictionary<string, DataGridItem> dataGridItems = new Dictionary<string, DataGridItem>();

        public int RowNumber;
        public DataGridRow(int RowNumber)
        {
            this.RowNumber = RowNumber;
        }

        public void AddDataItem(DataGridItem dataGridItem)
        {
            // Gives the item a back-reference to this row before storing it.
            dataGridItem.Row = this;
            // Dictionary.Add throws ArgumentException if the row already has an item for this
            // column.
            dataGridItems.Add(dataGridItem.Column, dataGridItem);
        }

        public string GetValue(string Column)
        {
            if (dataGridItems.ContainsKey(Column))
            {
                return dataGridItems[Column].Value;
            }
            else
            {
                return null;
            }
        }

        public DataGridItem GetDataGridItem(string Column)
        {
            if (dataGridItems.ContainsKey(Column))
            {
                return dataGridItems[Column];
            }
            else
            {
                return null;
            }
        }
    }
}
