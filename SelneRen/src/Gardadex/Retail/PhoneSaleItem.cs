using System.Collections;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// A phone in a sale, with the line of service it is activated on.
	/// </summary>
	public class PhoneSaleItem : SaleItem
	{
		public string esn = "";
		public string sim = "";
		public int PhoneInventoryId = 0;
		public string carrierName = "";
		public int carrierID = 0;
		public bool CustomerProvidedEquipment = false;
		public bool DirectFulfillment = false;
		/// <summary>
		/// The carrier's own questions for the activation (DynamicField), answered on the carrier
		/// pages.
		/// </summary>
		public ArrayList DynamicFields = new ArrayList();
		public int planId = 0;
		public string planName = "";
		/// <summary>
		/// Ids of the chosen add-ons, as strings.
		/// </summary>
		public ArrayList Addons = new ArrayList();
		/// <summary>
		/// The ESN of the phone this one replaces, for a sale without activation.
		/// </summary>
		public string OldEsn = "";

		public PhoneSaleItem()
		{
			itemType = ItemType.phone;
		}

		public override SaleItem Clone()
		{
			PhoneSaleItem p = (PhoneSaleItem)base.Clone();
			p.DynamicFields = new ArrayList(this.DynamicFields);
			p.Addons = new ArrayList(this.Addons);
			return p;
		}
	}
}
