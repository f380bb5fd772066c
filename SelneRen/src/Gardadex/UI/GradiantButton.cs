/*
 * A Button subclass that draws its own face: a vertical gradient from BackColor to
 * Globals.LabelColor2, a one-pixel bevel and left-aligned black text. The MouseDown and MouseUp
 * handlers, wired in InitializeComponent, set or clear the pressed flag and call Refresh, so the
 * next OnPaint swaps the bevel colours and nudges the text.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ShellLib;

namespace SelneRen.Gardadex.UI
{
    public class GradiantButton : Button
    {
        private Color backColor2;
        /// <summary>
        /// Only the two mouse handlers change this flag. OnPaint reads it to choose a sunken or
        /// raised look.
        /// </summary>
        bool mousepressed = false;
        private float textHeight;

        public Color BackColor2
        {
            get { return backColor2; }
            // Setting the value repaints the button at once through Refresh.
            set
            {
                backColor2 = value;
                Refresh();
            }
        }


        public GradiantButton()
        {
            InitializeComponent();
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.MouseUp += new MouseEventHandler(GradiantButton_MouseUp);
            this.MouseDown += new MouseEventHandler(GradiantButton_MouseDown);
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            // The gradient runs from y=0 to Height, and the pen is 100 pixels wide, centred on the
            // rectangle's outline. For a 30-pixel-high button the rectangle spans y 0 to 10, but
            // the stroke covers roughly y -50 to 60, so the whole face gets painted.
            Pen p = new Pen(new System.Drawing.Drawing2D.LinearGradientBrush(new PointF(0, 0), new PointF(0, Height), BackColor, Globals.LabelColor2), 100);
            e.Graphics.DrawRectangle(p, 0, 0, Width, Height / 3);

            // This gives vertical centring. With Height 23 and a text height of 13, the text is
            // drawn at y=5, or y=6 when pressed.
            textHeight = e.Graphics.MeasureString(Text, Font).Height;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            // When pressed, the top and left edges are gray and the bottom and right are white, so
            // the button looks sunken. The text also moves one pixel right and down.
            if (mousepressed)
            {
                e.Graphics.DrawLine(Pens.Gray, 0, 0, Width, 0);
                e.Graphics.DrawLine(Pens.Gray, 0, 0, 0, Height);
                e.Graphics.DrawLine(Pens.White, Width - 1, 1, Width - 1, Height);
                e.Graphics.DrawLine(Pens.White, 0, Height - 1, Width, Height - 1);
                e.Graphics.DrawString(Text, Font, Brushes.Black, 2, (Height - textHeight) / 2 + 1);
            }
            else
            {
                e.Graphics.DrawLine(Pens.White, 0, 0, Width, 0);
                e.Graphics.DrawLine(Pens.White, 0, 0, 0, Height);
                e.Graphics.DrawLine(Pens.Gray, Width - 1, 1, Width - 1, Height);
                e.Graphics.DrawLine(Pens.Gray, 0, Height - 1, Width, Height - 1);
                e.Graphics.DrawString(Text, Font, Brushes.Black, 1, (Height - textHeight) / 2);
            }
        }

        private void GradiantButton_MouseDown(object sender, MouseEventArgs e)
        {
            mousepressed = true;
            Refresh();
        }

        private void GradiantButton_MouseUp(object sender, MouseEventArgs e)
        {
            mousepressed = false;
            Refresh();
        }
    }
}
