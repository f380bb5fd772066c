/*
 * Draws a row of fixed-size tabs and turns mouse clicks into tab selection. Each tab's title,
 * integer key and context menu sit at the same index in three parallel lists, so a tab's index is
 * its list position and its left edge is index × (TabWidth + Spacing). Left-clicks and
 * SetCurrentTabByKey both go through the CurrentlySelectedTab setter, which repaints and raises
 * statsClicked with that tab's key, while right-clicks open the tab's menu. OnPaint rebuilds every
 * tab from the lists on each refresh. IsInCurrentTab is a separate static helper that walks a
 * control's parents up to a TabControl.
 */
using System;
using ShellLib;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace SelneRen.Gardadex.Stats
{

	public class StatsTabs : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		ArrayList tabTitles;
		/// <summary>
		/// Keys are stored boxed in an ArrayList and cast back with (int) wherever they are read.
		/// </summary>
		ArrayList tabKeys;
		ArrayList tabMenus;
		bool supressChange = false;
		/// <summary>
		/// -1 means no tab is selected, so OnPaint highlights none.
		/// </summary>
		int currentlySelectedTab = -1;
		int TabWidth = 110;
		int TabHeight = 25;
		int Spacing = 4;
		Image imageToBlit;
		Image roundImage;
		Image roundImage2;

		public bool SupressChange
		{
			get { return supressChange; }
			set { supressChange = value; this.Refresh(); }
		}

		public ContextMenu CurrentMenu
		{
			//return the context menu for the current selected tab
			get
			{
				return (ContextMenu)tabMenus[CurrentlySelectedTab];
			}
		}

		/// <summary>
		/// Recurses up the parent chain until it reaches a TabControl, then asks whether the
		/// ancestor directly under it is its SelectedTab. For a control on a panel on tab page T,
		/// the calls go control, then panel, then T, and only T is compared. Reaching a null parent
		/// without meeting a TabControl gives false, and so does an inactive main window at any
		/// level.
		/// </summary>
		public static bool IsInCurrentTab(Control controlToCheck)
		{
			if (Globals.MainWindow.IsActive)
			{
				//if MainWindow is not active, we don't want the tab to be receiving focus events while it's off in the background somewhere...

				if (controlToCheck.Parent != null)
				{
					Control cParent = controlToCheck.Parent;
					if (cParent is TabControl)
					{
						//see if this parent control is the selected tab
						if (((TabControl)cParent).SelectedTab == controlToCheck)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						//ok, we're not on the correct tab.
						//Check one level deeper, in case it's a control on a panel or groupbox or something...
						return IsInCurrentTab(cParent);
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		public delegate void StatsClicked(object sender, StatsMenuItemEventArgs e);
		/// <summary>
		/// The event's add and remove only combine into this field, and the CurrentlySelectedTab
		/// setter invokes the field directly.
		/// </summary>
		StatsClicked statsClickedHandlers;
		public event StatsClicked statsClicked
		{
			add { statsClickedHandlers += value; }
			remove { statsClickedHandlers -= value; }
		}
		/// <summary>
		/// Static, so it is shared by every StatsTabs instance and holds the index from the most
		/// recent mouse-up on any of them.
		/// </summary>
		public static string selectedTabIndexText;


		public StatsTabs()
		{
			InitializeComponent();
			this.Height = TabHeight;
			tabTitles = new ArrayList();
			tabKeys = new ArrayList();
			tabMenus = new ArrayList();
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		public int CurrentlySelectedTab
		{
			get
			{
				return currentlySelectedTab;
			}
			set
			{
				// The value is stored and the control repainted before handlers run, so a handler
				// that reads CurrentlySelectedTab sees the new index.
				currentlySelectedTab = value;
				this.Refresh();

				//fire event
				if (statsClickedHandlers != null)
				{
					// An index at or past the last key raises no event. With 3 tabs, setting 3
					// stores and paints it but notifies nobody.
					if (currentlySelectedTab < tabKeys.Count)
					{
						statsClickedHandlers(this, new StatsMenuItemEventArgs((int)tabKeys[currentlySelectedTab]));
					}
				}
			}
		}

		/// <summary>
		/// Linear search that takes the first tab with a matching key. An unknown key leaves the
		/// selection alone. reloadAlways re-assigns the current tab so that the event fires again.
		/// </summary>
		public void SetCurrentTabByKey(int Key, bool reloadAlways)
		{
			int newTab = -1;
			for (int i = 0; i < tabKeys.Count; i++)
			{
				int tabKey = (int)tabKeys[i];
				if (tabKey == Key)
				{
					newTab = i;
					break;
				}
			}

			if (newTab >= 0)
			{
				if (CurrentlySelectedTab != newTab || reloadAlways == true)
				{
					CurrentlySelectedTab = newTab;
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Plain integer division by 114 (110 + 4). X = 230 gives 2, the third tab. X = 112
			// falls in the gap after the first tab and still gives 0.
			int tabIndex = e.X / (TabWidth + Spacing);

			if (e.Button == MouseButtons.Right)
			{
				// Opens that tab's menu under its left edge. Clicks beyond the last tab open
				// nothing.
				if (tabIndex < tabMenus.Count)
				{
					ContextMenu cm = (ContextMenu)tabMenus[tabIndex];
					cm.Show(this, new System.Drawing.Point(tabIndex * (TabWidth + Spacing), this.Bottom));
				}
			}
			else
			{
				// The click must be inside the tab height and before the end of the last tab's
				// slot. With 3 tabs that means X < 342.
				if (e.Y <= TabHeight && e.X < TabWidth * tabTitles.Count + Spacing * tabTitles.Count)
				{
					CurrentlySelectedTab = tabIndex;
				}
			}
			// Runs for either button, so it records the selection as it stands after this click.
			selectedTabIndexText = CurrentlySelectedTab.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "StatsTabs";
			this.Size = new System.Drawing.Size(200, 256);
		}
		#endregion
		

        public void AddTab(string Title, int TabKey, ContextMenu menu)
		{
			tabTitles.Add(Title);
			tabKeys.Add(TabKey);
			tabMenus.Add(menu);
			this.Refresh();
		}

		public void ClearTabs()
		{
			//indexes must be maintained in all 3 of these collections, so tabTitles[2] has tabKeys[2] and tabMenus[2]...
			tabTitles.Clear();
			tabKeys.Clear();
			tabMenus.Clear();
			this.Refresh();
		}

		/// <summary>
		/// Paints a gray baseline across the control, then each tab left to right. The selected tab
		/// is filled with a tiled bitmap, drawn one pixel lower and outlined on three sides so it
		/// stays open onto the baseline. Every other tab is filled dark gray up to TabHeight - 1,
		/// which leaves the baseline visible under it. Any exception is reported through
		/// Globals.HandleUnexpectedError and a message box.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pea)
		{
            try
            {

                Graphics g = pea.Graphics;

                //draw border
                g.DrawLine(Pens.DarkGray, 0, TabHeight - 1, this.Width, TabHeight - 1);

                StringFormat sf = StringFormat.GenericTypographic;
                // Counts trailing spaces in the measured width so the centring below matches the
                // drawn text.
                sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

                Assembly assem = Assembly.GetExecutingAssembly();

                Brush tabTextBrush;
                Brush fillBrush;
                Font tabFont = new Font("Helvetica", 10, FontStyle.Bold);


                int left = 0;
                int top = 0;

                for (int i = 0; i < tabTitles.Count; i++)
                {
                    roundImage = new Bitmap(assem.GetManifestResourceStream("SelneRen.Stats.round.png"));
                    roundImage2 = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("SelneRen.Stats.round2.png"));

                    if (i == CurrentlySelectedTab)
                    {
                        tabTextBrush = Brushes.Black;
                        fillBrush = new SolidBrush(Color.FromArgb(180, 180, 180));
                        tabFont = new Font("Helvetica", 10, FontStyle.Bold);
                        imageToBlit = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("SelneRen.Stats.back.bmp"));

                        fillBrush = new SolidBrush(Globals.bodyColor1);

                        fillBrush = new TextureBrush(imageToBlit, WrapMode.Tile);

                        // The texture is filled into a bitmap the size of the tab and then copied
                        // to the screen at top + 1.
                        Bitmap tabBitmap = new Bitmap(TabWidth, TabHeight, g);
                        Graphics tabGraphics = Graphics.FromImage(tabBitmap);
                        tabGraphics.FillRectangle(fillBrush, 0, 0, TabWidth, TabHeight);
                        g.DrawImage(tabBitmap, left, top + 1);

                        g.DrawLine(Pens.DarkGray, left, top, left, top + TabHeight);
                        g.DrawLine(Pens.DarkGray, left, top, left + TabWidth, top);
                        g.DrawLine(Pens.DarkGray, left + TabWidth, top, left + TabWidth, top + TabHeight);

                        fillBrush.Dispose();
                        fillBrush = null;
                        imageToBlit.Dispose();
                        imageToBlit = null;
                    }
                    else
                    {
                        tabTextBrush = new SolidBrush(Color.FromArgb(255, 255, 255));
                        fillBrush = new SolidBrush(Color.FromArgb(110, 110, 110));
                        fillBrush = new SolidBrush(Color.FromArgb(68, 68, 68));
                        tabFont = new Font("Helvetica", 9, FontStyle.Bold);
                        g.FillRectangle(fillBrush, left, top, TabWidth, TabHeight - 1);
                    }

                    SizeF sz = g.MeasureString((string)tabTitles[i], tabFont, TabWidth, sf);

                    // Centres the text in the tab, minus one pixel. A 60-pixel-wide title at left
                    // 114 is drawn at x = 114 + (110 - 60) / 2 - 1 = 138.
                    g.DrawString((string)tabTitles[i], tabFont, tabTextBrush, left + (TabWidth - sz.Width) / 2 - 1, top + (TabHeight - sz.Height) / 2 - 1, sf);

                    left += TabWidth + Spacing;
                }
            }
            catch (Exception ex)
            {
                Globals.HandleUnexpectedError(ex);
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.ToString());
            }
		}

	}
}
