using System.Collections;
using SelneRen.Gardadex.Stats;

namespace SelneRen.Stats.AddInventory
{
    /// <summary>
    /// Finds product types by barcode; one barcode can belong to several products.
    /// </summary>
    public class InventoryUPCLookup
    {
        private Hashtable productsByUPC = new Hashtable();

        public void Flush()
        {
            productsByUPC.Clear();
        }

        public void AddUPC(string upc, ProductInformation productInfo)
        {
            ArrayList products = (ArrayList)productsByUPC[upc];
            if (products == null)
            {
                products = new ArrayList();
                productsByUPC[upc] = products;
            }
            if (!products.Contains(productInfo))
            {
                products.Add(productInfo);
            }
        }

        /// <summary>
        /// The products with this barcode; an empty list when there is none.
        /// </summary>
        public ArrayList SearchForUPC(string key)
        {
            ArrayList products = (ArrayList)productsByUPC[key.Trim()];
            return products == null ? new ArrayList() : new ArrayList(products);
        }
    }
}
