namespace SelneRen.Gardadex.UI.UltraTree
{
	/// <summary>
	/// The control an UltraTreeNode is drawn in; while CanRedraw is false its nodes skip the
	/// repaints that a selection change asks for.
	/// </summary>
	public class UltraTreeControl : System.Windows.Forms.Control
	{
		private bool canRedraw = true;

		/// <summary>
		/// Gets/Sets whether nodes may repaint the control.
		/// </summary>
		public bool CanRedraw
		{
			get { return canRedraw; }
			set { canRedraw = value; }
		}
	}
}
