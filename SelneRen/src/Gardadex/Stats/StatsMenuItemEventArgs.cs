namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// Carries the id of the Stats menu item that was chosen.
	/// </summary>
	public class StatsMenuItemEventArgs : System.EventArgs
	{
		private int menuId;

		public StatsMenuItemEventArgs(int MenuId)
		{
			menuId = MenuId;
		}

		public int MenuId
		{
			get
			{ return menuId; }
		}
	}
}
