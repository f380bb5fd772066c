/*
 * Collects a vendor and an invoice number for a receiving session. The constructor fills the
 * editable, sorted vendor list, then shows the given vendor's name and invoice text. After OK the
 * caller reads Vendor and InvoiceNumber. Vendor matches the typed text against the list by name,
 * so a name already in the list gives back that listed object. OK refuses an empty vendor and
 * keeps the dialog open, and Cancel closes it with DialogResult.Cancel.
 */
using System.Collections;
using System.Windows.Forms;
using SelneRen.Gardadex.Stats;
using SelneRen.Gardadex.UI;

namespace SelneRen.Stats.AddInventory
{
    /// <summary>
    /// Asks for the vendor and invoice number of the receiving session. A vendor name typed in that
    /// is not in the list is a new vendor, with no ID yet.
    /// </summary>
    public class VendorInformation : System.Windows.Forms.Form
    {
        private SelneRen.Gardadex.UI.HeaderStyleLabel vendorLabel;
        private System.Windows.Forms.ComboBox vendorComboBox;
        private SelneRen.Gardadex.UI.HeaderStyleLabel invoiceNumberLabel;
        private SelneRen.Gardadex.UI.TextBoxChain invoiceNumberTextBox;
        private SelneRen.Gardadex.UI.AquaButton OKButton;
        private SelneRen.Gardadex.UI.AquaButton CancelingButton;
        private System.ComponentModel.Container components = null;
        private ArrayList vendors;

        public VendorInformation(ArrayList vendors, Vendor chosen, string invoiceNumber)
        {
            InitializeComponent();
            this.vendors = vendors;
            foreach (Vendor vendor in vendors)
            {
                vendorComboBox.Items.Add(vendor);
            }
            if (chosen != null)
            {
                // Only the name is written into the box. Vendor later matches that text back
                // against the list, so choosing an item and typing its name give the same result.
                vendorComboBox.Text = chosen.Name;
            }
            invoiceNumberTextBox.Text = invoiceNumber;
        }

        /// <summary>
        /// The listed vendor whose name was chosen or typed, else a new vendor without an ID.
        /// </summary>
        public Vendor Vendor
        {
            get
            {
                // The text is trimmed so that spaces around a typed name neither miss a listed
                // vendor nor go into a new vendor's name. The comparison ignores case, so "north"
                // finds "North".
                string name = vendorComboBox.Text.Trim();
                foreach (Vendor vendor in vendors)
                {
                    if (string.Compare(vendor.Name, name, true) == 0)
                    {
                        return vendor;
                    }
                }
                // An unlisted name builds a new object on each read, so two reads give two
                // different instances.
                return new Vendor(name, null);
            }
        }

        public string InvoiceNumber
        {
            // The invoice text is returned untrimmed, unlike the vendor name.
            get { return invoiceNumberTextBox.Text; }
        }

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

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.vendorLabel = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.vendorComboBox = new System.Windows.Forms.ComboBox();
            this.invoiceNumberLabel = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.invoiceNumberTextBox = new SelneRen.Gardadex.UI.TextBoxChain();
            this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
            this.CancelingButton = new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            // 
            // vendorLabel
            // 
            this.vendorLabel.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.vendorLabel.LabelText = "Vendor:";
            this.vendorLabel.Location = new System.Drawing.Point(8, 8);
            this.vendorLabel.Name = "vendorLabel";
            this.vendorLabel.Size = new System.Drawing.Size(264, 22);
            this.vendorLabel.Text = "Vendor:";
            this.vendorLabel.ToolTip = null;
            // 
            // vendorComboBox
            // 
            this.vendorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.vendorComboBox.Location = new System.Drawing.Point(8, 32);
            this.vendorComboBox.Name = "vendorComboBox";
            this.vendorComboBox.Size = new System.Drawing.Size(264, 21);
            this.vendorComboBox.Sorted = true;
            this.vendorComboBox.TabIndex = 0;
            // 
            // invoiceNumberLabel
            // 
            this.invoiceNumberLabel.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.invoiceNumberLabel.LabelText = "Invoice Number:";
            this.invoiceNumberLabel.Location = new System.Drawing.Point(8, 60);
            this.invoiceNumberLabel.Name = "invoiceNumberLabel";
            this.invoiceNumberLabel.Size = new System.Drawing.Size(264, 22);
            this.invoiceNumberLabel.Text = "Invoice Number:";
            this.invoiceNumberLabel.ToolTip = null;
            // 
            // invoiceNumberTextBox
            // 
            this.invoiceNumberTextBox.Location = new System.Drawing.Point(8, 84);
            this.invoiceNumberTextBox.Name = "invoiceNumberTextBox";
            this.invoiceNumberTextBox.NextTextBox = null;
            this.invoiceNumberTextBox.PreviousTextBox = null;
            this.invoiceNumberTextBox.Size = new System.Drawing.Size(264, 20);
            this.invoiceNumberTextBox.TabIndex = 1;
            this.invoiceNumberTextBox.TextBoxStyle = SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            // 
            // OKButton
            // 
            this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.OKButton.BackColor = System.Drawing.SystemColors.Window;
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OKButton.Location = new System.Drawing.Point(176, 112);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(96, 30);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelingButton
            // 
            this.CancelingButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.CancelingButton.BackColor = System.Drawing.SystemColors.Window;
            this.CancelingButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CancelingButton.Location = new System.Drawing.Point(80, 112);
            this.CancelingButton.Name = "CancelingButton";
            this.CancelingButton.Size = new System.Drawing.Size(96, 30);
            this.CancelingButton.TabIndex = 3;
            this.CancelingButton.Text = "Cancel";
            this.CancelingButton.Click += new System.EventHandler(this.CancelingButton_Click);
            // 
            // VendorInformation
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.CancelButton = this.CancelingButton;
            this.ClientSize = new System.Drawing.Size(280, 150);
            this.Controls.Add(this.vendorLabel);
            this.Controls.Add(this.vendorComboBox);
            this.Controls.Add(this.invoiceNumberLabel);
            this.Controls.Add(this.invoiceNumberTextBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelingButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VendorInformation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vendor and Invoice";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// A vendor is required; without one the dialog stays open.
        /// </summary>
        private void OKButton_Click(object sender, System.EventArgs e)
        {
            // Text of spaces alone counts as empty, matching the trim in Vendor.
            if (vendorComboBox.Text.Trim().Length == 0)
            {
                MessageBox.Show("Vendor is a required field");
                vendorComboBox.Focus();
                return;
            }
            // Setting DialogResult ends a modal ShowDialog, and Close also ends the form when it
            // was shown without a dialog.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelingButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
