namespace SelneRen.Gardadex.Shell.Autoupdate {
    using System;
    using System.Collections;
    using System.IO;
    using System.Net;

public class DownloadInfo
	{
		/// <summary>
		/// Size of BufferRead, the chunk each read fills.
		/// </summary>
		private const int BufferSize = 1024; 

		// requires a simple byte[] object
		public byte [] BufferRead;

		// whether to use the fast buffer
		public bool useFastBuffers;

		// the fast buffer
		public byte [] dataBufferFast;

		// the slow buffer
		public ArrayList dataBufferSlow;

        // The total data length, if available.
        public int dataLength;

        // The size ref the data has been processed so far.
        public int bytesProcessed;

		// the web request object
		public WebRequest Request;

        // the stream response
        public Stream ResponseStream;

		public DownloadProgressHandler ProgressCallback;

		public DownloadInfo() 
		{
			// allocate the buffer
			BufferRead = new byte[BufferSize];

			// set the web request to null until we create one
			Request = null;

			// Defaults.
			this.dataLength = -1; // Unknown.
			this.bytesProcessed = 0;
			// Fast buffers are the default. dataBufferFast and dataBufferSlow are not allocated
			// here and stay null until something assigns them.
			this.useFastBuffers = true;
		}
	}
}
