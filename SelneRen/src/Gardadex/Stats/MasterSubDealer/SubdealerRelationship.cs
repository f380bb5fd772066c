/*
 * Models one link between a master dealer and a subdealer for WPF binding. Plain fields hold the
 * server, carrier and code identifiers for both sides, while five dependency properties hold the
 * state of each shared feature as True, False or Pending. Static converters turn text into these
 * enums, falling back to False or Masterdealer when the text is not recognised. The feature states
 * feed both HasPendingFeatures and EnabledOrPendingPermissions, which filters the permission list
 * held by MasterSubDealer2. CancelRelationship posts the master server, subdealer carrier and
 * subdealer server IDs to a stats endpoint.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.Specialized;
using ShellLib;
using GARDADEX.Common;

namespace SelneRen.Gardadex.Stats.MasterSubDealer
{
    /// <summary>
    /// Derives from DependencyObject so that the feature states can be registered as dependency
    /// properties; the identifier fields are ordinary public fields and raise no change
    /// notifications.
    /// </summary>
    public class SubdealerRelationship : DependencyObject
    {
        public enum DealerTypeEnum { Masterdealer, Subdealer }
        /// <summary>
        /// Three states rather than a bool, so a feature that has been requested but not yet
        /// accepted can be told apart from one that is on or off.
        /// </summary>
        public enum FeatureStatus { True, False, Pending };

        
        public int? MasterdealerServerID;
        public int? MasterdealerCarrierID;
        public string MasterdealerServerName;
        private string masterdealerCarrierName;

        public int? SubdealerServerID;
        public int? SubdealerCarrierID;
        public string SubdealerServerName;
        public string MasterDealerCode;
        public string SubdealerCode;
        private string subdealerCarrierName;

        public int? GardadexServerBridgeInviteID;
        public int? ServerBridgeID;

        public DealerTypeEnum DealerType;

        public int? RelationshipID;

        public string MasterdealerCarrierName
        {
            get { return masterdealerCarrierName; }
            set { masterdealerCarrierName = value; }
        }
        public string SubdealerCarrierName
        {
            get { return subdealerCarrierName; }
            set { subdealerCarrierName = value; }    
        }

        /// <summary>
        /// Only three values go into the request: the master server ID, the subdealer's carrier ID
        /// sent under the key "carrier_id", and the subdealer server ID. The codes and names are
        /// not sent. Unset IDs go through Nullable.ToString rather than throwing.
        /// </summary>
        public void CancelRelationship()
        {
            NameValueCollection args = new NameValueCollection();
            args.Add("master_dealer_server_id", this.MasterdealerServerID.ToString());
            args.Add("carrier_id", this.SubdealerCarrierID.ToString());
            args.Add("subdealer_server_id", this.SubdealerServerID.ToString());
            Globals.uploadDataRaw(false, "stats/master_sub_dealers/cancel_relationship.php", args);
        }

        /// <summary>
        /// Matches case-insensitively through ToLower, so "PENDING" gives Pending. Null, empty and
        /// any unknown text such as "yes" all give False, and nothing is reported.
        /// </summary>
        public static SubdealerRelationship.FeatureStatus ConvertToFeatureStatus(string val)
        {
            if (val == null || val.Length == 0) return SubdealerRelationship.FeatureStatus.False;

            switch (val.ToLower())
            {
                case "true": return SubdealerRelationship.FeatureStatus.True;
                case "false": return SubdealerRelationship.FeatureStatus.False;
                case "pending": return SubdealerRelationship.FeatureStatus.Pending;
            }

            return SubdealerRelationship.FeatureStatus.False;
        }

        public static SubdealerRelationship.DealerTypeEnum ConvertToDealerType(string val)
        {
            // A null val is switched on as null and so lands in the default case.
            switch (val != null ? val.ToLower() : null)
            {
                case "subdealer":
                    return SubdealerRelationship.DealerTypeEnum.Subdealer;
                case "masterdealer":
                    return SubdealerRelationship.DealerTypeEnum.Masterdealer;
                // Unknown or null text is passed to Globals.HandleUnexpectedError and then treated
                // as Masterdealer. For example, "SubDealer" gives Subdealer, but "sub" reports the
                // error and returns Masterdealer.
                default:
                    Globals.HandleUnexpectedError(new Exception("DealerTypeEnum has no value " + val));
                    return SubdealerRelationship.DealerTypeEnum.Masterdealer;
            }
        }

        /// <summary>
        /// Builds a new list on each read, in the order of MasterSubDealer2.PermissionTypes, and
        /// keeps each permission whose feature is True or Pending. For example, if only
        /// HasPlanSyncing is Pending, the result holds just the PlanSyncing entry. Code names other
        /// than the five below are skipped.
        /// </summary>
        public List<PermissionType> EnabledOrPendingPermissions
        {
            get
            {
                List<PermissionType> perms = new List<PermissionType>();

                foreach (PermissionType permission in MasterSubDealer2.PermissionTypes)
                {
                    switch (permission.CodeName)
                    {
                        case "CarrierReport":
                            if(HasCarrierReport != FeatureStatus.False)
                                perms.Add(permission);
                            break;
                        case "FullReporting":
                            if (HasFullReporting != FeatureStatus.False)
                                perms.Add(permission);
                            break;
                        case "PlanSyncing":
                            if (HasPlanSyncing != FeatureStatus.False)
                                perms.Add(permission);
                            break;
                        case "PriceSyncing":
                            if (HasPriceSyncing != FeatureStatus.False)
                                perms.Add(permission);
                            break;
                        case "SalesPriceReporting":
                            if (HasSalesPriceReporting != FeatureStatus.False)
                                perms.Add(permission);
                            break;
                    }
                }
                return perms;
            }
        }

        #region HasCarrierReport

        /// <summary>
        /// Each feature property defaults to False, so a freshly created relationship reports no
        /// enabled, pending or listed features until a value is set.
        /// </summary>
        public static readonly DependencyProperty HasCarrierReportProperty =
            DependencyProperty.Register("HasCarrierReport",
                                        typeof(FeatureStatus),
                                        typeof(SubdealerRelationship),
                                        new PropertyMetadata(FeatureStatus.False));

        public FeatureStatus HasCarrierReport
        {
            get { return (FeatureStatus) GetValue(HasCarrierReportProperty); }
            set { SetValue(HasCarrierReportProperty, value); }
        }

        #endregion

        /// <summary>
        /// True if at least one of the five feature states is Pending; True and False states do not
        /// count.
        /// </summary>
        public bool HasPendingFeatures
        {
            get
            {
                return HasCarrierReport == FeatureStatus.Pending ||
                HasFullReporting == FeatureStatus.Pending ||
                HasPlanSyncing == FeatureStatus.Pending ||
                HasPriceSyncing == FeatureStatus.Pending ||
                HasSalesPriceReporting == FeatureStatus.Pending;
            }
        }

        #region HasFullReporting

        public static readonly DependencyProperty HasFullReportingProperty =
            DependencyProperty.Register("HasFullReporting",
                                        typeof(FeatureStatus),
                                        typeof(SubdealerRelationship),
                                        new PropertyMetadata(FeatureStatus.False));

        public FeatureStatus HasFullReporting
        {
            get { return (FeatureStatus) GetValue(HasFullReportingProperty); }
            set { SetValue(HasFullReportingProperty, value); }
        }

        #endregion

        #region HasPlanSyncing

        public static readonly DependencyProperty HasPlanSyncingProperty =
            DependencyProperty.Register("HasPlanSyncing",
                                        typeof(FeatureStatus),
                                        typeof(SubdealerRelationship),
                                        new PropertyMetadata(FeatureStatus.False));

        public FeatureStatus HasPlanSyncing
        {
            get { return (FeatureStatus) GetValue(HasPlanSyncingProperty); }
            set { SetValue(HasPlanSyncingProperty, value); }
        }

        #endregion

        #region HasPriceSyncing

        public static readonly DependencyProperty HasPriceSyncingProperty =
            DependencyProperty.Register("HasPriceSyncing",
                                        typeof(FeatureStatus),
                                        typeof(SubdealerRelationship),
                                        new PropertyMetadata(FeatureStatus.False));

        public FeatureStatus HasPriceSyncing
        {
            get { return (FeatureStatus) GetValue(HasPriceSyncingProperty); }
            set { SetValue(HasPriceSyncingProperty, value); }
        }

        #endregion

        #region HasSalesPriceReporting

        public static readonly DependencyProperty HasSalesPriceReportingProperty =
            DependencyProperty.Register("HasSalesPriceReporting",
                                        typeof(FeatureStatus),
                                        typeof(SubdealerRelationship),
                                        new PropertyMetadata(FeatureStatus.False));

        public FeatureStatus HasSalesPriceReporting
        {
            get { return (FeatureStatus) GetValue(HasSalesPriceReportingProperty); }
            set { SetValue(HasSalesPriceReportingProperty, value); }
        }

        #endregion
    }
}
