/*
 * Gathers one document image, either scanned through ChooseScanner or loaded from a file, and
 * hands it to an ImageCropUI along with the preferred resolution and pixel type. The crop
 * control's BaseImageChanged event enables OK and Auto-crop, so those work only once an image is
 * present. Auto-crop asks Autocropper for a rectangle on a scaled copy of the image and applies it
 * to the crop control. After the form closes with OK, callers read the result through ImageBytes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.ESignatures
{
	/// <summary>
	/// Contains a user interface control which allows for the capture of images via TWAIN selection device.
	/// </summary>
	public class DocumentScanner : System.Windows.Forms.Form
	{
		private SelneRen.Gardadex.UI.AquaButton ScanBtn;
		private SelneRen.Gardadex.UI.AquaButton OKButton;
		private SelneRen.Gardadex.UI.AquaButton BrowseButton;
		private SelneRen.Gardadex.UI.AquaButton autocropBtn;

		private int PreferredXResolution = 600;
		private int PreferredYResolution = 600;
		private int PreferredPixelType = 2;
		private ImageCropUI imageCropUI;
		private System.Drawing.Size imgResolution;

		private System.ComponentModel.Container components = null;

		public DocumentScanner(int PreferredXResolution, int PreferredYResolution, int PreferredPixelType)
		{
			this.PreferredXResolution = PreferredXResolution;
			this.PreferredYResolution = PreferredYResolution;
			this.PreferredPixelType = PreferredPixelType;

			InitializeComponent();
			// Subscribed after InitializeComponent, which is where imageCropUI is created.
			this.imageCropUI.BaseImageChanged += new EventHandler(imageCropUI_BaseImageChanged);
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

		private void InitializeComponent()
		{
			this.ScanBtn = new SelneRen.Gardadex.UI.AquaButton();
			this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
			this.BrowseButton = new SelneRen.Gardadex.UI.AquaButton();
			this.autocropBtn = new SelneRen.Gardadex.UI.AquaButton();
			this.imageCropUI = new ImageCropUI();
			this.SuspendLayout();
			// 
			// ScanBtn
			// 
			this.ScanBtn.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.ScanBtn.Location = new System.Drawing.Point(8, 8);
			this.ScanBtn.Name = "ScanBtn";
			this.ScanBtn.Size = new System.Drawing.Size(188, 30);
			this.ScanBtn.TabIndex = 2;
			this.ScanBtn.Text = "Scan";
			this.ScanBtn.Click += new System.EventHandler(this.ScanBtn_Click);
			// 
			// BrowseButton
			// 
			this.BrowseButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.BrowseButton.Location = new System.Drawing.Point(200, 8);
			this.BrowseButton.Name = "BrowseButton";
			this.BrowseButton.Size = new System.Drawing.Size(96, 30);
			this.BrowseButton.TabIndex = 3;
			this.BrowseButton.Text = "Browse...";
			this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// autocropBtn
			// 
			this.autocropBtn.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.autocropBtn.Enabled = false;
			this.autocropBtn.Location = new System.Drawing.Point(300, 8);
			this.autocropBtn.Name = "autocropBtn";
			this.autocropBtn.Size = new System.Drawing.Size(96, 30);
			this.autocropBtn.TabIndex = 6;
			this.autocropBtn.Text = "Auto-crop";
			this.autocropBtn.Click += new System.EventHandler(this.autocropBtn_Click);
			// 
			// OKButton
			// 
			this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.OKButton.Enabled = false;
			this.OKButton.Location = new System.Drawing.Point(400, 8);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(96, 30);
			this.OKButton.TabIndex = 4;
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// imageCropUI
			// 
			this.imageCropUI.BaseImage = null;
			this.imageCropUI.CropRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.imageCropUI.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.imageCropUI.Location = new System.Drawing.Point(0, 38);
			this.imageCropUI.Name = "imageCropUI";
			this.imageCropUI.ScaledCropRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.imageCropUI.Size = new System.Drawing.Size(498, 280);
			this.imageCropUI.TabIndex = 5;
			// 
			// DocumentScanner
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.ClientSize = new System.Drawing.Size(498, 318);
			this.Controls.Add(this.imageCropUI);
			this.Controls.Add(this.ScanBtn);
			this.Controls.Add(this.BrowseButton);
			this.Controls.Add(this.autocropBtn);
			this.Controls.Add(this.OKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DocumentScanner";
			this.Text = "DocumentScanner";
			this.Load += new System.EventHandler(this.DocumentScanner_Load);
			this.ResumeLayout(false);

		}

		private void BrowseButton_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog d = new OpenFileDialog();
			if (d.ShowDialog() == DialogResult.OK)
			{
				Bitmap temp = (Bitmap)System.Drawing.Image.FromFile(d.FileName);
				// As after a scan: the preferences and the file's own dpi go in before the image.
				imageCropUI.SetPreferences(PreferredXResolution, PreferredYResolution, PreferredPixelType);
				imageCropUI.ImageResolution = new Size((int)temp.HorizontalResolution, (int)temp.VerticalResolution);
				imageCropUI.BaseImage = temp;
			}
		}

		/// <summary>
		/// Read straight from the crop control on each access; nothing is cached here.
		/// </summary>
		public byte[] ImageBytes
		{
			get
			{
				return imageCropUI.ImageBytes;
			}
		}

		private void DocumentScanner_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Stores a size given by the caller; the crop control's resolution comes from the scan or
		/// the file instead.
		/// </summary>
		public Size ImageResolution
		{
			set
			{
				imgResolution = value;
			}
			get
			{
				return imgResolution;
			}
		}

		/// <summary>
		/// The preferences and the scanner's chosen resolution go into the crop control before the
		/// image, in the same order as for a browsed file; Activate and Focus bring this form back
		/// to the front after the scanner dialog closes.
		/// </summary>
		private void ScanBtn_Click(object sender, System.EventArgs e)
		{
			ChooseScanner cs = new ChooseScanner(PreferredXResolution, PreferredYResolution, PreferredPixelType);
			if (cs.ShowDialog() == DialogResult.OK)
			{
				Activate();
				Focus();
				imageCropUI.SetPreferences(PreferredXResolution, PreferredYResolution, PreferredPixelType);
				imageCropUI.ImageResolution = cs.ImageResolution;
				imageCropUI.BaseImage = cs.Img;
			}
		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Autocropper works on a copy scaled by ScaleFactor, and its rectangle is divided by the
		/// same factor to map it back onto the base image. Example: a 2000 by 1000 image at 0.25
		/// gives a 500 by 250 copy, and a result of (10, 20, 400, 200) becomes (40, 80, 1600, 800).
		/// The casts drop fractions in both directions.
		/// </summary>
		private void autocropBtn_Click(object sender, System.EventArgs e)
		{
			Bitmap bmpOriginal = imageCropUI.BaseImage;
			float ScaleFactor = imageCropUI.ScaleFactor;

			Bitmap bmpNew = new Bitmap(bmpOriginal, new Size((int)(bmpOriginal.Width * ScaleFactor), (int)(bmpOriginal.Height*ScaleFactor)));
			Graphics grNew = Graphics.FromImage(bmpNew);
			grNew.DrawImage(bmpOriginal, new Rectangle(0,0,bmpNew.Width,bmpNew.Height),0,0,bmpOriginal.Width,bmpOriginal.Height,GraphicsUnit.Pixel);
			grNew.Dispose();

			Rectangle r = Autocropper.GetCropRectangle(bmpNew);
			imageCropUI.CropRectangle = new Rectangle((int)(r.X / ScaleFactor), (int)(r.Y / ScaleFactor), (int)(r.Width / ScaleFactor), (int)(r.Height / ScaleFactor));
		}

		private void imageCropUI_BaseImageChanged(object sender, System.EventArgs e)
		{
			// OK and Auto-crop become available only once an image is present, and Enter then confirms it.
			OKButton.Enabled = true;
			autocropBtn.Enabled = true;
			this.AcceptButton = OKButton;
			OKButton.Focus();
		}
	}
}
