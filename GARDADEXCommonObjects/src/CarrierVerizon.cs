/*
 * Plain data holder for one carrier line record: identifiers, device, plan, customer, date ranges,
 * charges and amounts. Every field is kept as a string, with no parsing or validation here.
 */
using System.Collections.Generic;

namespace GARDADEX.Common.Objects

{
    public class CarrierVerizon
    {
        public string MobileID { get; set; }
        public string AltMobileID { get; set; }
        public string AccountNumber { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public string PricePlan { get; set; }

        public string CustomerName { get; set; }

        public string UpgdCompCatgry { get; set; }
        /// <summary>
        /// Dates are text, so any format check or begin/end ordering is left to whoever fills or
        /// reads them.
        /// </summary>
        public string DeviceChangeDate { get; set; }
        public string BeginDate { get; set; }

        public string EndDate { get; set; }
        public string BeginDate2 { get; set; }

        public string EndDate2 { get; set; }
        public string AccessCharge { get; set; }

        public string ContractTerm { get; set; }
        public string CmsnAmt { get; set; }

        public string AddtComp { get; set; }
        public string SPIFFEIFAmt { get; set; }

        /// <summary>
        /// Extra named values beyond the fixed fields. Nothing here creates the dictionary, so it
        /// stays null until a caller assigns one.
        /// </summary>
        public Dictionary<string, string> Property { get; set; }
    }


}
