using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats
{
	public partial class RepCostEditor
	{
		/// <summary>
		/// Opens at the mouse pointer on a list of RepCost, one row each and a blank row for a new
		/// one. The list is rewritten in place on closing, so the caller reads the result from it.
		/// </summary>
		public RepCostEditor(ArrayList RepCosts)
		{
			this.RepCosts = RepCosts;
			UsedDates = new ArrayList();
			MissingColor = Color.MistyRose;
			baseScreenPoint = Cursor.Position;
			InitializeComponent();
			StartPosition = FormStartPosition.Manual;
			Location = baseScreenPoint;

			dataGrid1.Rows = RepCosts.Count + 2;
			for (int i = 0; i < RepCosts.Count; i++)
			{
				RepCost repCost = (RepCost)RepCosts[i];
				dataGrid1.Cell(i + 1, 0).Text = repCost.RepCostId;
				dataGrid1.Cell(i + 1, 1).Text = repCost.StartDate;
				dataGrid1.Cell(i + 1, 2).Text = repCost.Cost;
			}
		}
	}
}
