namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// An item of an earlier sale brought back; its price is negative in the cart.
	/// </summary>
	public class ReturnSaleItem : SaleItem
	{
		/// <summary>
		/// The earlier sale the item comes from.
		/// </summary>
		public int TransactionId = 0;
		public decimal tax = 0m;
		/// <summary>
		/// The item's number within the earlier sale.
		/// </summary>
		public int ReturnedItemNumber = 0;
		public string Sim = "";
		public string Esn = "";
		public int CarrierId = 0;
		public string ReturnItemType = "";
		public bool Damaged = false;
		/// <summary>
		/// A returned phone exchanged for another, keeping its line of service.
		/// </summary>
		public bool Exchange = false;

		public ReturnSaleItem()
		{
			itemType = ItemType.returnitem;
		}
	}
}
