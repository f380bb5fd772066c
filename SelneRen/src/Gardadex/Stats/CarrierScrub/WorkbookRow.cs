using System;
using System.Collections;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
	/// <summary>
	/// One row of a worksheet: its values by column name. A column the row has no value for
	/// gives null.
	/// </summary>
	public class WorkbookRow
	{
		private int rowNumber;
		public Hashtable rowValues = new Hashtable();

		/// <summary>
		/// Serial number handed out by the workbook when the row was first added.
		/// </summary>
		public int RowNumber
		{
			get{return rowNumber;}
			set{rowNumber = value;}
		}

		public object GetValue(string ColumnName)
		{
			return rowValues[ColumnName];
		}
	}
}
