/*
 * Shows a message with a heading in a window and reports a Yes or No answer as a Windows Forms
 * DialogResult. The shorter constructors chain to the three-argument one, which sets the title,
 * the body text and a caller-supplied object. The Yes and No handlers record the answer, close the
 * window and then raise Closed. DialogResult stays Cancel unless one of them ran.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SelneRen.UI
{
	public partial class PrettyDialog : Grid
	{
		object dataContext;
		public PrettyDialog(String DialogBody)
			: this(DialogBody, "")
		{
		}
		public PrettyDialog(String DialogBody, String DialogHeading)
			: this(DialogBody, DialogHeading, null)
		{

		}
		private DialogResult dialogResult = DialogResult.Cancel;
		public PrettyDialog(String DialogBody, String DialogHeading, Object DataContext)
		{

			InitializeComponent();
			this.win.Title = DialogHeading;
			this.DescriptionTextBlock.Text = DialogBody;
			dataContext = DataContext;
		}
		/// <summary>
		/// Hides the inherited DataContext and stores the object in a private field; code reading
		/// through a base-type reference gets the inherited property instead.
		/// </summary>
		public object DataContext
		{
			set
			{
				dataContext = value;
			}
			get
			{
				return dataContext;
			}
		}
			/// <summary>
			/// Synchronized makes the event's add and remove accessors run one at a time.
			/// </summary>
			[method: MethodImpl(MethodImplOptions.Synchronized)]
			public event RoutedEventHandler Closed;
			private void FireClosedEvent()
			{
				// Raising is skipped when no handler is attached.
				if (Closed != null)
				{
					Closed(this, new RoutedEventArgs());
				}
			}
		public DialogResult DialogResult
		{
			get
			{
				return dialogResult;
			}
		}
		public void Yes_Click(object sender, RoutedEventArgs e)
		{
			// The answer is set before Closed fires, so subscribers read Yes rather than the
			// Cancel default.
			dialogResult = DialogResult.Yes;
			win.Close();
			FireClosedEvent();
		}

		public void No_Click(object sender, RoutedEventArgs e)
		{
			dialogResult = DialogResult.No;
			win.Close();
			FireClosedEvent();
		}

	}


}
