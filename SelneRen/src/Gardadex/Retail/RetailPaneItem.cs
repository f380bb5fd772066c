using System;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// One step of the retail sale. The step raises NextClicked or BackClicked, and the Retail
	/// screen decides from the step's type which one comes next.
	/// </summary>
	public class RetailPaneItem : System.Windows.Forms.UserControl
	{
		public event EventHandler NextClicked;
		public event EventHandler BackClicked;

		private IButtonControl acceptButton;

		public RetailPaneItem()
		{
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		}

		/// <summary>
		/// The button Enter presses while this step is shown. A user control has none of its own,
		/// so the form that hosts the step is given it.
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

		public void FireNext()
		{
			FireNext(new EventArgs());
		}

		/// <summary>
		/// e reaches the NextClicked handlers, for a step that tells them which choice was made.
		/// </summary>
		public void FireNext(EventArgs e)
		{
			if (NextClicked != null)
			{
				NextClicked(this, e);
			}
		}

		public void FireBack()
		{
			if (BackClicked != null)
			{
				BackClicked(this, new EventArgs());
			}
		}

		/// <summary>
		/// Whether the step holds everything it needs; a step with required data overrides it.
		/// </summary>
		public virtual bool CheckFormCompletion()
		{
			return true;
		}
	}
}
