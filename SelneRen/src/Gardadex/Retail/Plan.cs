namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// A rate plan offered when a phone is activated.
	/// </summary>
	public class Plan
	{
		public int Id = 0;
		public string Name = "";
		public string Description = "";
		public int Points = 0;
		public int CarrierId = 0;
		public string PlanType = "";

		public Plan()
		{
		}

		public override string ToString()
		{
			if (Description.Length > 0)
			{
				return Name + " - " + Description;
			}
			return Name;
		}
	}
}
