using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;
using ShellLib;

namespace SelneRen.Gardadex.Shell.Autoupdate
{
	/// <summary>
	/// Downloads a file with a progress bar, then saves it to the chosen file, or opens it from
	/// the temporary folder; ends with OK once done, Cancel when cancelled or failed.
	/// </summary>
	public class DownloadDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label StatusLabel;
		private System.Windows.Forms.ProgressBar DownloadProgress;
		private SelneRen.Gardadex.UI.AquaButton CancelDownload;
		private string url;
		private bool saveToFile;
		private string fileLocation;
		private string name;
		private DownloadInfo info;
		private bool closed = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// saveToFile writes the download to fileLocation; otherwise it is opened as name.
		/// </summary>
		public DownloadDialog(string url, bool saveToFile, string fileLocation, string name)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.url = url;
			this.saveToFile = saveToFile;
			this.fileLocation = fileLocation;
			this.name = name;
			this.Text = "Downloading " + name;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.StatusLabel = new System.Windows.Forms.Label();
			this.DownloadProgress = new System.Windows.Forms.ProgressBar();
			this.CancelDownload = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// StatusLabel
			// 
			this.StatusLabel.Location = new System.Drawing.Point(12, 12);
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(348, 20);
			this.StatusLabel.TabIndex = 0;
			this.StatusLabel.Text = "Connecting...";
			// 
			// DownloadProgress
			// 
			this.DownloadProgress.Location = new System.Drawing.Point(12, 36);
			this.DownloadProgress.Name = "DownloadProgress";
			this.DownloadProgress.Size = new System.Drawing.Size(348, 20);
			this.DownloadProgress.TabIndex = 1;
			// 
			// CancelDownload
			// 
			this.CancelDownload.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.CancelDownload.BackColor = System.Drawing.SystemColors.Window;
			this.CancelDownload.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CancelDownload.Location = new System.Drawing.Point(285, 66);
			this.CancelDownload.Name = "CancelDownload";
			this.CancelDownload.Size = new System.Drawing.Size(75, 30);
			this.CancelDownload.TabIndex = 2;
			this.CancelDownload.Text = "Cancel";
			this.CancelDownload.Click += new System.EventHandler(this.CancelDownload_Click);
			// 
			// DownloadDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(372, 108);
			this.Controls.Add(this.CancelDownload);
			this.Controls.Add(this.DownloadProgress);
			this.Controls.Add(this.StatusLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "DownloadDialog";
			this.Text = "Download";
			this.Load += new System.EventHandler(this.DownloadDialog_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DownloadDialog_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		private void DownloadDialog_Load(object sender, System.EventArgs e)
		{
			info = new DownloadInfo();
			info.ProgressCallback = new DownloadProgressHandler(ShowProgress);
			try
			{
				info.Request = WebRequest.Create(url);
				info.Request.BeginGetResponse(new AsyncCallback(ResponseCallback), info);
			}
			catch (Exception exception)
			{
				Failed(exception);
			}
		}

		/// <summary>
		/// Runs on a worker thread once the server answers: sizes the buffer and reads the first chunk.
		/// </summary>
		private void ResponseCallback(IAsyncResult result)
		{
			DownloadInfo info = (DownloadInfo)result.AsyncState;
			try
			{
				WebResponse response = info.Request.EndGetResponse(result);
				// A known length fills one buffer of that size; an unknown one collects byte by byte.
				info.dataLength = (int)response.ContentLength;
				if (info.dataLength > -1)
				{
					info.dataBufferFast = new byte[info.dataLength];
				}
				else
				{
					info.useFastBuffers = false;
					info.dataBufferSlow = new ArrayList();
				}
				info.ResponseStream = response.GetResponseStream();
				info.ResponseStream.BeginRead(info.BufferRead, 0, info.BufferRead.Length, new AsyncCallback(ReadCallback), info);
			}
			catch (Exception exception)
			{
				Post(new Globals.NoArgumentDelegate(delegate { Failed(exception); }), new object[0]);
			}
		}

		/// <summary>
		/// Runs on a worker thread for each chunk read; hands progress and the end to the dialog's thread.
		/// </summary>
		private void ReadCallback(IAsyncResult result)
		{
			DownloadInfo info = (DownloadInfo)result.AsyncState;
			try
			{
				int bytesRead = info.ResponseStream.EndRead(result);
				if (bytesRead > 0)
				{
					if (info.useFastBuffers)
					{
						Array.Copy(info.BufferRead, 0, info.dataBufferFast, info.bytesProcessed, bytesRead);
					}
					else
					{
						for (int b = 0; b < bytesRead; b++)
						{
							info.dataBufferSlow.Add(info.BufferRead[b]);
						}
					}
					info.bytesProcessed += bytesRead;
					Post(info.ProgressCallback, new object[] { info.bytesProcessed, info.dataLength });
					info.ResponseStream.BeginRead(info.BufferRead, 0, info.BufferRead.Length, new AsyncCallback(ReadCallback), info);
				}
				else
				{
					info.ResponseStream.Close();
					byte[] data = info.useFastBuffers ? info.dataBufferFast : (byte[])info.dataBufferSlow.ToArray(typeof(byte));
					Post(new DownloadCompleteHandler(DownloadComplete), new object[] { data });
				}
			}
			catch (Exception exception)
			{
				Post(new Globals.NoArgumentDelegate(delegate { Failed(exception); }), new object[0]);
			}
		}

		/// <summary>
		/// Runs method on the dialog's thread, unless the dialog has been closed meanwhile.
		/// </summary>
		private void Post(Delegate method, object[] args)
		{
			lock (this)
			{
				if (!closed)
				{
					BeginInvoke(method, args);
				}
			}
		}

		private void ShowProgress(int bytesRead, int totalBytes)
		{
			if (totalBytes > 0)
			{
				DownloadProgress.Maximum = totalBytes;
				DownloadProgress.Value = bytesRead;
				StatusLabel.Text = name + ": " + (bytesRead / 1024) + " KB of " + (totalBytes / 1024) + " KB";
			}
			else
			{
				StatusLabel.Text = name + ": " + (bytesRead / 1024) + " KB";
			}
		}

		private void DownloadComplete(byte[] dataDownloaded)
		{
			try
			{
				string file = saveToFile ? fileLocation : Path.Combine(Path.GetTempPath(), Path.GetFileName(name));
				File.WriteAllBytes(file, dataDownloaded);
				if (!saveToFile)
				{
					System.Diagnostics.Process.Start(file);
				}
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception exception)
			{
				Failed(exception);
			}
		}

		private void Failed(Exception exception)
		{
			Globals.HandleExpectedError(exception, "Download of " + url, "Unable to download " + name + "\n" + exception.Message);
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void CancelDownload_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void DownloadDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			lock (this)
			{
				closed = true;
			}
			if (info != null && info.Request != null)
			{
				info.Request.Abort();
			}
		}
	}
}
