using System;
using SelneRen.Gardadex.Stats;
using System.Collections.Specialized;
using System.Data;
using System.Runtime.InteropServices;
using System.Xml;
using ShellLib;

namespace SelneRen.Gardadex.Stats
{
        /// <summary>
        /// Menu entry with a display name, a URL and two integer ids; the constructor never sets
        /// SubMenuItems, so it stays null until a caller assigns it.
        /// </summary>
        public class StatsMenuItem
        {
            public string Name;
            public string Url;
            public int Id;
            public int ClientId;
            public System.Collections.Specialized.HybridDictionary SubMenuItems;

            public StatsMenuItem(string Name, string Url, int Id, int ClientId)
            {
                this.Name = Name;
                this.Url = Url;
                this.Id = Id;
                this.ClientId = ClientId;
            }

            /// <summary>
            /// Returns Name, so list controls that call ToString show the entry's name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }
}

namespace ShellLib
{
	/// <summary>
	/// Summary description for WinGdi.
	/// </summary>
	public class UsingGDI
	{
                [DllImport("gdi32.dll", EntryPoint="TextOut")]
                public static extern bool TextOut(IntPtr hdc, int xStart, int yStart, string str, int length);

                [DllImport("gdi32.dll", EntryPoint="CreateFont") ]
                public static extern IntPtr CreateFont(int nHeight, int nWidth,int nEscapement, int nOrientation, int fnWeight, int fdwItalic, int fdwUnderline, int fdwStrikeOut, int fdwCharSet, int fdwOutputPrecision, int fdwClipPrec, int fdwQuality, int fdwPitch, string fontFace);

                /// <summary>
                /// SelectObject returns the object it replaces in the device context.
                /// </summary>
                [DllImport("gdi32.dll", EntryPoint="SelectObject") ]
                public static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

                [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
                public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

                [DllImport("gdi32.dll", EntryPoint = "SetMapMode")]
                public static extern int SetMapMode(IntPtr hDC, int fnMapMode);
	}
}

namespace SelneRen.Gardadex.Stats
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Collections.Specialized;
    using ShellLib;
	using System.Xml;
    using SelneRen.Gardadex.UI;

	/// <summary>
	/// Summary description for SubDealers.
	/// </summary>
	public class ManagedStores : ComboBox
	{
        /// <summary>
        /// Location ids kept at the same positions as the names in Items.
        /// </summary>
        private ArrayList LocationIDs = new ArrayList();

        public ManagedStores(Control parent)
		{
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Parent = parent;

            // initial data
            this.RefreshData();
        }

        /// <summary>
        /// Passes onXmlData as the callback; the box stays disabled until that callback re-enables
        /// it.
        /// </summary>
        public void RefreshData()
        {
            this.Enabled = false;
            Globals.uploadDataAsync(false, false, "stats/managed_locations.php", new NameValueCollection(),
                    new Globals.XmlCallBack(onXmlData), true, null);
        }

        private void onXmlData(XmlTextReader xmlReader, object unused)
        {
            // Clearing both lists first means a repeated refresh leaves no stale or duplicate
            // entries.
            Items.Clear();
            LocationIDs.Clear();
              // parse the results
            xmlReader.MoveToFirstAttribute();
            // Reads node by node to the end and takes the id and name from each element named
            // location.
            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "location")
                {
                    LocationIDs.Add(xmlReader.GetAttribute("location_id"));
                    Items.Add(xmlReader.GetAttribute("location_name"));
                }
                xmlReader.Read();
            }
            this.Enabled = true;
            // An empty result leaves nothing selected.
            if (Items.Count > 0)
                this.SelectedIndex = 0;
        }

        /// <summary>
        /// Looks up the id at the selected index: names A and B with ids 7 and 9 and the second
        /// entry selected give "9". An item must be selected first.
        /// </summary>
        public string LocationID
        {
            get { return LocationIDs[this.SelectedIndex].ToString(); }
        }
    }
}
