/*
 * Shows one label inset by a configurable border, so the control's lighter background forms a
 * frame around it; Text reads and writes the label, and resizing or setting Border recomputes the
 * label's bounds.
 */
using System ;
using System.Data.SqlClient ;
using System.Windows.Forms ;
using SelneRen.Gardadex ;

namespace SelneRen.Gardadex.UI
{
	public class HeaderLabel : UserControl
	{
		private Label label ;

		private void InitializeComponent()
		{
			label = new Label() ;
			this.SuspendLayout() ;
			// 
			// label
			// 
			label.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(185)), ((System.Byte)(204)), ((System.Byte)(208))) ;
			label.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))) ;
			label.Location = new System.Drawing.Point(2, 2) ;
			label.Name = "label" ;
			label.Size = new System.Drawing.Size(148, 23) ;
			label.TabIndex = 10 ;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft ;
			// 
			// HeaderLabel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250))) ;
			this.Controls.AddRange(new System.Windows.Forms.Control[] { label }) ;
			this.Name = "HeaderLabel" ;
			this.Size = new System.Drawing.Size(150, 32);
			this.ResumeLayout(false) ;
		}

		private int border = 2 ;

		public int Border
		{
			get
			{
				return border ;
			}
			set
			{
				border = value ;
				// Re-lays out the label at once, so a new border shows without waiting for a
				// resize.
				ResizeElements() ;
			}
		}
		// Implementation of Text property from UserControl.
		public override string Text
		{
			get
			{
				return label.Text ;
			}
			set
			{
				label.Text = value ;
			}
		}

		public HeaderLabel()
		{
			InitializeComponent() ;
			label.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))) ;
			label.BackColor = ShellLib.Globals.LabelColor ;
			ResizeElements() ;
		}

		private void ResizeElements()
		{
			// Example: a 150x32 control with border 2 gives a 146x28 label at (2,2).
			label.Size = new System.Drawing.Size(this.Width - Border * 2, this.Height - Border * 2) ;
			label.Location = new System.Drawing.Point(Border, Border) ;
		}

		protected override void OnResize(EventArgs e)
		{
			ResizeElements() ;
		}
	}
}
