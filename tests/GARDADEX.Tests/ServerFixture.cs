using System;
using System.Windows.Forms;
using ShellLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARDADEX.Tests
{
    /// <summary>
    /// Starts the store server stand-in on a free loopback port and points the program at it, as a
    /// logged-in manager.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public GardadexServer.GardadexServer Server;

        public ServerFixture()
        {
            Server = new GardadexServer.GardadexServer(0);
            Server.Start();
            Globals.Server = Server.BaseUrl;
            Globals.Token = "manager-token";
            Globals.BrandedProgramName = "GARDADEX-Tests";
            Globals.SetSetting("licensing_server", 0, Server.BaseUrl + "licensing/");
            Globals.SetSetting("login_gateway", 0, Server.BaseUrl + "gateway/authenticate_test.php");
        }

        /// <summary>
        /// The control named name (its designer Name) anywhere inside parent.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Pumps the message loop until done() is true or the time runs out.
        /// </summary>
        public static bool WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Gives the calling thread the WinForms synchronization context a UI thread has.
        /// </summary>
        public static void UseUiThread()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        /// <summary>
        /// Runs action, closing each message box it shows; returns the texts they showed.
        /// </summary>
        public static System.Collections.Generic.List<string> CloseMessageBoxes(Action action)
        {
            return AnswerMessageBoxes(null, action);
        }

        /// <summary>
        /// Runs action, answering each message box it shows with the button of that caption (null
        /// closes it); returns the texts they showed.
        /// </summary>
        public static System.Collections.Generic.List<string> AnswerMessageBoxes(string button, Action action)
        {
            System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name.IndexOf("MessageBox") >= 0 && form.Visible)
                    {
                        foreach (System.Reflection.FieldInfo field in form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                        {
                            if (field.FieldType == typeof(string) && field.GetValue(form) != null)
                            {
                                texts.Add((string)field.GetValue(form));
                            }
                        }
                        foreach (Control control in form.Controls)
                        {
                            if (button != null && control is Button && control.Text == button)
                            {
                                ((Button)control).PerformClick();
                                return;
                            }
                        }
                        form.Close();
                        break;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
