using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.UI.TableControl
{
	/// <summary>
	/// Summary description for StandardLayoutTable.
	/// </summary>
	public class StandardLayoutTable : TableControl
	{
		 /// <summary>
		 /// Separate from the base container, which is private; each class creates and disposes its
		 /// own.
		 /// </summary>
		 private System.ComponentModel.Container components = null;

		public StandardLayoutTable()
		{
			InitializeComponent();
            
		}
		#region Dispose and InitializeComponent

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Base disposal runs last so the base container and child rows are released after this
			// one.
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion
	}
}
