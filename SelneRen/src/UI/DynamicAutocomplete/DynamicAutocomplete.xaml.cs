/*
 * A WPF text box with two optional popups: suggestions fetched from AutocompleteUrl as the user
 * types, and a list fetched from DropdownUrl on button click, or in Date style a menu of preset
 * date ranges. Requests go through Globals.uploadDataAsync, and each XML reply is parsed into
 * KeyValuePair items by a Parse*Reply callback. That callback hands the items through the
 * Dispatcher to an Update* method, which swaps them into the list box and its cache field. Picking
 * from either list sets SelectedSuppliedValue and copies its Value into the text box, and the
 * FireDropdownTextboxChanged flag stops that copy from starting a new search during keyboard
 * navigation. Three optional requirements combine into HasPassedAllValidation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ShellLib;
using SelneRen.Gardadex.GeneralPurposeClasses;

namespace SelneRen.UI.DynamicAutocomplete
{
	/// <summary>
	/// Interaction logic for DynamicAutocomplete.xaml
	/// </summary>
	public partial class DynamicAutocomplete : Grid
	{
		public enum DropdownStyles
		{
			Dropdown,
			Date,
			None
		}

		/// <summary>
		/// The pair last picked from a list. It is reset to null whenever a new suggestion search
		/// starts.
		/// </summary>
		KeyValuePair selectedSuppliedValue = null;
		/// <summary>
		/// Each cache is the collection currently bound to its list box. The Update methods swap in
		/// the reply collection rather than copying into it, so they set both the ItemsSource and
		/// the field.
		/// </summary>
		ObservableCollection<KeyValuePair> cachedSuggestions = new ObservableCollection<KeyValuePair>();
		ObservableCollection<KeyValuePair> cachedDropdownOptions = new ObservableCollection<KeyValuePair>();
		/// <summary>
		/// Filled once by PopulateDateDropdown and reused afterwards.
		/// </summary>
		ContextMenu DateContextMenu = new ContextMenu();
		DropdownStyles dropdownStyle = DropdownStyles.Dropdown;
		/// <summary>
		/// Cleared only while DropdownTextbox_KeyUp moves focus into the suggestion list and
		/// selects the first item, so the text copied in by that selection does not start another
		/// search.
		/// </summary>
		bool FireDropdownTextboxChanged = true;
		bool passedValidation = true;
		bool requireIsValidValue = false;
		bool requireIsSuppliedValue = false;
		bool requireIsPopulated = false;
		string dropdownUrl = null;
		string autocompleteUrl = null;

		public DynamicAutocomplete()
		{
			InitializeComponent();

			// Each popup gets its own one-way binding, so both stay at least as wide as the text
			// box as it resizes.
			Binding b = new Binding("ActualWidth");
			b.ElementName = "DropdownTextbox";
			b.Mode = BindingMode.OneWay;
			suggestionPopup.SetBinding(FrameworkElement.MinWidthProperty, b);

			Binding b2 = new Binding("ActualWidth");
			b2.ElementName = "DropdownTextbox";
			b2.Mode = BindingMode.OneWay;
			dropdownPopup.SetBinding(FrameworkElement.MinWidthProperty, b2);

			AutocompleteListBox.ItemsSource = cachedSuggestions;
			DropdownListBox.ItemsSource = cachedDropdownOptions;
		}

		/// <summary>
		/// Acts on the cached collection, which after a reply is the one bound to DropdownListBox.
		/// Emptying it makes the next button click fetch the options again, because fetching
		/// happens only when the cache is empty.
		/// </summary>
		public void RemoveDropdownOption(KeyValuePair Option)
		{
			cachedDropdownOptions.Remove(Option);
		}

		void GetSuggestions()
		{
			AutocompleteListBox.SelectedIndex = -1;
			cachedSuggestions.Clear();
			autocompleteLoadingText.Visibility = System.Windows.Visibility.Visible;
			// Sets the field, not the property, because the property's null branch would clear the
			// text the user is typing.
			selectedSuppliedValue = null;

			NameValueCollection nvp = new NameValueCollection();
			nvp.Add("search_text", DropdownTextbox.Text);

			// The typed text is passed along as the object handed back, so that UpdateSuggestions
			// can tell whether the reply still matches the box.
			Globals.uploadDataAsync(false, AutocompleteUrl, nvp, new Globals.XmlCallBack(ParseSuggestionsReply), true, DropdownTextbox.Text);

			// The popup opens at once and shows the loading text until the reply arrives.
			ShowAutocompletePopup();
		}

		/// <summary>
		/// Copying Value into the text box raises DropdownTextboxChanged. Its mouse-over and flag
		/// checks keep that change from triggering a new search.
		/// </summary>
		private void AutocompleteListBoxSelectionChanged(object sender, EventArgs e)
		{
			if (AutocompleteListBox.SelectedIndex != -1 && AutocompleteListBox.SelectedItem is KeyValuePair)
			{
				SelectedSuppliedValue = (KeyValuePair)AutocompleteListBox.SelectedItem;
				DropdownTextbox.Text = SelectedSuppliedValue.Value;
			}
		}

		private void DropdownListBoxSelectionChanged(object sender, EventArgs e)
		{
			if (DropdownListBox.SelectedIndex != -1 && DropdownListBox.SelectedItem is KeyValuePair)
			{
				SelectedSuppliedValue = (KeyValuePair)DropdownListBox.SelectedItem;
				DropdownTextbox.Text = SelectedSuppliedValue.Value;
			}
		}

		public KeyValuePair SelectedSuppliedValue
		{
			get
			{
				return selectedSuppliedValue;
			}
			set
			{
				// Only null touches the text box. Non-null values are copied into it by the
				// selection handlers.
				if (value == null)
				{
					DropdownTextbox.Text = "";
				}

				selectedSuppliedValue = value;
			}
		}

		delegate void UpdateDropdownDelegate(ObservableCollection<KeyValuePair> DropdownOptions);

		void UpdateSuggestions(ObservableCollection<KeyValuePair> Suggestions, string KeywordText)
		{
			// Drops stale replies. If the user typed "ab" and then "abc", the reply for "ab"
			// arrives carrying "ab", which does not match "abc", and is ignored.
			if (DropdownTextbox.Text == KeywordText)
			{
				cachedSuggestions.Clear();
				AutocompleteListBox.ItemsSource = Suggestions;
				autocompleteLoadingText.Visibility = System.Windows.Visibility.Hidden;

				cachedSuggestions = Suggestions;
			}
		}

		/// <summary>
		/// Reads every node to the end, collecting each element named suggest with its key and val
		/// attributes. A missing attribute gives null. Dispatcher.BeginInvoke then queues
		/// UpdateSuggestions on the control's own thread, so the bound collection and the list box
		/// are changed only there, whatever thread runs this callback.
		/// </summary>
		public void ParseSuggestionsReply(System.Xml.XmlTextReader xmlReader, object objectToSendBack)
		{
			ObservableCollection<KeyValuePair> Suggestions = new ObservableCollection<KeyValuePair>();

			xmlReader.MoveToFirstAttribute();
			while (!xmlReader.EOF)
			{
				if (xmlReader.Name == "suggest")
				{
					string key = xmlReader.GetAttribute("key");
					string val = xmlReader.GetAttribute("val");
					KeyValuePair kvp = new KeyValuePair(key, val);
					Suggestions.Add(kvp);
				}
				xmlReader.Read();
			}
			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateSuggestionsDelegate(UpdateSuggestions), Suggestions, (string)objectToSendBack);
		}

		delegate void UpdateSuggestionsDelegate(ObservableCollection<KeyValuePair> Suggestions, string KeywordText);

		void ShowAutocompletePopup()
		{
			suggestionPopup.IsOpen = true;
		}

		void HideAutocompletePopup()
		{
			suggestionPopup.IsOpen = false;
		}

		void DropdownTextboxChanged(object sender, EventArgs e)
		{
			if (!FireDropdownTextboxChanged)
				return;

			// A search runs only while the user is typing in the box, a URL is set and the text is
			// non-empty. The mouse-over check stops a click on a suggestion from re-querying.
			if (DropdownTextbox.IsFocused && AutocompleteUrl != null && DropdownTextbox.Text.Length > 0 && AutocompleteListBox.IsMouseOver == false)
			{
				GetSuggestions();
			}
			else
			{
				if (AutocompleteListBox.IsMouseOver == false)
					HideAutocompletePopup();
			}
		}

		void ShowDropdownPopup()
		{
			dropdownPopup.IsOpen = true;
			DropdownListBox.Focus();
		}

		void HideDropdownPopup()
		{
			dropdownPopup.IsOpen = false;
		}

		/// <summary>
		/// Acts as a toggle: a click while the popup is open, or with no URL, closes it. Options
		/// are requested only when the cache is empty, so later opens reuse the cached list. In
		/// None style the button is hidden, and a click does nothing.
		/// </summary>
		void DropdownButtonClicked(object sender, EventArgs e)
		{
			if (DropdownStyle == DropdownStyles.Dropdown)
			{
				if (DropdownUrl != null && dropdownPopup.IsOpen == false)
				{
					if (cachedDropdownOptions.Count == 0)
					{
						DropdownListBox.SelectedIndex = -1;
						dropdownLoadingText.Visibility = System.Windows.Visibility.Visible;

						NameValueCollection nvp = new NameValueCollection();

						Globals.uploadDataAsync(false, DropdownUrl, nvp, new Globals.XmlCallBack(ParseDropdownReply), true, null);
					}
					ShowDropdownPopup();
				}
				else
				{
					HideDropdownPopup();
				}
			}
			else if (DropdownStyle == DropdownStyles.Date)
			{
				ShowDateDropdown();
			}
		}

		private MenuItem GenerateMenuItem(string heading)
		{
			MenuItem mi = new MenuItem();
			mi.Header = heading;
			return mi;
		}

		/// <summary>
		/// Rounds the month down to the start of its quarter. Month 8 gives index 7, 7 / 3 = 2, 2 *
		/// 3 + 1 = 7, so the quarter starts on the first of July.
		/// </summary>
		private DateTime GetFirstDayOfQuarter(DateTime AnyDayOfQuarter)
		{
			int monthIndexer = AnyDayOfQuarter.Month - 1;
			int firstMonthOfQuarter = ((monthIndexer / 3) * 3) + 1;

			return new DateTime(AnyDayOfQuarter.Year, firstMonthOfQuarter, 1);
		}

		private DateTime GetLastDayOfQuarter(DateTime AnyDayOfQuarter)
		{
			DateTime FirstDayOfQuarter = GetFirstDayOfQuarter(AnyDayOfQuarter);

			// From the first of July, two months on is September, so the quarter ends on 30
			// September.
			return GetLastDayOfMonth(FirstDayOfQuarter.AddMonths(2));
		}

		private DateTime GetFirstDayOfMonth(DateTime AnyDayOfMonth)
		{
			return new DateTime(AnyDayOfMonth.Year, AnyDayOfMonth.Month, 1);
		}

		private DateTime GetLastDayOfMonth(DateTime AnyDayOfMonth)
		{
			int daysInTheMonth = DateTime.DaysInMonth(AnyDayOfMonth.Year, AnyDayOfMonth.Month);

			return new DateTime(AnyDayOfMonth.Year, AnyDayOfMonth.Month, daysInTheMonth);
		}

		private string ConvertDate(DateTime date)
		{
			return date.ToString("MMM dd, yyyy");
		}

		private void PopulateDateDropdown()
		{			
			// Built only on the first call, so every label reflects the day the menu was first
			// built.
			if (DateContextMenu.Items.Count == 0)
			{
				MenuItem custom = new MenuItem();
				custom.Header = "Custom";

				DateContextMenu.Items.Add(custom);

				MenuItem days = GenerateMenuItem("Days");
				DateTime theDate = DateTime.Now;
				// Today plus the six days before it, seven entries in all.
				days.Items.Add(GenerateMenuItem("Today, " + theDate.DayOfWeek.ToString() + " (" + ConvertDate(theDate) + ")"));
				for (int x = 0; x < 6; x++)
				{
					theDate = theDate.AddDays(-1);
					days.Items.Add(GenerateMenuItem(theDate.DayOfWeek.ToString() + " (" + ConvertDate(theDate) + ")"));
				}

				DateContextMenu.Items.Add(days);

				MenuItem weeks = GenerateMenuItem("Weeks");
				DateTime theWeekStart = DateTime.Now;
				// Steps back to the most recent Sunday and stays put if today is Sunday. A
				// Wednesday steps back 3 days.
				while (theWeekStart.DayOfWeek != DayOfWeek.Sunday)
				{
					theWeekStart = theWeekStart.AddDays(-1);
				}
				DateTime theWeekEnd = theWeekStart.AddDays(6);
				weeks.Items.Add(GenerateMenuItem("This Week (" + ConvertDate(theWeekStart) + "-" + ConvertDate(theWeekEnd) + ")"));
				for (int x = 0; x < 5; x++)
				{
					theWeekStart = theWeekStart.AddDays(-7);
					theWeekEnd = theWeekEnd.AddDays(-7);
					weeks.Items.Add(GenerateMenuItem(x + 1 + " Week Ago (" + ConvertDate(theWeekStart) + " - " + ConvertDate(theWeekEnd) + ")"));
				}

				DateContextMenu.Items.Add(weeks);

				MenuItem months = GenerateMenuItem("Months");
				DateTime theMonthStart = DateTime.Now;
				theMonthStart = GetFirstDayOfMonth(theMonthStart);
				DateTime theMonthEnd = GetLastDayOfMonth(theMonthStart);
				// The current month is always added. The loop then keeps adding earlier months
				// while their first day is less than 365 days back, and the first month at 365 or
				// more days is not added.
				do
				{
					months.Items.Add(theMonthStart.ToString("MMMM yyyy") + " (" + ConvertDate(theMonthStart) + " - " + ConvertDate(theMonthEnd) + ")");
					theMonthStart = theMonthStart.AddMonths(-1);
					theMonthEnd = GetLastDayOfMonth(theMonthStart);
				} while ((DateTime.Now - theMonthStart).Days < 365);

				DateContextMenu.Items.Add(months);

				MenuItem quarters = GenerateMenuItem("Quarters");
				DateTime theQuarterStart = GetFirstDayOfQuarter(DateTime.Now);
				DateTime theQuarterEnd = GetLastDayOfQuarter(theQuarterStart);
				for (int x = 0; x < 8; x++)
				{	
					// Quarter number from the start month. Month 7 gives (6 / 3) + 1 = 3, so the
					// label reads Q3.
					int quarter = ((theQuarterStart.Month - 1) / 3) + 1;

					quarters.Items.Add("Q" + quarter + " " + theQuarterStart.Year + " (" + ConvertDate(theQuarterStart) + " - " + ConvertDate(theQuarterEnd) + ")");
					// Stepping back three months and rounding down again moves to the previous
					// quarter, eight quarters in total including the current one.
					theQuarterStart = GetFirstDayOfQuarter(theQuarterStart.AddMonths(-3));
					theQuarterEnd = GetLastDayOfQuarter(theQuarterStart);
				}

				DateContextMenu.Items.Add(quarters);
			}
		}

		public void ShowDateDropdown()
		{
			PopulateDateDropdown();

			DateContextMenu.PlacementTarget = DropdownTextbox;
			DateContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
			DateContextMenu.IsOpen = true;
		}

		public void HideDateDropdown()
		{
			DateContextMenu.IsOpen = false;
		}

		public void ParseDropdownReply(System.Xml.XmlTextReader xmlReader, object objectToSendBack)
		{
			ObservableCollection<KeyValuePair> DropdownOptions = new ObservableCollection<KeyValuePair>();

			xmlReader.MoveToFirstAttribute();
			while (!xmlReader.EOF)
			{
				if (xmlReader.Name == "option")
				{
					string key = xmlReader.GetAttribute("key");
					string val = xmlReader.GetAttribute("val");
					KeyValuePair kvp = new KeyValuePair(key, val);
					DropdownOptions.Add(kvp);
				}
				xmlReader.Read();
			}
			// The finished collection is handed to the dispatcher for the same reason as in
			// ParseSuggestionsReply. There is no keyword check here, because the options do not depend
			// on the text.
			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDropdownDelegate(UpdateDropdown), DropdownOptions);
		}

		/// <summary>
		/// Swaps the reply in and re-highlights the current SelectedSuppliedValue if it is found in
		/// the new list.
		/// </summary>
		void UpdateDropdown(ObservableCollection<KeyValuePair> DropdownOptions)
		{
			cachedDropdownOptions.Clear();
			DropdownListBox.ItemsSource = DropdownOptions;
			DropdownListBox.SelectedItem = SelectedSuppliedValue;
			dropdownLoadingText.Visibility = System.Windows.Visibility.Hidden;

			cachedDropdownOptions = DropdownOptions;
		}

		private void DropdownListBoxKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Return or Escape closes the popup and returns focus to the button. The highlighted
			// item has already been applied by the selection handler.
			if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Escape)
			{
				HideDropdownPopup();
				DropdownButton.Focus();
			}
		}

		private void AutocompleteListBoxKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Escape)
			{
				HideAutocompletePopup();
				DropdownTextbox.Focus();
			}
		}

		private void DropdownListBoxFocusLost(object sender, EventArgs e)
		{
			// Stays open when focus leaves for the button itself, so the button's own click
			// handler does the toggling.
			if (DropdownButton.IsMouseOver == false)
			{
				HideDropdownPopup();
			}
		}

		private void AutocompleteListBoxFocusLost(object sender, EventArgs e)
		{
			HideAutocompletePopup();
		}

		private void DropdownListBox_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// A mouse-up follows the selection change, so a click both chooses and closes.
			DropdownButton.Focus();
			HideDropdownPopup();
		}

		private void AutocompleteListBoxMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			DropdownTextbox.Focus();
			HideAutocompletePopup();
		}

		public DropdownStyles DropdownStyle
		{
			get
			{
				return dropdownStyle;
			}
			set
			{
				dropdownStyle = value;
				// DropdownUrl also sets the button's visibility, so whichever of the two
				// properties is set last decides it.
				if (dropdownStyle == DropdownStyles.None)
				{
					DropdownButton.Visibility = System.Windows.Visibility.Hidden;
				}
				else
				{
					DropdownButton.Visibility = System.Windows.Visibility.Visible;
				}

				if (dropdownStyle == DropdownStyles.Dropdown)
				{
					PopulateDateDropdown();
				}
			}
		}

		public bool IsValidValue
		{
			get
			{
				return passedValidation;
			}
		}

		public bool RequireIsValidValue
		{
			get
			{
				return requireIsValidValue;
			}
			set
			{
				requireIsValidValue = value;
			}
		}

		public bool IsSuppliedValue
		{
			get
			{
				return false;
			}
		}

		public bool RequireIsSuppliedValue
		{
			get
			{
				return requireIsSuppliedValue;
			}
			set
			{
				requireIsSuppliedValue = value;
			}
		}

		public bool IsPopulated
		{
			get
			{
				return (DropdownTextbox.Text.Length > 0);
			}
		}

		public bool RequireIsPopulated
		{
			get
			{
				return requireIsPopulated;
			}
			set
			{
				requireIsPopulated = value;
			}
		}

		public string DropdownUrl
		{
			get
			{
				return dropdownUrl;
			}
			set
			{
				dropdownUrl = value;
				if (dropdownUrl != null)
				{
					DropdownButton.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					DropdownButton.Visibility = System.Windows.Visibility.Hidden;
				}
			}
		}

		public string AutocompleteUrl
		{
			get
			{
				return autocompleteUrl;
			}
			set
			{
				autocompleteUrl = value;
			}
		}

		public bool HasPassedAllValidation
		{
			get
			{
				// Each requirement passes when it is switched off or its check holds. For example,
				// RequireIsPopulated with empty text returns false.
				if ((RequireIsValidValue == true && IsValidValue == true) || RequireIsValidValue == false)
				{
					if ((RequireIsSuppliedValue == true && IsSuppliedValue == true) || RequireIsSuppliedValue == false)
					{
						if ((RequireIsPopulated == true && IsPopulated == true) || RequireIsPopulated == false)
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		private void DropdownTextbox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Down || e.Key == System.Windows.Input.Key.Up)
			{
				if (suggestionPopup.IsOpen)
				{
					// Selecting index 0 copies that suggestion into the text box, and the flag
					// keeps that text change from starting a new search.
					FireDropdownTextboxChanged = false;
					AutocompleteListBox.Focus();
					AutocompleteListBox.SelectedIndex = 0;
					FireDropdownTextboxChanged = true;
				}
			}
		}
	}
}
