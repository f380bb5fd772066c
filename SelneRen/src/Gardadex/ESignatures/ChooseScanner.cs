/*
 * Lets the user pick a TWAIN source from a list and scan one image from it through the EZTwain
 * wrapper, returning a managed Bitmap and the resolution chosen for it. Loading the form or
 * pressing Refresh List fills the list, with the previously used source first. Scan or a
 * double-click runs Aquire, which opens the source, negotiates pixel type and X and Y resolution
 * from the constructor's preferences, and acquires. A successful acquire goes through SetImage,
 * which builds Img, sets DialogResult to OK and closes the form, so callers read Img and
 * ImageResolution after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ShellLib;

namespace SelneRen.Gardadex.ESignatures
{
	/// <summary>
	/// Contains a user interface control which allows for the capture of images via TWAIN selection device.
	/// </summary>
	public class ChooseScanner : System.Windows.Forms.Form
	{
		#region Dispose Native Image
		/// <summary>
		/// Releases the GDI bitmap handle that SetImage creates while building the managed Bitmap.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);
		#endregion

		private SelneRen.Gardadex.UI.AquaButton ScanBtn;
		private SelneRen.Gardadex.UI.AquaButton RefreshListBtn;
		private System.Windows.Forms.ListBox ScannerList;

		/// <summary>
		/// Native image handle from the last acquire; the form owns it and frees it through EZTwain
		/// when SetImage replaces it or in Dispose.
		/// </summary>
		private IntPtr m_hdib = IntPtr.Zero;

		private Rectangle imgRectArea;

		/// <summary>
		/// Frees any handle already held, then takes ownership of hdib. A non-zero handle is
		/// copied, turned into a GDI bitmap and wrapped as Img, and the GDI handle is deleted; the
		/// form then closes with OK, which ends the caller's ShowDialog. A zero handle only clears
		/// the held one and leaves the form open.
		/// </summary>
		private void SetImage(IntPtr hdib)
		{
			if (m_hdib != IntPtr.Zero)
			{
				Dosadi.EZTwain.EZTwain.DIB_Free(m_hdib);
				m_hdib = IntPtr.Zero;
			}
			m_hdib = hdib;
			if (m_hdib != IntPtr.Zero)
			{
				IntPtr hbmp = Dosadi.EZTwain.EZTwain.DIB_ToDibSection(Dosadi.EZTwain.EZTwain.DIB_Copy(m_hdib));
				Img = Bitmap.FromHbitmap(hbmp);
				DeleteObject(hbmp);

				DialogResult = DialogResult.OK;
				Close();
			}
		}

		public Bitmap Img;

		private System.ComponentModel.Container components = null;

		private int PreferredXResolution;
		private int PreferredYResolution;
		private int PreferredPixelType;
		/// <summary>
		/// Width and height take the X and Y resolutions chosen in Aquire; a dimension whose
		/// capability could not be read stays 0.
		/// </summary>
		private Size imgResolution;
		public Size ImageResolution { get { return imgResolution; } }

		/// <summary>
		/// The preferences steer the pixel type and resolution asked of the scanner in Aquire.
		/// </summary>
		public ChooseScanner(int PreferredXResolution, int PreferredYResolution, int PreferredPixelType)
		{
			this.PreferredXResolution = PreferredXResolution;
			this.PreferredYResolution = PreferredYResolution;
			this.PreferredPixelType = PreferredPixelType;

			InitializeComponent();
		}

		private void Aquire()
		{
			Dosadi.EZTwain.EZTwain.LogFile(0); // no logging
			Dosadi.EZTwain.EZTwain.SetHideUI(1); // no interface
			Dosadi.EZTwain.EZTwain.SetFileAppendFlag(0);

			// OpenSource is given the name shown in the list; a result above zero means the source
			// opened and negotiation can start.
			if (Dosadi.EZTwain.EZTwain.OpenSource(ScannerList.SelectedItem.ToString()) > 0)
			{
				// Determine Acceptable Pixel Types
				int container = Dosadi.EZTwain.EZTwain.Get(257);
				// The container is freed in finally whether or not reading it throws. The pixel
				// type falls back from the preference to 2, then to 1; if none of these is
				// offered, no pixel type is set.
				if (container != 0)
				{
					try
					{
						int type = Dosadi.EZTwain.EZTwain.CONTAINER_ItemType(container);
						ArrayList possibleValues = new ArrayList();
						for (int i = 0; i < Dosadi.EZTwain.EZTwain.CONTAINER_ItemCount(container); ++i)
						{
							int val = Dosadi.EZTwain.EZTwain.CONTAINER_IntValue(container, i);
							possibleValues.Add(val);
						}

						if (possibleValues.Contains(PreferredPixelType))
						{
							Dosadi.EZTwain.EZTwain.SetPixelType(PreferredPixelType);
						}
						else if (possibleValues.Contains(2))
						{
							Dosadi.EZTwain.EZTwain.SetPixelType(2);
						}
						else if (possibleValues.Contains(1))
						{
							Dosadi.EZTwain.EZTwain.SetPixelType(1);
						}

					}
					catch (System.Exception e)
					{
						MessageBox.Show(e.Message);
						Globals.HandleUnexpectedError(e);
					}
					finally
					{
						Dosadi.EZTwain.EZTwain.CONTAINER_Free(container);
					}
				}
				// Determine Acceptable X Resolution
				container = Dosadi.EZTwain.EZTwain.Get(4376);
				if (container != 0)
				{
					Dosadi.EZTwain.EZTwain.CONTAINER_CurrentValue(container);
					double def = Dosadi.EZTwain.EZTwain.CONTAINER_DefaultValue(container);
					double chosenResolution = double.MinValue;
					// Each value raises the running maximum, and the loop stops at the first value
					// equal to the preference or an exact multiple above it. With preference 600
					// and values 75, 300, 1200, 2400 it stops at 1200; with 100, 200, 300 nothing
					// matches and the largest, 300, is kept.
					for (int i = 0; i < Dosadi.EZTwain.EZTwain.CONTAINER_ItemCount(container); ++i)
					{
						double current = Dosadi.EZTwain.EZTwain.CONTAINER_FloatValue(container, i);
						chosenResolution = Math.Max(chosenResolution, current);
						if (current == PreferredXResolution)
						{
							chosenResolution = current;
							break;
						}
						else if ((current > PreferredXResolution) && ((current % PreferredXResolution) == 0))
						{
							chosenResolution = current;
							break;
						}
					}

					// An empty value list leaves the negative start value, so the container's
					// default is used.
					if (chosenResolution < 0) chosenResolution = def;

					Dosadi.EZTwain.EZTwain.SetXResolution(chosenResolution);
					imgResolution.Width = (int)chosenResolution;
					Dosadi.EZTwain.EZTwain.CONTAINER_Free(container);
				}
				// Determine Acceptable Y Resolution
				container = Dosadi.EZTwain.EZTwain.Get(4377);
				if (container != 0)
				{
					Dosadi.EZTwain.EZTwain.CONTAINER_CurrentValue(container);
					double def = Dosadi.EZTwain.EZTwain.CONTAINER_DefaultValue(container);
					double chosenResolution = float.MinValue;
					// Same choice as for X, against PreferredYResolution: with preference 300 and
					// values 150, 600 it stops at 600.
					for (int i = 0; i < Dosadi.EZTwain.EZTwain.CONTAINER_ItemCount(container); ++i)
					{
						double current = Dosadi.EZTwain.EZTwain.CONTAINER_FloatValue(container, i);
						chosenResolution = Math.Max(chosenResolution, current);
						if (current == PreferredYResolution)
						{
							chosenResolution = PreferredYResolution;
							break;
						}

					else if (current > PreferredYResolution && ((current % PreferredYResolution) == 0))
						{
							chosenResolution = current;
							break;
						}
					}
					if (chosenResolution < 0) chosenResolution = def;
					Dosadi.EZTwain.EZTwain.SetYResolution(chosenResolution);
					imgResolution.Height = (int)chosenResolution;
					Dosadi.EZTwain.EZTwain.CONTAINER_Free(container);
				}
				// Set counter to acquire only one image in source tray

				Dosadi.EZTwain.EZTwain.SetXferCount(1);
				Dosadi.EZTwain.EZTwain.SetAutoScan(0);

				//Scans a single image, and then closes the source.
				IntPtr hdib = Dosadi.EZTwain.EZTwain.Acquire(base.Handle);
				// Activate brings this form back to the front after the acquire. A zero result
				// leaves the form open for another try.
				Activate();
				if (hdib != IntPtr.Zero)
				{
					SetImage(hdib);
				}
			}
			// Reached whether or not the source opened, so a failure to open is reported here too.
			if (Dosadi.EZTwain.EZTwain.LastErrorCode() > 0)
			{
				Dosadi.EZTwain.EZTwain.ReportLastError("Unable to scan.");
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
			// The native handle is freed whether disposing is true or false, since it is not
			// managed memory.
			if (m_hdib != IntPtr.Zero)
			{
				Dosadi.EZTwain.EZTwain.DIB_Free(m_hdib);
				m_hdib = IntPtr.Zero;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Rebuilds the list from the TWAIN sources. If GetSourceList returns zero the list stays
		/// empty and the Scan button keeps its current state.
		/// </summary>
		private void refreshScannerList()
		{
			ScannerList.Items.Clear();
			// ******************
			//Display a list of TWAIN devices to the user	
			//Start the Enumeration of Sources and set the list of available source
			//devices in the list box.
			//******************
			if (Dosadi.EZTwain.EZTwain.GetSourceList() != 0)
			{
				//Reserve room for up to 64 characters
				StringBuilder Sname = new StringBuilder();
				Sname.EnsureCapacity(64);

				try
				{
					// Each call fills Sname with the next source name; a zero result ends the
					// enumeration.
					while (Dosadi.EZTwain.EZTwain.GetNextSourceName(Sname) != 0)
					{
						//Read the zero-terminated array value into a managed string
						string sDev = Sname.ToString();
						ScannerList.Items.Add(sDev);

						//Assure the list again has enough capacity.
						Sname.EnsureCapacity(64);
					}
				}
				catch (IndexOutOfRangeException ex)
				{
					MessageBox.Show("The index is out of range on " + Sname.ToString());
					Globals.HandleUnexpectedError(ex);
				}
				finally
				{
					// Also runs after a caught IndexOutOfRangeException, so names already added
					// are still shown.
					if (ScannerList.Items.Count > 0)
					{
						// The stored last choice defaults to the first name; if found it is moved
						// to the top, and index 0 is selected either way. Example: with A, B, C
						// listed and B stored, the list becomes B, A, C with B selected.
						string last_scanner_choice = Globals.GetSetting("last_econtract_scanner_choice", 0, ScannerList.Items[0].ToString());
						for (int i=0;i<ScannerList.Items.Count;i++)
						{
							if (ScannerList.Items[i].ToString() == last_scanner_choice)
							{
								object save = ScannerList.Items[i];
								ScannerList.Items.RemoveAt(i);
								ScannerList.Items.Insert(0, save);
								break;
							}
						}
						ScanBtn.Enabled = true;
						ScannerList.SelectedIndex = 0;
					}
					else
					{
						// The placeholder is not a source, so Scan is disabled while it is shown.
						ScanBtn.Enabled = false;
						ScannerList.Items.Add("No Scanners Found");
					}
				}
			}
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ScannerList = new System.Windows.Forms.ListBox();
			this.ScanBtn = new SelneRen.Gardadex.UI.AquaButton();
			this.RefreshListBtn = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// ScannerList
			// 
			this.ScannerList.Location = new System.Drawing.Point(0, 8);
			this.ScannerList.Name = "ScannerList";
			this.ScannerList.Size = new System.Drawing.Size(208, 95);
			this.ScannerList.TabIndex = 0;
			this.ScannerList.DoubleClick += new EventHandler(ScannerList_DoubleClick);
			// 
			// ScanBtn
			// 
			this.ScanBtn.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.ScanBtn.Enabled = false;
			this.ScanBtn.Location = new System.Drawing.Point(216, 8);
			this.ScanBtn.Name = "ScanBtn";
			this.ScanBtn.TabIndex = 1;
			this.ScanBtn.Text = "Scan";
			this.ScanBtn.Click += new System.EventHandler(this.ScanBtn_Click);
			// 
			// RefreshListBtn
			// 
			this.RefreshListBtn.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.RefreshListBtn.Location = new System.Drawing.Point(216, 40);
			this.RefreshListBtn.Name = "RefreshListBtn";
			this.RefreshListBtn.TabIndex = 2;
			this.RefreshListBtn.Text = "Refresh List";
			this.RefreshListBtn.Click += new System.EventHandler(this.RefreshListBtn_Click);
			// 
			// ChooseScanner
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.ClientSize = new System.Drawing.Size(292, 110);
			this.Controls.Add(this.RefreshListBtn);
			this.Controls.Add(this.ScanBtn);
			this.Controls.Add(this.ScannerList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ChooseScanner";
			this.Text = "ChooseScanner";
			this.Load += new System.EventHandler(this.ChooseScanner_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void ChooseScanner_Load(object sender, System.EventArgs e)
		{
			refreshScannerList();

			// Scan gets focus and becomes the accept button, so Enter starts a scan once the list
			// is filled.
			ScanBtn.Focus();
			this.AcceptButton = ScanBtn;
		}

		private void RefreshListBtn_Click(object sender, System.EventArgs e)
		{
			refreshScannerList();
		}

		private void ScanBtn_Click(object sender, System.EventArgs e)
		{
			// Controls stay disabled while Aquire runs; the selected name is saved afterwards even
			// when no image came back, and the next refresh puts it first.
			ScanBtn.Enabled = false;
			RefreshListBtn.Enabled = false;
			ScannerList.Enabled = false;
			Aquire();
			Globals.SetSetting("last_econtract_scanner_choice", 0, ScannerList.Items[ScannerList.SelectedIndex].ToString());
			ScanBtn.Enabled = true;
			RefreshListBtn.Enabled = true;
			ScannerList.Enabled = true;
		}

		private void ScannerList_DoubleClick(object sender, EventArgs e)
		{
			ScanBtn.PerformClick();
		}
	}
}
