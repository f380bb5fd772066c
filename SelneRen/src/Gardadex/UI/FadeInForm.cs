using System.Windows.Forms;

namespace SelneRen.Gardadex.UI
{
    /// <summary>
    /// A form that fades in when it is shown.
    /// </summary>
    public class FadeInForm : Form
    {
        private Timer fadeTimer = new Timer();

        public FadeInForm()
        {
            fadeTimer.Interval = 20;
            fadeTimer.Tick += new System.EventHandler(FadeStep);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // Opacity is zeroed before the form first appears, so the fade starts from invisible.
            this.Opacity = 0;
            fadeTimer.Start();
            base.OnLoad(e);
        }

        private void FadeStep(object sender, System.EventArgs e)
        {
            if (this.Opacity >= 1)
            {
                fadeTimer.Stop();
                return;
            }
            // Ten steps of 0.1 at 20 ms take about 200 ms, and Min keeps Opacity from passing 1.
            this.Opacity = System.Math.Min(1, this.Opacity + 0.1);
        }
    }
}
