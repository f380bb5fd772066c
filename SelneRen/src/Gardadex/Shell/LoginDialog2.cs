/*
 * Login panel for the application: it fills in the credentials, shows the product version and
 * binds a CD key picker to the main window's current key. On login it checks the form, then POSTs
 * the key, the lowercased credentials, branding and runtime/OS details to a gateway address taken
 * from settings. It reads the XML reply into Globals (token, server, logged-in flag) and can show
 * an error or start an update. State is shared through Globals and Globals.MainWindow. The Loaded
 * handler sets up the binding that loginButton_Clicked depends on; with no key selected, a login
 * click does nothing.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml;

using ShellLib;

namespace SelneRen.Gardadex.Shell
{
	/// <summary>
	/// Interaction logic for LoginDialog2.xaml
	/// </summary>
	public partial class LoginDialog2 : Grid
	{
        #region Methods
		/// <summary>
		/// Initializes a new instance of the LoginDialog class.
		/// </summary>
		public LoginDialog2()
		{
			// Required to initialize variables
            this.InitializeComponent();
		}

        /// <summary>
        /// Vision branding swaps the logo, restyles the version label and resizes the window. Demo
        /// mode locks the fields to fixed credentials. Otherwise any username or password handed in
        /// through Globals is used once.
        /// </summary>
        public void LoginDialog2Loaded(object sender, RoutedEventArgs e)
        {
            if (Globals.IsVision)
            {
                BitmapImage bi = new BitmapImage(new System.Uri("vision_login_logo2.jpg", UriKind.Relative));
                VersionLabel.Foreground = Brushes.White;
                VersionLabel.Margin = new Thickness(-225.0, 0.0, 0.0, 95.0);
                VersionLabel.FontFamily = new FontFamily("Arial");
                VersionLabel.FontSize = 32;
                CloseButton.Foreground = Brushes.White;
                LoginLogo.Source = bi;
                Window.Width = 300;
                Window.Height = 200;
            }

            if (Globals.Demo)
            {
                this.username.Text = "DemoUser";
                this.username.IsEnabled = false;
                this.password.Password = "demopass";
                this.password.IsEnabled = false;
            }
            else
            {
                // The handed-in values are cleared right after use, so a later reload of the
                // dialog starts with empty fields.
                if (Globals.InUsername != "")
                {
                    this.username.Text = Globals.InUsername;
                    Globals.InUsername = "";
                }

                if (Globals.InPassword != "")
                {
                    this.password.Password = Globals.InPassword;
                    Globals.InPassword = "";
                }
            }

            //Show Version
            string[] v;
            v = System.Windows.Forms.Application.ProductVersion.Split('.');
            string leading_zero = "";
            if (Convert.ToInt16(v[1]) < 10)
                leading_zero = "0";
            VersionLabel.Content = v[0] + '.' + leading_zero + v[1];

            //Bind to CDKey list
            comboBox.ItemsSource = CDKey.CDKeys.Keys;
            // A two-way binding to MainWindow.CurrentCDKeyProperty means picking an item sets the
            // main window's current key, which loginButton_Clicked checks and AttemptLogin reads.
            Binding b = new Binding();
            b.Source = Globals.MainWindow;
            b.Path = new PropertyPath(MainWindow.CurrentCDKeyProperty);
            b.Mode = BindingMode.TwoWay;
            comboBox.SetBinding(ComboBox.SelectedItemProperty, b);

            this.username.Focus();
        }

        /// <summary>
        /// Moves focus back to the username box each time the dialog gains focus.
        /// </summary>
        public void LoginDialogFocused(object sender, RoutedEventArgs e)
        {
            this.username.Focus();
        }

        /// <summary>
        /// Closing the main window exits the application.
        /// </summary>
        public void CloseApp(object sender, RoutedEventArgs e)
        {
            Globals.MainWindow.Close();
        }

        /// <summary>
        /// Shared focus handler. It compares exact types, so a subclass of TextBox or PasswordBox
        /// is left unselected.
        /// </summary>
        public void SelectText(object sender, RoutedEventArgs e)
        {
            if (sender.GetType() == typeof(TextBox))
                ((TextBox)sender).SelectAll();
            else if (sender.GetType() == typeof(PasswordBox))
                ((PasswordBox)sender).SelectAll();
        }

        public void OnComboBoxLoad(object sender, RoutedEventArgs e)
        {
        }

        public void loginButton_Clicked(object sender, RoutedEventArgs e)
        {
            // With no CD key selected, the click is ignored and no message is shown.
            if (Globals.MainWindow.CurrentCDKey == null)
                return;

            // The button stays disabled while a request runs so repeat clicks cannot start a
            // second one. Each early return below enables it again.
            this.loginButton.IsEnabled = false;
            if (this.username.Text == "")
            {
                MessageBox.Show("You forgot Your Username", Globals.BrandedProgramName, MessageBoxButton.OK, MessageBoxImage.Error);
                this.loginButton.IsEnabled = true;
                return;
            }
            if (this.password.Password == "")
            {
                MessageBox.Show("You forgot your password", Globals.BrandedProgramName, MessageBoxButton.OK, MessageBoxImage.Error);
                this.password.Focus();
                this.loginButton.IsEnabled = true;
                return;
            }

            AttemptLogin();
        }

        /// <summary>
        /// Runs synchronously from the click handler, since UploadValues blocks until the gateway
        /// answers or fails.
        /// </summary>
        private void AttemptLogin()
        {
            try
            {
                XmlTextReader xtr = null;

                NameValueCollection force1 = new NameValueCollection();
                force1.Add("key1", Globals.MainWindow.CurrentCDKey.Key);
                force1.Add("key2", Globals.MainWindow.CurrentCDKey.Key2);
                // Both username and password are sent in lower case.
                force1.Add("username", this.username.Text.ToLower());
                force1.Add("password", this.password.Password.ToLower());

                // Sends "#" followed by R, G and B in uppercase hex, e.g. 255,128,171 gives
                // "#FF80AB".
                string headingcolor=String.Concat('#', Globals.LabelColor.R.ToString("X"), Globals.LabelColor.G.ToString("X"), Globals.LabelColor.B.ToString("X"));
                force1.Add("headingcolor1", headingcolor);
                force1.Add("brandedprogramname", Globals.BrandedProgramName);

                // Load data on what .NET version is being used and what OS it is
                Version dotNetVersion = Environment.Version;
                force1.Add("dot_net_version", dotNetVersion.ToString());
                // has_dot_net_3_0 is "true" only when the v3.0 Setup key exists and holds an
                // InstallSuccess value. If reading the registry throws, the field is left out of
                // the request and login goes on.
                try
                {
                    Microsoft.Win32.RegistryKey RKey;
                    RKey = Microsoft.Win32.Registry.LocalMachine;
                    RKey = RKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.0\Setup");
                    if (RKey == null)
                        force1.Add("has_dot_net_3_0", "false");
                    else
                    {
                        Object InstallSuccessObject = RKey.GetValue("InstallSuccess");
                        if (InstallSuccessObject == null)
                            force1.Add("has_dot_net_3_0", "false");
                        else
                            force1.Add("has_dot_net_3_0", "true");
                    }
                }
                catch(Exception eForReg)
                {
                    Globals.HandleExpectedError(eForReg, "Limited user, cannot check dot_net_version");
                }
                OperatingSystem systemData=Environment.OSVersion;
                string friendlyName=systemData.ToString();
                Version vs = systemData.Version;
                // The checks run in order, so 4.10 maps to "Windows 98", 4.90 to "Windows ME" and
                // 5.1 to "Windows XP". Any version past 6.0 keeps the full OSVersion text.
                if(vs.Major==4 && vs.Minor==0)
                   friendlyName="Windows 95";
                else if(vs.Major==4 && vs.Minor>0 && vs.Minor<90)
                   friendlyName="Windows 98";
                else if(vs.Major==4 && vs.Minor>=90)
                   friendlyName="Windows ME";
                else if(vs.Major<=4)
                   friendlyName="Windows NT";
                else if(vs.Major==5 && vs.Minor==0)
                   friendlyName="Windows 2000";
                else if(vs.Major==5 && vs.Minor>0)
                   friendlyName="Windows XP";
                else if(vs.Major==6 && vs.Minor==0)
                   friendlyName="Windows Vista";
                // get the service pack level
                try
                {
                    // If the service pack query fails, the error is logged, service_pack_level is
                    // omitted and the request still goes out.
                    string spl = ShellLib.ShellApi.GetServicePack();
                    force1.Add("service_pack_level", spl);
                }
                catch (Exception e)
                {
                    Globals.HandleUnexpectedError(e);
                }
                force1.Add("friendly_os_name", friendlyName);
                force1.Add("full_os_name", systemData.ToString());
                string[] v;
                // The gateway gets the unpadded major.minor, e.g. "2.5", unlike the label's
                // "2.05".
                v = System.Windows.Forms.Application.ProductVersion.Split('.');
                force1.Add("version", v[0] + "." + v[1]);
                //Gateway script call
                WebClient client = new WebClient();

                // The address comes from the "login_gateway" setting, with a built-in default when
                // that setting is absent.
                string requestSource = Globals.GetSetting("login_gateway", 0, "https://machine1.vendor.example/gardadex/gateway/authenticate_test.php");

                byte[] reqPOST = client.UploadValues(requestSource, "POST", force1);
                // The reply is decoded as ASCII and passed through CleanXMLStart before the XML
                // reader sees it.
                string retXML = Encoding.ASCII.GetString(reqPOST);
                retXML = Globals.CleanXMLStart(retXML);

                xtr = new XmlTextReader(new StringReader(retXML));
                xtr.MoveToFirstAttribute();
                DataTemplate retVal = new DataTemplate();

                // Walks every node and matches on element name. ReadString consumes an element's
                // text, and Read then advances the loop.
                while (!xtr.EOF)
                {
                    if (xtr.Name == "token")
                    {
                        Globals.Token = xtr.ReadString();
                    }
                    else if (xtr.Name == "server")
                    {
                        Globals.Server = xtr.ReadString();
                    }
                    else if (xtr.Name == "authenticated")
                    {
                        // Convert.ToBoolean takes "true"/"false" in any case. Other text throws
                        // and lands in the generic handler below.
                        bool loggedIn = Convert.ToBoolean(xtr.ReadString());
                        Globals.MainWindow.IsLoggedIn = loggedIn;
                    }
                    else if (xtr.Name == "error" && xtr.IsStartElement())
                    {
                        // An error element shows its text and stops parsing, so any elements after
                        // it are not applied.
                        MessageBox.Show(xtr.ReadString());
                        break;
                    }
                    else if (xtr.Name == "upgrade" && xtr.IsStartElement())
                    { //prompt them to download the new version
                        // The attribute is read before ReadString moves the reader off the
                        // element. Any value except the literal "false", including a missing
                        // attribute, marks the upgrade as required.
                        string rs = xtr.GetAttribute("required");
                        string newVersion = xtr.ReadString();
                        bool required = rs == "false" ? false : true;

                        Globals.MainWindow.PerformUpdate(newVersion, required);
                    }

                    xtr.Read();
                }

                // Enabled again once parsing ends, whether or not authentication succeeded.
                this.loginButton.IsEnabled = true;

                // After a successful non-demo login the fields are cleared so the credentials do
                // not stay in the form.
                if (Globals.MainWindow.IsLoggedIn && !Globals.Demo)
                {
                    this.username.Text = "";
                    this.password.Password = "";
                }
            }
            catch (WebException w)
            {
                // Any WebException from the upload is reported as a missing Internet connection.
                Globals.HandleExpectedError(w, "No Internet connection", "Internet Connection Not Found\n" + w.Message);
                this.loginButton.IsEnabled = true;
            }
            catch (Exception unknown)
            {
                // Any other failure, including malformed XML or a bad authenticated value, is
                // logged and shown to the user.
                Globals.HandleUnexpectedError(unknown);
                MessageBox.Show(unknown.Message, "Unable to perform login");
                this.loginButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opens the main window's settings, where the gateway address read above can be found.
        /// </summary>
        private void settingsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Globals.MainWindow.ShowSettings();
        }
        #endregion
    }
}
