using ShellLib;

namespace SelneRen.Gardadex.Stats.CarrierScrub.FieldTypes
{
	/// <summary>
	/// Cell type for a money amount: keeps the original text and the plain number in it.
	/// </summary>
	public class Dollar
	{
		private string origionalDollar;
		private string cleanDollar;

		public Dollar(string DollarIn)
		{
			origionalDollar = DollarIn;
			// "$1,234.50" gives "1234.50"; text with no number in it gives "".
			cleanDollar = Globals.StripNonNumeric(DollarIn, true, true);
			if (!Globals.IsNumeric(cleanDollar, true, true))
			{
				cleanDollar = "";
			}
		}

		/// <summary>
		/// The amount as a plain number Convert.ToDecimal reads, or "" when there is none.
		/// </summary>
		public string CleanDollar
		{
			get
			{
				return cleanDollar;
			}
		}

		public override string ToString()
		{
			return origionalDollar;
		}
	}
}
