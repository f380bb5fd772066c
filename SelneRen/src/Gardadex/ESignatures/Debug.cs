namespace SelneRen.Gardadex.ESignatures
{
	/// <summary>
	/// Checks for a fault: when the condition holds, the message is logged. It returns the
	/// condition so the caller can stop.
	/// </summary>
	public class Debug
	{
		public static bool Assert(bool condition, string message)
		{
			if (condition)
				System.Diagnostics.Trace.WriteLine(message);
			return condition;
		}
	}
}
