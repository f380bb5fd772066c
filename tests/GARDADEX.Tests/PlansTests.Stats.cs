using System.Collections.Generic;
using System.Xml;
using GARDADEX.Common;
using SelneRen.Gardadex.Stats.MasterSubDealer;
using Xunit;

namespace GARDADEX.Tests
{
    // Compiled once Stats/Functions.cs (which holds Invitation) is, with the [Stats] part.
    public partial class PlansTests
    {
        [Fact]
        public void InvitationIsAcceptedAndTheRelationshipCancelled()
        {
            SubdealerRelationship relationship = new SubdealerRelationship();
            relationship.GardadexServerBridgeInviteID = 1;
            relationship.MasterdealerServerID = 7;
            relationship.MasterdealerServerName = "Metro Wireless Group";
            relationship.HasCarrierReport = SubdealerRelationship.ConvertToFeatureStatus("TRUE");
            relationship.HasPlanSyncing = SubdealerRelationship.ConvertToFeatureStatus("pending");
            relationship.HasPriceSyncing = SubdealerRelationship.ConvertToFeatureStatus("maybe");
            Invitation invitation = new Invitation(relationship);
            Assert.Equal("Metro Wireless Group", invitation.DealerName);
            Assert.Equal(new string[] { "CarrierReport", "PlanSyncing" },
                invitation.Permissions.ConvertAll(delegate(PermissionType permission) { return permission.CodeName; }).ToArray());

            invitation.AcceptInvitation("1");
            XmlElement section = (XmlElement)fixture.Server.Data.SelectSingleNode("/seed/plans_and_inventory");
            Assert.Equal("accepted", ((XmlElement)section.SelectSingleNode("invitation[@id='1']")).GetAttribute("status"));
            Assert.NotNull(section.SelectSingleNode("relationship[@master_dealer_server_id='7' and @carrier_id='1' and @subdealer_server_id='1']"));

            relationship.SubdealerCarrierID = 1;
            relationship.SubdealerServerID = 1;
            relationship.CancelRelationship();
            Assert.Null(section.SelectSingleNode("relationship[@master_dealer_server_id='7' and @carrier_id='1']"));
            Assert.NotNull(section.SelectSingleNode("relationship[@carrier_id='2']"));
        }
    }
}
