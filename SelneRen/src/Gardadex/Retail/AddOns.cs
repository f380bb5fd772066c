/*
 * A wizard pane that asks the server for the add-ons offered by the sale's carrier and lets the
 * user pick several of them for a PhoneSaleItem. AddOns_Load posts the carrier id, and onAddonData
 * parses the XML reply into AddonList. It then hands off to UpdateAddonsUI, which fills the list
 * box, reselects add-ons already stored on the sale and enables the controls. Next, Back and Enter
 * each write the selection back to saleItem.Addons before moving on.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using ShellLib;
using SelneRen.Gardadex.GeneralPurposeClasses;

namespace SelneRen.Gardadex.Retail
{
    public class AddOns : RetailPaneItem
    {
        #region Vars
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox AddonListBox;
        private System.ComponentModel.Container components = null;
        private SelneRen.Gardadex.UI.AquaButton Next;
        private SelneRen.Gardadex.UI.AquaButton back;

        /// <summary>
        /// Its Addons collection holds add-on ids as strings. It is read to preselect items and
        /// rewritten when the pane is left.
        /// </summary>
        public PhoneSaleItem saleItem;
        /// <summary>
        /// Buffers parsed add-ons until UpdateAddonsUI copies them into the list box.
        /// </summary>
        private List<KeyValuePair> AddonList;
        private ArrayList SelectedItems;
        #endregion

        #region Constructors
        public AddOns(PhoneSaleItem saleItem)
        {
            this.saleItem = saleItem;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            AddonList = new List<KeyValuePair>();
            SelectedItems = new ArrayList();
        }
        #endregion

        private void onAddonData(System.Xml.XmlTextReader xmlReader, object objectToSendBack)
        {
            xmlReader.MoveToFirstAttribute();
            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "addon" && xmlReader.IsStartElement())
                {
                    // The id goes through int and back to string, so an attribute "007" becomes
                    // the key "7". A non-numeric id makes Convert.ToInt32 throw.
                    int id = Convert.ToInt32(xmlReader.GetAttribute("id"));

                    KeyValuePair kvp = new KeyValuePair();
                    kvp.Key = id.ToString();
                    // The element text is Base64, and its bytes are read as ASCII to get the
                    // display name. ReadString also moves the reader past that text.
                    kvp.Value = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(xmlReader.ReadString()));
                    AddonList.Add(kvp);
                }
                xmlReader.Read();
            }

            // Control.Invoke runs UpdateAddonsUI on the thread that owns the control, so the list
            // box is only touched there, whatever thread delivers the callback.
            this.Invoke(new ShellLib.Globals.NoArgumentDelegate(UpdateAddonsUI));
        }

        public void UpdateAddonsUI()
        {
            foreach (KeyValuePair addon in AddonList)
            {
                AddonListBox.Items.Add(addon);
            }

            foreach (string addonid in saleItem.Addons)
            {
                // The list box is Sorted, so item positions differ from AddonList order. Each
                // stored id therefore has to be found by scanning for its Key.
                for (int i = 0; i < AddonListBox.Items.Count; i++)
                {
                    KeyValuePair addon = (KeyValuePair)AddonListBox.Items[i];
                    if (addonid == addon.Key)
                    {
                        AddonListBox.SetSelected(i, true);
                    }
                }
            }

            label1.Text = "Add-Ons:";
            // The list and Next start disabled in InitializeComponent and are enabled only here,
            // once data has arrived.
            AddonListBox.Enabled = true;
            Next.Enabled = true;
            AddonListBox.Focus();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.AddonListBox = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Next = new SelneRen.Gardadex.UI.AquaButton();
            this.back = new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 23);
            this.label1.TabIndex = 12;
            this.label1.Text = "Geting Add-Ons:";
            // 
            // AddonListBox
            // 
            this.AddonListBox.AllowDrop = true;
            this.AddonListBox.Enabled = false;
            this.AddonListBox.ItemHeight = 19;
            this.AddonListBox.Location = new System.Drawing.Point(12, 64);
            this.AddonListBox.Name = "AddonListBox";
            this.AddonListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.AddonListBox.Size = new System.Drawing.Size(472, 194);
            this.AddonListBox.Sorted = true;
            this.AddonListBox.TabIndex = 1;
            this.AddonListBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AddonListBox_KeyUp);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(184, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 32);
            this.label2.TabIndex = 13;
            this.label2.Text = "Add-Ons";
            // 
            // Next
            // 
            this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
            this.Next.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(228)))));
            this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Next.Enabled = false;
            this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Next.Location = new System.Drawing.Point(409, 261);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(75, 30);
            this.Next.TabIndex = 14;
            this.Next.Text = "Next";
            this.Next.Click += new System.EventHandler(this.Next_Click);
            // 
            // back
            // 
            this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
            this.back.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(228)))));
            this.back.Cursor = System.Windows.Forms.Cursors.Hand;
            this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.back.Location = new System.Drawing.Point(8, 261);
            this.back.Name = "back";
            this.back.Size = new System.Drawing.Size(75, 30);
            this.back.TabIndex = 15;
            this.back.Text = "Back";
            this.back.Click += new System.EventHandler(this.back_Click);
            // 
            // AddOns
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.back);
            this.Controls.Add(this.Next);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.AddonListBox);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "AddOns";
            this.Size = new System.Drawing.Size(496, 312);
            this.Load += new System.EventHandler(this.AddOns_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.AddonListBox, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.Next, 0);
            this.Controls.SetChildIndex(this.back, 0);
            this.ResumeLayout(false);
        }
        #endregion

        #region Events
        private void SaveAddonSelections()
        {
            // While the list is still disabled no add-ons are loaded, so returning early keeps the
            // sale's previous selection instead of clearing it.
            if (!AddonListBox.Enabled)
                return;
            saleItem.Addons.Clear();
            foreach (KeyValuePair kvp in AddonListBox.SelectedItems)
            {
                saleItem.Addons.Add(kvp.Key);
            }
        }

        private void Next_Click(object sender, EventArgs e)
        {
            SaveAddonSelections();
            FireNext();
        }

        private void back_Click(object sender, EventArgs e)
        {
            SaveAddonSelections();
            FireBack();
        }

        private void AddonListBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Next_Click(this, new EventArgs());
            }
        }

        private void AddOns_Load(object sender, EventArgs e)
        {
            NameValueCollection trnsCollection = new NameValueCollection();
            trnsCollection.Add("carrier_id", saleItem.carrierID.ToString());
            // The reply is parsed by onAddonData.
            ShellLib.Globals.uploadDataAsync(false, "retail/get_addons.php", trnsCollection, new ShellLib.Globals.XmlCallBack(onAddonData), true, null);

            this.AcceptButton = this.Next;
        }

        #endregion

    }
}
