/*
 * A header strip with a "Quick Jump:" label and an image button. Clicking the button pops up
 * whatever menu was assigned through CurrentMenu, just below the button. Resize keeps both
 * controls right-aligned, and Load paints the background from an embedded bitmap.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// Summary description for QuickJump.
	/// </summary>
	public class QuickJump : System.Windows.Forms.UserControl
	{

		private System.ComponentModel.Container components;
		private System.Windows.Forms.PictureBox quickJumpButton;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel1;

		private System.Windows.Forms.ContextMenu clickMenu;
		/// <summary>
		/// Until a caller sets a menu, clicking the button does nothing.
		/// </summary>
		public ContextMenu CurrentMenu 
		{
			get {return clickMenu; }
			set {clickMenu = value; }
		}
	
		
		public QuickJump()
		{
			InitializeComponent();
		}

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QuickJump));
            this.quickJumpButton = new System.Windows.Forms.PictureBox();
            this.headerStyleLabel1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.SuspendLayout();
            // 
            // quickJumpButton
            // 
            this.quickJumpButton.Image = ((System.Drawing.Image)(resources.GetObject("quickJumpButton.Image")));
            this.quickJumpButton.Location = new System.Drawing.Point(110, 0);
            this.quickJumpButton.Name = "quickJumpButton";
            this.quickJumpButton.Size = new System.Drawing.Size(170, 24);
            this.quickJumpButton.TabIndex = 0;
            this.quickJumpButton.TabStop = false;
            this.quickJumpButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // headerStyleLabel1
            // 
            this.headerStyleLabel1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerStyleLabel1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.headerStyleLabel1.LabelText = "Quick Jump:";
            this.headerStyleLabel1.Location = new System.Drawing.Point(6, 0);
            this.headerStyleLabel1.Name = "headerStyleLabel1";
            this.headerStyleLabel1.Size = new System.Drawing.Size(104, 24);
            this.headerStyleLabel1.TabIndex = 102;
            this.headerStyleLabel1.Text = "Quick Jump:";
            this.headerStyleLabel1.ToolTip = null;
            // 
            // QuickJump
            // 
            this.Controls.Add(this.quickJumpButton);
            this.Controls.Add(this.headerStyleLabel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "QuickJump";
            this.Size = new System.Drawing.Size(280, 24);
            this.Resize += new System.EventHandler(this.QuickJump_Resize);
            this.Load += new System.EventHandler(this.QuickJump_Load);
            this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			Point location;
			location = quickJumpButton.Location;
			// The point is relative to quickJumpButton; with the button at Y 0 and height 24, the
			// menu opens at (0, 24), under its left edge.
			location.Y += quickJumpButton.Height;
			location.X = 0;
			
			if(clickMenu != null)
				clickMenu.Show(quickJumpButton, location);
		}

		private void QuickJump_Resize(object sender, System.EventArgs e)
		{
			// At width 280 the 170-wide button goes to X 110 and the 104-wide label to X 6, as in
			// the designer layout.
			quickJumpButton.Location = new Point(this.Width-quickJumpButton.Width, 0);
			headerStyleLabel1.Location = new Point(quickJumpButton.Left - headerStyleLabel1.Width, 0);
		}

		private void QuickJump_Load(object sender, System.EventArgs e)
		{
			
			Assembly assembly = Assembly.GetExecutingAssembly();
			// Loads the bitmap by name from the assembly's manifest resources.
			BackgroundImage = new Bitmap(assembly.GetManifestResourceStream("SelneRen.Stats.back.bmp"));			
			
		}
	}
}
