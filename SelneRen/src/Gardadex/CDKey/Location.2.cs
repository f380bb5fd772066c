using System.Windows.Forms;

namespace SelneRen.Gardadex.CdKey
{
	/// <summary>
	/// A Forms User Control Used to represent a Location in the remote server system.
	/// </summary>
	public class Location : System.Windows.Forms.UserControl
	{
		private int locationId;
		private string locationName;
		private int serverId;

		public Location()
		{
		}

		public int LocationId{
			get{return locationId;}
			// Identifier of this location on the remote server.
			set{locationId = value;}
		}

		public int ServerId{
			get{return serverId;}
			set{serverId = value;}
		}

		public string LocationName{
			get{return locationName;}
			set{locationName = value;}
		}

		/// <summary>
		/// List and combo boxes show this text, so an item with no name assigned displays as empty.
		/// </summary>
		public override string ToString(){
			return locationName;
		}
	}
}
