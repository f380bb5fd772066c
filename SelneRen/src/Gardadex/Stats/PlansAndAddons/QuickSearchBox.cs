/*
 * A text box that searches a table's keys as the user types and shows matches in a list box the
 * owner supplies. Setting SearhableData keeps the keys in two parallel lists, one as given and one
 * lowercased, so a match in the lowercase list is shown with its original text at the same index.
 * Each key release rebuilds the list, arrow keys move its selection, and Return or a click passes
 * the table value for the chosen key to ItemChosen.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats.PlansAndAddons
{
	public class QuickSearchBox : System.Windows.Forms.TextBox
	{
		#region Data Members
		private Font noTextFont = null, searchTextFont = null;
		private string placeholderText = "Search Text Here";

		/// <summary>
		/// A public delegate field rather than an event; with no handler assigned, choosing an item
		/// does nothing.
		/// </summary>
		public ItemChosenEventHandler ItemChosen = null;
		#endregion

		#region Constructors
		public QuickSearchBox()
			: base()
		{
			searchTextFont = new Font("Verdana", 10, FontStyle.Regular);

            try
			{
			    noTextFont = new Font("Verdana", 10, FontStyle.Italic);
			}
			catch (System.ArgumentException) //this means we have an invalid theme so default back to a regular font style
			{
                // Both fonts are then the same object, so the placeholder looks like normal text.
                noTextFont = searchTextFont;
			}

		    this.Text = placeholderText;
			this.Font = noTextFont;
		}
		#endregion

		#region Events
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Set only by OnLeave; while it is false, entering treats the current text as the
			// placeholder and clears it.
			if (!ContainsSearchText)
			{
				this.Font = searchTextFont;
				this.Text = "";
			}
		}

		bool ContainsSearchText = false;
		#endregion

		private ArrayList searchableItemsArray = null;
		private ArrayList searchableItemsArrayLowercase = null;
		private Hashtable searchableItemsHash = null;
		public Hashtable SearhableData
		{
			get
			{
				return searchableItemsHash;
			}
			set
			{
				if (null != value)
				{
					searchableItemsHash = value;
					searchableItemsArray = new ArrayList(searchableItemsHash.Keys);
					searchableItemsArrayLowercase = new ArrayList(searchableItemsHash.Keys);

					for (int i = 0; i < searchableItemsArrayLowercase.Count; i++)
					{
						if (null != searchableItemsArrayLowercase[i])
						{
							// Non-string keys are matched by their ToString text; null keys stay
							// null and are skipped when searching.
							searchableItemsArrayLowercase[i]= getString(searchableItemsArrayLowercase[i]).ToLower();
						}
					}
				}
				else
				{
					searchableItemsHash = null;
					searchableItemsArray = null;
					searchableItemsArrayLowercase = null;
				}
			}
		}

		private string getString(object potentialString)
		{
			if (potentialString is string)
				return (string)potentialString;
			else
				return potentialString.ToString();
		}

		/// <summary>
		/// True when every word occurs somewhere in Haystack. "and" and "&amp;" stand for each
		/// other, so the words "salt", "&amp;", "pepper" match "salt and pepper". An empty word, as
		/// from two spaces in a row, matches anything, since IndexOf of an empty string is 0.
		/// </summary>
		private bool MatchesAll(string[] Needles, string Haystack)
		{
			foreach (string needle in Needles)
			{
				//do the and and & trick
				if (needle == "and" || needle == "&")
				{
					if (Haystack.IndexOf("and") == -1 && Haystack.IndexOf("&") == -1)
						return false;
				}
				else if (Haystack.IndexOf(needle) == -1)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the original keys, in the table's enumeration order, for up to
		/// maxRecommendations items whose lowercase text contains every query word; an empty query
		/// gives an empty list.
		/// </summary>
		private ArrayList getRecommendations(string searchText, int maxRecommendations)
		{
			ArrayList recommendations = new ArrayList();

			if (searchText.Length > 0)
			{
				searchText = searchText.ToLower();
				string[] queryWords = searchText.Split(new char[]{' '});

				if (null != searchableItemsArray && searchableItemsArray.Count > 0)
				{
					for (int i = 0; i < searchableItemsArrayLowercase.Count; i++)
					{
						if (null != searchableItemsArrayLowercase[i])
						{
							string itemName = (string)searchableItemsArrayLowercase[i];

							if (MatchesAll(queryWords, itemName))
							{
								recommendations.Add(searchableItemsArray[i]);

								if (recommendations.Count == maxRecommendations)
									break;
							}
						}
					}
				}
			}
			return recommendations;
		}

		ListBox searchItemListBox = null;
		public ListBox SearchItemListBox
		{
			get
			{
				return searchItemListBox;
			}
			set
			{
				searchItemListBox = value;
				searchItemListBox.Visible = false;
				searchItemListBox.Click += new EventHandler(searchItemListBox_Clicked);
				searchItemListBox.MouseMove += new MouseEventHandler(searchItemListBox_MouseMove);
			}
		}

		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyUp(e);

			if (null != searchItemListBox)
			{
				// Arrow keys move the selection only while the list is shown, and they stop at its
				// first and last rows.
				if (e.KeyCode == System.Windows.Forms.Keys.Up && searchItemListBox.Visible == true)
				{
					if (searchItemListBox.SelectedIndex > 0)
						searchItemListBox.SelectedIndex = searchItemListBox.SelectedIndex - 1;
				}
				else if (e.KeyCode == System.Windows.Forms.Keys.Down && searchItemListBox.Visible == true)
				{
					if (searchItemListBox.SelectedIndex < searchItemListBox.Items.Count - 1)
						searchItemListBox.SelectedIndex = searchItemListBox.SelectedIndex + 1;
				}
				else if (e.KeyCode == System.Windows.Forms.Keys.Return && searchItemListBox.SelectedIndex >= 0 && searchItemListBox.SelectedIndex < searchItemListBox.Items.Count)
				{
					ItemSelected();
                }
				else
				{
					// Remembered so the same item stays selected after the rebuild if it still
					// matches; otherwise the first row is picked.
					object selectedItem = searchItemListBox.SelectedItem;

					searchItemListBox.Items.Clear();
					
					ArrayList recommendations = getRecommendations(this.Text, 100);

					if (recommendations.Count > 0)
					{
						searchItemListBox.Items.AddRange((object[])recommendations.ToArray(typeof(object)));
						searchItemListBox.Visible = true;
						searchItemListBox.BringToFront();
						int boxSize = 10;
						if (recommendations.Count < boxSize)
							boxSize = recommendations.Count;

						// Up to ten rows of 15 pixels plus 2: 4 matches give 62, 30 give 152. Rows are
						// taller where the font's items need more than 13 pixels (Mono), or none fits.
						searchItemListBox.Height = 2 + boxSize * Math.Max(15, searchItemListBox.ItemHeight + 2);
						
						searchItemListBox.SelectedItem = selectedItem;
						if (searchItemListBox.SelectedIndex == -1)
							searchItemListBox.SelectedIndex = 0;					}
					else
					{
						searchItemListBox.Visible = false;
					}
				}
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			if (this.Text.Length == 0)
			{
				ContainsSearchText = false;
				this.Text = placeholderText;
				this.Font = noTextFont;
			}
			else
			{
				ContainsSearchText = true;
			}

			// The list stays up if focus moved into it, so a click on a row still reaches
			// searchItemListBox_Clicked.
			if (null != searchItemListBox && searchItemListBox.Focused == false)
			{
				searchItemListBox.Visible = false;
			}
		}

		private void ItemSelected()
		{
			if (null != ItemChosen && searchItemListBox.SelectedIndex != -1)
			{
				// The list holds table keys, so this fetches the value stored under the chosen
				// key.
				object itemSelected = searchableItemsHash[searchItemListBox.SelectedItem];
				searchItemListBox.Visible = false;

				ItemChosen(this, itemSelected);
			}
		}

		private void searchItemListBox_Clicked(object sender, EventArgs e)
		{
			ItemSelected();
		}

		private void searchItemListBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The selection follows the pointer, so a click chooses the row under it; off the rows
			// IndexFromPoint gives -1, which clears the selection.
			int mouseIndex = searchItemListBox.IndexFromPoint(e.X, e.Y);
			searchItemListBox.SelectedIndex = mouseIndex;
		}

		public delegate void ItemChosenEventHandler(object sender, object item);
    }
}
