/*
 * A dialog that maps an incoming carrier name to a known carrier. The combo box holds a blank
 * entry at index 0, "AutoAdd <name>" at index 1, and then each carrier in array order, so
 * carriers[n] sits at combo index n + 2. The constructor preselects a carrier whose trimmed name
 * matches case-insensitively. OK is refused while the blank entry is selected. CarrierInfo turns
 * the selection back into an array element, or null for AutoAdd.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Stats.MasterSubDealer
{
	public class CarrierID : System.Windows.Forms.Form
	{
		private SelneRen.Gardadex.UI.AquaButton OKButton;
		private SelneRen.Gardadex.UI.AquaButton CancelingButton;
		private System.Windows.Forms.ComboBox carrierComboBox;
		private SelneRen.Gardadex.UI.HeaderStyleLabel carrierNameLabel;

		/// <summary>
		/// The order must match the combo entries from index 2 on, because CarrierInfo indexes this
		/// array with SelectedIndex - 2.
		/// </summary>
		CarrierInfo[] carriers;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CarrierID(string carrierName, CarrierInfo[] carriers) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.carriers = carriers;

			carrierComboBox.Items.Add("");
			carrierComboBox.Items.Add("AutoAdd " + carrierName);


			carrierComboBox.SelectedIndex = 0;
			for(int cnt = 0; cnt < carriers.Length; cnt++) {		
				carrierComboBox.Items.Add(carriers[cnt].CarrierName);
				// Example: with carriers named "A" and "B" and carrierName " b ", the match is
				// found at cnt 1 and the selection becomes index 3. If several carriers match, the
				// last one wins.
				if (carriers[cnt].CarrierName.Trim().ToLower() == carrierName.Trim().ToLower()) {
					carrierComboBox.SelectedIndex = cnt + 2;
				}
			}
			carrierNameLabel.Text = "Match Carrier Name for " + carrierName + ":";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.carrierComboBox = new System.Windows.Forms.ComboBox();
			this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
			this.CancelingButton = new SelneRen.Gardadex.UI.AquaButton();
			this.carrierNameLabel = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.SuspendLayout();
			// 
			// carrierComboBox
			// 
			this.carrierComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.carrierComboBox.Location = new System.Drawing.Point(8, 32);
			this.carrierComboBox.Name = "carrierComboBox";
			this.carrierComboBox.Size = new System.Drawing.Size(264, 21);
			this.carrierComboBox.TabIndex = 0;
			// 
			// OKButton
			// 
			this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.OKButton.BackColor = System.Drawing.SystemColors.Window;
			this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.OKButton.Location = new System.Drawing.Point(168, 56);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(96, 30);
			this.OKButton.TabIndex = 115;
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// CancelingButton
			// 
			this.CancelingButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.CancelingButton.BackColor = System.Drawing.SystemColors.Window;
			this.CancelingButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CancelingButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelingButton.Location = new System.Drawing.Point(72, 56);
			this.CancelingButton.Name = "CancelingButton";
			this.CancelingButton.Size = new System.Drawing.Size(96, 30);
			this.CancelingButton.TabIndex = 116;
			this.CancelingButton.Text = "Cancel";
			this.CancelingButton.Click += new System.EventHandler(this.CancelingButton_Click);
			// 
			// carrierNameLabel
			// 
			this.carrierNameLabel.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.carrierNameLabel.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.carrierNameLabel.LabelText = "Match Carrier Name for :";
			this.carrierNameLabel.Location = new System.Drawing.Point(8, 8);
			this.carrierNameLabel.Name = "carrierNameLabel";
			this.carrierNameLabel.Size = new System.Drawing.Size(264, 22);
			this.carrierNameLabel.TabIndex = 117;
			this.carrierNameLabel.Text = "Match Carrier Name for :";
			this.carrierNameLabel.ToolTip = null;
			// 
			// CarrierID
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.ClientSize = new System.Drawing.Size(280, 86);
			this.Controls.Add(this.carrierNameLabel);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.CancelingButton);
			this.Controls.Add(this.carrierComboBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CarrierID";
			this.Text = "Which Carrier?";
			this.ResumeLayout(false);

		}
		#endregion

		private void CancelingButton_Click(object sender, System.EventArgs e) {		
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		public CarrierInfo CarrierInfo {
			get {
				// Read this after an OK result. Because OKButton_Click returns early on index 0,
				// the blank entry never reaches the subtraction that way.
				if (carrierComboBox.SelectedIndex == 1) {
					return null;
				} else {
					return carriers[carrierComboBox.SelectedIndex - 2];
				}
			}
		}

		private void OKButton_Click(object sender, System.EventArgs e) {
			// Leaving DialogResult unset here keeps the dialog open until a real choice is made.
			if (carrierComboBox.SelectedIndex == 0) {
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
