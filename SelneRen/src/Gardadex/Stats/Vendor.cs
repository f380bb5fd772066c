/*
 * Holds a vendor name and ID; ToString returns the name for list display.
 */
namespace SelneRen.Gardadex.Stats
{
	public class Vendor
	{
		public string Name;
		public string ID;
		public Vendor(string Name, string ID)
		{
			this.Name = Name;
			this.ID = ID;
		}
		public override string ToString()
		{
			return Name;
		}

	}
}
