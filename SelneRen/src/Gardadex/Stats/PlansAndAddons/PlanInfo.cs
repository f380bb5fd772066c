namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
	/// <summary>
	/// A plan in the plan tree, under the folder (plan sub type) that holds it.
	/// </summary>
	public class PlanInfo : PlanAndAddonInfoType
	{
		public string PlanID;
		public string CarrierID;
		public string PlanSubTypeID;
		public decimal Cost;
		public string PlanCode;
		public decimal Commission;
		public string Description;

		public PlanInfo()
		{
		}

		public PlanInfo(string PlanName, string CarrierID, string PlanSubTypeID, string PlanID)
		{
			this.Name = PlanName;
			this.CarrierID = CarrierID;
			this.PlanSubTypeID = PlanSubTypeID;
			this.PlanID = PlanID;
		}
	}
}
