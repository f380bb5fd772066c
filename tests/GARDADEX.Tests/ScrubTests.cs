/*
 * Tests the carrier scrub screen: opening CSV files into workbooks with typed cells, sorting,
 * finding, moving duplicate rows, the append wizard and merge, and how typed values compare. Each
 * test writes its CSV into a temp folder, shows the scrub control in a form host and drives its
 * buttons and dialogs by control name. Results are read back from the workbook objects and from
 * each sheet's grid. Dialogs opened by a click are fetched from the application's open forms. The
 * class is in the "Server" collection, so xUnit does not run it alongside other classes in that
 * collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SelneRen.Gardadex.GeneralPurposeClasses;
using SelneRen.Gardadex.Stats.CarrierScrub;
using SelneRen.Gardadex.Stats.CarrierScrub.FieldTypes;
using SelneRen.Gardadex.UI;
using Xunit;
using static GARDADEX.Tests.ServerFixture;

namespace GARDADEX.Tests
{
    [Collection("Server")]
    public class ScrubTests
    {
        private ServerFixture fixture;

        public ScrubTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Searches the control tree depth first for an enabled control of type T with this text.
        /// Disabled matches are skipped, but their children are still searched, and the first match
        /// in Controls order wins.
        /// </summary>
        private static T FindByText<T>(Control parent, string text) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                if (control is T && control.Text == text && control.Enabled)
                {
                    return (T)control;
                }
                T found = FindByText<T>(control, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static T OpenForm<T>() where T : Form
        {
            // The host form shown by ShowScrub already counts as open, so this wait is met at
            // once, and the dialog must already be open by then. The result is the first
            // undisposed form of type T, or null.
            ServerFixture.WaitFor(delegate { return Application.OpenForms.Count > 0; });
            foreach (Form form in Application.OpenForms)
            {
                if (form is T && !form.IsDisposed)
                {
                    return (T)form;
                }
            }
            return null;
        }

        private static string WriteCsv(string name, string text)
        {
            // Files go into one shared temp subfolder and are overwritten on each run. The file
            // name without its extension becomes the workbook name, so "store" gives workbook
            // "store".
            string dir = Path.Combine(Path.GetTempPath(), "gardadex-scrub-tests");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name + ".csv");
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// Shows the scrub screen in a form host as the Stats tab does, with the given files open.
        /// </summary>
        private static CarrierScrub ShowScrub(GardadexFormHost host, params string[] files)
        {
            CarrierScrub scrub = new CarrierScrub();
            scrub.Dock = DockStyle.Fill;
            host.Size = new System.Drawing.Size(800, 600);
            host.Controls.Add(scrub);
            host.Show();
            foreach (string file in files)
            {
                scrub.OpenFile(file);
            }
            // DoEvents runs the window messages queued by showing the host and opening the files
            // before the test reads the grid.
            Application.DoEvents();
            return scrub;
        }

        private static WorkSheet Sheet(WorkBook wb, string name)
        {
            // Sheets are looked up by name. The duplicates test waits on this returning null until
            // the new sheet exists.
            return (WorkSheet)wb.WorkSheets[name];
        }

        private static string[] GridColumn(WorkSheet ws, int column)
        {
            // The sheet's grid is the first control on its tab page. Each cell is cast to string,
            // so a non-string value would throw, and an empty cell gives null.
            DataGridView grid = (DataGridView)ws.TabPage.Controls[0];
            string[] values = new string[grid.Rows.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (string)grid.Rows[i].Cells[column].Value;
            }
            return values;
        }

        [Fact]
        public void OpenedFileShowsItsColumnsRowsAndTypedCellsAndReopensFromRecentFiles()
        {
            // The first row quotes a last-comma-first name and a dollar amount with a thousands
            // comma. The second row leaves Plan empty.
            string file = WriteCsv("store", "Customer Name,MDN,Commission,Status,Plan\r\n" +
                "\"Smith, John\",(555) 123-4567,\"$1,200.00\",paid,Unlimited\r\n" +
                "Jane Doe,555.987.6543,$35.50,nonpaid,\r\n");
            using (GardadexFormHost host = new GardadexFormHost())
            {
                CarrierScrub scrub = ShowScrub(host, file);
                WorkBook wb = scrub.WorkBook;
                Assert.Equal("store", wb.WorkbookName);
                Assert.Equal(new string[] { "Customer Name", "MDN", "Commission", "Status", "Plan" }, wb.Columns);
                WorkSheet ws = Sheet(wb, "worksheet1");
                Assert.Equal(2, ws.WorksheetData.Count);
                WorkbookRow first = ws.GetRow(0);
                // Cells are typed by column. The name's part before the comma is the last name,
                // MDN keeps only its digits, and Commission drops the dollar sign and comma to
                // give 1200.00. Plan stays a plain string, and its empty cell is null.
                Assert.Equal("Smith", ((NameObject)first.GetValue("Customer Name")).LastName);
                Assert.Equal("5551234567", ((NumericOnly)first.GetValue("MDN")).CleanNumber);
                Assert.Equal("1200.00", ((Dollar)first.GetValue("Commission")).CleanDollar);
                Assert.Equal("paid", ((PaymentStatus)first.GetValue("Status")).Status);
                Assert.Equal("Unlimited", first.GetValue("Plan"));
                Assert.Null(ws.GetRow(1).GetValue("Plan"));
                // The grid shows each cell's original text, not its parsed parts.
                Assert.Equal(new string[] { "Smith, John", "Jane Doe" }, GridColumn(ws, 0));

                // Opening a file adds it to the recent button's context menu. Clicking that entry
                // opens the file again as a second workbook tab named workbook1 with the same two
                // rows.
                MenuItem recent = Find<AquaButton>(scrub, "recentButton").ContextMenu.MenuItems[0];
                Assert.Contains(file, recent.Text);
                recent.PerformClick();
                Assert.Equal(2, Find<TabControl>(scrub, "workbookTabs").TabPages.Count);
                Assert.Equal("workbook1", scrub.WorkBook.WorkbookName);
                Assert.Equal(2, Sheet(scrub.WorkBook, "worksheet1").WorksheetData.Count);
            }
        }

        [Fact]
        public void SortUiSortsTheSheetOnTwoColumns()
        {
            string file = WriteCsv("sort", "Store,Amount\r\nB,10\r\nA,9\r\nB,2\r\nA,100\r\n");
            using (GardadexFormHost host = new GardadexFormHost())
            {
                CarrierScrub scrub = ShowScrub(host, file);
                Find<AquaButton>(scrub, "sortButton").PerformClick();
                SortUI sort = OpenForm<SortUI>();
                Find<ComboBox>(sort, "sortColumn1").SelectedItem = "Store";
                Find<ComboBox>(sort, "sortColumn2").SelectedItem = "Amount";
                Find<RadioButton>(sort, "sortOrderDesc2").Checked = true;
                // Store ascending, then Amount descending.
                Find<Button>(sort, "OKButton").PerformClick();

                WorkSheet ws = Sheet(scrub.WorkBook, "worksheet1");
                // The grid updates after OK, so the test waits for the first amount. Amounts sort
                // as numbers: within A, 100 comes before 9, which descending text order would
                // reverse, and within B, 10 comes before 2.
                Assert.True(ServerFixture.WaitFor(delegate { return GridColumn(ws, 1)[0] == "100"; }));
                Assert.Equal(new string[] { "A", "A", "B", "B" }, GridColumn(ws, 0));
                Assert.Equal(new string[] { "100", "9", "10", "2" }, GridColumn(ws, 1));
            }
        }

        [Fact]
        public void FindWrapsAndSearchesTheFirstCell()
        {
            string file = WriteCsv("find", "Fruit,Count\r\napple,1\r\nbanana,2\r\ncherry,3\r\n");
            using (GardadexFormHost host = new GardadexFormHost())
            {
                CarrierScrub scrub = ShowScrub(host, file);
                // Focus starts at row 1, column 0, so the search begins below the only match.
                scrub.SetCurrentFocus(1, 0);
                Find<AquaButton>(scrub, "findButton").PerformClick();
                FindRowDialog find = OpenForm<FindRowDialog>();
                // Upper case is typed against a lower-case cell, so matching ignores case.
                Find<TextBox>(find, "searchTextBox").Text = "APPLE";
                List<string> shown = ServerFixture.CloseMessageBoxes(delegate
                {
                    Find<Button>(find, "FindButton").PerformClick();
                });
                // Past the last row the search shows a wrap message and starts again from the top.
                // It finds row 0, column 0, so the very first cell is searched, and no "No Matches
                // Found" message appears.
                Assert.Contains("Reached end of worksheet, wrapping", shown);
                Assert.DoesNotContain("No Matches Found", shown);

                WorkBook wb;
                WorkSheet ws;
                int row, column;
                scrub.GetCurrentFocus(out wb, out ws, out row, out column);
                Assert.Equal(0, row);
                Assert.Equal(0, column);
                find.Close();
            }
        }

        [Fact]
        public void FindDuplicatesMovesMatchingRowsToANewSheet()
        {
            // The first and third MDN hold the same digits in different formats, so they count as
            // duplicates.
            string file = WriteCsv("dups", "MDN,Rep\r\n5551234567,Ann\r\n5559999999,Bob\r\n(555) 123-4567,Cy\r\n");
            using (GardadexFormHost host = new GardadexFormHost())
            {
                CarrierScrub scrub = ShowScrub(host, file);
                Find<AquaButton>(scrub, "findDuplicatesButton").PerformClick();
                FindDuplicates duplicates = OpenForm<FindDuplicates>();
                ListBox columns = Find<ListBox>(duplicates, "columnsListBox");
                columns.SetSelected(columns.Items.IndexOf("MDN"), true);
                // The text typed into matchworksheet names the sheet that receives the matching
                // rows.
                Find<ComboBox>(duplicates, "matchworksheet").Text = "Matches";
                Find<Button>(duplicates, "FindButton").PerformClick();

                WorkBook wb = scrub.WorkBook;
                // The new sheet appears after the click returns, so the test waits until it exists
                // and has a tab page.
                Assert.True(ServerFixture.WaitFor(delegate { return Sheet(wb, "Matches") != null && Sheet(wb, "Matches").TabPage != null; }));
                Assert.Equal(new string[] { "worksheet1", "Matches" }, wb.WorksheetNames);
                // Both duplicate rows move to the new sheet in their original order, and only the
                // unmatched row stays behind.
                Assert.Equal(new string[] { "Ann", "Cy" }, GridColumn(Sheet(wb, "Matches"), 1));
                Assert.Equal(new string[] { "Bob" }, GridColumn(Sheet(wb, "worksheet1"), 1));
            }
        }

        [Fact]
        public void AppendWizardMatchesAnyPairAndMergeCanRequireAll()
        {
            string store = WriteCsv("append-store", "MDN,ESN,Customer\r\n5551234567,11111111111,Ann\r\n" +
                "5552223333,22222222222,Bob\r\n5554445555,33333333333,Cy\r\n");
            string carrier = WriteCsv("append-carrier", "Phone,Serial,Commission\r\n" +
                "(555) 123-4567,11111111111,$10.00\r\n(555) 000-0000,22222222222,$20.00\r\n");
            using (GardadexFormHost host = new GardadexFormHost())
            {
                CarrierScrub scrub = ShowScrub(host, store, carrier);
                // Tab 0 is the store workbook, which is the one data is appended to.
                Find<TabControl>(scrub, "workbookTabs").SelectedIndex = 0;
                WorkSheet storeSheet = Sheet(scrub.WorkBook, "worksheet1");
                Find<AquaButton>(scrub, "appendButton").PerformClick();
                AppendScrubData append = OpenForm<AppendScrubData>();
                WizardForm wizard = Find<WizardForm>(append, "AppendVisionDataWizardControl");
                Button next = Find<Button>(append, "nextButton");
                Assert.Contains("append data to worksheet1", Find<Label>(append, "descriptionLabel").Text);

                // Page 1 stays until a sheet is chosen; the store's own sheet is disabled.
                Assert.Contains("Please choose a worksheet before continuing", ServerFixture.CloseMessageBoxes(delegate { next.PerformClick(); }));
                Assert.Equal(0, wizard.PageIndex);
                // The store's own worksheet1 radio is disabled, and FindByText skips disabled
                // controls, so this checks the carrier file's sheet of the same name.
                FindByText<RadioButton>(append, "worksheet1").Checked = true;
                next.PerformClick();

                // Page 2 is built when shown; a checked column without its partner gives one message.
                FindByText<CheckBox>(append, "MDN").Checked = true;
                List<string> shown = ServerFixture.CloseMessageBoxes(delegate { next.PerformClick(); });
                Assert.Equal(new string[] { "Please select a corresponding column to match MDN" }, shown.ToArray());
                Assert.Equal(1, wizard.PageIndex);
                ComboBox[] partners = new ComboBox[2];
                FindByText<CheckBox>(append, "ESN").Checked = true;
                int found = 0;
                // One partner combo appears for each checked column. The test takes the first as
                // the MDN partner and the second as the ESN partner, and a third combo would
                // overflow the array.
                foreach (Control control in Find<Panel>(append, "ContentPanel").Controls)
                {
                    if (control is ComboBox)
                    {
                        partners[found++] = (ComboBox)control;
                    }
                }
                partners[0].SelectedItem = "Phone";
                partners[1].SelectedItem = "Serial";
                // With ANY, a row matches when at least one column pair matches.
                FindByText<RadioButton>(append, "Match ANY Selected Criteria").Checked = true;
                next.PerformClick();

                // The last page picks which carrier columns to copy in, and after it the button
                // reads Finish.
                FindByText<CheckBox>(append, "Commission").Checked = true;
                next.PerformClick();
                Assert.Equal("Finish", next.Text);
                next.PerformClick();

                // Commission is added as the fourth column (index 3). Row 0 matches on phone and
                // serial and gets $10.00. Row 1 matches on serial only and gets $20.00. Row 2
                // matches neither and stays null.
                Assert.True(ServerFixture.WaitFor(delegate { return storeSheet.Parent.HasColumn("Commission") && GridColumn(storeSheet, 3)[0] != null; }));
                Assert.Equal(new string[] { "$10.00", "$20.00", null }, GridColumn(storeSheet, 3));

                WorkSheet again = Sheet(scrub.OpenFile(store), "worksheet1");
                Hashtable pairs = new Hashtable();
                pairs.Add("MDN", "Phone");
                pairs.Add("ESN", "Serial");
                // The store file is opened again and merged with the fourth argument true, so
                // every pair must match. Row 0 matches both and gets $10.00, while row 1 matches
                // only on serial and gets nothing. Worksheet2 is the carrier sheet chosen in the
                // wizard.
                scrub.MergeScrubData(again, append.Worksheet2, pairs, true, new List<string>(new string[] { "Commission" }));
                Assert.Equal("$10.00", again.GetRow(0).GetValue("Commission").ToString());
                Assert.Null(again.GetRow(1).GetValue("Commission"));
            }
        }

        [Fact]
        public void TypedValuesCompareByWhatTheyHold()
        {
            // Dollar values compare by amount after the dollar sign and commas are removed: 1200
            // is greater than 950, $5 equals 5.00, and "n/a" sorts below a real amount.
            Assert.True(WorkSheet.CompareValues(new Dollar("$1,200.00"), new Dollar("$950")) > 0);
            Assert.Equal(0, WorkSheet.CompareValues(new Dollar("$5"), new Dollar("5.00")));
            Assert.True(WorkSheet.CompareValues(new Dollar("n/a"), new Dollar("$1")) < 0);
            // NumericOnly values compare by their digits alone, so two formats of one number are
            // equal.
            Assert.Equal(0, WorkSheet.CompareValues(new NumericOnly("(555) 123-4567"), new NumericOnly("555.123.4567")));
            Assert.True(WorkSheet.CompareValues(new NameObject("Smith, John", NameObject.FullNameTypeEnum.LastCmFirst),
                new NameObject("Adams, Zed", NameObject.FullNameTypeEnum.LastCmFirst)) > 0);
            // A name with no separator goes whole into the first part its type picks: FirstName
            // for FirstSpLast and LastName for LastCmFirst.
            Assert.Equal("Cher", new NameObject("Cher", NameObject.FullNameTypeEnum.FirstSpLast).FirstName);
            Assert.Equal("Cher", new NameObject("Cher", NameObject.FullNameTypeEnum.LastCmFirst).LastName);
            // Plain strings compare as numbers when both are numeric (9 sorts before 10). A number
            // sorts before text, text ignores case, and null sorts first.
            Assert.True(WorkSheet.CompareValues("9", "10") < 0);
            Assert.True(WorkSheet.CompareValues("10", "abc") < 0);
            Assert.Equal(0, WorkSheet.CompareValues("Verizon", "VERIZON"));
            Assert.True(WorkSheet.CompareValues(null, "a") < 0);
        }
    }
}
