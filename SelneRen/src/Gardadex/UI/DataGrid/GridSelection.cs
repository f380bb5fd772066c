/*
 * Collects selected grid rows, keyed by column name, and writes them out as delimited text.
 * AddColumn registers each column with its header alias, and AddRow adds rows. GetDelimitedText
 * writes an optional header line from the aliases, then each row's values in column order. The
 * export and copy methods send that text to a file or to the clipboard.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace SelneRen.Gardadex.UI.DataGrid
{
    public class GridSelectionRow
    {
        Dictionary<string, string> gridValues = new Dictionary<string, string>();

        public GridSelectionRow()
        {
        }

        public void SetValue(string Column, string Value)
        {
            if (gridValues.ContainsKey(Column))
                gridValues[Column] = Value;
            else
                gridValues.Add(Column, Value);
        }

        public string GetValue(string Column)
        {
            if (gridValues.ContainsKey(Column))
                return gridValues[Column];

            return null;
        }

        /// <summary>
        /// Returns the values in the order of the given columns. A column this row never set makes
        /// the dictionary indexer throw KeyNotFoundException, whereas GetValue returns null.
        /// </summary>
        public List<string> GetOrderedValues(List<string> columns)
        {
            List<string> retVal = new List<string>(columns.Count);

            foreach(string column in columns)
                retVal.Add(gridValues[column]);

            return retVal;
        }
    }

    public class GridSelection
    {
        /// <summary>
        /// These are parallel lists: the entry at each index in columns is the key looked up in
        /// rows, and the entry at the same index in aliases is its header text. AddColumn appends
        /// to both so the pairs stay aligned.
        /// </summary>
        List<string> columns = new List<string>();
        List<string> aliases = new List<string>();
        List<GridSelectionRow> Rows = new List<GridSelectionRow>();

        public GridSelection()
        {
        }

        public void AddColumn(string Column, string alias)
        {
            columns.Add(Column);
            aliases.Add(alias);
        }

        public string [] Columns
        {
            get
            {
                return columns.ToArray();
            }
        }

        public void AddRow(GridSelectionRow Row)
        {
            Rows.Add(Row);
        }

        public void ExportTabDelimitedToFile(string FileName)
        {
            // File.CreateText replaces any existing file; the output has a header line, quoted
            // fields and no final line break.
            StreamWriter sw = File.CreateText(FileName);

            string output = GetDelimitedText(true, false, "\t", "\"", "\n");

            sw.Write(output);

            sw.Close();
        }

        public void ExportCommaDelimitedToFile(string FileName)
        {
            StreamWriter sw = File.CreateText(FileName);

            string output = GetDelimitedText(true, false, ",", "\"", "\n");

            sw.Write(output);

            sw.Close();
        }

        public void CopyTabDelimited()
        {
            // The clipboard copy leaves out the header line and the quote marks.
            string output = GetDelimitedText(false, false, "\t", "", "\n");

            Clipboard.SetText(output);
        }

        /// <summary>
        /// For example, values a and b with delimiter ',' and enclosure '"' give "a","b" followed
        /// by the terminator.
        /// </summary>
        private string GetDelimitedLine(List<string> values, string delimiter, string enclosure, string lineTerminator)
        {
            StringBuilder sb = new StringBuilder();

            for(int i = 0; i < values.Count; ++i)
            {
                sb.Append(enclosure);
                sb.Append(values[i]);
                sb.Append(enclosure);

                if(i + 1 < values.Count)
                    sb.Append(delimiter);
            }

            sb.Append(lineTerminator);

            return sb.ToString();
        }

        public string GetDelimitedText(bool IncludingHeaders, bool IncludeTrailingLineTerminator, string delimiter, string enclosure, string lineTerminator)
        {
            StringBuilder sb = new StringBuilder();

            if(IncludingHeaders)
                sb.Append(GetDelimitedLine(aliases, delimiter, enclosure, lineTerminator));

            foreach(GridSelectionRow row in Rows)
                sb.Append(GetDelimitedLine(row.GetOrderedValues(columns), delimiter, enclosure, lineTerminator));

            // Drops the last terminator, so a\nb\n becomes a\nb. The length check skips this when
            // nothing was written, as with no headers and no rows.
            if(!IncludeTrailingLineTerminator && sb.Length >= lineTerminator.Length)
                sb.Remove(sb.Length - lineTerminator.Length, lineTerminator.Length);

            return sb.ToString();
        }
    }
}
