namespace SelneRen.Gardadex.UI.TableControl
{
	using System.ComponentModel;

	/// <summary>
	/// One row of a TableControl; the table sizes it by a pixel height, a percentage of the
	/// height left after the pixel rows, or an equal share of what the other rows leave.
	/// </summary>
	public class RowControl : System.Windows.Forms.Panel
	{
		public enum HeightMeasurement
		{
			Automatic,
			Pixel,
			Percent
		}

		private HeightMeasurement heightTyp = HeightMeasurement.Automatic;
		private int heightPixel = 0;
		private int heightPercent = 0;

		#region Properties
		[
		Category("Table Control"),
		Description("How the height of this row is given")
		]
		public HeightMeasurement HeightTyp
		{
			get
			{
				return heightTyp;
			}
			set
			{
				heightTyp = value;
				LayoutTable();
			}
		}

		[
		Category("Table Control"),
		Description("Height in pixels, for a Pixel row")
		]
		public int HeightPixel
		{
			get
			{
				return heightPixel;
			}
			set
			{
				heightPixel = value;
				LayoutTable();
			}
		}

		[
		Category("Table Control"),
		Description("Height in percent, for a Percent row")
		]
		public int HeightPercent
		{
			get
			{
				return heightPercent;
			}
			set
			{
				heightPercent = value;
				LayoutTable();
			}
		}
		#endregion

		/// <summary>
		/// The table places its rows when it lays out, so a changed height lays it out again.
		/// </summary>
		private void LayoutTable()
		{
			if (Parent != null)
			{
				Parent.PerformLayout();
			}
		}
	}
}
