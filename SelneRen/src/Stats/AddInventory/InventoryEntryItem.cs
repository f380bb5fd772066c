using SelneRen.Gardadex.Stats;

namespace SelneRen.Stats.AddInventory
{
    /// <summary>
    /// One received phone, serialized item or quantity of an accessory: it waits in the pending
    /// list until the server has answered, then shows in the processed or the error list.
    /// </summary>
    public class InventoryEntryItem
    {
        public ProductInformation productInfo;
        public int Quantity = 1;
        public decimal PurchasePrice;
        public string Esn = "";
        public string Sim = "";
        public string KitNumber = "";
        public string PhoneInventoryId;
        public string ErrorMessage;
        public bool Editing;

        public InventoryEntryItem(ProductInformation productInfo)
        {
            this.productInfo = productInfo;
        }

        /// <summary>
        /// The lists show the product with its ESN (or quantity), the error, and whether it is
        /// being edited.
        /// </summary>
        public override string ToString()
        {
            string text = productInfo.ToString();
            if (productInfo.productType == ProductInformation.ProductType.accessory)
            {
                text += " x " + Quantity;
            }
            else
            {
                text += " " + Esn;
            }
            if (ErrorMessage != null && ErrorMessage.Length > 0)
            {
                text += ": " + ErrorMessage;
            }
            return Editing ? "(editing) " + text : text;
        }
    }
}
