/*
 * xUnit tests that drive Windows Forms controls on a real, shown form and check their layout and
 * behaviour: row stacking in a table, separate hit areas for sticky-note links, and the result of
 * the item chooser dialog. Each test shows its form and pumps pending messages with
 * Application.DoEvents before reading bounds or results.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;
using SelneRen.Gardadex.UI.SubMenu;
using SelneRen.Gardadex.UI.TableControl;
using Xunit;

namespace GARDADEX.Tests
{
    public class UiKitTests
    {
        /// <summary>
        /// The same value goes into both HeightPixel and HeightPercent, so the chosen HeightTyp
        /// alone decides which one the table uses.
        /// </summary>
        private static RowControl AddRow(TableControl table, RowControl.HeightMeasurement type, int height)
        {
            RowControl row = new RowControl();
            row.HeightTyp = type;
            row.HeightPixel = height;
            row.HeightPercent = height;
            table.Controls.Add(row);
            return row;
        }

        [Fact]
        public void TableStacksPixelPercentAndAutomaticRows()
        {
            using (Form form = new Form())
            {
                form.ClientSize = new Size(300, 400);
                TableControl table = new TableControl();
                table.Bounds = new Rectangle(0, 0, 200, 300);
                table.Space = 5;
                form.Controls.Add(table);
                form.Show();
                RowControl pixel = AddRow(table, RowControl.HeightMeasurement.Pixel, 100);
                RowControl percent = AddRow(table, RowControl.HeightMeasurement.Percent, 25);
                RowControl automatic = AddRow(table, RowControl.HeightMeasurement.Automatic, 0);
                // Runs the queued layout and paint messages so that the row bounds read below are
                // current.
                Application.DoEvents();

                // 200 px are left after the pixel row: 25% and the remaining 75%, less 2 gaps of 5.
                Assert.Equal(new Rectangle(0, 0, 200, 100), pixel.Bounds);
                // Traced from the expected rectangles: the percent row's slot runs from 100 to 150
                // (50 px, a quarter of 200) and the automatic row's slot from 150 to 300 (150 px).
                // Each row is 10 px shorter than its slot.
                Assert.Equal(new Rectangle(0, 100, 200, 40), percent.Bounds);
                Assert.Equal(new Rectangle(0, 150, 200, 140), automatic.Bounds);

                // With no automatic row the percentages are stretched to fill the rest.
                automatic.Visible = false;
                Application.DoEvents();
                // 195 is the 200 px left after the pixel row, less 5, so the percent row ends at
                // 295.
                Assert.Equal(new Rectangle(0, 100, 200, 195), percent.Bounds);
            }
        }

        [Fact]
        public void StickyNoteLinksEachGetTheirOwnHitArea()
        {
            using (Form form = new Form())
            {
                StickyNote note = new StickyNote();
                note.Width = 300;
                note.HeadingText = "Customer";
                note.SubText = "Pick what to do next.";
                string[] texts = new string[] { "Open account", "New sale", "Print receipt" };
                foreach (string text in texts)
                {
                    note.SubMenus.Add(new SubMenuItem(text));
                }
                form.ClientSize = new Size(320, 300);
                form.Controls.Add(note);
                form.Show();
                note.Refresh();
                Application.DoEvents();

                using (Graphics g = note.CreateGraphics())
                {
                    // Holds the right edge of the previous link. Each area must start at or after
                    // it, which proves the links don't overlap and stay in order.
                    float lastRight = 0;
                    for (int i = 0; i < texts.Length; i++)
                    {
                        RectangleF area = note.SubMenus[i].TextArea.GetBounds(g);
                        Assert.True(area.Left >= lastRight);
                        lastRight = area.Right;
                        SubMenuItem hit;
                        // Hit-testing the centre of each text area must return that very item, not
                        // a neighbour.
                        Assert.True(note.SubMenuHitTest(new Point((int)(area.Left + area.Width / 2), (int)(area.Top + area.Height / 2)), out hit));
                        Assert.Same(note.SubMenus[i], hit);
                    }
                    // The last link must still end inside the note's width.
                    Assert.True(lastRight <= note.Width);
                }
            }
        }

        [Fact]
        public void ItemChooserReturnsTheChosenItemOrCancel()
        {
            ArrayList items = new ArrayList(new string[] { "Red case", "Blue case", "Black case" });
            object chosen = null;
            DialogResult result = DialogResult.None;

            ItemChooser chooser = new ItemChooser("Duplicate UPC", "Please choose an item.", items);
            // The result and the selection are captured when the dialog closes, because the
            // asserts run after it has gone.
            chooser.Closed += delegate { result = chooser.DialogResult; chosen = chooser.SelectedItem; };
            chooser.Show();
            // Finds the button by control name, searching child containers too, and takes the
            // first match.
            Button ok = (Button)chooser.Controls.Find("OKButton", true)[0];
            // OK stays disabled until the list has a selection.
            Assert.False(ok.Enabled);
            ((ListBox)chooser.Controls.Find("listBox1", true)[0]).SelectedIndex = 1;
            ok.PerformClick();
            Assert.False(chooser.Visible);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Blue case", chosen);

            // A fresh chooser checks the cancel path. Its selection is set through SelectedIndex,
            // and Cancel must still win over it.
            chooser = new ItemChooser("Duplicate UPC", "Please choose an item.", items);
            chooser.Closed += delegate { result = chooser.DialogResult; };
            chooser.Show();
            chooser.SelectedIndex = 2;
            ((Button)chooser.Controls.Find("CancelChoice", true)[0]).PerformClick();
            Assert.Equal(DialogResult.Cancel, result);
        }
    }
}
