/*
 * A small fixed tool window that shows a color legend. A disabled grid pairs each color swatch
 * with a text label. The designer makes the window only 4 pixels tall, and the load handler grows
 * it to fit the rows it adds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats.CommissionViewer
{
	public class CommissionViewerKey : System.Windows.Forms.Form
	{
		private FlexCell.Grid grid1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CommissionViewerKey()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( CommissionViewerKey ) );
			this.grid1 = new FlexCell.Grid();
			this.SuspendLayout();
			// 
			// grid1
			// 
			this.grid1.CheckedImage = ( ( System.Drawing.Bitmap )( resources.GetObject( "grid1.CheckedImage" ) ) );
			this.grid1.Cols = 2;
			this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid1.Enabled = false;
			this.grid1.ExtendLastCol = true;
			this.grid1.Location = new System.Drawing.Point( 0, 0 );
			this.grid1.Name = "grid1";
			this.grid1.ScrollBars = FlexCell.Grid.ScrollBarsEnum.None;
			this.grid1.Size = new System.Drawing.Size( 234, 4 );
			this.grid1.TabIndex = 4;
			this.grid1.UncheckedImage = ( ( System.Drawing.Bitmap )( resources.GetObject( "grid1.UncheckedImage" ) ) );
			// 
			// CommissionViewerKey
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 234, 4 );
			this.Controls.Add( this.grid1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "CommissionViewerKey";
			this.Text = "CommissionViewerKey";
			this.Load += new System.EventHandler( this.CommissionViewerKey_Load );
			this.ResumeLayout( false );

		}

		/// <summary>
		/// Fills the legend on load. The header row and column are hidden, the window gets 18
		/// pixels of height per entry, and seven fixed color and label pairs are written into rows
		/// 1 to 7.
		/// </summary>
		private void CommissionViewerKey_Load(object sender, System.EventArgs e)
		{
			grid1.Column(0).Visible = false;
			grid1.Row(0).Visible = false;

			//We need to add as many rows as there are unique colors here
			int newRows = 7;
			int currRow = 0;
			// With newRows at 7 this adds 126 pixels to the 4-pixel client height set by the
			// designer.
			Height += 18*newRows;
			Width = 248;
			// One extra row is needed because row 0 is the hidden header, so the legend entries go
			// in rows 1 to 7.
			grid1.Rows = newRows + 1;
			// Column 1 is the 20-pixel swatch and column 2 holds the label, which ExtendLastCol
			// stretches to the window edge.
			grid1.Cols = 3;
			grid1.Column(1).Width = 20;
			grid1.Font = new Font(FontFamily.GenericSansSerif, 12.5F, FontStyle.Bold);

			// The counter is incremented before each entry so the first entry lands in row 1,
			// below the hidden header.
			currRow++;
			grid1.Cell(currRow, 1).BackColor = Color.PaleGreen;
			grid1.Cell(currRow, 2).Text = "Employee Label";

			currRow++;
			grid1.Cell(currRow, 1).BackColor = Color.Black;
			grid1.Cell(currRow, 2).Text = "Column Headers or Summary";

			currRow++;
			grid1.Cell(currRow, 1).BackColor = Color.FromArgb(230, 255, 230);
			grid1.Cell(currRow, 2).Text = "Changes To Previously Finalized Items";

			currRow++;
			grid1.Cell(currRow, 1).BackColor = Color.FromArgb(175,175,225);
			grid1.Cell(currRow, 2).Text = "Pending Items (Not Yet Verified)";

			currRow++;
			grid1.Cell(currRow, 1).BackColor = Color.White;
			grid1.Cell(currRow, 2).Text = "Verified Items";

			currRow++;
			grid1.Cell(currRow, 1).BackColor = Color.Yellow;
			grid1.Cell(currRow, 2).Text = "Transaction Totals";

			currRow++;
			grid1.Cell(currRow, 1).BackColor = Color.LightPink;
			grid1.Cell(currRow, 2).Text = "Additional Information";
		}
	}
}
