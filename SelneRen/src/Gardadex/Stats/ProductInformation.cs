namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// One product type (a phone, an accessory or a serialized accessory) as the inventory screens
	/// list it: its id, name, barcodes and carrier.
	/// </summary>
	public class ProductInformation
	{
		public enum ProductType
		{
			none,
			phone,
			accessory,
			serializeAccessory
		}

		public ProductType productType = ProductType.none;
		public string ProductId;
		public string ProductName;
		public string upc;
		public string upc2;
		public string CarrierId;
		public string CarrierName;
		public string SubType;

		public ProductInformation()
		{
		}

		/// <summary>
		/// Lists and the chooser show the product by its name.
		/// </summary>
		public override string ToString()
		{
			return ProductName;
		}
	}
}
