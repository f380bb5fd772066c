/*
 * Builds a settings window whose tab control fills the form, with one tab per preference control.
 * InitializeComponent must run first because AddTab adds pages to tabControl2, which that call
 * creates; tabs appear in the order added.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Shell.Settings
{
	/// <summary>
	/// Settings is a form that derives from System.WinForms.Form.
	/// </summary>
	public class Settings : Form
	{
		private System.ComponentModel.Container components;
		public Settings()
		{
			InitializeComponent();
			AddTab("Printing", new PrintingPreferences());
			AddTab("CD-Key", new CDKeyPreferences());
		}
		#region Windows Form Designer

		/// <summary>
		/// Wraps the control in a new page titled with Heading; the control is not docked, so it
		/// keeps its own size.
		/// </summary>
		private void AddTab(string Heading, Control control)
		{
			System.Windows.Forms.TabPage MyTabPage = new System.Windows.Forms.TabPage();
			MyTabPage.Text = Heading;			
			MyTabPage.Controls.Add(control);
			tabControl2.TabPages.Add(MyTabPage);
		}
		public System.Windows.Forms.TabControl tabControl2;

		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Settings));
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.SuspendLayout();
			// 
			// tabControl2
			// 
			this.tabControl2.Cursor = System.Windows.Forms.Cursors.Default;
			this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = -1;
			this.tabControl2.Size = new System.Drawing.Size(424, 366);
			this.tabControl2.TabIndex = 1;
			// 
			// Settings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.ClientSize = new System.Drawing.Size(424, 366);
			this.Controls.Add(this.tabControl2);
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Settings";
			this.Text = "Settings";
			this.ResumeLayout(false);
		}

		#endregion


	}
}
