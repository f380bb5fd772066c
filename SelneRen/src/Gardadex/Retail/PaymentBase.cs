using System;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// One step of checkout. The step raises nextClick or backClick, and Checkout decides from
	/// the step's type which one comes next.
	/// </summary>
	public class PaymentBase : System.Windows.Forms.UserControl
	{
		public event EventHandler nextClick;
		public event EventHandler backClick;

		private IButtonControl acceptButton;

		public PaymentBase()
		{
			this.BackColor = System.Drawing.SystemColors.Info;
		}

		/// <summary>
		/// The button Enter presses while this step is shown, handed to the hosting form.
		/// </summary>
		public IButtonControl AcceptButton
		{
			get { return acceptButton; }
			set
			{
				acceptButton = value;
				Form form = this.ParentForm;
				if (form != null)
				{
					form.AcceptButton = value;
				}
			}
		}

		/// <summary>
		/// The Retail screen this step's checkout belongs to.
		/// </summary>
		public Retail Retail
		{
			get { return Retail.FindRetailParent(this); }
		}

		public void NextClick()
		{
			if (nextClick != null)
			{
				nextClick(this, new EventArgs());
			}
		}

		public void BackClick()
		{
			if (backClick != null)
			{
				backClick(this, new EventArgs());
			}
		}
	}
}
