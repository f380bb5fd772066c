using System.Drawing;
using System.Windows.Forms;

namespace SelneRen.Gardadex.UI
{
    /// <summary>
    /// The program's push button; Arrow draws a Back (Left) or Next (Right) arrow beside the text.
    /// </summary>
    public class AquaButton : Button
    {
        public enum ArrowDirection
        {
            None,
            Left,
            Right
        }

        private ArrowDirection arrow = ArrowDirection.None;

        public ArrowDirection Arrow
        {
            get { return arrow; }
            set
            {
                arrow = value;
                Invalidate();
            }
        }

        public AquaButton()
        {
            this.Size = new Size(75, 23);
            this.UseVisualStyleBackColor = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (arrow == ArrowDirection.None)
            {
                return;
            }
            // A small filled triangle at the side the arrow points to.
            int middle = Height / 2;
            int x = arrow == ArrowDirection.Left ? 6 : Width - 12;
            Point[] points = arrow == ArrowDirection.Left
                ? new Point[] { new Point(x, middle), new Point(x + 6, middle - 4), new Point(x + 6, middle + 4) }
                : new Point[] { new Point(x + 6, middle), new Point(x, middle - 4), new Point(x, middle + 4) };
            using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                e.Graphics.FillPolygon(brush, points);
            }
        }
    }
}
