using System.Drawing;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
    /// <summary>
    /// A "working" overlay: a message with a moving bar, shown over a screen while it waits.
    /// </summary>
    public class LoadingControl : UserControl
    {
        private Label label = new Label();
        private ProgressBar progressBar = new ProgressBar();

        public LoadingControl()
        {
            this.BackColor = Color.White;
            this.Size = new Size(192, 42);
            label.Text = "Loading";
            label.TextAlign = ContentAlignment.BottomCenter;
            label.Font = new Font("Times New Roman", 12F, FontStyle.Bold);
            label.Dock = DockStyle.Fill;
            // Marquee animates without a value, so the caller never has to report progress.
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.Dock = DockStyle.Bottom;
            progressBar.Height = 16;
            // The Fill label is added before the Bottom bar. Docking is laid out from the
            // last-added control, so the bar takes its 16 pixels first and the label fills the
            // rest.
            this.Controls.Add(label);
            this.Controls.Add(progressBar);
        }

        public string LoadingControlText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }
    }
}
