using System.Collections.Specialized;
using ShellLib;

namespace SelneRen.Gardadex.Stats.MasterSubDealer
{
	/// <summary>
	/// Summary description for Invitation.
	/// </summary>
	public class Invitation
	{
		private SubdealerRelationship subdealerRelationship;

		// public properties
		public string DealerName { get { return subdealerRelationship.MasterdealerServerName; } }
		/// <summary>
		/// A missing ID becomes "0" instead of null.
		/// </summary>
		public string InvitationID { get { return subdealerRelationship.GardadexServerBridgeInviteID.GetValueOrDefault().ToString(); } }
		public string MasterServerID { get { return subdealerRelationship.MasterdealerServerID.GetValueOrDefault().ToString(); } }
		public string MasterServerCarrierName { get { return subdealerRelationship.MasterdealerCarrierName; } }
		public System.Collections.Generic.List<GARDADEX.Common.PermissionType> Permissions = new System.Collections.Generic.List<GARDADEX.Common.PermissionType>();

		public Invitation(SubdealerRelationship relationship)
		{
			subdealerRelationship = relationship;
			// setup the permissions
			Permissions = relationship.EnabledOrPendingPermissions;
		}

		public void AcceptInvitation(string subdealerCarrierID)
		{
			NameValueCollection nameValuePairs = new NameValueCollection();
			nameValuePairs.Add("invite_id", InvitationID);
			nameValuePairs.Add("accept", "true");
			nameValuePairs.Add("subdealer_carrier_id", subdealerCarrierID);
			Globals.uploadData(false, "stats/master_sub_dealers/answer_invitation.php", nameValuePairs);
		}

		/// <summary>
		/// Declining posts to the same endpoint as accepting, with accept set to false and no
		/// carrier ID.
		/// </summary>
		public void CancelInvitation()
		{
			NameValueCollection nameValuePairs = new NameValueCollection();
			nameValuePairs.Add("invite_id", InvitationID);
			nameValuePairs.Add("accept", "false");
			Globals.uploadData(false, "stats/master_sub_dealers/answer_invitation.php", nameValuePairs);
		}
	}
}
