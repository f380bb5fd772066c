/*
 * Holds one market area's name and value as plain text.
 */
namespace GARDADEX.Common.Objects
{

    public class VerizonMarketArea
    {
        public string AreaName { get; set; }

        public string AreaValue { get; set; }

    }
}
