// Stand-in for Dosadi EZTwain (namespace Dosadi.EZTwain), the wrapper over the TWAIN source
// manager and the scanners' drivers, which do not exist here. This source manager finds no TWAIN
// source: the source list is empty, so opening a source fails, and with no open source there are
// no capabilities to read or set and no image to acquire; LastErrorCode and ReportLastError tell
// why. Only the members ChooseScanner calls, in the int style of its calls.
using System;
using System.Text;
using System.Windows.Forms;

namespace Dosadi.EZTwain
{
    public class EZTwain
    {
        /// <summary>
        /// The TWAIN sources installed on this machine: none.
        /// </summary>
        private static string[] sources = new string[0];
        private static int nextSource = 0;
        private static string openSource = null;

        private const int EZTEC_NONE = 0;
        private const int EZTEC_NO_SOURCE = 1;
        private const int EZTEC_NOT_OPEN = 2;
        private static int lastError = EZTEC_NONE;

        private static int Fail(int code)
        {
            lastError = code;
            return 0;
        }

        /// <summary>
        /// Fails unless a source is open; every capability and transfer call needs one.
        /// </summary>
        private static bool SourceOpen()
        {
            if (openSource == null)
            {
                Fail(EZTEC_NOT_OPEN);
                return false;
            }
            return true;
        }

        #region Session settings

        public static void LogFile(int flag)
        {
        }

        public static void SetHideUI(int flag)
        {
        }

        public static void SetFileAppendFlag(int flag)
        {
        }

        #endregion

        #region Sources

        /// <summary>
        /// Starts the listing of the installed sources; non-zero when the source manager answered.
        /// </summary>
        public static int GetSourceList()
        {
            lastError = EZTEC_NONE;
            nextSource = 0;
            return 1;
        }

        /// <summary>
        /// Puts the next listed source's name in name; 0 when the list is done.
        /// </summary>
        public static int GetNextSourceName(StringBuilder name)
        {
            if (nextSource >= sources.Length)
            {
                return 0;
            }
            name.Length = 0;
            name.Append(sources[nextSource++]);
            return 1;
        }

        public static int OpenSource(string name)
        {
            lastError = EZTEC_NONE;
            if (Array.IndexOf(sources, name) < 0)
            {
                return Fail(EZTEC_NO_SOURCE);
            }
            openSource = name;
            return 1;
        }

        public static int LastErrorCode()
        {
            return lastError;
        }

        public static void ReportLastError(string message)
        {
            string reason = "";
            if (lastError == EZTEC_NO_SOURCE)
            {
                reason = "The TWAIN source could not be found.";
            }
            else if (lastError == EZTEC_NOT_OPEN)
            {
                reason = "No TWAIN source is open.";
            }
            MessageBox.Show(message + "\r\n" + reason, "EZTwain");
        }

        #endregion

        #region Capabilities

        /// <summary>
        /// Reads a capability of the open source into a container; 0 when it cannot.
        /// </summary>
        public static int Get(int capability)
        {
            SourceOpen();
            return 0;
        }

        public static int CONTAINER_ItemType(int container)
        {
            return 0;
        }

        public static int CONTAINER_ItemCount(int container)
        {
            return 0;
        }

        public static int CONTAINER_IntValue(int container, int index)
        {
            return 0;
        }

        public static double CONTAINER_FloatValue(int container, int index)
        {
            return 0;
        }

        public static double CONTAINER_CurrentValue(int container)
        {
            return 0;
        }

        public static double CONTAINER_DefaultValue(int container)
        {
            return 0;
        }

        public static void CONTAINER_Free(int container)
        {
        }

        public static int SetPixelType(int pixelType)
        {
            return SourceOpen() ? 1 : 0;
        }

        public static int SetXResolution(double dpi)
        {
            return SourceOpen() ? 1 : 0;
        }

        public static int SetYResolution(double dpi)
        {
            return SourceOpen() ? 1 : 0;
        }

        public static int SetXferCount(int count)
        {
            return SourceOpen() ? 1 : 0;
        }

        public static int SetAutoScan(int flag)
        {
            return SourceOpen() ? 1 : 0;
        }

        #endregion

        #region Acquire and images

        /// <summary>
        /// Scans one image from the open source, then closes it; IntPtr.Zero when nothing came.
        /// </summary>
        public static IntPtr Acquire(IntPtr hwnd)
        {
            SourceOpen();
            openSource = null;
            return IntPtr.Zero;
        }

        public static void DIB_Free(IntPtr hdib)
        {
        }

        public static IntPtr DIB_Copy(IntPtr hdib)
        {
            return IntPtr.Zero;
        }

        public static IntPtr DIB_ToDibSection(IntPtr hdib)
        {
            return IntPtr.Zero;
        }

        #endregion
    }
}
