/*
 * Pairs a tax name with a decimal rate; no range is enforced.
 */
namespace GARDADEX.Common.Objects.Retail
{
    public class Tax
    {
        public string Name { get; set; }

        public decimal TaxParcent { get; set; }
    }
}
