/*
 * Shows a bitmap scaled into the left half of the control with a red crop rectangle and four drag
 * handles, and a preview of the cropped region in the right half. Setting BaseImage computes a
 * starting crop through Autocropper, refreshes the control and raises BaseImageChanged. Mouse
 * events move the handles by editing scaledCropRectangle, which is kept in display coordinates.
 * CropRectangle converts it to image pixels through ScaleFactor, and GetCroppedImage and
 * ImageBytes use that to produce the output bitmap or JPEG bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.ESignatures
{
	/// <summary>
	/// Summary description for ImageCropUI.
	/// </summary>
	public partial class ImageCropUI : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Output resolution read by ImageBytes, both for the cropped size and for the JPEG's
		/// stored resolution; SetPreferences must run before ImageBytes is read.
		/// </summary>
		int PreferredXResolution;
		int PreferredYResolution;
		int PreferredPixelType;

		public ImageCropUI()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void SetPreferences(int PreferredXResolution, int PreferredYResolution, int PreferredPixelType)
		{
			this.PreferredXResolution = PreferredXResolution;
			this.PreferredYResolution = PreferredYResolution;
			this.PreferredPixelType = PreferredPixelType;
		}


		/// <summary>
		/// The add and remove accessors are synchronized on the instance, so concurrent subscribe
		/// and unsubscribe calls cannot overwrite each other's combined delegate.
		/// </summary>
		EventHandler baseImageChangedHandler;  // this is explicitly implemented...
		public event EventHandler BaseImageChanged{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { baseImageChangedHandler = (EventHandler)Delegate.Combine(baseImageChangedHandler, value); }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {baseImageChangedHandler = (EventHandler)Delegate.Remove(baseImageChangedHandler, value); }
		}

		/// <summary>
		/// Crop rectangle in display pixels; mouse dragging and painting use it directly, and
		/// CropRectangle derives image coordinates from it.
		/// </summary>
		Rectangle scaledCropRectangle;
		Size imgResolution;

		Bitmap baseImage;
		
		/// <summary>
		/// The image is fitted into half the control width and the full height. For example, a
		/// 400x200 control with a 1000x500 image gives wscale 0.2 and hscale 0.4, so the scale is
		/// 0.2.
		/// </summary>
		public float ScaleFactor
		{
			get{
				if(BaseImage == null)
					return 0;
				
				float wscale = this.Width / 2.0f / BaseImage.Width;
				float hscale = ((float)this.Height) / ((float)BaseImage.Height);
				
				return Math.Min(wscale, hscale);
			}
		}

		public Rectangle CropRectangle
		{
			get
			{
				// Reading the scale once keeps all four components consistent. A zero scale means
				// there is no image, so an empty rectangle is returned.
				float scale = this.ScaleFactor; // consistent scale ...
				if(scale == 0)
					return new Rectangle(0,0,0,0);

				// Dividing by the scale maps display pixels back to image pixels. With scale 0.2,
				// {10,20,50,30} becomes {50,100,250,150}. The int casts truncate, so a round trip
				// through the setter can drift by a pixel.
				return new Rectangle(
					(int)(scaledCropRectangle.X / scale),
					(int)(scaledCropRectangle.Y / scale),
					(int)(scaledCropRectangle.Width / scale),
					(int)(scaledCropRectangle.Height / scale));
			}
			set
			{
				float scale = this.ScaleFactor;
				scaledCropRectangle = new Rectangle(
					(int)(value.X * scale),
					(int)(value.Y * scale),
					(int)(value.Width * scale),
					(int)(value.Height * scale));
			}
		}

		public Rectangle ScaledCropRectangle
		{
			get { return scaledCropRectangle; }
			set { scaledCropRectangle = value; }
		}

		public Size ImageResolution
		{
			get { return imgResolution; }
			set { imgResolution = value; }
		}

		public Bitmap BaseImage
		{
			get { return baseImage; }
			set {
				baseImage = value;
	
				if(baseImage == null)
					return ;

				// Autocropper receives a copy of the image already at display size, so the
				// rectangle it returns is in display coordinates and is stored without conversion.
				// Assigning null skips this step, leaves the crop untouched and raises no event.
				float scale = ScaleFactor;
				Bitmap tmpB = new Bitmap(
					baseImage, 
					new Size((int)(baseImage.Width * scale),
							 (int)(baseImage.Height * scale)));
				
				Graphics tmpG = Graphics.FromImage(tmpB);
				tmpG.DrawImage(
					baseImage,
					new Rectangle(0,0,tmpB.Width, tmpB.Height),
					0,0,baseImage.Width, baseImage.Height,GraphicsUnit.Pixel);
				tmpG.Dispose();
				
				this.ScaledCropRectangle = Autocropper.GetCropRectangle(
					tmpB);
				
				this.Refresh();
				if(baseImageChangedHandler != null)
					baseImageChangedHandler(this, new EventArgs());
			}		
		}

		/// <summary>
		/// The output size is the crop size in ImageResolution units times the requested
		/// resolution. For example, a crop 250 px wide with ImageResolution width 200 is 1.25
		/// units, and at XResolution 100 it becomes 125 px. An empty crop returns null.
		/// </summary>
		public Bitmap GetCroppedImage(int XResolution, int YResolution)
		{
			if(this.CropRectangle.Width == 0 || this.CropRectangle.Height == 0)
				return null;

			System.Drawing.SizeF sf = new SizeF(
				((float)this.CropRectangle.Width) / this.ImageResolution.Width,
				((float)this.CropRectangle.Height) / this.ImageResolution.Height);
			
			Size finalSize = new Size(
				(int)(sf.Width * XResolution),
				(int)(sf.Height * YResolution));

			// This constructor only supplies a bitmap of finalSize; DrawImage then overwrites it
			// with the crop region.
			Bitmap dest = new Bitmap(
				this.BaseImage, 
				finalSize);

			Graphics g = Graphics.FromImage(dest);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			g.DrawImage(this.BaseImage, 
				new Rectangle(new Point(0,0),finalSize),
				this.CropRectangle,
				GraphicsUnit.Pixel);

			g.Dispose();
			
			return dest;
		}

		/// <summary>
		/// Linear search of the installed GDI+ encoders by MIME type; returns null when none
		/// matches.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for(j = 0; j < encoders.Length; ++j)
			{
				if(encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}

		private void SaveJPGWithCompressionSetting(System.Drawing.Image image, string szFileName, long lCompression )
		{
			EncoderParameters eps;
			eps = new EncoderParameters(1);
			// The quality parameter is passed straight through to the JPEG encoder.
			eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, lCompression);
			ImageCodecInfo ici = GetEncoderInfo("image/jpeg");
			image.Save( szFileName, ici, eps); // Save the image as a JPEG file with quality level.
		}

		public byte[] ImageBytes
		{
			get
			{
				try
				{
					int XResolution = PreferredXResolution;
					int YResolution = PreferredYResolution;

					if(BaseImage == null)
						return null;

					byte[] byteArray;
					using(System.IO.MemoryStream stream = new System.IO.MemoryStream())
					using(Bitmap _cropped = GetCroppedImage(XResolution, YResolution))
					{
						// Sets the resolution metadata stored with the JPEG; the pixel size was
						// already fixed by GetCroppedImage.
						_cropped.SetResolution(XResolution, YResolution);
						
						using(EncoderParameters eps = new EncoderParameters(1))
						{
							// The cropped image is encoded at JPEG quality 20.
							eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 20L);
							ImageCodecInfo ici = GetEncoderInfo("image/jpeg");
							_cropped.Save( stream, ici, eps);
						}

						// The stream is rewound because writing leaves its position at the end.
						stream.Seek(0, System.IO.SeekOrigin.Begin);
						byteArray = new byte[stream.Length];
						stream.Read(byteArray, 0, byteArray.Length);
					}
					return byteArray;
				}
				catch(Exception ex)
				{
					// On failure the error is shown and reported, and an empty array is returned,
					// so a null result only means there is no image.
					MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
					ShellLib.Globals.HandleUnexpectedError(ex);
					return new byte[0];
				}
			}
		}
		
		/// <summary>
		/// Hit test against each handle's centre, with the edges counting as inside. The first
		/// handle that matches wins, and -1 means no handle is under the point.
		/// </summary>
		int PointOverDragRect(Point pt)
		{
			Rectangle[] rects = this.GetDragRects();
			for(int i = 0; i < rects.Length; i ++)
			{
				if(Math.Abs(pt.X - (rects[i].X + rects[i].Width / 2)) <= rects[i].Width / 2 &&
					Math.Abs(pt.Y - (rects[i].Y + rects[i].Height / 2)) <= rects[i].Height / 2)
					return i;
			}
			
			return -1;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			
			if(this.BaseImage != null)
			{
				float f = ScaleFactor;
				Rectangle dr = new Rectangle(0, 0, (int)(f * this.BaseImage.Width), (int)(f * this.BaseImage.Height));

				e.Graphics.DrawImage(this.BaseImage, dr, 0,0,this.BaseImage.Width, this.BaseImage.Height, GraphicsUnit.Pixel);
				
				Rectangle r = this.ScaledCropRectangle;

				Pen p = new Pen(Brushes.Red, 3);
				e.Graphics.DrawRectangle(p, r);
				
				Rectangle[] rects = this.GetDragRects();
				for(int i = 0; i < rects.Length; i ++)
				{
					e.Graphics.FillRectangle(Brushes.Red, rects[i]);
					e.Graphics.DrawRectangle(Pens.White, rects[i]);
				}

				// Draw cropped image in preview pane ...
				float halfWidth = (float)this.Width / 2.0f;
				float offsetY = 0;
				float horizLength = (float)this.Width - halfWidth;
				float vertLength = (float)this.Height - offsetY;
				
				// The preview fits the display-sized crop into the right half of the control. For
				// example, a 50x30 crop in a 400x200 control gives ratios 4 and 6.67, so the
				// preview is drawn at 200x120 at (200,0).
				float horizRatio = horizLength / r.Width;
				float vertRatio = vertLength / r.Height;
					
				float scale = Math.Min(horizRatio, vertRatio);

				Rectangle destRect = new Rectangle((int)halfWidth, (int)offsetY, 
					(int)(this.scaledCropRectangle.Width * scale),
					(int)(this.scaledCropRectangle.Height * scale));
				
				// The preview is drawn from image-pixel coordinates, so it uses the
				// full-resolution source rather than the scaled-down view.
				Rectangle srcRect = this.CropRectangle;
				e.Graphics.DrawImage(this.BaseImage, new Rectangle(destRect.Location, destRect.Size),
					srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel);
			}
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			
			if(e.Button == MouseButtons.Left)
			{
				// A drag starts only when a left click lands on a handle; the index chosen here
				// selects the case in OnMouseMove.
				int index = this.PointOverDragRect(new Point(e.X, e.Y));
				if(index == -1)
					return;

				this.MouseDrag = true;
				this.DragRectIndex = index;
			}
		}

		Size DragRectSize = new Size(8, 8);
		bool MouseDrag;
		int DragRectIndex;
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			// Any button release ends the drag.
			this.Cursor = Cursors.Default;	
			this.MouseDrag = false;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if(this.MouseDrag)
			{
				if(BaseImage == null)
					return;

				Point use = new Point(e.X, e.Y);
				
				float scale = this.ScaleFactor;
				// The pointer is clamped to the displayed image, so the crop cannot leave the
				// picture.
				if(use.X > BaseImage.Width * scale)
					use.X = (int)(BaseImage.Width * scale);
				if(use.Y > BaseImage.Height * scale)
					use.Y = (int)(BaseImage.Height * scale);
				if(use.X < 0)
					use.X = 0;
				if(use.Y < 0)
					use.Y = 0;

				Rectangle r = this.ScaledCropRectangle;

				int prevX = r.X;
				int prevY = r.Y;
				
				// Case 0 moves the top-left corner, case 1 the bottom-left, case 2 the
				// bottom-right and case 3 the top-right, and the opposite edges stay fixed. For
				// example, in case 0 with r={10,10,50,30} and the pointer at (5,8), the result is
				// {5,8,55,32}.
				switch(this.DragRectIndex)
				{
					case 0:
						r.X = use.X;
						r.Width += prevX - use.X;

						r.Y = use.Y;
						r.Height += prevY - use.Y;

						break;
					case 1:
						r.X = use.X;
						r.Width += prevX - use.X;
						r.Height += use.Y - r.Bottom;

						break;
					case 2:
						r.Width += use.X - r.Right;
						r.Height += use.Y - r.Bottom;
						
						break;
					case 3:
						r.Y = use.Y;
						r.Height += prevY - use.Y;
						r.Width += use.X - r.Right;

						break;
				}

				// Dragging past the opposite edge would give a zero or negative size, so each side
				// is held at least 1 pixel.
				if(r.Width <= 0)
					r.Width = 1;
				if(r.Height <= 0)
					r.Height = 1;

				this.ScaledCropRectangle = r;
				this.Refresh();

				return;
			}
			
			int index = this.PointOverDragRect(new Point(e.X, e.Y));
			if(index == -1)
				this.Cursor = Cursors.Default;
			else
			{
				// Even handles, 0 and 2, lie on the top-left to bottom-right diagonal, and odd
				// handles on the other diagonal.
				if(index % 2 == 0)
					this.Cursor = Cursors.SizeNWSE;
				else
					this.Cursor = Cursors.SizeNESW;
			}
		}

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
	}
}
