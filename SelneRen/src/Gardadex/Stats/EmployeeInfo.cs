using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats {
	/// <summary> Stores certain attributes about an individual employee, includes hours worked, profits, tier
	///		percentage, losses, overtime, etc, also remembers the reference val </summary>
	public class EmployeeInfo
	{
        public bool Finalized;
        /// <summary>
        /// ReferenceVal and EmployeeName start null, while TermDate and AssignedStore start empty.
        /// </summary>
        public string ReferenceVal;
        public string TermDate = "";
        public string AssignedStore = "";

        /// <summary>
        /// Money fields are decimal and start at 0.00; hours are float.
        /// </summary>
        public float HoursWorked;
        public float OvertimeHoursWorked;
        public string EmployeeName;
        public decimal TierPercentage;
        public decimal Losses = 0.00M;
        public decimal OvertimeBonus = 0.00M;
        public decimal CommissionSubtotal = 0.00M;
        public decimal TotalProfits = 0.00M;
        public EmployeeInfo()
	{
	}


		
	}
}
