/*
 * A plain record for one commission line, with public fields and no logic. Nothing here keeps
 * TotalCommission in step with the guaranteed and non-guaranteed parts; whoever fills it must do
 * that.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Web;
using ShellLib;

namespace SelneRen.Gardadex.Stats
{
	public class CommissionInfo
	{
		public int TransactionID;
		public int ItemNumber;
		public DateTime Date;
		public string Description;
		public decimal GuaranteedCommission;
		public decimal NonGuaranteedCommission;
		public decimal TotalCommission;
		public int EmployeeID;
		public bool PreviouslyFinalized;
		public bool Pending;
	}
}
