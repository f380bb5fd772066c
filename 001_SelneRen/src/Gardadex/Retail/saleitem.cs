using System.Windows.Forms;

namespace SelneRen.Gardadex.Retail
{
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
