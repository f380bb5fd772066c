namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// One commission adjustment of a transaction, as the transaction view lists it.
	/// </summary>
	public class CommissionAdjustment
	{
		public decimal Amount;
		public string ItemNumber;
	}
}
