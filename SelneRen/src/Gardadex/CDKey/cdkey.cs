/*
 * A Windows Forms dialog that checks a CD key against a web key server and stores it in the
 * registry. It can also let the user sign in and have the server create a new key. The form grows
 * in stages by changing its Height. At first only the key row shows; the Get New Key link reveals
 * the credential row, and a successful login reveals the location and terminal rows. Each request
 * posts form fields to a script under baseAddress and reads the XML reply. A created key is
 * written back into the key box, so the user then confirms it with OK like any typed key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

using SelneRen.Gardadex.UI;

using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Xml;

namespace SelneRen.Gardadex.CdKey
{
	/// <summary>
	/// Summary description for cdkey.
	/// </summary>
	public class cdkey : Form
	{
		private System.Windows.Forms.Label label1;
        /// <summary>
        /// Filled by loginButton_Click on successful validation: key1 with the normalized key, key2
        /// with the server's hardwarekey text.
        /// </summary>
        public string key1;
        public string key2;
        private HeaderStyleLabel headerStyleLabel7;
        private AquaButton loginButton;
        private TextBoxChain CdKeybox;
        private LinkLabel linkLabel1;
        private TextBox username;
        private TextBox password;
        private HeaderStyleLabel headerStyleLabel1;
        private HeaderStyleLabel headerStyleLabel2;
        private AquaButton TryGardadexLoginButton;
        private ComboBox LocationBox;
        private HeaderStyleLabel headerStyleLabel3;
        private HeaderStyleLabel headerStyleLabel4;
        private TextBox terminalNameBox;
        private AquaButton CreateKeyButton;

        /// <summary>
        /// Relative script names passed to WebClient.UploadValues are resolved against this
        /// address.
        /// </summary>
        private string baseAddress = "https://keyserver.example/gardadex/";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public cdkey()
        {
            InitializeComponent();
            // Shrinks the form so only the heading, key box, OK button and link are visible; the
            // rows below stay hidden until later steps enlarge the form.
            Height = 105;
            // Set the icon.
            FileInfo f = new FileInfo(ShellLib.Globals.SmallIconFileName);
            // The icon is replaced only when the file exists, so a missing file leaves the
            // designer icon in place.
            if (f.Exists)
            {
                Icon = new System.Drawing.Icon(ShellLib.Globals.SmallIconFileName);
            }

            headerStyleLabel7.LabelText = "Please Enter " + ShellLib.Globals.BrandedProgramName + " CD KEY:";
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(cdkey));
            this.label1 = new System.Windows.Forms.Label();
            this.CdKeybox = new SelneRen.Gardadex.UI.TextBoxChain();
            this.headerStyleLabel7 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.loginButton = new SelneRen.Gardadex.UI.AquaButton();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.username = new System.Windows.Forms.TextBox();
            this.password = new System.Windows.Forms.TextBox();
            this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.headerStyleLabel2 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.TryGardadexLoginButton = new SelneRen.Gardadex.UI.AquaButton();
            this.LocationBox = new System.Windows.Forms.ComboBox();
            this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.headerStyleLabel4 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.terminalNameBox = new System.Windows.Forms.TextBox();
            this.CreateKeyButton = new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(24, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please enter Example Studio\'s CD-Key, located on the CD";
            // 
            // CdKeybox
            // 
            this.CdKeybox.Location = new System.Drawing.Point(0, 22);
            this.CdKeybox.MaxLength = 32;
            this.CdKeybox.Name = "CdKeybox";
            this.CdKeybox.NextTextBox = null;
            this.CdKeybox.PreviousTextBox = null;
            this.CdKeybox.Size = new System.Drawing.Size(375, 20);
            this.CdKeybox.TabIndex = 18;
            this.CdKeybox.Text = "";
            this.CdKeybox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            // 
            // headerStyleLabel7
            // 
            this.headerStyleLabel7.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.headerStyleLabel7.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel7.LabelText = "";
            this.headerStyleLabel7.Location = new System.Drawing.Point(0, 0);
            this.headerStyleLabel7.Name = "headerStyleLabel7";
            this.headerStyleLabel7.Size = new System.Drawing.Size(375, 22);
            this.headerStyleLabel7.TabIndex = 107;
            this.headerStyleLabel7.ToolTip = null;
            // 
            // loginButton
            // 
            this.loginButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.loginButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
            this.loginButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.loginButton.Location = new System.Drawing.Point(295, 42);
            this.loginButton.Name = "loginButton";
            this.loginButton.TabIndex = 108;
            this.loginButton.Text = "OK";
            this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(0, 56);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(80, 23);
            this.linkLabel1.TabIndex = 109;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Get New Key";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // username
            // 
            this.username.Location = new System.Drawing.Point(0, 96);
            this.username.Name = "username";
            this.username.Size = new System.Drawing.Size(155, 20);
            this.username.TabIndex = 110;
            this.username.Text = "";
            // 
            // password
            // 
            this.password.Location = new System.Drawing.Point(155, 96);
            this.password.Name = "password";
            this.password.PasswordChar = '•';
            this.password.Size = new System.Drawing.Size(140, 20);
            this.password.TabIndex = 111;
            this.password.Text = "";
            // 
            // headerStyleLabel1
            // 
            this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel1.LabelText = "account.example Username";
            this.headerStyleLabel1.Location = new System.Drawing.Point(0, 74);
            this.headerStyleLabel1.Name = "headerStyleLabel1";
            this.headerStyleLabel1.Size = new System.Drawing.Size(155, 22);
            this.headerStyleLabel1.TabIndex = 112;
            this.headerStyleLabel1.Text = "account.example Username";
            this.headerStyleLabel1.ToolTip = null;
            // 
            // headerStyleLabel2
            // 
            this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.headerStyleLabel2.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel2.LabelText = "Password";
            this.headerStyleLabel2.Location = new System.Drawing.Point(155, 74);
            this.headerStyleLabel2.Name = "headerStyleLabel2";
            this.headerStyleLabel2.Size = new System.Drawing.Size(140, 22);
            this.headerStyleLabel2.TabIndex = 113;
            this.headerStyleLabel2.Text = "Password";
            this.headerStyleLabel2.ToolTip = null;
            // 
            // TryGardadexLoginButton
            // 
            this.TryGardadexLoginButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.TryGardadexLoginButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
            this.TryGardadexLoginButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TryGardadexLoginButton.Location = new System.Drawing.Point(295, 85);
            this.TryGardadexLoginButton.Name = "TryGardadexLoginButton";
            this.TryGardadexLoginButton.TabIndex = 114;
            this.TryGardadexLoginButton.Text = "Login";
            this.TryGardadexLoginButton.Click += new System.EventHandler(this.TryGardadexLoginButton_Click);
            // 
            // LocationBox
            // 
            this.LocationBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LocationBox.Location = new System.Drawing.Point(0, 139);
            this.LocationBox.MaxDropDownItems = 20;
            this.LocationBox.Name = "LocationBox";
            this.LocationBox.Size = new System.Drawing.Size(375, 21);
            this.LocationBox.TabIndex = 115;
            // 
            // headerStyleLabel3
            // 
            this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel3.LabelText = "Location";
            this.headerStyleLabel3.Location = new System.Drawing.Point(0, 116);
            this.headerStyleLabel3.Name = "headerStyleLabel3";
            this.headerStyleLabel3.Size = new System.Drawing.Size(375, 23);
            this.headerStyleLabel3.TabIndex = 0;
            this.headerStyleLabel3.Text = "Location";
            this.headerStyleLabel3.ToolTip = null;
            // 
            // headerStyleLabel4
            // 
            this.headerStyleLabel4.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.headerStyleLabel4.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel4.LabelText = "Terminal Name";
            this.headerStyleLabel4.Location = new System.Drawing.Point(0, 160);
            this.headerStyleLabel4.Name = "headerStyleLabel4";
            this.headerStyleLabel4.Size = new System.Drawing.Size(290, 23);
            this.headerStyleLabel4.TabIndex = 116;
            this.headerStyleLabel4.Text = "Terminal Name";
            this.headerStyleLabel4.ToolTip = null;
            // 
            // terminalNameBox
            // 
            this.terminalNameBox.Location = new System.Drawing.Point(0, 183);
            this.terminalNameBox.Name = "terminalNameBox";
            this.terminalNameBox.Size = new System.Drawing.Size(290, 20);
            this.terminalNameBox.TabIndex = 117;
            this.terminalNameBox.Text = "";
            // 
            // CreateKeyButton
            // 
            this.CreateKeyButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.CreateKeyButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
            this.CreateKeyButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CreateKeyButton.Location = new System.Drawing.Point(295, 175);
            this.CreateKeyButton.Name = "CreateKeyButton";
            this.CreateKeyButton.TabIndex = 118;
            this.CreateKeyButton.Text = "Create Key";
            this.CreateKeyButton.Click += new System.EventHandler(this.CreateKeyButton_Click);
            // 
            // cdkey
            // 
            this.AcceptButton = this.loginButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this.ClientSize = new System.Drawing.Size(374, 203);
            this.Controls.Add(this.CreateKeyButton);
            this.Controls.Add(this.terminalNameBox);
            this.Controls.Add(this.password);
            this.Controls.Add(this.username);
            this.Controls.Add(this.CdKeybox);
            this.Controls.Add(this.headerStyleLabel4);
            this.Controls.Add(this.headerStyleLabel3);
            this.Controls.Add(this.LocationBox);
            this.Controls.Add(this.headerStyleLabel2);
            this.Controls.Add(this.headerStyleLabel1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.loginButton);
            this.Controls.Add(this.headerStyleLabel7);
            this.Controls.Add(this.TryGardadexLoginButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "cdkey";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Puts the caret in the key box so typing starts there when the dialog opens.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            CdKeybox.Focus();
        }

        private void closeButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Disables OK while the request runs and re-enables it on every path that reaches the end.
        /// </summary>
        private void loginButton_Click(object sender, System.EventArgs e)
        {
            this.loginButton.Enabled = false;

            // Normalizes the key first, so "ABCD-EFGH IJKL-MNOP" becomes "ABCDEFGHIJKLMNOP", 16
            // characters, and passes the check below; the box also shows this normalized form.
            this.CdKeybox.Text = this.CdKeybox.Text.Replace(" ", "").Replace("-", "").Trim();
            if (this.CdKeybox.Text.Length == 16)
            {
                String CdKey = this.CdKeybox.Text;
                try
                {
                    // Create a new client for the key validation
                    WebClient client = new WebClient();
                    // Set the base url
                    client.BaseAddress = this.baseAddress;

                    // we create a collection of post variables that we could send as a requst
                    NameValueCollection PostVars = new NameValueCollection();
                    // we add a variable called key with the cdKey value we got from the textbox
                    PostVars.Add("key", CdKey);

                    // Execute the post request, and attach the response to the byte array.
                    byte[] PostResponse = client.UploadValues("xml.cdkey2.php", "POST", PostVars);

                    // Basically the rest is as basic string parsing
                    // but we need to convert the byte array to a string first
                    string msg = System.Text.Encoding.ASCII.GetString(PostResponse);
                    // The reply is expected to have a result root with hardwarekey and
                    // authenticated children; a null resolver stops external entities or DTDs from
                    // being fetched.
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;

                    document.LoadXml(msg);
                    // hardwarekey is read before the authenticated check because the same element
                    // carries the message shown when validation fails.
                    this.key2 = document["result"]["hardwarekey"].InnerText;
                    if (document["result"]["authenticated"].InnerText == "true")
                    {
                        try
                        {
                            // Stores under HKEY_CURRENT_USER, so the key applies only to the
                            // current Windows user.
                            RegistryKey Key = Registry.CurrentUser;
                            RegistryKey MyKey = Key.CreateSubKey(@"SOFTWARE\SelneRen\" + ShellLib.Globals.BrandedProgramName);
                            key1 = CdKey;
                            MyKey.SetValue("cdkey", key1);
                            MyKey.SetValue("time_since_last_update", key2);
                        }
                        catch (Exception ex)
                        {
                            ShellLib.Globals.HandleUnexpectedError(ex);
                        }
                        // Reached even if the registry write failed, because that error is handled
                        // above and the success message and OK result still follow.
                        System.Windows.Forms.MessageBox.Show("Your CD-key has been validated");
                        DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(document["result"]["hardwarekey"].InnerText);
                    }
                }
                catch (WebException ex)
                {
                    System.Windows.Forms.MessageBox.Show("It appears you have are missing an internet connection");
                    ShellLib.Globals.HandleUnexpectedError(ex);
                }

            }
            else
            {
                System.Windows.Forms.MessageBox.Show("CD-Key must be 16 digits in length");
            }
            this.loginButton.Enabled = true;
        }

        /// <summary>
        /// Switches to new-key mode: key entry is locked, Enter now triggers Login, and the taller
        /// form reveals the username and password row.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.CdKeybox.Enabled = false;
            this.loginButton.Enabled = false;
            this.AcceptButton = this.TryGardadexLoginButton;
            this.Height = 148;
            this.linkLabel1.Visible = false;
        }

        private void TryGardadexLoginButton_Click(object sender, System.EventArgs e)
        {
            // Disabled to block repeat submissions; re-enabled only when the location list could
            // not be loaded.
            TryGardadexLoginButton.Enabled = false;
            if (this.GetStoreList())
            {
                this.username.Enabled = false;
                this.password.Enabled = false;
                // On success, credentials are frozen because CreateKey resends them, and the form
                // grows to reveal the location list, terminal name and Create Key.
                this.Height = 235;
            }
            else
            {
                TryGardadexLoginButton.Enabled = true;
            }
        }
        /// <summary>
        /// Posts the credentials and walks the reply node by node. The first error element stops
        /// the walk, shows its text and returns false. Each location element becomes an entry in
        /// LocationBox, and the first one is selected. Returns true when the reply contains no
        /// error element.
        /// </summary>
        private bool GetStoreList()
        {
            WebClient client = new WebClient();
            // Set the base url
            client.BaseAddress = this.baseAddress;

            // we create a collection of post variables that we could send as a requst
            NameValueCollection PostVars = new NameValueCollection();
            PostVars.Add("username", username.Text);
            PostVars.Add("password", password.Text);
            // Execute the post request, and attach the response to the byte array.
            byte[] PostResponse = client.UploadValues("get_locations.php", "POST", PostVars);

            // Basically the rest is as basic string parsing
            // but we need to convert the byte array to a string first
            string msg = System.Text.Encoding.ASCII.GetString(PostResponse);

            XmlTextReader xmlReader = new XmlTextReader(new StringReader(msg));
            xmlReader.XmlResolver = null;
            xmlReader.MoveToFirstAttribute();

            Boolean FirstLocation = true;
            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "error" && xmlReader.IsStartElement())
                {
                    System.Windows.Forms.MessageBox.Show(xmlReader.ReadString());
                    return false;
                }
                if (xmlReader.Name == "location" && xmlReader.IsStartElement())
                {
                    Location _Location = new Location();
                    // A missing attribute yields null, which Convert.ToInt32 turns into 0.
                    _Location.LocationId = Convert.ToInt32(xmlReader.GetAttribute("location_id"));
                    _Location.ServerId = Convert.ToInt32(xmlReader.GetAttribute("server_id"));
                    _Location.LocationName = xmlReader.GetAttribute("name");
                    // Entries are appended to the list without clearing it first.
                    LocationBox.Items.Add(_Location);
                    if (FirstLocation)
                    {
                        FirstLocation = false;
                        LocationBox.SelectedItem = _Location;
                    }
                }
                xmlReader.Read();
            }
            return true;
        }
        /// <summary>
        /// Requires a selected Location in LocationBox, which GetStoreList provides when the reply
        /// listed at least one location. It resends the credentials with the chosen location,
        /// server and terminal name. An error text has "***" replaced by the branded program name
        /// before it is shown. A cd_key element's text is placed in the key box.
        /// </summary>
        private bool CreateKey()
        {
            WebClient client = new WebClient();
            // Set the base url
            client.BaseAddress = this.baseAddress;


            // we create a collection of post variables that we could send as a requst
            NameValueCollection PostVars = new NameValueCollection();
            PostVars.Add("username", username.Text);
            PostVars.Add("password", password.Text);
            PostVars.Add("location_id", ((Location)LocationBox.SelectedItem).LocationId.ToString());
            PostVars.Add("server_id", ((Location)LocationBox.SelectedItem).ServerId.ToString());
            PostVars.Add("terminal_name", terminalNameBox.Text);

            // Execute the post request, and attach the response to the byte array.
            byte[] PostResponse = client.UploadValues("get_locations.php", "POST", PostVars);

            // Basically the rest is as basic string parsing
            // but we need to convert the byte array to a string first
            string msg = System.Text.Encoding.ASCII.GetString(PostResponse);

            XmlTextReader xmlReader = new XmlTextReader(new StringReader(msg));
            xmlReader.XmlResolver = null;
            xmlReader.MoveToFirstAttribute();

            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "error" && xmlReader.IsStartElement())
                {
                    System.Windows.Forms.MessageBox.Show(xmlReader.ReadString().Replace("***", ShellLib.Globals.BrandedProgramName));
                    return false;
                }
                if (xmlReader.Name == "cd_key" && xmlReader.IsStartElement())
                {
                    CdKeybox.Text = xmlReader.ReadString();
                }
                xmlReader.Read();
            }
            return true;
        }
        /// <summary>
        /// After a key is created, the form shrinks back to the key row and the key box and OK
        /// button are enabled again. The user then validates the filled-in key through
        /// loginButton_Click.
        /// </summary>
        private void CreateKeyButton_Click(object sender, System.EventArgs e)
        {
            if (this.CreateKey())
            {
                this.Height = 105;
                this.linkLabel1.Visible = false;
                this.loginButton.Enabled = true;
                this.CdKeybox.Enabled = true;
            }
        }
    }
}
