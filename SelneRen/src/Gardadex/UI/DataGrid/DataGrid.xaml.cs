/*
 * Fetches XML for a relative URL and posted name-value data, and shows it as a table of header
 * labels and bordered text cells in a WPF Grid, with drag selection, copy, export and print.
 * Assigning RelativeURL or UploadData clears the table and requests new XML through
 * Globals.uploadDataAsync. A per-request token makes sure only the latest response reaches
 * processData. processData fills a keyed column map from column elements and a row list from item
 * elements, then queues ShowDataGrid to build the visuals. Mouse handlers on the cells track a
 * start item and a stop item, and updateSelection draws SelectionBorder over the rectangle between
 * them. Selection and AllDataSelection turn the chosen cells, or every cell, into GridSelection
 * objects that the copy, export and menu handlers write to the clipboard or a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ShellLib;
using WPFMessageBox = System.Windows.MessageBox;
using WFMessageBox = System.Windows.Forms.MessageBox;
using System.Xml;

namespace SelneRen.Gardadex.UI.DataGrid
{
    /// <summary>
    /// Interaction logic for DataGrid.xaml
    /// </summary>
    public partial class DataGrid : Grid
    {
        /// <summary>
        /// Passed unchanged as the first argument to Globals.uploadDataAsync on each load, so it
        /// must be set before RelativeURL or UploadData starts the load it should affect.
        /// </summary>
        public bool ShowXMLFirst = false;

        /// <summary>
        /// Keyed by the hidden attribute name. Each column's ColumnNumber is the dictionary count
        /// at the moment it was added, so numbers run 0, 1, 2 in the order columns are first seen
        /// and double as Grid column indexes.
        /// </summary>
        private Dictionary<string, DataGridColumn> DataGridColumns = new Dictionary<string, DataGridColumn>();
        /// <summary>
        /// A row's position in this list equals its RowNumber, because processData builds each
        /// DataGridRow with Rows.Count just before adding it; Selection relies on this when it
        /// indexes Rows by RowNumber.
        /// </summary>
        private List<DataGridRow> Rows = new List<DataGridRow>();

        string relativeURL;
        System.Collections.Specialized.NameValueCollection uploadData;
        /// <summary>
        /// Starts as Done; updateDataGrid sets it to GatheringData when a load begins.
        /// </summary>
        DataGridDataStatus status = DataGridDataStatus.Done;
        /// <summary>
        /// Token of the latest request. updateDataGrid replaces it on every load, so callbacks from
        /// earlier requests see a different object and are dropped.
        /// </summary>
        object currentLoad = null;

        /// <summary>
        /// True from a left-button press on a cell, or a pressed-button move onto one, until the
        /// button is seen released; while true, mouse moves shift only the stop item.
        /// </summary>
        private bool DragSelectionOn = false;
        /// <summary>
        /// Anchor and moving corner of the rectangular selection; while both are null there is no
        /// selection and Selection returns null.
        /// </summary>
        private DataGridItem DragStartDataGridItem = null;
        private DataGridItem DragStopDataGridItem = null;

        #region Custom copy command registration
        // Define custom commands
        public static RoutedCommand CustomCopy = new RoutedCommand();        
        #endregion

        /// <summary>
        /// Whether the DataGrid is gathering data, loading it, or done.
        /// </summary>
        public enum DataGridDataStatus
        {
            GatheringData,
            Loading,
            Done
        }
        
        #region DataGrid Constructor

        public DataGrid()
        {
            // Creates the elements declared in XAML that the code reaches by name, including
            // dataGrid, parentGrid, loadingPanel, SelectionBorder and ExportSelectionMenu.
            InitializeComponent();
        }

        #endregion
        
        #region DataGrid Settings

        /// <summary>
        /// The relative URL is the portion of the URL that has the information
        /// that fills the DataGrid. It should need no serialization, as it's
        /// expected to be used with JavaScript.
        /// </summary>
        public string RelativeURL
        {
            get
            {
                return relativeURL;
            }
            set
            {
                relativeURL = value;
                // Every assignment restarts the load once both RelativeURL and UploadData are
                // usable, so setting both in turn can start two requests; the earlier one is then
                // discarded through the currentLoad token.
                updateDataGrid();
            }
        }

        /// <summary>
        /// The info the DataGrid sends to the server at the relative URL. It is
        /// very easy to set up. If you want it to send "Test=3", just add
        /// the pair "Test" and "3" to your name-value collection.
        /// </summary>
        public System.Collections.Specialized.NameValueCollection UploadData
        {
            get
            {
                return uploadData;
            }
            set
            {
                uploadData = value;
                // Only assigning a collection reloads; changing entries in the collection already
                // assigned does not.
                updateDataGrid();
            }
        }

        /// <summary>
        /// Whether the DataGrid currently loading data, or is being displayed.
        /// </summary>
        public DataGridDataStatus Status
        {
            get
            {
                return status;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// If it's possible to update the DataGrid, it clears the old data,
        /// and begins to load the new data.
        /// </summary>
        private void updateDataGrid()
        {
            // Does nothing until UploadData is non-null and RelativeURL is non-empty, which leaves
            // the current contents on screen.
            if (UploadData != null && RelativeURL != null && RelativeURL.Length > 0)
            {
                status = DataGridDataStatus.GatheringData;
                // The loading panel replaces the grid until ShowDataGrid swaps them back.
                loadingPanel.Visibility = Visibility.Visible;
                dataGrid.Visibility = Visibility.Hidden;
                // The table is cleared before the request so old columns and rows cannot mix with
                // the new response.
                clearDataGrid();

                //GATHER XML INFORMATION.
                object load = new object();
                // A fresh object for each request. The closure captures this local, so comparing
                // it with currentLoad tells whether a newer request has started since. Example:
                // loads A and B start in turn; if A's reply arrives after B began, load ==
                // currentLoad is false and A's data is ignored.
                currentLoad = load;
                Globals.uploadDataAsync(ShowXMLFirst, false, RelativeURL, uploadData, new Globals.XmlCallBack(delegate(XmlTextReader reader, object sendBack)
                {
                    if (load == currentLoad)
                    {
                        processData(reader, sendBack);
                    }
                }), true, null);
            }
        }

        /// <summary>
        /// Prints out the DataGrid.
        /// </summary>
        public void Print()
        {
            // Remove window:
            parentGrid.Children.Remove(dataGrid);

            // Add to the flow document
            FlowDocumentScrollViewer fdsv = new FlowDocumentScrollViewer();
            parentGrid.Children.Add(fdsv);
            fdsv.Document = new FlowDocument();
            BlockUIContainer cont = new BlockUIContainer();
            // A WPF element can have only one parent, which is why dataGrid was removed from
            // parentGrid above before becoming the container's child.
            cont.Child = this.dataGrid;
            fdsv.Document.Blocks.Add(cont);
            // Opens the standard print dialog for the flow document that now holds the grid.
            fdsv.Print();
            fdsv.Document.Blocks.Remove(cont);
            parentGrid.Children.Remove(fdsv);
            // Releasing the container's child frees dataGrid to be added back to parentGrid;
            // adding it while it still had a parent would fail.
            cont.Child = null;
            // The grid is re-added at the end of parentGrid.Children, so it can come after
            // siblings it used to precede.
            parentGrid.Children.Add(dataGrid);
        }

        #region Generic XML Input Methods

        /// <summary>
        /// DataGridColumns have visible column names and hidden column names.
        /// When given a column name, we must determine the visible column name.
        /// </summary>
        /// <param name="column">The hidden column name.</param>
        /// <param name="alias">The displayed column name.</param>
        private void generateColumnAlias(string column, string alias)
        {
            // Creates the column if needed and then sets the alias. A column first created by
            // getColumnNumber, with its name as alias, gets its display name here. A repeated
            // column element keeps its first ColumnNumber and takes the latest alias.
            DataGridColumn dgc = generateColumnIfNotExists(column, alias);
            dgc.Alias = alias;
        }

        /// <summary>
        /// If a column does not exist, generate it and assign a column number to it.
        /// Otherwise, return the existing column.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="alias"></param>
        /// <returns></returns>
        private DataGridColumn generateColumnIfNotExists(string column, string alias)
        {
            // Lookup is by hidden name only; the alias argument is used only when a new column is
            // created.
            if (DataGridColumns.ContainsKey(column))
            {
                return DataGridColumns[column];
            }
            else
            {
                DataGridColumn dgc = new DataGridColumn();
                // Example: with "id" and "name" already present, a new "date" column gets
                // ColumnNumber 2.
                dgc.ColumnNumber = DataGridColumns.Count;

                dgc.Alias = alias;
                dgc.ColumnName = column;
                DataGridColumns.Add(column, dgc);
                return dgc;
            }
        }

        /// <summary>
        /// Gets the internal column number given a hidden column name.
        /// </summary>
        /// <param name="column">The hidden column name.</param>
        /// <returns></returns>
        private int getColumnNumber(string column)
        {
            // An unknown name is added as a new column whose alias is the name itself, so this
            // call can grow DataGridColumns.
            DataGridColumn dgc = generateColumnIfNotExists(column, column);
            return dgc.ColumnNumber;
        }
        #endregion Generic XML Input Methods

        #region Displaying the DataGrid

        /// <summary>
        /// Displays the DataGrid based on the columns and rows in memory.
        /// </summary>
        private void ShowDataGrid()
        {
            //Make sure the rows fit in our layout.
            while (dataGrid.RowDefinitions.Count < Rows.Count + 1)
            {
                // Row 0 holds the header labels and data row i sits at Grid row i + 1, so three
                // data rows need four row definitions; clearDataGrid already leaves one.
                dataGrid.RowDefinitions.Add(new RowDefinition());
            }

            //generate necessary columns and columns in-between.
            foreach (DataGridColumn dgc in DataGridColumns.Values)
            {
                // A column that already has a label keeps it, so labels and ColumnDefinitions are
                // added once per column, while cell borders are added for every row on each call.
                if (dgc.Label == null)
                {
                    Label label = new Label();
                    try
                    {
                        // FindResource throws when the key cannot be found, hence the catch; after
                        // the message box the label keeps its default style.
                        object temp = dataGrid.FindResource("HeaderStyleLabel");
                        if (temp is Style)
                        {
                            label.Style = (Style)temp;
                        }
                    }
                    catch (Exception e)
                    {
                        WPFMessageBox.Show("Unable to set the label style properly");
                    }
                    label.Content = dgc.Alias;
                    label.Name = dgc.ColumnName;
                    // The header goes in row 0 at the column's ColumnNumber, and a
                    // ColumnDefinition is added with it so the Grid has one column per label.
                    label.SetValue(Grid.ColumnProperty, dgc.ColumnNumber);
                    label.SetValue(Grid.RowProperty, 0);
                    dataGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    dataGrid.Children.Add(label);
                    dgc.Label = label;

                }

                // Each column gets one cell per data row, so the number of cells is columns times
                // rows.
                for (int i = 0; i < Rows.Count; i++)
                {
                    Border border = new Border();
                    border.BorderThickness = new Thickness(0.5);
                    border.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 240, 240, 240));
                    // Offset by one to skip the header row.
                    border.SetValue(Grid.RowProperty, i + 1);
                    border.SetValue(Grid.ColumnProperty, dgc.ColumnNumber);

                    TextBlock block = new TextBlock();
                    // Cells exist only for columns declared by column elements; an item attribute
                    // whose name matches no column stays in the row but has no cell.
                    block.Text = Rows[i].GetValue(dgc.ColumnName);
                    DataGridItem item = Rows[i].GetDataGridItem(dgc.ColumnName);
                    // The DataContext lets the mouse handlers get the item back from the
                    // TextBlock, and TxtBlock lets updateSelection go from the item to the
                    // TextBlock and its Border's grid position.
                    block.DataContext = item;
                    item.TxtBlock = block;
                    block.MouseDown += new MouseButtonEventHandler(block_MouseDown);
                    block.MouseMove += new MouseEventHandler(block_MouseMove);
                    block.MouseUp += new MouseButtonEventHandler(block_MouseUp);
                    border.Child = block;

                    dataGrid.Children.Add(border);
                }
            }
            // Hides the loading panel that updateDataGrid showed.
            loadingPanel.Visibility = Visibility.Hidden;
            dataGrid.Visibility = Visibility.Visible;
        }

        #endregion

        #region Row Selection

        void block_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Ends drag mode when the left button is released; the start and stop items stay set,
            // so Selection still returns the rectangle.
            if (e.LeftButton == MouseButtonState.Released)
            {
                endSelectionMode();
            }
        }

        private void updateSelection()
        {
            // Both items must be non-null, and their TextBlocks must sit inside the Borders
            // created in ShowDataGrid, since grid positions are read from those Borders.
            TextBlock start = DragStartDataGridItem.TxtBlock;
            TextBlock stop = DragStopDataGridItem.TxtBlock;

            Border startBorder = (Border)start.Parent;
            Border stopBorder = (Border)stop.Parent;

            int startCol = (int)startBorder.GetValue(Grid.ColumnProperty);
            int startRow = (int)startBorder.GetValue(Grid.RowProperty);
            int stopCol = (int)stopBorder.GetValue(Grid.ColumnProperty);
            int stopRow = (int)stopBorder.GetValue(Grid.RowProperty);

            // Turns the two corners into a rectangle whatever the drag direction. Example: start
            // at column 2 row 5 and stop at column 0 row 3 give column 0, row 3, column span 3 and
            // row span 3.
            int minCol = Math.Min(startCol, stopCol);
            int maxCol = Math.Max(startCol, stopCol);
            int minRow = Math.Min(startRow, stopRow);
            int maxRow = Math.Max(startRow, stopRow);

            SelectionBorder.SetValue(Grid.ColumnProperty, minCol);
            SelectionBorder.SetValue(Grid.RowProperty, minRow);
            SelectionBorder.SetValue(Grid.ColumnSpanProperty, maxCol - minCol + 1);
            SelectionBorder.SetValue(Grid.RowSpanProperty, maxRow - minRow + 1);
            SelectionBorder.Visibility = Visibility.Visible;

            // Scrolls so the moving corner stays visible while dragging past the edge.
            stop.BringIntoView();
        }

        /// <summary>
        /// the highlighted/selected cells in the datagrid...but in a more abstract form, returned as "GridSelection" for easy
        ///  handling 
        /// </summary>
        public GridSelection Selection
        {
            get
            {
                // Null means nothing has been selected since the last clear.
                if (DragStopDataGridItem == null || DragStartDataGridItem == null)
                {
                    return null;
                }

                List<string> columns = new List<string>();
                bool start = false;
                // Walks the columns in dictionary enumeration order and collects everything from
                // whichever selected column comes first to the other one, inclusive. Example:
                // columns A, B, C, D with start at D and stop at B: B is met first, C is added,
                // and D ends the walk, giving B, C, D.
                foreach (DataGridColumn dgc in DataGridColumns.Values)
                {
                    if (start)
                    {
                        columns.Add(dgc.ColumnName);
                        if (dgc.ColumnName == DragStopDataGridItem.Column)
                        {
                            break;
                        }
                        else if (dgc.ColumnName == DragStartDataGridItem.Column)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (dgc.ColumnName == DragStopDataGridItem.Column || dgc.ColumnName == DragStartDataGridItem.Column)
                        {
                            columns.Add(dgc.ColumnName);
                            start = true;
                            // Start and stop in the same column yield just that column.
                            if (DragStopDataGridItem.Column == DragStartDataGridItem.Column)
                            {
                                break;
                            }
                        }
                    }
                }

                GridSelection gs = new GridSelection();

                foreach (string column in columns)
                {
                    gs.AddColumn(column, DataGridColumns[column].Alias);
                }

                // RowNumber is the index in Rows, one less than the Grid row, so Rows[row] below
                // picks the data row directly.
                int minRow = Math.Min(DragStartDataGridItem.Row.RowNumber, DragStopDataGridItem.Row.RowNumber);
                int maxRow = Math.Max(DragStartDataGridItem.Row.RowNumber, DragStopDataGridItem.Row.RowNumber);

                for (int row = minRow; row <= maxRow; row++)
                {
                    GridSelectionRow gsr = new GridSelectionRow();
                    DataGridRow dgRow = Rows[row];
                    foreach (string column in columns)
                    {
                        gsr.SetValue(column, dgRow.GetValue(column));
                    }
                    gs.AddRow(gsr);
                }

                return gs;
            }
        }

        /// <summary>
        /// Creates a GridSelection that contains the entire contents of the Grid regardless
        /// of what is selected.  
        /// </summary>
        public GridSelection AllDataSelection
        {
            get
            {
                // Takes every column and every row regardless of the current selection; with no
                // data it returns a GridSelection with no columns and no rows.
                List<string> columns = new List<string>();

                foreach (DataGridColumn dgc in DataGridColumns.Values)
                {
                    columns.Add(dgc.ColumnName);
                }

                GridSelection gs = new GridSelection();

                foreach (string column in columns)
                {
                    gs.AddColumn(column, DataGridColumns[column].Alias);
                }

                foreach (DataGridRow dgRow in Rows)
                {
                    GridSelectionRow gsr = new GridSelectionRow();
                    foreach (string column in columns)
                    {
                        gsr.SetValue(column, dgRow.GetValue(column));
                    }
                    gs.AddRow(gsr);
                }

                return gs;
            }
        }


        /// <summary>
        /// Selects all the cells in the DataGrid.
        /// </summary>
        public void SelectAll()
        {
            // With no rows nothing changes. Otherwise the first and last columns in enumeration
            // order, with the first and last rows, become the corners, and updateSelection draws
            // the rectangle over the whole table.
            if (Rows.Count > 0)
            {
                DataGridColumn start = null;
                DataGridColumn stop = null;
                foreach (DataGridColumn dgc in DataGridColumns.Values)
                {
                    if (start == null)
                    {
                        start = dgc;
                    }
                    stop = dgc;
                }
                DragStartDataGridItem = Rows[0].GetDataGridItem(start.ColumnName);
                DragStopDataGridItem = Rows[Rows.Count - 1].GetDataGridItem(stop.ColumnName);
                updateSelection();
            }
        }

        #endregion

        #region Eventhandling for toolbar/context menu

        private void SelectAllMenuClick(object sender, RoutedEventArgs e)
        {
            SelectAll();
        }

        private void CopyMenuClick(object sender, RoutedEventArgs e)
        {
            CopySelection();
        }

        private void ExportSelectionToCommaDelimitedMenuClick(object sender, RoutedEventArgs e)
        {
            ExportSelectionToCommaDelimited();
        }

        private void ExportSelectionToTabDelimitedMenuClick(object sender, RoutedEventArgs e)
        {
            ExportSelectionToTabDelimited();
        }

        private void ExportAllToCommaDelimitedMenuClick(object sender, RoutedEventArgs e)
        {
            ExportAllToCommaDelimited();
        }

        private void ExportAllToTabDelimitedMenuClick(object sender, RoutedEventArgs e)
        {
            ExportAllToTabDelimited();
        }

        #region Shortcut Exporting and copying methods on the datagrid.

        public void ExportAllToTabDelimited()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            // The same csv filter is offered for tab-delimited and comma-delimited output; the
            // chosen file name is passed on as given.
            saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;

            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Exports every row and column through AllDataSelection, not the highlighted
                // cells.
                AllDataSelection.ExportTabDelimitedToFile(saveFileDialog1.FileName);
            }
        }

        public void ExportAllToCommaDelimited()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;

            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AllDataSelection.ExportCommaDelimitedToFile(saveFileDialog1.FileName);
            }
        }

        public void CopySelection()
        {
            // Selection is rebuilt from the current corners each time it is read; with no
            // selection nothing is copied.
            GridSelection selection = Selection;
            if (selection != null)
            {
                selection.CopyTabDelimited();
            }
        }

        public void ExportSelectionToTabDelimited()
        {
            // Configure save file dialog box
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;

            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Selection is read after the dialog closes; ContextMenu_Loaded disables
                // ExportSelectionMenu while Selection is null.
                Selection.ExportTabDelimitedToFile(saveFileDialog1.FileName);
            }
        }

        public void ExportSelectionToCommaDelimited()
        {
            // Configure save file dialog box
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;

            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Selection.ExportCommaDelimitedToFile(saveFileDialog1.FileName);
            }
        }

        #endregion

        #endregion

        #region Eventhandling for mouse events in the TextBlocks

        void block_MouseMove(object sender, MouseEventArgs e)
        {
            // Moving over a cell with the left button held extends the selection; moving without
            // it ends drag mode.
            if (sender is TextBlock)
            {
                TextBlock block = (TextBlock)sender;

                if (block.DataContext is DataGridItem)
                {
                    DataGridItem item = (DataGridItem)block.DataContext;
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        if (DragSelectionOn)
                        {
                            // Redraws only when the pointer enters a different cell, not on every
                            // move within the same cell.
                            if (DragStopDataGridItem != item)
                            {
                                DragStopDataGridItem = item;
                                updateSelection();
                            }
                        }
                        else
                        {
                            // Starts a new selection at this cell when the button is already held
                            // but no drag is in progress, for example after a press outside any
                            // cell.
                            DragSelectionOn = true;
                            DragStartDataGridItem = item;
                            DragStopDataGridItem = item;
                            updateSelection();
                        }
                    }
                    else
                    {
                        endSelectionMode();
                    }
                }
            }
        }

        private void endSelectionMode()
        {
            DragSelectionOn = false;
        }

        /// <summary>
        /// A left press starts a new one-cell selection at this cell, replacing any earlier one.
        /// </summary>
        void block_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && sender is TextBlock)
            {
                TextBlock block = (TextBlock)sender;
                if (block.DataContext is DataGridItem)
                {
                    DataGridItem item = (DataGridItem)block.DataContext;
                    DragSelectionOn = true;
                    DragStartDataGridItem = item;
                    DragStopDataGridItem = item;
                    updateSelection();
                }
            }
        }

        #endregion

        /// <summary>
        /// Clears the DataGrid and resets it to an empty state.
        /// </summary>
        private void clearDataGrid()
        {
            // Hides the rectangle and clears both corners, so Selection returns null until the
            // user selects again.
            SelectionBorder.Visibility = Visibility.Hidden;
            DragSelectionOn = false;
            DragStartDataGridItem = null;
            DragStopDataGridItem = null;
            dataGrid.Children.Clear();
            // Children.Clear also removed SelectionBorder, which lives in the same Grid, so it is
            // put back for updateSelection to reuse.
            dataGrid.Children.Add(SelectionBorder);
            dataGrid.ColumnDefinitions.Clear();
            dataGrid.RowDefinitions.Clear();
            // Keeps the header row definition; ShowDataGrid adds one more for each data row.
            dataGrid.RowDefinitions.Add(new RowDefinition());
            DataGridColumns.Clear();
            Rows.Clear();
        }

        #region Processing the received data

        /// <summary>
        /// Once data is received, it has to be processed into columns and rows.
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <param name="objectToSendBack"></param>
        private void processData(XmlTextReader xmlReader, object objectToSendBack)
        {
            #region Processing the xml
            // Reads nodes until the end of the stream. A column element defines a column from
            // display_name, the shown header, and attribute_name, the hidden key. An item element
            // becomes a row with one DataGridItem per attribute.
            xmlReader.MoveToFirstAttribute();
            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "column")
                {
                    string column_header = xmlReader.GetAttribute("display_name");
                    string column_name = xmlReader.GetAttribute("attribute_name");
                    generateColumnAlias(column_name, column_header);
                }
                else if (xmlReader.Name == "item")
                {
                    // The row number comes from Rows.Count, so it matches the row's position in
                    // the list.
                    DataGridRow dgRow = new DataGridRow(Rows.Count);
                    for (int j = 0; j < xmlReader.AttributeCount; j++)
                    {
                        // Leaves the reader on the row's last attribute; the Read call below then
                        // moves on to the next node.
                        xmlReader.MoveToAttribute(j);

                        string attributeName = xmlReader.Name;
                        string attributeValue = xmlReader.Value;

                        dgRow.AddDataItem(new DataGridItem(attributeName,attributeValue));
                    }
                    Rows.Add(dgRow);
                }
                xmlReader.Read();
            }
            #endregion Processing the xml
            // The grid is built through this control's Dispatcher, so changes to the visual tree
            // run on the thread that owns the control; parsing has already filled the columns and
            // rows by the time it runs.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Globals.NoArgumentDelegate(ShowDataGrid));
        }

        #region UI Specific EventHandling

        private void ContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            //Make it so the "save selection" option is only available when something is selected.
            if (Selection == null)
            {
                // Checked each time the context menu loads, so ExportSelectionMenu is enabled only
                // while a selection exists.
                this.ExportSelectionMenu.IsEnabled = false;
            }
            else
            {
                this.ExportSelectionMenu.IsEnabled = true;
            }
        }

        private void CustomCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Copies the selection as tab-delimited text through GridSelection.CopyTabDelimited.
            this.CopySelection();
        }

        // Check whether there is any selected row for copy to work
        private void CustomCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Lets WPF disable the CustomCopy command, and anything bound to it, while nothing is
            // selected.
            if (Selection == null)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }

        #endregion UI Specific EventHandling

        #endregion Processing the received data

        #endregion
    }
}
