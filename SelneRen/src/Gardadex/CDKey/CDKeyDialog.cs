/*
 * Checks a CD key against a licensing server and, when the server accepts it, stores it through
 * CDKeys and closes the dialog with DialogResult.OK. A second path starts from the "Get New Key"
 * link. The user logs in with a username and password, picks a location returned by the server,
 * and asks for a new key, which is written into the key box for the normal OK check. Each stage
 * grows the form (105, 148, then 235 pixels high) to show its controls, and moves AcceptButton to
 * that stage's button. The location name saved when a key is created becomes the name under which
 * the accepted key is stored.
 */
using System;
using System.IO;
using System.Xml;
using System.Net;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;


using SelneRen.Gardadex.UI;



namespace SelneRen.Gardadex.CDKey
{
	public class CDKeyDialog : Form
	{
		private Label label1;
        /// <summary>
        /// Set to the stripped 16-character key only after the server reply says the key is
        /// authenticated.
        /// </summary>
        public string key1;
        /// <summary>
        /// Set from the reply's hardwarekey element on every reply that parses, including refusals.
        /// </summary>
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
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Holds what CDKeys.GenerateKey returns after a successful check; stays null if the check
        /// fails or generation throws.
        /// </summary>
        public CDKeyObject CDKeyObject;
        /// <summary>
        /// Stays null until CreateKey succeeds, then holds the chosen location's name; it is passed
        /// to CDKeys as the key's name.
        /// </summary>
        string default_key_name = null;
        /// <summary>
        /// Read from the "licensing_server" setting, with a fallback; WebClient resolves the
        /// relative script names used below against it.
        /// </summary>
        private string baseAddress = ShellLib.Globals.GetSetting("licensing_server", 0, "https://licensing.example/app/");

		public CDKeyDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // At 105 pixels only the key stage shows: the header, key box, OK button and link. The
            // other controls sit lower on the form.
            this.Height = 105; 
			this.Icon = new System.Drawing.Icon(ShellLib.Globals.SmallIconFileName); 
			this.headerStyleLabel7.LabelText = "Please Enter " + ShellLib.Globals.BrandedProgramName + " CD KEY:"; 
            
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDKeyDialog)); 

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
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label1.Location = new System.Drawing.Point(24, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please enter Sample Works CD-Key, located on the CD";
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
            this.headerStyleLabel7.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel1.LabelText = "trial-site.example Username";
            this.headerStyleLabel1.Location = new System.Drawing.Point(0, 74);
            this.headerStyleLabel1.Name = "headerStyleLabel1";
            this.headerStyleLabel1.Size = new System.Drawing.Size(155, 22);
            this.headerStyleLabel1.TabIndex = 112;
            this.headerStyleLabel1.Text = "trial-site.example Username";
            this.headerStyleLabel1.ToolTip = null;
            // 
            // headerStyleLabel2
            // 
            this.headerStyleLabel2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            this.headerStyleLabel4.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            // CDKeyDialog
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
            this.MaximizeBox = false;
            this.Name = "cdkey";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

		}

        protected override void OnLoad(EventArgs e)
        {
            // Focus goes to the key box so the user can type the key at once.
            this.CdKeybox.Focus();
        }

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Posts the key to xml.cdkey2.php and reads a reply with a root result element holding
		/// hardwarekey and authenticated children.
		/// </summary>
		private void loginButton_Click(object sender, EventArgs e)
		{ 
            // Disabled while the synchronous request blocks the UI thread, and turned back on at
            // the end of the handler.
            loginButton.Enabled = false;

			// Strips spaces and dashes and writes the result back to the box, so
			// "1234-5678-9012-3456" becomes the 16 characters "1234567890123456".
			CdKeybox.Text = CdKeybox.Text.Replace(" ", "").Replace("-", "").Trim();
			if (CdKeybox.Text.Length == 16 )
			{
				string key = CdKeybox.Text;

                try
                {

                    WebClient wc = new WebClient();

                    wc.BaseAddress = baseAddress;

                    NameValueCollection nameValues = new NameValueCollection();
                    nameValues.Add("key", key);

                    // The call blocks until the server answers or the request fails.
                    byte[] returnedData = wc.UploadValues("xml.cdkey2.php", "POST", nameValues);

                    string returnData = System.Text.Encoding.ASCII.GetString(returnedData);

                    XmlDocument doc = new XmlDocument();
                    // A null resolver keeps the parser from fetching external DTDs or entities
                    // named in the reply.
                    doc.XmlResolver = null;
                    doc.LoadXml(returnData);

                    key2 = doc["result"]["hardwarekey"].InnerText;

                    if (doc["result"]["authenticated"].InnerText == "true")
                    {
                        try
                        {
                            key1 = key;

                            // If a registry subkey with this name already exists, the name from
                            // CDKeys.GetAvailableName is used instead, so the existing entry keeps
                            // its name.
                            if (CDKeys.RegistryKeyContainsSubKey(default_key_name))
                            {
                                default_key_name = CDKeys.GetAvailableName(default_key_name);
                            }

                            CDKeyObject = CDKeys.GenerateKey(default_key_name, key1, key2);
                        }
                        catch (Exception exc) { ShellLib.Globals.HandleUnexpectedError(exc); }

                        MessageBox.Show("Your CD-key has been validated");
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    else
                    {
                        // On a refusal the server's message arrives in the hardwarekey element,
                        // and it is shown as is.
                        MessageBox.Show(doc["result"]["hardwarekey"].InnerText);
                    }

                }
                catch (WebException exc)
                {
                    // WebException covers both failed connections and HTTP error replies.
                    MessageBox.Show("It appears you have are missing an internet connection");
                    
					ShellLib.Globals.HandleUnexpectedError(exc); 
                }
			}
			else
			{
				MessageBox.Show("CD-Key must be 16 digits in length");
			}

            loginButton.Enabled = true;

		}

        /// <summary>
        /// Opens the login stage: the key box and OK are disabled, Enter now triggers Login, and a
        /// height of 148 reveals the username and password row.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CdKeybox.Enabled = false;
            loginButton.Enabled = false;
            AcceptButton = this.TryGardadexLoginButton;

            Height = 148;
            linkLabel1.Visible = false;
        }

        /// <summary>
        /// If the login and location fetch succeed, the credentials are locked, the location and
        /// terminal rows appear at 235 pixels, and Enter now triggers Create Key. If they fail,
        /// Login is enabled again so the user can retry.
        /// </summary>
        private void TryGardadexLoginButton_Click(object sender, EventArgs e)
        {
            TryGardadexLoginButton.Enabled = false;
            if (GetStoreList())
            {
                username.Enabled = false;
                password.Enabled = false;
                this.Height = 235;
                this.AcceptButton = CreateKeyButton;
            }
            else
            {
                TryGardadexLoginButton.Enabled = true;
            }

        }

        /// <summary>
        /// Posts the credentials to get_locations.php and reads the reply one node at a time. The
        /// first error element shows its text and returns false. Each location element becomes a
        /// Location item in LocationBox, and the first one is selected. It returns true even when
        /// no location arrives. Items are added without clearing the list; after a successful call
        /// the Login button stays disabled.
        /// </summary>
        private bool GetStoreList()
        {
            WebClient wc = new WebClient();

            wc.BaseAddress = baseAddress;

            NameValueCollection nameValues = new NameValueCollection();
            nameValues.Add("username", username.Text);
            nameValues.Add("password", password.Text);

            byte[] returnedData = wc.UploadValues("get_locations.php", "POST", nameValues);

            string returnData = System.Text.Encoding.ASCII.GetString(returnedData);

            StringReader textReader = new StringReader(returnData);

            XmlTextReader xmlReader = new XmlTextReader(textReader);
            xmlReader.XmlResolver = null;
            xmlReader.MoveToFirstAttribute();

            ArrayList matches = new ArrayList();

            bool first = true;
            while (!xmlReader.EOF)
            {
                // IsStartElement moves to content first. ReadString returns the element's text.
                if (xmlReader.Name == "error" && xmlReader.IsStartElement())
                {
                    MessageBox.Show(xmlReader.ReadString());
                    return false;
                }

                if (xmlReader.Name == "location" && xmlReader.IsStartElement())
                {
                    Location location = new Location();

                    // A missing attribute converts to 0, because Convert.ToInt32 of a null string
                    // gives 0. Text that is not numeric throws a FormatException.
                    location.LocationId = Convert.ToInt32(xmlReader.GetAttribute("location_id"));
                    location.ServerId = Convert.ToInt32(xmlReader.GetAttribute("server_id"));
                    location.LocationName = xmlReader.GetAttribute("name");

                    this.LocationBox.Items.Add(location);

                    if (first)
                    {
                        first = false;
                        LocationBox.SelectedItem = location;
                    }
                }
                xmlReader.Read();
            }
            return true;
        }

        /// <summary>
        /// Posts the credentials, the selected location's LocationId and ServerId, and the terminal
        /// name to the same get_locations.php script. An error element shows its text, with "***"
        /// replaced by the branded program name, and returns false. A cd_key element's text is
        /// placed in CdKeybox. With no location selected, the cast gives null and the id lookup
        /// throws, which CreateKeyButton_Click catches.
        /// </summary>
        private bool CreateKey()
        {
            WebClient wc = new WebClient();

            wc.BaseAddress = baseAddress;

            NameValueCollection nameValues = new NameValueCollection();
            nameValues.Add("username", username.Text);
            nameValues.Add("password", password.Text);
            Location getAttribute = (Location)LocationBox.SelectedItem;
            nameValues.Add("location_id", getAttribute.LocationId.ToString());
            nameValues.Add("server_id", ((Location)this.LocationBox.SelectedItem).ServerId.ToString());
            nameValues.Add("terminal_name", this.terminalNameBox.Text);

            byte[] returnedData = wc.UploadValues("get_locations.php", "POST", nameValues);

            string returnData = System.Text.Encoding.ASCII.GetString(returnedData);

            StringReader textReader = new StringReader(returnData);

            XmlTextReader xmlReader = new XmlTextReader(textReader);
            xmlReader.XmlResolver = null;
            xmlReader.MoveToFirstAttribute();

            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "error" && xmlReader.IsStartElement())
                {
                    MessageBox.Show(xmlReader.ReadString().Replace("***", ShellLib.Globals.BrandedProgramName));
                    return false;
                }
                if (xmlReader.Name == "cd_key" && xmlReader.IsStartElement())
                {
                    CdKeybox.Text = xmlReader.ReadString();
                }
                xmlReader.Read();

            }
            // Saved so that loginButton_Click stores the new key under the location's name.
            default_key_name = getAttribute.LocationName;
            return true;
        }

        /// <summary>
        /// On success the form returns to the 105-pixel key stage with the new key filled in and OK
        /// as the Enter button, so the user confirms it through the normal check. Any exception,
        /// network errors included, shows only a generic failure message.
        /// </summary>
        private void CreateKeyButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (CreateKey())
                {
                    this.Height = 105;
                    this.linkLabel1.Visible = false;
                    loginButton.Enabled = true;
                    CdKeybox.Enabled = true;
                    this.AcceptButton = this.loginButton;
                }
            }
            catch
            {
                MessageBox.Show("Key Creation Failed");
            }
        }

    }
}
