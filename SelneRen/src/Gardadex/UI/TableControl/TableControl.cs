/*
 * Sizes and stacks the table's rows: the Layout handler makes one pass over the visible rows to
 * total pixel heights, percentages and automatic rows, then a second pass gives each row the full
 * client width, a height and a top position. Pixel heights are taken from the client height first,
 * and percent and automatic rows share what is left. Only RowControl children may be added
 * directly.
 */
namespace SelneRen.Gardadex.UI.TableControl
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for TableControl.
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	public class TableControl : System.Windows.Forms.Panel
	{
		private System.ComponentModel.Container components = null;
		private int _space = 0;
		private RowCollection rows = null;
        
		#region Constructor, Destructor, Dispose, InitializeComponent
		public TableControl()
		{
			InitializeComponent();
			// All row sizing happens in this handler, which runs on each layout pass.
			Layout += new LayoutEventHandler(TableControl_Layout);
			this.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			this.Dock = DockStyle.None;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion
		#region Properties

		[
		Category("Table Control"),
		Description("Rows in this table"),
		System.ComponentModel.Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public RowCollection Rows 
		{
			get
			{
				// Created on first access and bound to this table.
				if (rows == null)
				{
					rows = new RowCollection(this);
				}
				return rows;
			}
		}
		[
		Category("Table Control"),
		Description("Space between each row")
		]
		public int Space
		{
			get
			{
				return _space;
			}
			set 
			{
				// Invalidate only asks for a repaint, so a new spacing is applied at the next
				// layout pass.
				_space = value;
				Invalidate();
			}
		}

		#endregion

		#region Overriden Methods
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// The base handler is called only for rows; any other control makes this throw.
			if (e.Control is RowControl)
			{
				base.OnControlAdded(e);
				return;
			}
			throw new ArgumentException("You cannot add a Control directly to a table. Please insert a row first.");			
		}
		
		#endregion

		private void TableControl_Layout(object sender, LayoutEventArgs e)
		{
			int rowcount = 0;
			double total = 0;
			double multiplier = 1;
			int emptyrows = 0;
			int usedpix = 0;
			// First pass: count visible rows and sort their heights into pixel, percent and
			// automatic.
			foreach(RowControl row in this.Rows)   // count visible rows
			{
				if (row.Visible)
				{
					rowcount++;
					if (row.HeightTyp == RowControl.HeightMeasurement.Automatic)
					{
						emptyrows++;
					}
					else
						if (row.HeightTyp == RowControl.HeightMeasurement.Pixel)
					{
						usedpix += row.HeightPixel;
					}
					else
					{
						total += (double)row.HeightPercent;		// Totalize the heights
					}
				}
			}
			if (rowcount > 0)
			{
				// With no automatic row, percentages are stretched to fill 100; for example, rows
				// of 30 and 20 percent get a multiplier of 2 and become 60 and 40 percent.
				if (total > 0 && emptyrows == 0) 
				{
					multiplier = 100.0 / total;		// If there is no remaining room, this multiplies the height of all rows
				}
				// Each automatic row gets an equal share of the unclaimed percentage; this value
				// is only read when there is at least one automatic row.
				double remaining = ((100.0 - total) / (double)emptyrows);
				int count = 0;
				int currentposition = 0;
				// For example, a 300-pixel client with one 50-pixel row leaves 250 for percent and
				// automatic rows; with a Space of 0, one 25 percent row becomes 62 pixels.
				int useablelength = Math.Max(0, ClientSize.Height - usedpix);
				foreach(RowControl row in this.Rows)
				{
					if (row.Visible)	// only visible rows
					{
						row.Width = this.ClientSize.Width;
						if (row.HeightTyp == RowControl.HeightMeasurement.Automatic)
						{
							row.Height = (int)(remaining / 100.0 * (double)useablelength) -((rowcount - 1) * Space);
						}
						else
						{
							if (row.HeightTyp == RowControl.HeightMeasurement.Pixel)
							{
								row.Height = row.HeightPixel;
							}
							else
							{
								row.Height = (int)((double)row.HeightPercent / 100.0 * multiplier * (double)useablelength) - ((rowcount - 1) * Space);
							}
						}
						row.Location = new Point(0, currentposition);
						// Percent and automatic rows add back the spacing taken from their height,
						// so that gap appears below them; pixel rows advance by their height
						// alone.
						if (row.HeightTyp == RowControl.HeightMeasurement.Pixel)
						{
							currentposition += row.Height;
						}
						else
						{
							currentposition += row.Height + ((rowcount - 1) * Space);		// Tries to set the location once the size
						}
						// has been set.  Should compensate for variations in
						// window sizes.
					}
				}
			}
		}
	}
}
