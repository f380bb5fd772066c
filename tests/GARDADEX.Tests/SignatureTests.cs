/*
 * Tests the signature and scanning parts by driving them directly. Autocropper and PixelBucket run
 * on made-up bitmaps, SigStringReader reads hex-encoded stroke strings, ESignatureForm gets mouse
 * events sent to its pad through reflection, and DocumentScanner runs with its ImageCropUI. Shared
 * helpers build white bitmaps with black blocks, hex-encode text one character at a time and test
 * whether a pixel is dark. The class takes no fixture, and each test creates and disposes its own
 * forms.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SelneRen.Gardadex.ESignatures;
using Xunit;
using static GARDADEX.Tests.ServerFixture;

namespace GARDADEX.Tests
{
    public class SignatureTests
    {
        /// <summary>
        /// Sends a left-button mouse event ("Down", "Move" or "Up") to the control, as the pointer would.
        /// </summary>
        private static void Mouse(Control control, string what, int x, int y)
        {
            // Reflection reaches Control's protected OnMouseDown, OnMouseMove or OnMouseUp, so the
            // control's own handlers run without a real pointer. For any other value of what,
            // GetMethod returns null and the Invoke below throws NullReferenceException.
            MethodInfo method = typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic);
            // One click and zero wheel delta; x and y are in the control's client coordinates.
            method.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// With no blocks the result is all white; blocks that reach past the edges are clipped by
        /// the drawing.
        /// </summary>
        private static Bitmap WhiteWith(int width, int height, params Rectangle[] blocks)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                foreach (Rectangle block in blocks)
                {
                    g.FillRectangle(Brushes.Black, block);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Each UTF-16 code unit becomes its hex value with at least two digits, so "4\r\n" gives
        /// "340D0A"; a character above 0xFF would give more than two digits.
        /// </summary>
        private static string Hex(string text)
        {
            StringBuilder hex = new StringBuilder();
            foreach (char ch in text)
            {
                hex.Append(((int)ch).ToString("X2"));
            }
            return hex.ToString();
        }

        /// <summary>
        /// Uses HSL brightness: black is 0 and counts as dark, and white is 1. Color.Gray
        /// (128,128,128) is 128/255, about 0.502, so the gray background in the reader test is not
        /// dark.
        /// </summary>
        private static bool Dark(Bitmap bitmap, int x, int y)
        {
            return bitmap.GetPixel(x, y).GetBrightness() < 0.5;
        }

        [Fact]
        public void AutocropperFindsTheLargestBlock()
        {
            // The 20x12 block at (10,8) comes back as (9,7,21,13): it starts one pixel further
            // left and up, and it ends at the block's own right and bottom edges, 30 and 20.
            Assert.Equal(new Rectangle(9, 7, 21, 13), Autocropper.GetCropRectangle(WhiteWith(60, 40, new Rectangle(10, 8, 20, 12))));
            // With two blocks, only the larger 20x20 one at (50,30) sets the result; the 10x10
            // block at (5,5) is left out.
            Assert.Equal(new Rectangle(49, 29, 21, 21), Autocropper.GetCropRectangle(WhiteWith(80, 60, new Rectangle(5, 5, 10, 10), new Rectangle(50, 30, 20, 20))));
            // With no dark pixels the result is the whole image less one pixel on each axis: 59x39
            // for 60x40.
            Assert.Equal(new Rectangle(0, 0, 59, 39), Autocropper.GetCropRectangle(WhiteWith(60, 40)));
            // A 2x2 speck gives 4 edge pixels, too few to count as a group.
            Assert.Equal(new Rectangle(0, 0, 39, 39), Autocropper.GetCropRectangle(WhiteWith(40, 40, new Rectangle(10, 10, 2, 2))));

            // A one-pixel group is a 1x1 box, so it holds no far group inside it.
            PixelBucket single = new PixelBucket(new SimplePoint(50, 60), Color.Red);
            // far holds two pixels, (80,90) and (81,91), about thirty pixels from single on both
            // axes.
            PixelBucket far = new PixelBucket(new SimplePoint(80, 90), Color.Red);
            far.AddPixel(new SimplePoint(81, 91));
            Assert.Equal(new Rectangle(50, 60, 1, 1), single.Rect);
            Assert.False(single.IsPixelBucketNeighbor2(far));
        }

        [Fact]
        public void SignatureStringIsReadIncrementallyAndDrawnInTheArea()
        {
            // One reader is reused for both strings, so the second call shows how it handles a
            // longer string of a signature it has already read.
            SigStringReader reader = new SigStringReader();
            // Two strokes along the top and bottom of a 10x10 box; the last number has no whitespace after it.
            reader.ProcessSignatureString(Hex("4\r\n2\r\n0 0\r\n10 0\r\n0 10\r\n10 10\r\n0\r\n2"));
            Bitmap bitmap = new Bitmap(100, 80);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Gray);
                // The 50x50 area at (20,10) scales the 10x10 signature by 5. The stroke
                // (0,0)-(10,0) lands on y=10 from x=20 to 70, and (0,10)-(10,10) lands on y=60.
                reader.StrokeSignature(g, Pens.Black, new Rectangle(20, 10, 50, 50));
            }
            Assert.True(Dark(bitmap, 45, 10));
            Assert.True(Dark(bitmap, 45, 60));
            // The left and right edges at mid-height stay light: points are joined only within a
            // stroke, never from one stroke's end to the next stroke's start.
            Assert.False(Dark(bitmap, 20, 35));
            Assert.False(Dark(bitmap, 70, 35));
            // After a 4-point string is read, ShouldProcessSignature with that same count is
            // expected to be false.
            Assert.False(reader.ShouldProcessSignature(4));

            // The longer string of the same signature extends the second stroke up and back.
            reader.ProcessSignatureString(Hex("6\r\n2\r\n0 0\r\n10 0\r\n0 10\r\n10 10\r\n10 5\r\n5 5\r\n0\r\n2"));
            Assert.False(reader.ShouldProcessSignature(6));
            // The bitmap is not cleared, so the earlier lines stay; the checks below look only at
            // points that the extended stroke alone reaches.
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                reader.StrokeSignature(g, Pens.Black, new Rectangle(20, 10, 50, 50));
            }
            // (10,5) maps to (70,35) and (5,5) to (45,35). So (70,47) lies on the new segment up
            // from (70,60), and (57,35) lies on the segment back toward (45,35).
            Assert.True(Dark(bitmap, 70, 47));
            Assert.True(Dark(bitmap, 57, 35));
            Assert.False(Dark(bitmap, 20, 35));
        }

        [Fact]
        public void SignatureFormReturnsTheStrokesDrawnOnThePad()
        {
            using (ESignatureForm form = new ESignatureForm())
            {
                // Show creates the window handles, so the reflected mouse events and the button
                // clicks act on a live form.
                form.Show();
                Control pad = Find<Control>(form, "sigPlusNET1");
                // This tap comes before Clear, so its point must not show up in SigData.
                Mouse(pad, "Down", 5, 5);
                Mouse(pad, "Up", 5, 5);
                Find<Button>(form, "ClearButton").PerformClick();

                Mouse(pad, "Down", 10, 20);
                Mouse(pad, "Move", 11, 21);
                Mouse(pad, "Up", 11, 21);
                // A move with no button down between the two strokes must add no point.
                Mouse(pad, "Move", 90, 90);
                Mouse(pad, "Down", 30, 40);
                Mouse(pad, "Move", 31, 41);
                Mouse(pad, "Up", 31, 41);
                Find<Button>(form, "OKButton").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // The expected text is the point count, the stroke count, each point as "x y",
                // then 0 and 2, which match the index of each stroke's first point. Every line,
                // the last included, ends in CRLF.
                Assert.Equal("4\r\n2\r\n10 20\r\n11 21\r\n30 40\r\n31 41\r\n0\r\n2\r\n", form.SigData);
            }
        }

        /// <summary>
        /// The block spans x 200 to 600 and y 100 to 300; each bound allows some slack, because the
        /// crop can start a pixel or more outside the block.
        /// </summary>
        private static void AssertAroundBlock(Rectangle found)
        {
            Assert.InRange(found.X, 185, 200);
            Assert.InRange(found.Right, 590, 610);
            Assert.InRange(found.Y, 85, 100);
            Assert.InRange(found.Bottom, 290, 310);
        }

        [Fact]
        public void DocumentScannerCropsTheImageToJpegAtThePreferredResolution()
        {
            using (DocumentScanner scanner = new DocumentScanner(200, 200, 2))
            {
                scanner.Show();
                // No scanner is attached: the chooser says so and returns nothing.
                string listed = null;
                bool scanEnabled = true;
                Timer timer = new Timer();
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open is ChooseScanner && open.Visible)
                        {
                            listed = (string)Find<ListBox>(open, "ScannerList").Items[0];
                            scanEnabled = Find<Button>(open, "ScanBtn").Enabled;
                            open.Close();
                            break;
                        }
                    }
                };
                timer.Start();
                Find<Button>(scanner, "ScanBtn").PerformClick();
                // Disposed right after the click so the timer cannot close any later form.
                timer.Dispose();
                Assert.Equal("No Scanners Found", listed);
                Assert.False(scanEnabled);
                Assert.False(Find<Button>(scanner, "OKButton").Enabled);

                // As after a scan at 300 dpi: a page with a 400x200 block.
                ImageCropUI crop = Find<ImageCropUI>(scanner, "imageCropUI");
                crop.SetPreferences(200, 200, 2);
                crop.ImageResolution = new Size(300, 300);
                // BaseImage is set last, and CropRectangle is checked with no autocrop click, so
                // setting the image alone already gives a crop around the block.
                crop.BaseImage = WhiteWith(1000, 500, new Rectangle(200, 100, 400, 200));
                AssertAroundBlock(crop.CropRectangle);

                // Drag the bottom-right handle out, then auto-crop back to the block.
                Rectangle shown = crop.ScaledCropRectangle;
                // ScaledCropRectangle is in the control's display coordinates, so pressing on its
                // bottom-right corner grabs that handle; the drag grows the width by 40 and the
                // height by 20 and keeps the top-left fixed.
                Mouse(crop, "Down", shown.Right, shown.Bottom);
                Mouse(crop, "Move", shown.Right + 40, shown.Bottom + 20);
                Mouse(crop, "Up", shown.Right + 40, shown.Bottom + 20);
                Assert.Equal(new Rectangle(shown.X, shown.Y, shown.Width + 40, shown.Height + 20), crop.ScaledCropRectangle);
                Find<Button>(scanner, "autocropBtn").PerformClick();
                AssertAroundBlock(crop.CropRectangle);
                // found is kept to work out the expected JPEG size after OK.
                Rectangle found = crop.CropRectangle;

                Find<Button>(scanner, "OKButton").PerformClick();
                Assert.Equal(DialogResult.OK, scanner.DialogResult);
                using (Image jpeg = Image.FromStream(new MemoryStream(scanner.ImageBytes)))
                {
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, jpeg.RawFormat.Guid);
                    // The crop is scaled from 300 dpi to 200 dpi with integer division; for
                    // example, a crop 402 pixels wide becomes 402*200/300 = 268.
                    Assert.Equal(new Size(found.Width * 200 / 300, found.Height * 200 / 300), jpeg.Size);
                }
            }
        }
    }
}
