using System.Windows.Forms;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// The object representation of an item in a sale or
	/// a sale return.
	/// </summary>
	public class SaleItem
	{
		public enum ItemType
		{
			product,
			phone,
			serialize,
			returnitem
		}

		public ItemType itemType = ItemType.product;
		public int productID = 0;
		public string productName = "";
		public decimal price = 0m;
		public decimal suggestedRetail = 0m;
		public decimal minimumPrice = 0m;
		public bool taxed = false;
		public string overrideComment = "";
		public int overrideManagerId = 0;
		public int itemNumber = 0;
		/// <summary>
		/// Set when the item ships to the customer instead of leaving the store with the sale.
		/// </summary>
		public DirectFulfillmentInfo directFulfillmentInfo = null;
		/// <summary>
		/// The outside provider of an external product; null for the store's own products.
		/// </summary>
		public string ForeignProvider = null;
		/// <summary>
		/// How many cart lines one unit of this item makes.
		/// </summary>
		public int NoOfItems = 1;
		public bool isBundle = false;
		public string BundleName = "";
		/// <summary>
		/// The wireless number the item is sold for (a phone's line, an external product's refill).
		/// </summary>
		public string PhoneNumber = "";

		public SaleItem()
		{
		}

		/// <summary>
		/// Creates a new copy of this item, of the same type
		/// </summary>
		/// <returns>a copy of this object</returns>
		public virtual SaleItem Clone()
		{
			SaleItem s = (SaleItem)this.MemberwiseClone();
			if (this.directFulfillmentInfo != null)
			{
				s.directFulfillmentInfo = this.directFulfillmentInfo.Clone();
			}
			return s;
		}

		public override string ToString()
		{
			return productName + "  " + price.ToString("C");
		}
	}

	/// <summary>
	/// How a directly fulfilled item is shipped: from its carrier, to the sale's customer.
	/// </summary>
	public class DirectFulfillmentInfo
	{
		public int CarrierId = 0;
		public string CarrierName = "";

		public DirectFulfillmentInfo Clone()
		{
			return (DirectFulfillmentInfo)this.MemberwiseClone();
		}
	}

	/// <summary>
	/// The object representation of an item in a sale or
	/// a sale return.
	/// </summary>
	public class SerializeItem : SaleItem
	{
		/// <summary>
		/// The primary key in the SerializeInventory for this item
		/// </summary>
		public int SerializeInventoryId = 0;

		/// <summary>
		/// The serial number of the item
		/// </summary>
		public string SerialNo = "";

		public SerializeItem()
		{
			itemType = ItemType.serialize;
		}

		/// <summary>
		/// Creates a new copy of this item
		/// </summary>
		/// <returns>a copy of this object</returns>
		public override SaleItem Clone()
		{
			SerializeItem s = new SerializeItem();

			//base variables
			s.itemType = this.itemType;
			s.productID = this.productID;
			s.minimumPrice = this.minimumPrice;
			s.overrideComment = this.overrideComment;
			s.overrideManagerId = this.overrideManagerId;
			s.price = this.price;
			s.productName = this.productName;
			s.suggestedRetail = this.suggestedRetail;
			s.taxed = this.taxed;
			s.itemNumber = this.itemNumber;
			s.SerialNo = this.SerialNo;
			s.SerializeInventoryId = this.SerializeInventoryId;

			if (this.directFulfillmentInfo != null)
			{
				s.directFulfillmentInfo = this.directFulfillmentInfo.Clone();
			}

			return s;
		}
	}

	/// <summary>
	/// An object to store sale payment info and enable modifying payment info or
	/// reversing the payment
	/// </summary>
	public class PaymentBack : Payment
	{
		public string DisplayText;
		public string TransactionID;
		public string PaymentID;
		public string RefTransactionID;

		/// <summary>
		/// required to allow serialization in scenario
		/// </summary>
		public PaymentBack()
		{
		}

		/// <summary>
		/// Constructs a new instance of <see cref="PaymentBack"/> using the specified parameters
		/// </summary>
		/// <param name="Amount">The amount of the payment</param>
		/// <param name="PaymentType">The type of the payment</param>
		/// <param name="PaymentID">The ID of the payment</param>
		/// <param name="TransactionID">The ID of the transaction</param>
		/// <param name="DisplayText">Any display text associated with payment</param>
		public PaymentBack(decimal Amount, Payments PaymentType, string PaymentID, string TransactionID, string DisplayText)
		{
			this.Amount = Amount;
			this.PaymentType = PaymentType;
			this.PaymentID = PaymentID;
			this.TransactionID = TransactionID;
			this.DisplayText = DisplayText;
		}
	}
}
