using System.Windows;
using System.Windows.Controls;

namespace SelneRen.UI
{
	/// <summary>
	/// A small framed window inside a page: its content under a Title, hidden by Close.
	/// </summary>
	public class MiniWin : GroupBox
	{
		public string Title
		{
			get
			{
				return (string)Header;
			}
			set
			{
				Header = value;
			}
		}

		public void Close()
		{
			Visibility = Visibility.Collapsed;
		}
	}
}
