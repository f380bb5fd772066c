using System.Collections;

namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
	/// <summary>
	/// What every node of the plan tree holds: its name and the commission rows attached to it.
	/// </summary>
	public class PlanAndAddonInfoType
	{
		public string Name;
		public ArrayList CommissionItems = new ArrayList();
	}
}
