using System.Drawing;
using System.Windows.Forms;
using ShellLib;

namespace SelneRen.Gardadex.UI
{
    /// <summary>
    /// A caption label in the program's heading or subheading style, with an optional tool tip.
    /// </summary>
    public class HeaderStyleLabel : Label
    {
        public enum HeadingStyleEnum
        {
            Heading,
            Subheading
        }

        private HeadingStyleEnum headingStyle = HeadingStyleEnum.Heading;
        private ToolTip toolTip = new ToolTip();

        public HeaderStyleLabel()
        {
            this.Font = new Font("Times New Roman", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Size = new Size(150, 23);
            this.TextAlign = ContentAlignment.MiddleLeft;
            this.BackColor = Globals.LabelColor;
        }

        /// <summary>
        /// A heading sits on the label colour; a subheading is plain and smaller.
        /// </summary>
        public HeadingStyleEnum HeadingStyle
        {
            get { return headingStyle; }
            set
            {
                headingStyle = value;
                if (value == HeadingStyleEnum.Heading)
                {
                    this.BackColor = Globals.LabelColor;
                    this.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
                }
                else
                {
                    this.BackColor = Color.Transparent;
                    this.Font = new Font(this.Font.FontFamily, 10F, FontStyle.Bold);
                }
            }
        }

        /// <summary>
        /// The caption; the same as Text.
        /// </summary>
        public string LabelText
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public string ToolTip
        {
            get { return toolTip.GetToolTip(this); }
            set { toolTip.SetToolTip(this, value); }
        }
    }
}
