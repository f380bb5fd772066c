/*
 * Holds one exception request, with its ID, its pending, accepted or denied state, the requester's
 * and the manager's reasons, and the item and transaction numbers. It can give these as named
 * parameters or make a copy of itself.
 */
using System;
using System.Collections.Specialized;

namespace SelneRen.Gardadex.Stats
{
  public class ExceptionRequestInfo : ICloneable
  {
    public enum Accepted
    {
      pending,
      accepted,
      denied
    }

    public string ExceptionID;

    public Accepted AcceptedRequest;

    public string RequestReason;

    public string ManagerReason;

    public int ItemNumber;
    public int TransactionID;

    public ExceptionRequestInfo() { }

    public System.Collections.Specialized.NameValueCollection NameValueCollection
    {
      get
      {
        // A new collection is built on each read, so changes made to it do not reach this object.
        NameValueCollection parameters = new NameValueCollection();

        parameters.Add("exception_id", this.ExceptionID);
        // Enum ToString gives the member name, so the value is "pending", "accepted" or "denied".
        parameters.Add("accepted", this.AcceptedRequest.ToString());
        parameters.Add("request_reason", this.RequestReason);
        parameters.Add("manager_reason", this.ManagerReason);
        parameters.Add("item_number", this.ItemNumber.ToString());
        parameters.Add("transaction_id", this.TransactionID.ToString());

        return parameters;
      }
    }

    #region ICloneable Members

    public object Clone()
    {
      ExceptionRequestInfo result = new ExceptionRequestInfo();
      result.AcceptedRequest = this.AcceptedRequest;
      // Null strings are skipped and stay null in the copy, while the value-type fields are
      // assigned directly.
      if (this.ExceptionID != null) result.ExceptionID = (string)this.ExceptionID.Clone();
      result.ItemNumber = this.ItemNumber;
      result.TransactionID = this.TransactionID;
      if (this.ManagerReason != null) result.ManagerReason = (string)this.ManagerReason.Clone();
      if (this.RequestReason != null) result.RequestReason = (string)this.RequestReason.Clone();
      return result;
    }

    #endregion
  }
}
