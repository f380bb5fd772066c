/*
 * Pairs a display name with an integer and shows only the name when the object is turned into
 * text.
 */
namespace SelneRen.Gardadex
{
	/// <summary>
	/// Summary description for NameNumberPair.
	/// </summary>
	public class NameNumberPair
	{
		public int Number;
		public string Name;

		public NameNumberPair(string Name, int Number)
		{
			this.Name=Name;
			this.Number=Number;
		}

		public override string ToString()
		{
			return Name;
		}

	}
}
