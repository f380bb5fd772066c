namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
	/// <summary>
	/// A plan folder in the plan tree; RootPlanTypeID names the folder it sits in, if any.
	/// </summary>
	public class PlanTypeInfo : PlanAndAddonInfoType
	{
		public string PlanTypeID;
		public string CarrierID;
		public string RootPlanTypeID;
		public string Ticks;

		public PlanTypeInfo(string PlanTypeID, string CarrierID, string RootPlanTypeID, string Name)
		{
			this.PlanTypeID = PlanTypeID;
			this.CarrierID = CarrierID;
			this.RootPlanTypeID = RootPlanTypeID;
			this.Name = Name;
		}

		public PlanTypeInfo(string PlanTypeID, string CarrierID, string RootPlanTypeID, string Name, string Ticks)
			: this(PlanTypeID, CarrierID, RootPlanTypeID, Name)
		{
			this.Ticks = Ticks;
		}
	}
}
