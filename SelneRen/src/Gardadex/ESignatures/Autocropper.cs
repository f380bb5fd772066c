/*
 * Finds a crop rectangle for a bitmap in three stages: a SUSAN-style edge test, then grouping of
 * edge points into buckets of nearby pixels, then merging of neighbouring buckets. The bucket
 * whose rectangle has the largest area gives the result. Data passes from GetCropRectangle through
 * SusanEdgeDetection, CreatePixelBuckets and ConsolidatePixelBuckets in that order.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace SelneRen.Gardadex.ESignatures
{
	public class Autocropper
	{
		public Autocropper()
		{
		}

		public static Rectangle GetCropRectangle(Bitmap bmp)
		{
			return SusanAutoCrop(bmp);
		}		

		private static Rectangle SusanAutoCrop(Bitmap img)
		{
			SimplePoint[] edges = SusanEdgeDetection(img);

			ArrayList PixelBuckets = CreatePixelBuckets(edges,img.Size);
			
			ConsolidatePixelBuckets(ref PixelBuckets);
			
			PixelBucket largest = null;
			foreach(PixelBucket pb in PixelBuckets)
			{
				if(largest == null)
				{
					largest = pb;
				}
				else
				{
					Rectangle pbr = pb.Rect;
					Rectangle lr = largest.Rect;
					if((pbr.Width * pbr.Height) > (lr.Width * lr.Height))
					{
						largest = pb;
					}
				}
			}

			// With no buckets, largest is still null, so this check must come before largest.Rect
			// is read; the fallback is the image bounds less one pixel.
			if(PixelBuckets.Count ==0)
				return new Rectangle(0,0,img.Width-1,img.Height-1);

			int x = largest.Rect.X;
			int y = largest.Rect.Y;
			int w = largest.Rect.Width;
			int h = largest.Rect.Height;
			
			return new Rectangle(x,y,w,h);
		}

		private static void ConsolidatePixelBuckets(ref ArrayList PixelBuckets)
		{
			int originalCount = PixelBuckets.Count;
			int outerloopcount = PixelBuckets.Count;
			for (int i=0;i<outerloopcount;i++)
			{
				PixelBucket pb =(PixelBucket)PixelBuckets[i];
				for(int j=1;j<outerloopcount;j++)
				{
					if (i!=j)
					{
						PixelBucket pb2 = (PixelBucket) PixelBuckets[j];
						if (pb!=pb2)
						{
							if (pb.IsPixelBucketNeighbor2(pb2))
							{
								pb.Union(pb2);
								// Decrementing j re-examines the bucket that shifted into slot j,
								// and outerloopcount shrinks to match the shorter list.
								PixelBuckets.RemoveAt(j);
								j--;
								outerloopcount --;

								if((i>=PixelBuckets.Count) || (j >= PixelBuckets.Count))
								{
									break;
								}
							}
						}
					}
				}
			}

			for(int i=0;i<PixelBuckets.Count;i++)
			{
				// Buckets with fewer than 5 pixels are dropped, and i is decremented so the next
				// bucket is not skipped.
				if(((PixelBucket)PixelBuckets[i]).SizeInPixels < 5)
				{
					PixelBuckets.RemoveAt(i);
					i--;
				}
			}

			// Recursion repeats while a pass merged or dropped any bucket, and the list shrinks
			// each time, so it ends once a pass removes nothing.
			if (originalCount > PixelBuckets.Count)
			{
				ConsolidatePixelBuckets(ref PixelBuckets);
			}
		}

		private static ArrayList CreatePixelBuckets(SimplePoint[] inputPoints,Size ImageSize)
		{
			Color[] bucketColors = 
			{
				Color.FromArgb(80,255,0,0),
				Color.FromArgb(80,0,255,0),
				Color.FromArgb(80,0,0,255),
				Color.FromArgb(80,255,255,0),
				Color.FromArgb(80,0,255,255),
				Color.FromArgb(80,255,0,255)
			};
			
			ArrayList PixelBuckets = new ArrayList();

			if (inputPoints == null || inputPoints.Length == 0)
				return PixelBuckets;
			
			SimplePoint prevPoint = inputPoints[0]; 
			PixelBucket currentBucket = new PixelBucket(prevPoint,bucketColors[bucketColors.Length-1]);

			for(int i=1;i<inputPoints.Length;i++)
			{
				// Points arrive in row-major scan order, and each is compared only with the
				// previous point. For example, (10,5) then (13,8) share a bucket, but (20,8)
				// starts a new one.
				if (Math.Abs(inputPoints[i].X - prevPoint.X) <= 4 && Math.Abs(inputPoints[i].Y - prevPoint.Y) <= 4)
				{
					prevPoint = inputPoints[i];

					currentBucket.AddPixel(inputPoints[i]);
				}
				else 
				{
					PixelBuckets.Add(currentBucket);
                
					prevPoint = inputPoints[i];
					// The colour is picked by index modulo the six entries.
					currentBucket = new PixelBucket(prevPoint,bucketColors[i%bucketColors.Length]);
				}
			}
					
			PixelBuckets.Add(currentBucket);

			return PixelBuckets;

		}
		
		static int[] YOffsets = {-3,-2,-1,0,1,2,3};
		/// <summary>
		/// The rows hold 3+5+7+7+7+5+3 = 37 offsets, forming a roughly circular mask that matches
		/// the 37-slot usedPixels buffer.
		/// </summary>
		static int[][] XOffsets = 
		{
			new int[] {-1,0,1},
			new int[] {-2,-1,0,1,2},
			new int[] {-3,-2,-1,0,1,2,3},
			new int[] {-3,-2,-1,0,1,2,3},
			new int[] {-3,-2,-1,0,1,2,3},
			new int[] {-2,-1,0,1,2},
			new int[] {-1,0,1}
		};

		private static SimplePoint[] SusanEdgeDetection(Bitmap Img)
		{
			ArrayList edgePoints = new ArrayList(Img.Width);
			Size ImgSize = Img.Size;
			int imgh = ImgSize.Height;
			int imgw = ImgSize.Width;

			float[,] grayImageArray = new float[ImgSize.Width+1 , ImgSize.Height+1];
			for(int y=0;y< imgh;y++)
			{
				for(int x=0;x<imgw;x++)
				{
					Color c = Img.GetPixel(x,y);
					// Weighted luminance divided by 255 gives gray values from 0 to 1.
					float gray = (float)((c.R * 0.3) + (c.G * 0.59) + (c.B * 0.11)) / 255.0f;
					grayImageArray[x,y]= gray;					
				}
			}

			// One buffer is reused for every pixel; usedElements says how many of its slots are
			// valid.
			SimplePoint[] usedPixels = new SimplePoint[37];
			for(int i=0;i<usedPixels.Length;i++)
			{
				usedPixels[i] = new SimplePoint();
			}

			for (int y= 0;y<imgh;y++)
			{
				for (int x= 0;x<ImgSize.Width;x++)
				{
					// Neighbours whose gray value is within 0.1 of the centre pixel count as
					// similar.
					float T = .1f;

					float nucleus = grayImageArray[x,y];

					int usedElements = 0;
					for(int YOffsetCount = 0;YOffsetCount < YOffsets.Length;YOffsetCount++)
					{
						for(int XOffsetCount = 0;XOffsetCount < XOffsets[YOffsetCount].Length;XOffsetCount++)
						{
							int newX = XOffsets[YOffsetCount][XOffsetCount]+x;
							int newY = YOffsets[YOffsetCount] + y;
							// Offsets outside the image are skipped, so near the borders
							// usedElements is less than 37.
							if(newX > -1 && newY > -1 && newX < ImgSize.Width && newY < imgh)
							{
								usedPixels[usedElements].X = newX;
								usedPixels[usedElements].Y = newY;
								usedElements++;
							}
						}
					}
				 
					int numLike =0;

					for (int i=0;i< usedElements;i++)
					{
						float imageDiff = Math.Abs(nucleus-grayImageArray[usedPixels[i].X,usedPixels[i].Y]);
						if (imageDiff <= T)
						{
							numLike++;
						}
					}

					// With a full mask, 0.75 * 37 = 27.75, so 27 or fewer similar neighbours mark
					// the pixel as an edge.
					if(numLike < .75 * usedElements)
					{
						edgePoints.Add(new SimplePoint(x,y));
					}
				}
			}

            return (SimplePoint[]) edgePoints.ToArray( typeof( SimplePoint ) );
		}

	}
}
