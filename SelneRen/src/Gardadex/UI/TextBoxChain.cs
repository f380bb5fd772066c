/*
 * Chains text boxes so that typing moves focus forward and deleting moves it back. OnKeyPress
 * filters single characters by TextBoxStyle before they reach the text. OnTextChanged acts only
 * while this box has focus: it hands focus to NextTextBox once the text reaches MaxLength, or to
 * PreviousTextBox once the text is empty. The links are separate references in each direction, so
 * both must be set for focus to move both ways.
 */
using System.Windows.Forms;

namespace SelneRen.Gardadex.UI
{
    /// <summary>
    /// A text box that moves focus to NextTextBox when it is full and back to PreviousTextBox
    /// when it is emptied, and may accept only some keys.
    /// </summary>
    public class TextBoxChain : TextBox
    {
        public enum TextBoxStyles
        {
            Normal,
            Money,
            AllowOnlyNumbers,
            AllowOnlyLetters
        }

        private TextBoxChain nextTextBox = null;
        private TextBoxChain previousTextBox = null;
        private TextBoxStyles textBoxStyle = TextBoxStyles.Normal;

        public TextBoxChain NextTextBox
        {
            get { return nextTextBox; }
            set { nextTextBox = value; }
        }

        public TextBoxChain PreviousTextBox
        {
            get { return previousTextBox; }
            set { previousTextBox = value; }
        }

        public TextBoxStyles TextBoxStyle
        {
            get { return textBoxStyle; }
            set { textBoxStyle = value; }
        }

        /// <summary>
        /// Refuses the keys the style does not allow; control keys always pass.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (!char.IsControl(c))
            {
                if (textBoxStyle == TextBoxStyles.AllowOnlyNumbers && !char.IsDigit(c))
                {
                    // Handled set to true keeps the character out of the text. Backspace and other
                    // control keys skip every filter above, so deleting still works and can empty
                    // the box.
                    e.Handled = true;
                }
                else if (textBoxStyle == TextBoxStyles.AllowOnlyLetters && !char.IsLetter(c) && c != ' ')
                {
                    e.Handled = true;
                }
                else if (textBoxStyle == TextBoxStyles.Money && !char.IsDigit(c) && c != '.' && c != '$' && c != '-')
                {
                    // Money accepts '.', '$' and '-' anywhere and any number of times; only single
                    // characters are filtered, not their order or count.
                    e.Handled = true;
                }
            }
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            // Text set from code on a box without focus, for example while a form is being filled,
            // moves no focus.
            if (!Focused)
            {
                return;
            }
            // A MaxLength of 0 never counts as full. SelectAll on the next box makes the next
            // keystroke replace whatever that box holds.
            if (nextTextBox != null && MaxLength > 0 && Text.Length >= MaxLength)
            {
                nextTextBox.Focus();
                nextTextBox.SelectAll();
            }
            else if (previousTextBox != null && Text.Length == 0)
            {
                previousTextBox.Focus();
                // Putting the caret at the end means the next Backspace removes the previous box's
                // last character.
                previousTextBox.SelectionStart = previousTextBox.Text.Length;
            }
        }
    }
}
