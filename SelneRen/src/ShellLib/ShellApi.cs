/*
 * Collects Win32 imports for windows, OS version, files, the print spooler and screen pixels, plus
 * a few managed helpers built on them. GetServicePack fills an OSVERSIONINFO through GetVersionEx.
 * The CreateFile wrapper opens an existing file through the native call and wraps the handle in a
 * FileStream. The sound helpers play system sounds or a success.wav next to the executable through
 * one shared SoundPlayer.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace ShellLib
{
	/// <summary>
	/// This class encapsulates the Win32 API calls
	/// </summary>
	public class ShellApi
	{
		/// <summary>
		/// Uses a sequential Unicode layout with each string passed as a wide-character pointer; it
		/// is passed by ref to StartDocPrinter.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct DOCINFO
		{
			[MarshalAs(UnmanagedType.LPWStr)] public String pDocName;
			[MarshalAs(UnmanagedType.LPWStr)] public String pOutputFile;
			[MarshalAs(UnmanagedType.LPWStr)] public String pDataType;
		}

        /// <summary>
        /// Each value maps to the SystemSounds entry of the same name in PlayErrorSound.
        /// </summary>
        public enum ErrorSounds
        {
            Asterisk,
            Exclamation,
            Hand,
            Question
        }
		/// <summary>
		/// Uses the default ANSI layout, so szCSDVersion is a fixed 128-character inline buffer.
		/// Callers must set dwOSVersionInfoSize before calling GetVersionEx.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]	
        public struct OSVERSIONINFO
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=128)] 
            public string szCSDVersion;
        }

        /// <summary>
        /// Access, sharing and creation flags for CreateFile; the wrapper combines GENERIC_READ |
        /// GENERIC_WRITE into 0xC0000000.
        /// </summary>
        public const uint GENERIC_READ = 0x80000000;
        public const uint OPEN_EXISTING = 3;
        public const uint GENERIC_WRITE = 0x40000000;
        public const uint FILE_ATTRIBUTE_NORMAL = 128;
        public const uint FILE_SHARE_WRITE = 2;


		[DllImport("user32.dll")]
		public static extern Int32 GetForegroundWindow();

		[DllImport("kernel32.Dll")]
        public static extern short GetVersionEx(ref OSVERSIONINFO o);


        /// <summary>
        /// Bound to the ANSI entry point SendMessageA.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="SendMessageA")]
        public static extern UInt32 SendMessage(System.IntPtr hWnd, UInt32 wMsg, uint wParam, uint lParam);

        /// <summary>
        /// Returns the raw handle as an int, with -1 meaning failure. SetLastError lets callers
        /// read the Win32 error code afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", SetLastError=true)]
        public static extern int CreateFile(string filename, uint desiredAccess,
           uint shareMode, uint attributes, uint creationDisposition,
           uint flagsAndAttributes, uint templateFile);

        /// <summary>
        /// Spooler calls are used in this order: OpenPrinter, StartDocPrinter, StartPagePrinter,
        /// WritePrinter, EndPagePrinter, EndDocPrinter, ClosePrinter.
        /// </summary>
        [DllImport(@"winspool.drv", CharSet=CharSet.Unicode, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern long OpenPrinter(string pPrinterName, ref IntPtr phPrinter, int pDefault);
        [DllImport(@"winspool.drv", CharSet=CharSet.Unicode, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern long StartDocPrinter(IntPtr hPrinter, Int32 Level, ref DOCINFO pDocInfo);
        [DllImport(@"winspool.drv", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern long StartPagePrinter(IntPtr hPrinter);
        /// <summary>
        /// The string is marshalled as ANSI bytes. buf is the byte count to send, and pcWritten
        /// receives how many bytes were written.
        /// </summary>
        [DllImport(@"winspool.drv", CharSet=CharSet.Ansi, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern long WritePrinter(IntPtr hPrinter, string data, Int32 buf, ref Int32 pcWritten);
        [DllImport(@"winspool.drv", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern long EndPagePrinter(IntPtr hPrinter);
        [DllImport(@"winspool.drv", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern long EndDocPrinter(IntPtr hPrinter);
        [DllImport(@"winspool.drv", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern long ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// Shared by every PlaySuccessSound call; setting SoundLocation again replaces the previous
        /// file.
        /// </summary>
        private static System.Media.SoundPlayer soundPlayer = new System.Media.SoundPlayer();

		/// <summary>
		/// Returns the pixel colour as a COLORREF value.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern uint GetPixel( IntPtr hDC, int XPos, int YPos );

        public static void PlayErrorSound(ErrorSounds ErrorSound)
        {
            // Values outside the enum fall to default and play nothing.
            switch (ErrorSound)
            {
                case ErrorSounds.Asterisk : System.Media.SystemSounds.Asterisk.Play();break;
                case ErrorSounds.Hand : System.Media.SystemSounds.Hand.Play();break;
                case ErrorSounds.Exclamation : System.Media.SystemSounds.Exclamation.Play();break;
                case ErrorSounds.Question : System.Media.SystemSounds.Question.Play();break;
                default: break;
            }
        }

        /// <summary>
        /// Plays the default error sound
        /// </summary>
        public static void PlayErrorSound()
        {
            System.Media.SystemSounds.Exclamation.Play();
        }

        /// <summary>
        /// Plays a success.wav sound if present in the same GARDADEX Directory
        /// </summary>
        public static void PlaySuccessSound()
        {
            FileInfo fi = new System.IO.FileInfo(Application.ExecutablePath);
            // Looks for the file in the directory of the running executable; if it is missing,
            // nothing is played.
            string succesFile = fi.DirectoryName+@"\success.wav";

            if(Globals.CheckFileExists(succesFile)) 
            {
                soundPlayer.SoundLocation = succesFile;
                soundPlayer.Play();
            }
        }

        public static String GetServicePack()
        {
            OSVERSIONINFO os = new OSVERSIONINFO();
            // GetVersionEx uses this size to tell which structure version it was given, so it must
            // be set before the call.
            os.dwOSVersionInfoSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(OSVERSIONINFO));
            GetVersionEx(ref os);

            // An empty version string is reported as no service pack.
            if (os.szCSDVersion == "")
                return "No Service Pack Installed";
            else
                return os.szCSDVersion;
        }


        public static FileStream CreateFile(string FileName)
        {
            try
            {
                // Share mode 0 opens the file exclusively. OPEN_EXISTING makes the call fail,
                // returning -1, when the file does not exist.
                int handle = ShellApi.CreateFile(FileName, ShellApi.GENERIC_READ | ShellApi.GENERIC_WRITE, 0,0, ShellApi.OPEN_EXISTING, 0, 0);
                
                if(handle == -1) 
                    return null;

                // The FileStream takes over the native handle, so disposing the stream closes it.
                return new FileStream(new IntPtr(handle), System.IO.FileAccess.ReadWrite);
            }
            catch(Exception err)
            {
                // Errors are reported to the user and then swallowed, so callers only see a null
                // result.
                Globals.HandleUnexpectedError(err);
                MessageBox.Show( err.Message );
            }

            return null;
        }
    }
}
