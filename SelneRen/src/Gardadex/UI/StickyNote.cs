/*
 * A custom-drawn, draggable note with rounded corners that shows a heading, wrapped body text and
 * a row of clickable sub-menu items. OnPaint draws the background and borders, then lays the texts
 * out from top to bottom and spreads the sub-menu items evenly across one row. It stores each
 * item's drawn rectangle as that item's hit area and sets the control's height to fit the content.
 * The mouse handlers use those hit areas: a press on an item calls its PerformClick, and a press
 * elsewhere starts a drag. Hit areas exist only after a paint.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Web;
using SelneRen.Gardadex;
using SelneRen.Gardadex.UI;
using SelneRen.Gardadex.UI.SubMenu;


namespace SelneRen.Gardadex.UI
{
	public class StickyNote : System.Windows.Forms.Control
	{
		// The underling subMenus
		SubMenu.SubMenuCollection subMenuCollection = new SubMenu.SubMenuCollection();
		// so we can cleanly remove the control when done with it.
		private System.ComponentModel.Container components;
		// The SubText text
		String subText = null;
		// The Heading text
		String headingText = null;
		// The heading font
		public Font HeadingFont = new Font("Verdana", 14);
		// The heading color
		public Color HeadingColor = Color.FromArgb(0x5a, 0x7a, 0xc7);
		public StickyNote()
		{
			// This style must be set before BackColor is made transparent, because WinForms
			// rejects a transparent BackColor on a control without it.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			BackColor = Color.Transparent;
			SetStyle(ControlStyles.UserPaint, true);
			InitializeComponent();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Paint the whole shebang
			e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
			e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			Rectangle region = new Rectangle(0, 0, Width, Height);
			GraphicsPath path = RoundedRectangle.GetRoundedRect(region, 12);
			// A vertical gradient; the triangular blend puts the white end colour at mid-height,
			// so the fill is lighter in the middle and grey at the top and bottom.
			LinearGradientBrush brushback = new LinearGradientBrush(region,
				Color.FromArgb(235,235,235), Color.FromArgb(255,255, 255), (float)90);
			brushback.SetBlendTriangularShape(.5f,.9f);
			e.Graphics.FillPath(brushback, path);


			// rectangle one
			Rectangle region3 = new Rectangle(1, 1, Width-2, Height-2);
			GraphicsPath path3 = RoundedRectangle.GetRoundedRect(region3, 12);
			Pen p3 = new Pen(Color.FromArgb(224,224,224), 1);
			e.Graphics.DrawPath(p3, path3);

			// rectangle two
			Rectangle region2 = new Rectangle(2, 2, Width-4, Height-4);
			GraphicsPath path2 = RoundedRectangle.GetRoundedRect(region2, 12);
			Pen p = new Pen(Color.FromArgb(198,198,198), 1);
			e.Graphics.DrawPath(p, path2);



			// rectangle three
			Rectangle region4 = new Rectangle(3, 3, Width-6, Height-6);
			GraphicsPath path4 = RoundedRectangle.GetRoundedRect(region4, 12);
			Pen p4 = new Pen(Color.FromArgb(255,255,255), 1);
			e.Graphics.DrawPath(p4, path4);




			// draw the heading
			Region = new Region(path);
			int margin = 10;
			PointF topLeft = new PointF(margin, margin);
			// The heading wraps to the width minus both margins, and its measured height sets
			// where the body text starts.
			SizeF size = e.Graphics.MeasureString(HeadingText,HeadingFont, Width-margin-margin);
			RectangleF heading = new RectangleF(topLeft, size);
			e.Graphics.DrawString(HeadingText, HeadingFont, new SolidBrush(HeadingColor), heading);

			// draw the subtext
			PointF middleleft = new PointF(margin, heading.Bottom);
			SizeF subSize = e.Graphics.MeasureString(SubText,Font, Width-margin-margin, StringFormat.GenericDefault);
			RectangleF subRectangle = new RectangleF(middleleft, subSize);
			e.Graphics.DrawString(SubText, Font, Brushes.Black, subRectangle);

			// move on to the subMenu layout
			int top = (int)Math.Ceiling(subRectangle.Bottom) + margin;
			// figure out the width of the sub sections
			int totalWidth = 0;
			SizeF[] sizes = new SizeF[SubMenus.Count];
			int maxHeight = 0;
			for(int i = 0; i < SubMenus.Count; i++)
			{
				sizes[i] = e.Graphics.MeasureString(SubMenus[i].Text, SubMenus[i].Font, Width);
				totalWidth += (int)Math.Ceiling(sizes[i].Width);
				if(sizes[i].Height > maxHeight)
				{
					maxHeight = (int)Math.Ceiling(sizes[i].Height);
				}
			}
			// Spreads the leftover width into equal gaps around the items. Example: width 292 with
			// items 60 and 80 wide gives total 140, so space is (292−140)/3 = 50 and the items
			// start at x=50 and x=160. With no items, space is the full width and nothing is
			// drawn.
			int space = (Width-totalWidth)/(SubMenus.Count+1);
			int left = space;
			for(int i = 0; i < SubMenus.Count; i++)
			{
				SubMenu.SubMenuItem menu = SubMenus[i];
				PointF pt = new PointF(left, top);
				RectangleF r = new RectangleF(pt, sizes[i]);
				e.Graphics.DrawString(menu.Text, menu.Font, new SolidBrush(menu.TextColor), r);						  
				// set the hot area
				menu.TextArea = new Region(r);
				left += (int)Math.Ceiling(sizes[i].Width) + space;
			}
			top +=  maxHeight + margin;
			// done and resize the control
			Height = top;
		}
		public SubMenu.SubMenuCollection SubMenus
		{
			get
			{
				return subMenuCollection;
			}
		}
		public String SubText
		{
			set
			{
				subText = value;
				Refresh(); // Force Repaint
			}
			get
			{
				return subText;
			}
		}
		public String HeadingText
		{
			set
			{
				headingText = value;
				Refresh(); // Force Repaint
			}
			get
			{
				return headingText;
			}
		}
		/* Return true if the given point is within any subMenu's textArea
		 * hitItem will be filled with the hit item if we got a hit
		 */
		public bool SubMenuHitTest(Point pt, out SubMenuItem hitItem)
		{
			hitItem = null;
			// The first item in collection order whose area contains the point wins.
			foreach(SubMenu.SubMenuItem item in SubMenus)
			{
				if(item.TextArea != null && item.TextArea.IsVisible(pt))
				{
					hitItem = item;
					return true;
				}
			}
			return false;
		}
		// Moving
		private bool Moving;
		// Opffset
		private Point ptOffset;
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// A press raises the note above its siblings before anything else.
			BringToFront();
			SubMenuItem hitSubMenu;
			// An item click returns before base.OnMouseDown, so no MouseDown event is raised for
			// it.
			if(SubMenuHitTest(new Point(e.X, e.Y), out hitSubMenu))
			{
				hitSubMenu.PerformClick(this);
				return;
			}
			else
			{
				// Stores the negated grab point. OnMouseMove adds it to the screen mouse position
				// to get the note's top-left, so the grab point stays under the cursor. Example:
				// grabbed at (20,5) with the mouse at screen (500,300), the top-left is (480,295)
				// before conversion to parent coordinates.
				ptOffset = new Point(-e.X, -e.Y);
				Moving = true;
				Cursor = Cursors.SizeAll;
			}
			base.OnMouseDown (e);
		}

		protected override void OnResize(System.EventArgs e)
		{
			Invalidate();
			base.OnResize (e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			Moving = false;
			// set the cursor
			SubMenuItem hitSubMenu;
			if(SubMenuHitTest(new Point(e.X, e.Y),out hitSubMenu))
			{
				Cursor = Cursors.Hand;
			}
			else
			{
				Cursor = Cursors.Arrow;
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			// Leaving the control ends a drag, so a fast move that escapes the bounds stops
			// dragging.
			Moving = false;
			base.OnMouseLeave (e);
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if(Moving)
			{
				Cursor = Cursors.SizeAll;
				Point ptMouse = Control.MousePosition;
				ptMouse.Offset(ptOffset.X, ptOffset.Y);
				// Needs a parent, because the new location is given in the parent's client
				// coordinates.
				Point pt = Parent.PointToClient(ptMouse);
				Location = pt;
				Moving = true;
				// Repaints the parent so the area the note left behind is redrawn.
				Parent.Refresh();
				return;
			}
			else
			{
				SubMenuItem hitSubMenu;
				if(SubMenuHitTest(new Point(e.X, e.Y),out hitSubMenu))
				{
					Cursor = Cursors.Hand;
				}
				else
				{
					Cursor = Cursors.Arrow;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			// 
			// StickyNote
			// 
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "StickyNote";

		}
	}
}
