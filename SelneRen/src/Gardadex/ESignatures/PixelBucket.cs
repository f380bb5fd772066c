/*
 * Groups pixel points under one colour and answers whether other pixels or buckets lie within 4
 * pixels of them. Hashtable indices keyed by X and by Y are built lazily by Rect or
 * IsPixelBucketNeighbor2; once built, AddPixel keeps them current. Union merges another bucket's
 * points, and Draw renders them.
 */
using System;
using System.Collections;
using System.Drawing;

namespace SelneRen.Gardadex.ESignatures
{	
	public class PixelBucket
	{
		/// <summary>
		/// Points are kept in insertion order, and duplicates are not filtered.
		/// </summary>
		ArrayList points = new ArrayList();

		/// <summary>
		/// Maps each coordinate value to an ArrayList of the points that have it. The field is null
		/// until BuildIndices runs.
		/// </summary>
		Hashtable Xs = null;
		Hashtable Ys = null;

		public Color Color = Color.White;

		public PixelBucket(Color color)
		{
			this.Color = color;
		}
		public PixelBucket(SimplePoint pixel, Color color) : this(color)
		{
			this.Color = color;
			AddPixel(pixel);
		}

		private void BuildIndices()
		{
			if( ContainsIndices )
				return ;

			Xs = new Hashtable();
			Ys = new Hashtable();

			foreach(SimplePoint point in points)
				AddIndexForPoint(point);
		}
		private void AddIndexForPoint(SimplePoint pixel)
		{
			if(Xs[pixel.X] == null)
				Xs.Add(pixel.X, new ArrayList());
			if(Ys[pixel.Y] == null)
				Ys.Add(pixel.Y, new ArrayList());

			((ArrayList)Xs[pixel.X]).Add(pixel);
			((ArrayList)Ys[pixel.Y]).Add(pixel);
		}
		private bool ContainsIndices
		{ get{ return(Xs != null); } }

		public void AddPixel(SimplePoint pixel)
		{
			// Indices are updated only if they already exist, so buckets that never need Rect or
			// IsPixelBucketNeighbor2 avoid the hashtable cost.
			if(ContainsIndices)
				AddIndexForPoint(pixel);

			points.Add(pixel); 
		}
		public void AddPixel(ArrayList pixels)
		{
			for(int i = 0; i < pixels.Count; i ++)
				AddPixel((SimplePoint)pixels[i]);
		}

		private ArrayList GetMatchingXs(SimplePoint pixel)
		{
			ArrayList returned = new ArrayList();

			// The window runs from X-4 up to but not including X+4, so X=10 scans columns 6 to 13.
			// The indices must already be built.
			for(int i = pixel.X - 4; i < pixel.X + 4; i ++)
			{
				if(Xs[i] != null)
					returned.AddRange((ArrayList)Xs[i]);
			}

			return returned;
		}
		private ArrayList GetMatchingYs(SimplePoint pixel)
		{
			ArrayList returned = new ArrayList();

			for(int i = pixel.Y - 4; i < pixel.Y + 4; i ++)
			{
				if(Ys[i] != null)
					returned.AddRange((ArrayList)Ys[i]);
			}

			return returned;
		}

		/// <summary>
		/// The first pass takes candidates from nearby columns and checks |dy|&lt;=4, and the
		/// second pass does the same for rows with |dx|&lt;=4. For example, testing (10,10) against
		/// a point at (14,13) misses in the first pass because column 14 lies outside 6..13. It
		/// then matches in the second pass because row 13 is in range and |14-10|=4.
		/// </summary>
		public bool IsNeighborPixel(SimplePoint pixel)
		{
			ArrayList possibleMatchingXs = GetMatchingXs(pixel);
			foreach(SimplePoint point in possibleMatchingXs)
				if(Math.Abs(point.Y - pixel.Y) <= 4)
					return true;

			ArrayList possibleMatchingYs = GetMatchingYs(pixel);
			foreach(SimplePoint point in possibleMatchingYs)
				if(Math.Abs(point.X - pixel.X) <= 4)
					return true;
			
			return false;
		}

		public int SizeInPixels
		{ get{ 
				  return points.Count; 
			  }
		}

		/// <summary>
		/// Compares every pair of points, so the cost is proportional to the product of the two
		/// bucket sizes; a pair within 4 on both axes counts.
		/// </summary>
		public bool IsPixelBucketNeighbor(PixelBucket pixBucket)
		{
			int base1Size = this.points.Count;
			int base2Size = pixBucket.points.Count;

			for(int base1 = base1Size - 1; base1 >= 0; base1 --)
			{
				SimplePoint pixel1 = (SimplePoint)this.points[base1];

				for(int base2 = 0; base2 < base2Size; base2 ++)
				{
					SimplePoint pixel2 = (SimplePoint)pixBucket.points[base2];

					if(Math.Abs(pixel1.X - pixel2.X) <= 4 &&
						Math.Abs(pixel1.Y - pixel2.Y) <= 4)
						return true;
				}
			}
		
			return false;
		}
		
		public bool IsPixelBucketNeighbor2(PixelBucket pixBucket)
		{
			// First, try out the containment test. This is super fast because we can use
			// rects for it. If one rect is enclosed in the other rect, we can assume that
			// we have a neighbor here.
			PixelBucket basePB		 = this;
			PixelBucket comparePB = pixBucket;
			// The smaller bucket becomes comparePB, so only the larger bucket is indexed and the
			// per-point loop runs over fewer points.
			if(points.Count < pixBucket.points.Count) // compare PB always <= to size of other PB
			{
				basePB = pixBucket;
				comparePB = this;
			}
			Rectangle inRect = comparePB.Rect;
			Rectangle bigRect = basePB.Rect;
			
			// Containment is strict on all four sides in either direction, so rectangles that
			// touch or share an edge fall through to the per-pixel test.
			if( (inRect.X > bigRect.X && 
				inRect.Right < bigRect.Right &&
				inRect.Y > bigRect.Y &&
				inRect.Bottom < bigRect.Bottom) ||
				(bigRect.X > inRect.X &&
				bigRect.Right < inRect.Right &&
				bigRect.Y > inRect.Y &&
				bigRect.Bottom < inRect.Bottom))
				return true;


			//	fill big-bucket's X,Y indices
			basePB.BuildIndices();
			for (int i = 0; i < comparePB.points.Count; i++)
			{
				if( basePB.IsNeighborPixel( (SimplePoint)comparePB.points[i]))
					return true;
			}
			return false;
		}

		public void Draw(Graphics grfx, float scale)
		{
			Pen pen = new Pen(this.Color, 1);

			for(int i = 0; i < points.Count; i ++)
			{
				SimplePoint point = (SimplePoint)points[i];
				// Each point is drawn as a one-pixel horizontal line at its scaled position.
				grfx.DrawLine(pen, point.X * scale, point.Y * scale, point.X * scale + 1, point.Y * scale);
			}
		}

		public Rectangle Rect
		{
			get
			{	
				// if point count == 1, Xs and Ys will not be built. if this is the case, 
				//  we will just say the point.X and point.X + 1, for a one-by-one point
				if(this.points.Count == 1)
				{
					SimplePoint point = (SimplePoint)points[0];
					return new Rectangle( point.X, point.Y, 1, 1 );
				}

				this.BuildIndices();
				ArrayList X = new ArrayList(Xs.Keys);
				X.Sort();
				int minX = (int)X[0];
				int maxX = (int)X[X.Count - 1];

				ArrayList Y = new ArrayList(Ys.Keys);
				Y.Sort();
				int minY = (int)Y[0];
				int maxY = (int)Y[Y.Count - 1];

				// The width and height are max minus min, so a bucket that spans only one column
				// has width 0. For example, X keys {3,7} give X=3 and Width=4. The single-point
				// case above returns 1x1 instead.
				return new Rectangle(minX, minY, maxX - minX, maxY - minY);
			}
		}

		public void Union(PixelBucket pixBucket)
		{
			// Merging a bucket into itself would append to the very list being looped over, whose
			// Count grows on every step.
			if (pixBucket == this)
				return ;

			AddPixel(pixBucket.points);
		}
		
	}
}
