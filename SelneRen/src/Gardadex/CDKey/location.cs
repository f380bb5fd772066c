using System.Windows.Forms;
using System.Data.Odbc;

namespace SelneRen.Gardadex.CDKey
{
	/// <summary>
	/// A graphical representation of a location control.
	/// </summary>
	public class Location : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Both ids stay 0 until assigned; the setters accept any value without checks.
		/// </summary>
		private int locationId;
		private string locationName;
		private int serverId;

		public Location()
		{
		}

		/// <summary>
		/// Gets or sets the location id.
		/// </summary>
		public int LocationId
		{
			get
			{
				return locationId;
			}
			set
			{
				locationId = value;
			}
		}

		/// <summary>
		/// Gets or sets the serverId
		/// </summary>
		public int ServerId
		{
			get
			{
				return serverId;
			}
			set
			{
				serverId = value;
			}
		}

		/// <summary>
		/// Gets or sets the locationName
		/// </summary>
		public string LocationName
		{
			get
			{
				return locationName;
			}
			set
			{
				locationName = value;
			}
		}

		/// <summary>
		/// Returns the location name as a string.
		/// </summary>
		public override string ToString()
		{
			// Returns null until LocationName has been set, since the field has no initial value;
			// it gives the bare name with no id attached.
			return locationName;
		}
	}
}
