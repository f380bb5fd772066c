namespace SelneRen.Gardadex.UI.TableControl
{
	using System.Collections;
	using System.Windows.Forms;

	/// <summary>
	/// The rows of a TableControl: the RowControls it holds, in the order they were added.
	/// </summary>
	public class RowCollection : IEnumerable
	{
		private TableControl owner;

		public RowCollection(TableControl owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// A control the table refuses is already among its Controls while the table lays out, so
		/// only the RowControls are listed.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			ArrayList rows = new ArrayList();
			foreach (Control control in owner.Controls)
			{
				if (control is RowControl)
				{
					rows.Add(control);
				}
			}
			return rows.GetEnumerator();
		}
	}
}
