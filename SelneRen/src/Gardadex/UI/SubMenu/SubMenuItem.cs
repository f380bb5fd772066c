/*
 * Holds one submenu entry: its text, colour, font, an arbitrary associated object and a hit Region
 * that the code laying it out must assign. PerformClick raises Clicked with the item itself as the
 * subMenu argument.
 */
using System.Drawing;

namespace SelneRen.Gardadex.UI.SubMenu
{
    public class SubMenuItem
    {
        public event SubMenuClickedEventHandler Clicked;
        private Color textColor = System.Drawing.Color.Blue;
        /// <summary>
        /// This stays null until a caller assigns it, because nothing in this class sets it.
        /// </summary>
        private Region textArea;
        /// <summary>
        /// Constructors that don't take a font keep this bold, underlined 10-point default, and the
        /// colour defaults to blue.
        /// </summary>
        private Font font = new System.Drawing.Font("Microsoft Sans Serif", 10, (System.Drawing.FontStyle.Bold | FontStyle.Underline));
        private object associatedObject;
        private string text;

        public SubMenuItem(string Text)
        {
            this.Text = Text;
        }

        public SubMenuItem(string Text, Color TextColor)
        {
            this.Text = Text;
            this.TextColor = TextColor;
        }
        public SubMenuItem(string Text, Color TextColor, Font Font)
        {
            this.Text = Text;
            this.TextColor = TextColor;
            this.Font = Font;
        }

        public Region TextArea
        {
            get { return this.textArea; }
            set { textArea = value; }
        }

        public object AssociatedObject
        {
            get { return this.associatedObject; }
            set { associatedObject = value; }
        }


        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        public delegate void SubMenuClickedEventHandler(object sender, SubMenuItem subMenu);

        public void PerformClick()
        {
            // The null check makes a click with no subscribers do nothing.
            if ((Clicked != null))
                this.Clicked(this, this);
        }
        /// <summary>
        /// This overload lets the caller supply its own sender, such as the control that detected
        /// the click, while the item is still passed as the second argument.
        /// </summary>
        public void PerformClick(object sender)
        {
            if ((Clicked != null))
                this.Clicked(sender, this);
        }
    }
}
