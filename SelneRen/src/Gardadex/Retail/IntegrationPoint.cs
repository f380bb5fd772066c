namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// A carrier's web site that the customer's details can be filled into, and the rule file
	/// that says how.
	/// </summary>
	public class IntegrationPoint
	{
		public string IntegrationUrl;
		public string CarrierName;
		public string CarrierId;
		public string IntegrationDescriptor;
		public string IntegrationName;
		public string AuthenticationUsername;
		public string AuthenticationPassword;

		public IntegrationPoint(string integrationUrl, string carrierName, string carrierId, string integrationDescriptor, string integrationName)
		{
			this.IntegrationUrl = integrationUrl;
			this.CarrierName = carrierName;
			this.CarrierId = carrierId;
			this.IntegrationDescriptor = integrationDescriptor;
			this.IntegrationName = integrationName;
		}
	}
}
