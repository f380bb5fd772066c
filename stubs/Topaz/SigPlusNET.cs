// Stand-in for Topaz Systems' SigPlus.NET signature pad control (SigPlusNET.dll, namespace Topaz):
// the pad is a USB/serial device whose driver does not run here. This control is the pad: while the
// tablet is on it captures the strokes drawn on it with the mouse, it shows what is written to its
// LCD, and GetSigString gives the signature in the pad's format (its ASCII text, each character as
// two uppercase hex digits). Only the members ESignatureForm calls.
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Topaz
{
    public class SigPlusNET : Control
    {
        private ArrayList strokes = new ArrayList(); // holds ArrayLists of Points
        private ArrayList currentStroke = null;
        private ArrayList lcdTexts = new ArrayList(); // holds object[] { text, font, location }
        private int tabletState = 0;
        private int lcdCaptureMode = 0;

        public SigPlusNET()
        {
            this.BackColor = Color.White;
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// 1 turns capture on, 0 turns it off.
        /// </summary>
        public void SetTabletState(int state)
        {
            tabletState = state;
            currentStroke = null;
        }

        /// <summary>
        /// 0 shows no ink on the LCD; other modes show the ink as it is drawn.
        /// </summary>
        public void SetLCDCaptureMode(int mode)
        {
            lcdCaptureMode = mode;
            Invalidate();
        }

        /// <summary>
        /// Clears the signature captured in the window.
        /// </summary>
        public void ClearSigWindow(int location)
        {
            strokes.Clear();
            currentStroke = null;
            Invalidate();
        }

        public void LCDClear()
        {
            lcdTexts.Clear();
            Invalidate();
        }

        /// <summary>
        /// Writes text on the LCD at x, y.
        /// </summary>
        public bool LCDWriteString(int dest, int mode, int x, int y, Font font, string text)
        {
            lcdTexts.Add(new object[] { text, font, new Point(x, y) });
            Invalidate();
            return true;
        }

        /// <summary>
        /// The point count, the stroke count, one "X Y" line per point and the index of each
        /// stroke's first point, each line ended by CR LF; then each character as two hex digits.
        /// </summary>
        public string GetSigString()
        {
            StringBuilder text = new StringBuilder();
            StringBuilder starts = new StringBuilder();
            int count = 0;
            foreach (ArrayList stroke in strokes)
            {
                starts.Append(count + "\r\n");
                foreach (Point point in stroke)
                {
                    text.Append(point.X + " " + point.Y + "\r\n");
                    count++;
                }
            }
            string sig = count + "\r\n" + strokes.Count + "\r\n" + text + starts;
            StringBuilder hex = new StringBuilder();
            foreach (char ch in sig)
            {
                hex.Append(((int)ch).ToString("X2"));
            }
            return hex.ToString();
        }

        private void AddPoint(int x, int y)
        {
            currentStroke.Add(new Point(Math.Max(0, Math.Min(Width - 1, x)), Math.Max(0, Math.Min(Height - 1, y))));
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (tabletState == 1 && e.Button == MouseButtons.Left)
            {
                currentStroke = new ArrayList();
                strokes.Add(currentStroke);
                AddPoint(e.X, e.Y);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (currentStroke != null)
            {
                AddPoint(e.X, e.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            currentStroke = null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (object[] lcdText in lcdTexts)
            {
                e.Graphics.DrawString((string)lcdText[0], (Font)lcdText[1], Brushes.Gray, (Point)lcdText[2]);
            }
            if (lcdCaptureMode == 0)
            {
                return;
            }
            foreach (ArrayList stroke in strokes)
            {
                if (stroke.Count == 1)
                {
                    Point point = (Point)stroke[0];
                    e.Graphics.FillRectangle(Brushes.Black, point.X, point.Y, 2, 2);
                }
                else
                {
                    e.Graphics.DrawLines(Pens.Black, (Point[])stroke.ToArray(typeof(Point)));
                }
            }
        }
    }
}
