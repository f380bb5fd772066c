using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using SelneRen.Gardadex.GeneralPurposeClasses;
using SelneRen.Gardadex.Shell;
using SelneRen.Gardadex.Stats;
using SelneRen.Gardadex.Stats.CommissionViewer;
using ShellLib;
using Xunit;

namespace GARDADEX.Tests
{
    /// <summary>
    /// Every class in the "Server" collection shares one ServerFixture, and with it one server and
    /// one seed document.
    /// </summary>
    [Collection("Server")]
    public class StatsTests
    {
        private ServerFixture fixture;

        /// <summary>
        /// xUnit builds a new instance for each test, so the synchronization context is installed
        /// on the test thread before every test.
        /// </summary>
        public StatsTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            ServerFixture.UseUiThread();
        }

        #region Helpers

        /// <summary>
        /// The first control of type T named name (any name when null) under parent.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches depth first: a child is tested before its own children, and a child that
            // does not match is searched all the way down before its next sibling. A null name
            // matches any control of type T. When nothing matches it returns null, unlike
            // ServerFixture.Find, which throws.
            foreach (Control control in parent.Controls)
            {
                T found = control is T && (name == null || control.Name == name) ? (T)control : Find<T>(control, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows control the way the shell shows a screen: filling a GardadexFormHost.
        /// </summary>
        private static GardadexFormHost Host(Control control)
        {
            // Disposing the returned host also disposes the docked screen, so callers wrap it in
            // using.
            GardadexFormHost host = new GardadexFormHost();
            host.Size = new Size(900, 700);
            control.Dock = DockStyle.Fill;
            host.Controls.Add(control);
            // Only a GardadexControl gets ParentForm; any other control is just docked.
            if (control is GardadexControl)
            {
                ((GardadexControl)control).ParentForm = host;
            }
            host.Show();
            return host;
        }

        /// <summary>
        /// Hands a dialog's Closed to the screen's handler, as the screen does before the main
        /// window shows the dialog (a WPF step that does not run here).
        /// </summary>
        private static void OnClosed(Form dialog, object screen, string handler)
        {
            // The handler is a private instance method found by name; a wrong name gives null, and
            // CreateDelegate then throws.
            MethodInfo method = screen.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            dialog.Closed += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), screen, method);
        }

        private static void SelectPeriod(CommissionPeriod periods, DateTime start)
        {
            // Leaves the first matching period selected. If none matches, the last index stays
            // selected and the exception is thrown.
            for (int i = 0; i < periods.Items.Count; i++)
            {
                periods.SelectedIndex = i;
                if (periods.StartDate == start)
                {
                    return;
                }
            }
            throw new ArgumentException("No period starts " + start);
        }

        /// <summary>
        /// Matches by prefix on column 1 and scans from row 0. Callers test for a result above 0,
        /// so a match in row 0 counts the same as none.
        /// </summary>
        private static int FindRow(FlexCell.Grid grid, string text)
        {
            for (int row = 0; row < grid.Rows; row++)
            {
                if (grid.Cell(row, 1).Text.StartsWith(text))
                {
                    return row;
                }
            }
            return -1;
        }

        /// <summary>
        /// Asks the report for the employee's November 2026 and waits for the employee's rows.
        /// </summary>
        private static FlexCell.Grid LoadReport(CommissionViewer viewer, string employee)
        {
            ManagedEmployees employees = Find<ManagedEmployees>(viewer, "comboBox1");
            CommissionPeriod periods = Find<CommissionPeriod>(viewer, "commissionPeriod");
            // Selecting only works once both lists are filled and the periods box is enabled.
            Assert.True(ServerFixture.WaitFor(delegate { return employees.Items.Count == 3 && periods.Items.Count > 0 && periods.Enabled; }));
            employees.SelectedItem = employee;
            SelectPeriod(periods, new DateTime(2026, 11, 1));
            FlexCell.Grid grid = Find<FlexCell.Grid>(viewer, "grid1");
            Find<Button>(viewer, "OKButton").PerformClick();
            // The Final Pay row appears last, once the report for that employee has loaded.
            Assert.True(ServerFixture.WaitFor(delegate { return FindRow(grid, employee + " Final Pay") > 0; }));
            return grid;
        }

        private XmlElement Stats(string path)
        {
            // Returns null when no node matches. It reads the document without taking the lock.
            return (XmlElement)fixture.Server.Data.SelectSingleNode("/seed/stats/" + path);
        }

        #endregion

        [Fact]
        public void StatsTabShowsTheMenuAndOpensTheCommissionReport()
        {
            StatsShell shell = new StatsShell();
            using (GardadexFormHost host = Host(shell))
            {
                Panel content = Find<Panel>(shell, "contentPanel");
                // The shell opens the commission report by default, after a delay, into
                // contentPanel.
                Assert.True(ServerFixture.WaitFor(delegate { return content.Controls.Count == 1 && content.Controls[0] is CommissionViewer; }));
                StatsTabs tabs = Find<StatsTabs>(shell, "statsTabs");
                Assert.Equal(0, tabs.CurrentlySelectedTab);
                Assert.Same(tabs.CurrentMenu, Find<QuickJump>(shell, "quickJump").CurrentMenu);
                Assert.Equal("Commission Report", tabs.CurrentMenu.MenuItems[0].Text);
                Assert.Equal("Sales Summary", tabs.CurrentMenu.MenuItems[1].Text);

                // The manager sees all five top entries, in the menu's order.
                tabs.SetCurrentTabByKey(5, false);
                Assert.Equal(4, tabs.CurrentlySelectedTab);

                // A sub-entry opens its screen in place of the one shown.
                Control first = content.Controls[0];
                tabs.SetCurrentTabByKey(1, false);
                // Clicking the sub-entry must dispose the screen it replaces, not just hide it.
                tabs.CurrentMenu.MenuItems[0].PerformClick();
                Assert.True(first.IsDisposed);
                Assert.IsType<CommissionViewer>(content.Controls[0]);
            }
        }

        [Fact]
        public void CommissionReportAppliesTheEmployeesTierAndFinalizes()
        {
            CommissionViewer viewer = new CommissionViewer(Globals.Token);
            try
            {
                using (GardadexFormHost host = Host(viewer))
                {
                    // Main Street's Agency report (Bob's sale) leaves Finalize disabled: Finalize
                    // posts the Retail tab's employee and period.
                    Button finalize = Find<Button>(viewer, "finalizeButton");
                    ManagedStores stores = Find<ManagedStores>(viewer, null);
                    CommissionPeriod agencyPeriods = Find<CommissionPeriod>(viewer, "commissionPeriod2");
                    TabControl tabs = Find<TabControl>(viewer, "tabControl1");
                    // Finalize becomes visible only after the viewer has loaded its stores and
                    // agency periods.
                    Assert.True(ServerFixture.WaitFor(delegate { return finalize.Visible && stores.Enabled && agencyPeriods.Enabled && agencyPeriods.Items.Count > 0; }));
                    SelectPeriod(agencyPeriods, new DateTime(2026, 11, 1));
                    tabs.SelectedIndex = 1;
                    Find<Button>(viewer, "OK_Button2").PerformClick();
                    Assert.True(ServerFixture.WaitFor(delegate { return FindRow(Find<FlexCell.Grid>(viewer, "grid1"), "Bob Seller Final Pay") > 0; }));
                    tabs.SelectedIndex = 0;
                    Assert.False(finalize.Enabled);

                    FlexCell.Grid grid = LoadReport(viewer, "Carol Seller");
                    // Carol's id is 3. The dates cover the whole of November, with the space
                    // encoded as + and the colon as %3a.
                    Assert.Contains("stats/commission_viewer.php?employee_id=3&commission_mode_id=1&start_date=2026-11-01+00%3a00%3a00&end_date=2026-11-30+23%3a59%3a59",
                        fixture.Server.Received.ToArray());
                    // Column 8 of sale 1002's row holds the product name.
                    Assert.Equal("Tablet 8", grid.Cell(FindRow(grid, "1002"), 8).Text);
                    // Profits of 129.99 + 14.99: past the first tier's 500, scaled by Carol's 25%.
                    int commission = FindRow(grid, "Commission ");
                    Assert.Equal("Commission 15%", grid.Cell(commission, 1).Text);
                    Assert.Equal("21.75", grid.Cell(commission, 5).Text);
                    Assert.Equal("21.75", grid.Cell(FindRow(grid, "Carol Seller Final Pay"), 5).Text);

                    // Finalizing asks for confirmation first, which is answered with OK.
                    AquaButtonClick(viewer, "finalizeButton");
                    Assert.True(ServerFixture.WaitFor(delegate { return FindRow(grid, "Carol Seller Finalized") > 0; }));
                    XmlElement finalized = Stats("finalizations/finalized[@employee_id='3']");
                    Assert.Equal("15", finalized.GetAttribute("tier_percent"));
                    Assert.Equal("21.75", finalized.GetAttribute("total_profits"));
                    // Final Pay keeps the same value after finalizing.
                    Assert.Equal("21.75", grid.Cell(FindRow(grid, "Carol Seller Final Pay"), 5).Text);
                }
            }
            finally
            {
                // XmlElement.RemoveAll drops the attributes of finalizations as well as its
                // children.
                lock (fixture.Server.Data)
                {
                    Stats("finalizations").RemoveAll();
                }
            }
        }

        /// <summary>
        /// AnswerMessageBoxes collects every non-null private string field of each box it sees, so
        /// Assert.Single requires exactly one such text across everything the click showed.
        /// </summary>
        private static void AquaButtonClick(Control screen, string name)
        {
            Button button = Find<Button>(screen, name);
            Assert.True(button.Enabled);
            List<string> asked = ServerFixture.AnswerMessageBoxes("OK", delegate { button.PerformClick(); });
            Assert.Single(asked);
        }

        [Fact]
        public void OpenTierWithPercentageOver100StillDraws()
        {
            XmlElement bob = Stats("commission_employee[@employee_id='2']");
            XmlElement period = Stats("commission_period");
            // Saved before the change so that finally can restore it.
            string tiers = period.GetAttribute("tier_string");
            lock (fixture.Server.Data)
            {
                // A 150% employee with a single open 12% tier must not make the report raise an
                // error box.
                bob.SetAttribute("tier_percentage", "150");
                period.SetAttribute("tier_string", "1;0;12;");
            }
            CommissionViewer viewer = new CommissionViewer(Globals.Token);
            try
            {
                using (GardadexFormHost host = Host(viewer))
                {
                    List<string> shown = ServerFixture.CloseMessageBoxes(delegate { LoadReport(viewer, "Bob Seller"); });
                    Assert.Empty(shown);
                    Assert.True(FindRow(Find<FlexCell.Grid>(viewer, "grid1"), "Commission 12%") > 0);
                }
            }
            finally
            {
                lock (fixture.Server.Data)
                {
                    // tier_percentage is reset to a fixed 100, while tier_string goes back to the
                    // value saved above.
                    bob.SetAttribute("tier_percentage", "100");
                    period.SetAttribute("tier_string", tiers);
                }
            }
        }

        [Fact]
        public void PeriodAdjustmentForTheFirstEmployeeIsSaved()
        {
            // The viewer is never shown; it only receives the dialog's Closed through its private
            // handler.
            CommissionViewer viewer = new CommissionViewer(Globals.Token);
            using (AdjustmentEntry entry = new AdjustmentEntry(0))
            {
                OnClosed(entry, viewer, "adjEntry_Closed");
                entry.Show();
                ManagedEmployees employees = Find<ManagedEmployees>(entry, null);
                Assert.True(ServerFixture.WaitFor(delegate { return employees.Items.Count == 3 && entry.commissionPeriod.Items.Count > 0; }));
                // The first employee is selected without any input.
                Assert.Equal("Alice Manager", employees.Text);
                Find<TextBox>(entry, "AmountTextBox").Text = "0";
                // A zero amount is refused with a box, and the dialog stays open for the next
                // attempt.
                Assert.Contains("Amount must not be 0", ServerFixture.CloseMessageBoxes(delegate { Find<Button>(entry, "AddButton").PerformClick(); }));

                Find<TextBox>(entry, "AmountTextBox").Text = "12.50";
                Find<TextBox>(entry, "descriptionTxtBox").Text = "Training bonus";
                Find<Button>(entry, "AddButton").PerformClick();
                Assert.Equal(DialogResult.OK, entry.DialogResult);
                XmlElement saved = Stats("period_adjustments/period_adjustment[@description='Training bonus']");
                Assert.Equal("1", saved.GetAttribute("employee_id"));
                Assert.Equal("12.50", saved.GetAttribute("amount"));
                DateTime date = DateTime.Parse(saved.GetAttribute("effective_date"));
                // The saved effective date must fall inside the period that the dialog has
                // selected.
                Assert.InRange(date, entry.commissionPeriod.StartDate, entry.commissionPeriod.EndDate);
                lock (fixture.Server.Data)
                {
                    saved.ParentNode.RemoveChild(saved);
                }
            }
        }

        [Fact]
        public void PeriodSettingsRefuseAnOffPeriodDateAndSaveWithTheirTiers()
        {
            // These are live node references, so restoring them brings back which periods exist,
            // not attribute values changed on them.
            List<XmlNode> before = new List<XmlNode>();
            foreach (XmlNode period in fixture.Server.Data.SelectNodes("/seed/stats/commission_period"))
            {
                before.Add(period);
            }
            try
            {
                using (TierEditor editor = new TierEditor("t1", "1;0;10;500,2;500;15;"))
                {
                    editor.Show();
                    FlexCell.Grid tiers = Find<FlexCell.Grid>(editor, "dataGrid1");
                    tiers.Cell(3, 1).Text = "1000";
                    tiers.Cell(3, 2).Text = "20";
                    editor.Close();
                    // Tiers read as id;start;percent;end joined by commas. The open last tier gets
                    // the new tier's start, 1000, as its end, and the new tier takes the editor's
                    // first argument, t1, as its id.
                    Assert.Equal("1;0;10;500,2;500;15;1000,t1;1000;20;", editor.FinalTiers);
                }

                using (CommissionPeriods periods = new CommissionPeriods())
                {
                    periods.Show();
                    FlexCell.Grid grid = Find<FlexCell.Grid>(periods, "dataGrid1");
                    // Dates are shown as month-day-year without leading zeros.
                    Assert.Equal("1-1-2026", grid.Cell(1, 1).Text);
                    // The last grid row is the empty row used for a new period.
                    grid.Cell(grid.Rows - 1, 1).Text = "3-15-2027";
                    List<string> shown = ServerFixture.CloseMessageBoxes(delegate { periods.Close(); });
                    Assert.Contains("Entered Date Does not fall on the end of a commission period", shown);
                    Assert.True(periods.Visible);
                    // The refused close saves nothing, so the seed still holds a single period.
                    Assert.Single(fixture.Server.Data.SelectNodes("/seed/stats/commission_period"));

                    grid.Cell(FindRow(grid, "3-15-2027"), 1).Text = "3-1-2027";
                    // Column 4 holds the period's tier string.
                    grid.Cell(FindRow(grid, "3-1-2027"), 4).Text = "1;0;12;";
                    Assert.Empty(ServerFixture.CloseMessageBoxes(delegate { periods.Close(); }));
                    Assert.False(periods.Visible);
                }
                XmlElement added = Stats("commission_period[@start_date='3-1-2027']");
                Assert.Equal("1;0;12;", added.GetAttribute("tier_string"));
                // The new period is saved with units MONTH, which the test never typed.
                Assert.Equal("MONTH", added.GetAttribute("units"));
            }
            finally
            {
                lock (fixture.Server.Data)
                {
                    XmlNode stats = fixture.Server.Data.SelectSingleNode("/seed/stats");
                    foreach (XmlNode period in stats.SelectNodes("commission_period"))
                    {
                        stats.RemoveChild(period);
                    }
                    foreach (XmlNode period in before)
                    {
                        stats.AppendChild(period);
                    }
                }
            }
        }

        [Fact]
        public void TransactionViewShowsTheSaleAndAnExceptionRequestIsSentAndDenied()
        {
            try
            {
                TransactionView view = new TransactionView("1001");
                using (GardadexFormHost host = Host(view))
                {
                    FlexCell.Grid items = Find<FlexCell.Grid>(view, "saleItemsGrid");
                    // Three rows are the header plus the sale's two items.
                    Assert.True(ServerFixture.WaitFor(delegate { return items.Rows == 3 && items.Cell(1, 2).Text == "Flip Phone 2"; }));
                    Assert.Equal("Unlimited Talk", items.Cell(1, 4).Text);
                    Assert.Equal("19.99", items.Cell(2, 3).Text);

                    // Only ItemNumber and ProductName are set; the request sends item_number 2.
                    TransactionView.TransactionViewSaleItem charger = new TransactionView.TransactionViewSaleItem();
                    charger.ItemNumber = 2;
                    charger.ProductName = "Car Charger";
                    using (ExceptionRequest request = new ExceptionRequest(new TransactionView.TransactionViewSaleItem[] { charger }))
                    {
                        // excReq_Closed on the view runs when the request dialog closes.
                        OnClosed(request, view, "excReq_Closed");
                        request.Show();
                        ComboBox managers = Find<ComboBox>(request, "managerDropdown");
                        // The manager list fills from the server, so the test waits for its single
                        // entry.
                        Assert.True(ServerFixture.WaitFor(delegate { return managers.Items.Count == 1; }));
                        Find<ComboBox>(request, "saleItemDropdown").SelectedIndex = 0;
                        managers.SelectedIndex = 0;
                        Find<TextBox>(request, "detailedReason").Text = "Sold on a promotion";
                        Find<Button>(request, "OKButton").PerformClick();
                    }
                    XmlElement sent = Stats("exception_requests/exception_request");
                    Assert.Equal("1001", sent.GetAttribute("transaction_id"));
                    Assert.Equal("2", sent.GetAttribute("item_number"));
                    Assert.Equal("1", sent.GetAttribute("manager_id"));
                }

                // Opened again, it lists the pending request, without a box for it.
                TransactionView again = null;
                // The constructor runs inside CloseMessageBoxes, so any box it shows would be
                // caught and fail the test.
                Assert.Empty(ServerFixture.CloseMessageBoxes(delegate { again = new TransactionView("1001"); }));
                using (GardadexFormHost host = Host(again))
                {
                    Panel exceptions = Find<Panel>(again, "ExceptionsPanel");
                    LinkLabel answer = null;
                    foreach (Control control in exceptions.Controls)
                    {
                        // The answer link is the LinkLabel with two links; if there are several,
                        // the last one wins.
                        if (control is LinkLabel && ((LinkLabel)control).Links.Count == 2)
                        {
                            answer = (LinkLabel)control;
                        }
                    }
                    Assert.Equal("[Accept]     [Deny]", answer.Text);
                    // Links[1] is the Deny link. OnLinkClicked is called through reflection, as a
                    // click on it would do.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(answer, new object[] { new LinkLabelLinkClickedEventArgs(answer.Links[1]) });
                    Assert.Equal("false", Stats("exception_requests/exception_request").GetAttribute("accepted"));
                    List<string> shown = new List<string>();
                    foreach (Control control in exceptions.Controls)
                    {
                        shown.Add(control.Text);
                    }
                    // After the denial the panel holds only the request link and the "denied"
                    // label.
                    Assert.Equal(new string[] { "[Request Exception]", "denied" }, shown);
                }
            }
            finally
            {
                lock (fixture.Server.Data)
                {
                    // Runs even when an assertion fails, so the pending request never reaches
                    // other tests.
                    Stats("exception_requests").RemoveAll();
                }
            }
        }
    }
}
