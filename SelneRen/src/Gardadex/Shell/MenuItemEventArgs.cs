/*
 * Carries a menu id, a name and two flags with an event; each property is a plain wrapper over its
 * own field with no checks.
 */
using System;

namespace SelneRen.Gardadex.Shell
{
	internal class MenuItemEventArgs : System.EventArgs
	{
		private int id;
		private string name;
		private bool overwrite;
		private bool focus;
		public int MenuId
		{
			get
			{ return id; }
			set
			{ id = value;}
		}

		public string Name
		{
			get
			{ return name; }
			set
			{ name = value;}
		}

		public bool Overwrite
		{
			get
			{ return overwrite; }
			set
			{ overwrite = value;}
		}
		public bool Focus
		{
			get
			{ return focus; }
			set
			{ focus = value; }
		}
	}
}
