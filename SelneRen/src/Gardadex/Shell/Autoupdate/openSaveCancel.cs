/*
 * Asks whether a downloaded file should be opened, saved or dropped, and reports the choice
 * through DialogResult and FileLocation. Open ends with OK and does not touch FileLocation, Save
 * ends with OK only after a path is picked and stored in FileLocation, and Cancel ends with
 * Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Shell.Autoupdate
{
	public class OpenSaveCancel : System.Windows.Forms.Form
	{
		private SelneRen.Gardadex.UI.AquaButton Open;
		/// <summary>
		/// Filled in only by Save, so after an OK result a caller can tell Save from Open by
		/// whether this form set it.
		/// </summary>
		public string FileLocation;
		private SelneRen.Gardadex.UI.AquaButton Save;
		private SelneRen.Gardadex.UI.AquaButton CancelDownload;
		private string FileName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public OpenSaveCancel(string FileName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Kept for Save_Click, which offers it as the default name in the save dialog.
			this.FileName = FileName;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.Open = new SelneRen.Gardadex.UI.AquaButton();
			this.Save = new SelneRen.Gardadex.UI.AquaButton();
			this.CancelDownload = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// Open
			// 
			this.Open.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.Open.BackColor = System.Drawing.SystemColors.Window;
			this.Open.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Open.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Open.Location = new System.Drawing.Point(24, 28);
			this.Open.Name = "Open";
            this.Open.Size = new System.Drawing.Size(75, 30);
			this.Open.TabIndex = 5;
			this.Open.Text = "Open";
			this.Open.Click += new System.EventHandler(this.Open_Click);
			// 
			// Save
			// 
			this.Save.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.Save.BackColor = System.Drawing.SystemColors.Window;
			this.Save.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Save.Location = new System.Drawing.Point(109, 28);
			this.Save.Name = "Save";
            this.Save.Size = new System.Drawing.Size(75, 30);
			this.Save.TabIndex = 6;
			this.Save.Text = "Save";
			this.Save.Click += new System.EventHandler(this.Save_Click);
			// 
			// CancelDownload
			// 
			this.CancelDownload.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.CancelDownload.BackColor = System.Drawing.SystemColors.Window;
			this.CancelDownload.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CancelDownload.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CancelDownload.Location = new System.Drawing.Point(194, 28);
			this.CancelDownload.Name = "CancelDownload";
            this.CancelDownload.Size = new System.Drawing.Size(75, 30);
			this.CancelDownload.TabIndex = 7;
			this.CancelDownload.Text = "Cancel";
			this.CancelDownload.Click += new System.EventHandler(this.CancelDownload_Click);
			// 
			// OpenSaveCancel
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 87);
			this.Controls.Add(this.CancelDownload);
			this.Controls.Add(this.Save);
			this.Controls.Add(this.Open);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "OpenSaveCancel";
			this.Text = "Download";
			this.ResumeLayout(false);

		}
		#endregion

		private void Open_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void Save_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog save = new SaveFileDialog();
			save.FileName = FileName;
			// Dismissing the save dialog sets Cancel, which for a modally shown form also closes
			// it, with no location.
			if (save.ShowDialog() == DialogResult.OK)
			{
				FileLocation = save.FileName;
				DialogResult = DialogResult.OK;
				Close();
			}
			else
				DialogResult = DialogResult.Cancel;
		}

		private void CancelDownload_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
