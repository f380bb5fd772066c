/*
 * Shows a small fixed-size dialog, centered on screen, with a caller-supplied title and one line
 * of message text and no minimize or maximize box. The constructor and SetVisibleCore both call
 * Refresh, which paints at once instead of waiting for the message loop. Code that holds the
 * dialog ends it with CloseDialog.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Retail
{
    public class PromptDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.Container components = null;

        public PromptDialog(string Title, string Message)
        {
            InitializeComponent();

            this.Text = Title;
            label1.Text = Message;
            // The window has no handle yet; SetVisibleCore repaints once it is shown so the title
            // and message show before the caller returns control to the message loop.
            this.Refresh();
        }

        /// <summary>
        /// The base call runs first so the window is visible before Refresh paints it; hiding the
        /// form skips the repaint.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            if (value)
            {
                this.Refresh();
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(264, 23);
            this.label1.TabIndex = 0;
            // 
            // PromptDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 53);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PromptDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

		public void CloseDialog()
		{
			Close();
		}
    }
}
