using System.Drawing;

namespace SelneRen.Gardadex.ESignatures
{
	public partial class ImageCropUI
	{
		/// <summary>
		/// The drag handles centred on the corners of ScaledCropRectangle: 0 top-left,
		/// 1 bottom-left, 2 bottom-right, 3 top-right.
		/// </summary>
		Rectangle[] GetDragRects()
		{
			Rectangle r = this.ScaledCropRectangle;
			Point[] corners = new Point[] {
				new Point(r.Left, r.Top),
				new Point(r.Left, r.Bottom),
				new Point(r.Right, r.Bottom),
				new Point(r.Right, r.Top)};

			Rectangle[] rects = new Rectangle[corners.Length];
			for(int i = 0; i < corners.Length; i ++)
				rects[i] = new Rectangle(corners[i].X - DragRectSize.Width / 2, corners[i].Y - DragRectSize.Height / 2, DragRectSize.Width, DragRectSize.Height);
			return rects;
		}
	}
}
