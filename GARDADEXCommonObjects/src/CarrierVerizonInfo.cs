/*
 * Holds one name and value pair as text, with no checks.
 */
namespace GARDADEX.Common.Objects
{
    public class CarrierVerizonInfo
    {
        public string IteamName { get; set; }

        public string IteamValue { get; set; }


    }
}
