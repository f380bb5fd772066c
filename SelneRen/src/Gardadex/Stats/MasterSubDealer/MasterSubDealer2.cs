using System.Collections.Generic;
using GARDADEX.Common;

namespace SelneRen.Gardadex.Stats.MasterSubDealer
{
    /// <summary>
    /// The master/sub-dealer features: the permissions a master dealer can grant a sub-dealer.
    /// </summary>
    public class MasterSubDealer2
    {
        /// <summary>
        /// The five permission types, by the CodeName SubdealerRelationship matches them on.
        /// </summary>
        public static List<PermissionType> PermissionTypes = NewPermissionTypes(new string[] { "CarrierReport", "FullReporting", "PlanSyncing", "PriceSyncing", "SalesPriceReporting" });

        private static List<PermissionType> NewPermissionTypes(string[] codeNames)
        {
            List<PermissionType> permissionTypes = new List<PermissionType>();
            foreach (string codeName in codeNames)
            {
                PermissionType permissionType = new PermissionType();
                permissionType.CodeName = codeName;
                permissionTypes.Add(permissionType);
            }
            return permissionTypes;
        }
    }
}
