/*
 * Holds one commission entry for a plan or add-on and flattens it into form fields for a request.
 * Each read of the NameValueCollection property builds a new collection from the current field
 * values, with dates formatted by Globals.GetDatabaseFormattedDateTime.
 */
using System;
using System.Collections.Specialized;
using ShellLib;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
    public class PlanCommissionInfo
    {
        public string CommissionID;
        public decimal Commission;
        public Type CommissionType;
        public string ReferenceID;
        public TreeNode ParentNode;
        public string Description;
        public DateTime StartDate;
        public DateTime EndDate;
        public bool Guaranteed;

        public NameValueCollection NameValueCollection
        {
            get
            {
                NameValueCollection nv = new NameValueCollection();

                // The commission_id key is left out while CommissionID is null. All other keys are
                // always added.
                if (this.CommissionID != null) nv.Add("commission_id", this.CommissionID);
                nv.Add("commission", this.Commission.ToString());
                // Type.ToString gives the type's full name, and that name is what is sent.
                nv.Add("Commission_type", this.CommissionType.ToString());
                nv.Add("reference_id", this.ReferenceID);
                nv.Add("description", this.Description);
                nv.Add("start_date", Globals.GetDatabaseFormattedDateTime(this.StartDate));
                nv.Add("end_date", Globals.GetDatabaseFormattedDateTime(this.EndDate));
                // bool.ToString sends "True" or "False".
                nv.Add("guaranteed", this.Guaranteed.ToString());

                return nv;
            }
        }
    }
}
