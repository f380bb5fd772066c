/*
 * Wraps a list of name and value pairs.
 */
using System.Collections.Generic;

namespace GARDADEX.Common.Objects
{
    public class CarrierVerizonInfos
    {
        public List<CarrierVerizonInfo> CarrierVerizonInfoList { get; set; }

        /// <summary>
        /// Starts with an empty list, so callers can add items without a null check.
        /// </summary>
        public CarrierVerizonInfos()
        {
            CarrierVerizonInfoList = new List<CarrierVerizonInfo>();
        }


    }
}
