/*
 * Holds one report type's name and value as plain text.
 */
namespace GARDADEX.Common.Objects
{
    public class VerizonReportType
    {

        public string ReportName { get; set; }
        public string ReportValue { get; set; }


    }
}
