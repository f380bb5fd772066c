/*
 * Holds a carrier's ID, name and direct-fulfilment flag and exposes them as a name/value
 * collection under fixed keys, built fresh on each read.
 */
using System.Collections.Specialized;
using System.Windows.Forms;


namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
	public class CarrierInfo : PlanAndAddonInfoType
	{
		public string CarrierID;
		public string CarrierName;
		public bool AllowDirectFulfillment;
		
		public CarrierInfo(string CarrierID, string CarrierName, bool AllowDirectFulfillment) 
		{
			this.CarrierID = CarrierID;
			this.CarrierName = CarrierName;
			this.AllowDirectFulfillment = AllowDirectFulfillment;
		}

		public NameValueCollection NameValueCollection 
		{ 
			get
			{
				NameValueCollection nv = new NameValueCollection();	

				// A null ID leaves the "carrier_id" key out, so the collection has two or three
				// entries.
				if(CarrierID != null) 
					nv.Add("carrier_id", this.CarrierID);

				nv.Add("carrier_name", this.CarrierName);
				// bool.ToString gives "True" or "False".
				nv.Add("allow_direct_fulfillment", this.AllowDirectFulfillment.ToString());
				return nv;
			}
		}
    }
}
