/*
 * Shows and stores the printing preferences of the settings window. On load it reads the stored
 * subsystem, margins and drawer-kick choice through Globals.GetSetting and fills the controls.
 * Apply writes them back through Globals.SetSetting, and the OK and Apply buttons both call it.
 * Margins are stored as hundredths of the number shown, so Load divides by 100 and Apply
 * multiplies by 100. The margin and drawer-kick groups are shown only while the first subsystem is
 * selected.
 */
namespace SelneRen.Gardadex.Shell.Settings
{
	using ShellLib;
	using System;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using SelneRen.Gardadex.UI;
	using SelneRen.Gardadex.Shell;

	public partial class PrintingPreferences : GardadexControl
	{


		public string Title = "";

		public PrintingPreferences()
		{
			InitializeComponent();
		}

		private void OnApplyButtonClick(object sender, EventArgs e)
		{
			Apply();
		}

		/// <summary>
		/// Walks three levels up the control tree, so the control must sit exactly that deep inside
		/// a Settings form, or the cast fails.
		/// </summary>
		public Settings ParentForm
		{
			get
			{
				return (Settings) Parent.Parent.Parent;
			}
		}

		private void OnOKButtonClick(object sender, EventArgs e)
		{
			Apply();
			ParentForm.Close();
		}

		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			ParentForm.Close();
		}

		private void Apply()
		{
			int num = SubSystem.SelectedIndex;
			// The subsystem index is stored before any checks, so it is kept even when margin
			// parsing fails below.
			Globals.SetSetting("printing_subsystem", 0, num.ToString());
			if (num == 0)
			{
				try
				{
					if ((TopBox.Text.Length == 0))
					{
						TopBox.Text = "0";
					}
					if ((LeftBox.Text.Length == 0))
					{
						LeftBox.Text = "0";
					}
					if ((RightBox.Text.Length == 0))
					{
						RightBox.Text = "0";
					}
					if ((BottomBox.Text.Length == 0))
					{
						BottomBox.Text = "0";
					}
					// Example: "0.5" entered is stored as 50, and Load turns 50 back into 0.5.
					double scalar = 100.0;
					double left = (System.Convert.ToDouble(LeftBox.Text) * scalar);
					double top = (System.Convert.ToDouble(TopBox.Text) * scalar);
					double right = (System.Convert.ToDouble(RightBox.Text) * scalar);
					double bottom = (System.Convert.ToDouble(BottomBox.Text) * scalar);
					Globals.SetSetting("top", 0, System.Convert.ToString(top));
					Globals.SetSetting("left", 0, System.Convert.ToString(left));
					Globals.SetSetting("right", 0, System.Convert.ToString(right));
					Globals.SetSetting("bottom", 0, System.Convert.ToString(bottom));
				}
				catch (Exception ex)
				{
					Exception exception = ex;
					Globals.HandleUnexpectedError(exception);
					MessageBox.Show("Margins must be numerical");
					TopBox.Focus();
					// Returning here leaves the drawer-kick settings of this call unsaved.
					return;
				}
				if ((FontMethod.SelectedIndex >= 0))
				{
					Globals.SetSetting("fontMethod", 0, FontMethod.SelectedIndex.ToString());
				}
				if ((PortType.SelectedIndex >= 0))
				{
					Globals.SetSetting("portType", 0, PortType.SelectedItem.ToString());
				}
				// Unlike the font and port settings, the signal text is saved even when empty.
				Globals.SetSetting("portData", 0, PortSignal.Text);
				// Stored codes are 0 for no signal, 1 for the font method and 2 for the direct
				// method, matching the switch in PrintingPreferences_Load.
				int kickMethod = 0;
				if (UseFontMethod.Checked)
				{
					kickMethod = 1;
				}
				else
				{
					if (UseDirectMethod.Checked)
					{
						kickMethod = 2;
					}
				}
				Globals.SetSetting("kickMethod", 0, kickMethod.ToString());
			}
			if ((num == 1))
			{
				MessageBox.Show("OPOS support is not yet available!", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void OnChangeSubSystem(object sender, EventArgs e)
		{
			int index = SubSystem.SelectedIndex;
			switch (index)
			{
				case 0:
					MarginGroupBox.Visible = true;
					DrawerKickGroupBox.Visible = true;
					return;
			}
			MarginGroupBox.Visible = false;
			DrawerKickGroupBox.Visible = false;
		}

		/// <summary>
		/// CheckedChanged fires on both the button being checked and the one being unchecked, so
		/// each dependent control follows its own button's state.
		/// </summary>
		private void OnKickTypeChanged(object sender, EventArgs e)
		{
			if ((sender is RadioButton))
			{
				var radioButton = (RadioButton) sender;
				if ((radioButton == UseFontMethod))
				{
					FontMethod.Enabled = radioButton.Checked;
					if ((FontMethod.Enabled && (FontMethod.SelectedIndex == -1)))
					{
						// Enabling the font list with nothing chosen selects the first font, so a
						// font index exists to save.
						FontMethod.SelectedIndex = 0;
					}
				}
				else
				{
					if ((radioButton == UseDirectMethod))
					{
						PortType.Enabled = radioButton.Checked;
						PortSignal.Enabled = radioButton.Checked;
						PortSignalLabel.Enabled = radioButton.Checked;
						PortTypeLabel.Enabled = radioButton.Checked;
					}
				}
			}
		}

		private void PrintingPreferences_Load(object sender, EventArgs e)
		{
			// Lets the Enter key trigger the OK button.
			ParentForm.AcceptButton = OKButton;
			int printing_subsystem = System.Convert.ToInt32(Globals.GetSetting("printing_subsystem", 0, "0"));
			// Setting the index raises OnChangeSubSystem, which shows or hides the two groups.
			SubSystem.SelectedIndex = printing_subsystem;
			const float scalar = 100f;
			float left = (float)System.Convert.ToDouble(Globals.GetSetting("left", 0, "50")) / scalar;
			float top = (float)System.Convert.ToDouble(Globals.GetSetting("top", 0, "50")) / scalar;
			float right = (float)System.Convert.ToDouble(Globals.GetSetting("right", 0, "50")) / scalar;
			float bottom = (float)System.Convert.ToDouble(Globals.GetSetting("bottom", 0, "50")) / scalar;
			int kickMethod = System.Convert.ToInt32(Globals.GetSetting("kickMethod", 0, "0"));
			LeftBox.Text = left.ToString();
			RightBox.Text = right.ToString();
			TopBox.Text = top.ToString();
			BottomBox.Text = bottom.ToString();
			int fontMethod;
			string portType;
			string portData;
			switch (kickMethod)
			{
				case 0:
					NoSignalRequired.Checked = true;
					break;
				case 1:
					fontMethod = System.Convert.ToInt32(Globals.GetSetting("fontMethod", 0, "0"));
					// The stored font is selected before the radio button is checked, so
					// OnKickTypeChanged does not replace it with the first font.
					FontMethod.SelectedIndex = fontMethod;
					UseFontMethod.Checked = true;
					break;
				case 2:
					UseDirectMethod.Checked = true;
					portType = Globals.GetSetting("portType", 0, "LPT1");
					PortType.Text = portType;
					portData = Globals.GetSetting("portData", 0, "");
					PortSignal.Text = portData;
					break;
			}
		}
	}
}
