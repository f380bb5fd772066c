// Stand-in for the printing and export of FlexCell.Grid (FlexCell.dll): printing goes through the WinForms
// PrintDocument, export writes an XML spreadsheet that Excel opens.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace FlexCell
{
    public partial class Grid
    {
        private int printRow;

        public void Print()
        {
            using (PrintDocument document = NewPrintDocument())
            {
                document.Print();
            }
        }

        public void PrintPreview()
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = NewPrintDocument();
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Writes the visible cells as an XML spreadsheet; numbers are written as numbers. The two flags
        /// have no effect here.
        /// </summary>
        public void ExportToExcel(string fileName, bool flag1, bool flag2)
        {
            XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8);
            try
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement("Workbook", "urn:schemas-microsoft-com:office:spreadsheet");
                writer.WriteAttributeString("xmlns", "ss", null, "urn:schemas-microsoft-com:office:spreadsheet");
                writer.WriteStartElement("Worksheet");
                writer.WriteAttributeString("ss", "Name", null, string.IsNullOrEmpty(Name) ? "Sheet1" : Name);
                writer.WriteStartElement("Table");
                for (int row = 0; row < view.RowCount; row++)
                {
                    if (!view.Rows[row].Visible)
                    {
                        continue;
                    }
                    writer.WriteStartElement("Row");
                    for (int col = 0; col < view.ColumnCount; col++)
                    {
                        if (!view.Columns[col].Visible)
                        {
                            continue;
                        }
                        string text = GetText(row, col);
                        decimal number;
                        bool isNumber = decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number);
                        writer.WriteStartElement("Cell");
                        writer.WriteStartElement("Data");
                        writer.WriteAttributeString("ss", "Type", null, isNumber ? "Number" : "String");
                        writer.WriteString(isNumber ? number.ToString(CultureInfo.InvariantCulture) : text);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndDocument();
            }
            finally
            {
                writer.Close();
            }
        }

        private PrintDocument NewPrintDocument()
        {
            PrintDocument document = new PrintDocument();
            document.DefaultPageSettings.Margins = new Margins((int)(pageSetup.LeftMargin * 100), (int)(pageSetup.RightMargin * 100),
                (int)(pageSetup.TopMargin * 100), (int)(pageSetup.BottomMargin * 100));
            document.BeginPrint += delegate { printRow = 0; };
            document.PrintPage += new PrintPageEventHandler(document_PrintPage);
            return document;
        }

        /// <summary>
        /// Prints the visible rows from printRow down, scaled to the page width, until the page is
        /// full or a page break is reached.
        /// </summary>
        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle area = e.MarginBounds;
            int width = 0;
            foreach (DataGridViewColumn column in view.Columns)
            {
                if (column.Visible)
                {
                    width += column.Width;
                }
            }
            float scale = width > area.Width ? (float)area.Width / width : 1F;
            e.Graphics.TranslateTransform(area.Left, area.Top);
            e.Graphics.ScaleTransform(scale, scale);
            int y = 0;
            int first = printRow;
            while (printRow < view.RowCount)
            {
                DataGridViewRow row = view.Rows[printRow];
                if (printRow != first && (pageBreaks.Contains(printRow) || (y + row.Height) * scale > area.Height))
                {
                    break;
                }
                if (row.Visible)
                {
                    PrintRow(e.Graphics, printRow, y);
                    y += row.Height;
                }
                printRow++;
            }
            e.HasMorePages = printRow < view.RowCount;
        }

        private void PrintRow(Graphics graphics, int row, int y)
        {
            int x = 0;
            for (int col = 0; col < view.ColumnCount; col++)
            {
                if (!view.Columns[col].Visible)
                {
                    continue;
                }
                int[] merge = MergeAt(row, col);
                int width = view.Columns[col].Width;
                if (merge != null && (merge[0] != row || merge[1] != col))
                {
                    x += width;
                    continue;
                }
                if (merge != null)
                {
                    for (int c = col + 1; c <= merge[3]; c++)
                    {
                        width += view.Columns[c].Visible ? view.Columns[c].Width : 0;
                    }
                }
                Rectangle bounds = new Rectangle(x, y, width, view.Rows[row].Height);
                DataGridViewCellStyle style = GetCell(row, col).InheritedStyle;
                using (Brush back = new SolidBrush(style.BackColor))
                {
                    graphics.FillRectangle(back, bounds);
                }
                object shown = GetCell(row, col).FormattedValue;
                TextRenderer.DrawText(graphics, shown == null ? "" : shown.ToString(), style.Font, bounds, style.ForeColor, TextFlags(style.Alignment));
                graphics.DrawRectangle(Pens.LightGray, bounds);
                x += view.Columns[col].Width;
            }
        }
    }
}
