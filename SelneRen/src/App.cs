using System;
using System.Windows;
using SelneRen.Gardadex.CDKey;
using SelneRen.Gardadex.Shell;
using ShellLib;

namespace SelneRen
{
    /// <summary>
    /// The program's start: asks for a CD key while none is stored, then shows the shell window.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            if (CDKeys.Keys.Count == 0)
            {
                CDKeyDialog cdKeyDialog = new CDKeyDialog();
                if (cdKeyDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
            }
            App app = new App();
            MainWindow mainWindow = new MainWindow();
            Globals.MainWindow = mainWindow;
            app.Run(mainWindow);
        }
    }
}
