using SelneRen.Stats.CarrierScrub;
using ShellLib;

namespace SelneRen.Gardadex.Stats.CarrierScrub.FieldTypes
{
	public class NumericOnly : IFilterString
	{
		private string origionalNumber;
		private string cleanNumber;

		public string OrigionalNumber
		{
			set
			{
				// Both fields are set together, so CleanNumber always matches the last
				// OrigionalNumber; with the parameterless constructor both stay null.
				cleanNumber = Globals.StripNonNumeric(value);
				origionalNumber = value;
			}
			get
			{
				return (origionalNumber);
			}
		}
		public string CleanNumber
		{
			get
			{
				return (cleanNumber);
			}
		}


		/// <summary>
		/// Stateless: does not change OrigionalNumber or CleanNumber.
		/// </summary>
		public string ConvertString(string UnconvertedString)
		{
			return(Globals.StripNonNumeric(UnconvertedString));
		}

		/** Defines a constructor without an initialiser
		  */
		public NumericOnly () {}

		/** Defines a constructor that takes NumberIn as an initialiser
		  */
		public NumericOnly (string NumberIn)
		{
			OrigionalNumber = NumberIn;
		}


		/** Converts NumericOnly object to printable string representation. */
		public override string ToString()
		{
			// Prints the digits-only form, not the original input.
			return (cleanNumber);
		}
	}
}
