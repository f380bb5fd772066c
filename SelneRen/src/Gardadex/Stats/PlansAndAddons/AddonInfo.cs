using System.Collections.Specialized;

namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
    /// <summary>
    /// The addon info class is used to hold information about plans that are transfered
    /// among GARDADEX, the GARDADEX Repository, and the GARDADEX Server.
    /// </summary>
    public class AddonInfo : PlanAndAddonInfoType
    {
       /// <summary>
       /// A unique AddonID used to reference individual addons within GARDADEX and Server.
       /// </summary>
        public string AddonID;

        /// <summary>
        /// The unique carrierid that this addon is associated with.
        /// </summary>
        public string CarrierID;

        /// <summary>
        /// A description of this addon
        /// </summary>
        public string Description;

        /// <summary>
        /// A short code to be entered when using this add on. This is used
        /// by only payroll aspects, and mostly comes out as blanks.
        /// </summary>
        public string AddonCode = "";

        /// <summary>
        /// The commiission to be used when this addon is entered for payroll
        /// calculations.
        /// </summary>
        public decimal Commission = 0.00M;

        /// <summary>
        /// See AddonInfo.
        /// </summary>
        public AddonInfo(string AddonID, string CarrierID, string Name)
        {
            this.AddonID = AddonID;
            this.CarrierID = CarrierID;
            this.Name = Name;

            this.Description = this.Description;
            this.AddonCode = this.AddonCode;
            this.Commission = this.Commission;

        }

        /// <summary>
        /// See AddonInfo; EditAddons also gives the description.
        /// </summary>
        public AddonInfo(string AddonID, string CarrierID, string Name, string Description) : this(AddonID, CarrierID, Name)
        {
            this.Description = Description;
        }

        /// <summary>
        /// Builds form data for this addon. addon_name, description, commission and addon_code are
        /// always added, even when their values are null.
        /// </summary>
        public System.Collections.Specialized.NameValueCollection NameValueCollection
        {
            get
            {
                System.Collections.Specialized.NameValueCollection nameValues = new System.Collections.Specialized.NameValueCollection();

                nameValues.Add("addon_name", this.Name);
                nameValues.Add("description", this.Description);

                // The id keys are left out entirely when null, so a receiver sees a missing key
                // rather than an empty value.
                if (this.AddonID != null)
                    nameValues.Add("addon_id", this.AddonID);

                if (this.CarrierID != null)
                    nameValues.Add("carrier_id", this.CarrierID);

                // ToString uses the current culture, so 12.5 is sent as "12,5" on machines whose
                // decimal separator is a comma.
                nameValues.Add("commission", this.Commission.ToString());
                nameValues.Add("addon_code", this.AddonCode);

                return nameValues;
            }
        }
    }
}
