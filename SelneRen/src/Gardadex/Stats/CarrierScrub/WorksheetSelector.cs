/*
 * Shows each worksheet of the given workbooks as a radio button under a header label for its
 * workbook. Relayout rebuilds the buttons when WorkBooks is assigned and on Load, and it records
 * which sheet each button stands for. The selection and disabled-sheet properties scan the buttons
 * in contentPanel and map them back through that record.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
	public partial class WorksheetSelector : UserControl
	{
		List<WorkBook> workBooks = new List<WorkBook>();
		public List<WorkBook> WorkBooks
		{
			get
			{
				return workBooks;
			}
			set
			{
				workBooks = value;
				Relayout();
			}
		}

		/// <summary>
		/// Only Relayout fills this map; the properties index it with every radio button in
		/// contentPanel, so every button there must have come from Relayout.
		/// </summary>
		Dictionary<RadioButton, WorkSheet> WorksheetsByRadioButton = new Dictionary<RadioButton, WorkSheet>();

		public void Relayout()
		{
			contentPanel.Controls.Clear();
			WorksheetsByRadioButton.Clear();

			if ((workBooks != null) && (workBooks.Count > 0))
			{
				int h = 0;
				foreach (WorkBook wb in WorkBooks)
				{
					HeaderStyleLabel wbl = new HeaderStyleLabel();
					wbl.Text = wb.WorkbookName;
					wbl.Dock = DockStyle.Bottom;
					contentPanel.Controls.Add(wbl);
					// h adds up the label and button heights so the top-docked contentPanel is
					// sized to fit exactly what was added.
					h += wbl.Height;
					foreach (string wksName in wb.worksheetNames)
					{
						// Sheets are looked up by name from worksheetNames, and the result is cast
						// to WorkSheet.
						WorkSheet wks = (WorkSheet)wb.WorkSheets[wksName];
						RadioButton rb = new RadioButton();
						rb.Text = wks.WorksheetName;
						rb.Dock = DockStyle.Bottom;
						WorksheetsByRadioButton.Add(rb, wks);
						contentPanel.Controls.Add(rb);
						h += rb.Height;
					}
				}
				contentPanel.Height = h;
			}
		}

		public WorkSheet SelectedWorksheet
		{
			get
			{
				// Because all buttons share contentPanel they act as one radio group, so at most
				// one is checked; null comes back when none is checked.
				foreach (Control c in contentPanel.Controls)
				{
					if (c is RadioButton)
					{
						RadioButton rb = (RadioButton)c;
						if (rb.Checked)
						{
							return WorksheetsByRadioButton[rb];
						}
					}
				}
				return null;
			}
		}

		public List<WorkSheet> DisabledWorksheets
		{
			get
			{
				List<WorkSheet> ret = new List<WorkSheet>();
				foreach (Control c in contentPanel.Controls)
				{
					if (c is RadioButton)
					{
						RadioButton rb = (RadioButton)c;
						if (!rb.Enabled)
						{
							ret.Add(WorksheetsByRadioButton[rb]);
						}
					}
				}
				return ret;
			}
			// Buttons whose sheet is not in the list are re-enabled. Relayout makes new enabled
			// buttons, so this must be set again after each rebuild.
			set
			{
				foreach (Control c in contentPanel.Controls)
				{
					if (c is RadioButton)
					{
						RadioButton rb = (RadioButton)c;
						if (value.Contains(WorksheetsByRadioButton[rb]))
						{
							rb.Enabled = false;
						}
						else
						{
							rb.Enabled = true;
						}
					}
				}
			}
		}

		public WorksheetSelector()
		{
			InitializeComponent();
		}

		private void WorksheetSelector_Load(object sender, System.EventArgs e)
		{
			Relayout();
		}
	}
}
