/*
 * Holds one recent-file entry and converts it to and from a "Title;FileName;AccessDate" string;
 * AccessDate starts as the creation time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ShellLib;
using SelneRen.Gardadex.UI.DataGrid;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
    public class MRUItem : IComparable
    {
        public string FileName;
        public string Title;
        public DateTime AccessDate = DateTime.Now;

        public MRUItem() { }
        public MRUItem(string FileName) : this()
        {
            this.FileName = FileName;
        }
        public MRUItem(string FileName, string Title) : this(FileName)
        {
            this.Title = Title;
        }

        /// <summary>
        /// Only a string that splits into exactly three parts is applied; any other string, such as
        /// a title containing ';', leaves the item unchanged. Title and FileName are set before
        /// DateTime.Parse, so an unreadable date throws after they have already changed.
        /// </summary>
        public void ExplodeMRUItem(string MRUString)
        {
            string[] MRUItemArray = MRUString.Split(';');
            if (MRUItemArray.Length != 3) { return; }

            this.Title = MRUItemArray[0];
            this.FileName = MRUItemArray[1];
            this.AccessDate = DateTime.Parse(MRUItemArray[2]);
        }

        public override string ToString()
        {
            return FullString();
        }

        public string FullString()
        {
            return this.Title + ";" + this.FileName + ";" + this.AccessDate.ToString();
        }

        /// <summary>
        /// Compares the other item's date with this one's, which reverses the usual order so that
        /// sorting puts the latest access first.
        /// </summary>
        public int CompareTo(object obj)
        {
            return ((MRUItem)obj).AccessDate.CompareTo(this.AccessDate);
        }
    }
}
