/*
 * A plain data holder for an invite: a carrier name and ID, an invite ID, and a flag for
 * automatically syncing plans.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using SelneRen.Gardadex;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Stats.MasterSubDealer
{
	/// <summary>
	/// Summary description for InviteInfo.
	/// </summary>
	public class InviteInfo
	{
		public bool AutosyncPlans;
		public string CarrierName;
		public string CarrierID;
		public string InviteID;

		public InviteInfo()
		{
		}
	}



}
