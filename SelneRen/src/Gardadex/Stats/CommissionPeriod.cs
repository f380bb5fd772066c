using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using ShellLib;

namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// Drop-down of commission periods, newest first, worked out from the period definitions that
	/// the server keeps: each definition repeats every frequency units from its start date until the
	/// next definition starts. The current period is selected once the list has loaded.
	/// </summary>
	public class CommissionPeriod : ComboBox
	{
		/// <summary>
		/// Raised on the UI thread once the periods are in the list.
		/// </summary>
		public event EventHandler DatesLoaded;

		public CommissionPeriod(Control parent) {
			DropDownStyle = ComboBoxStyle.DropDownList;
			Parent = parent;
			NameValueCollection fields = new NameValueCollection();
			fields.Add("get_periods", "true");
			Globals.uploadDataAsync(false, false, "stats/commission_periods.php", fields, new Globals.XmlCallBack(onXmlData), true, null);
		}

		private void onXmlData(XmlTextReader xmlReader, object unused) {
			ArrayList starts = new ArrayList();
			ArrayList frequencies = new ArrayList();
			ArrayList units = new ArrayList();
			while (xmlReader.Read()) {
				if (xmlReader.Name == "commission_period" && xmlReader.IsStartElement()) {
					// Start dates are month-day-year text, as the period editor keeps them.
					string[] date = xmlReader.GetAttribute("start_date").Split('-');
					starts.Add(new DateTime(Convert.ToInt32(date[2]), Convert.ToInt32(date[0]), Convert.ToInt32(date[1])));
					frequencies.Add(Convert.ToInt32(xmlReader.GetAttribute("frequency")));
					units.Add(xmlReader.GetAttribute("units"));
				}
			}

			Items.Clear();
			StartDates.Clear();
			EndDates.Clear();
			for (int i = 0; i < starts.Count; i++) {
				DateTime limit = i + 1 < starts.Count ? (DateTime)starts[i + 1] : DateTime.MaxValue;
				DateTime start = (DateTime)starts[i];
				while (start < limit && start <= DateTime.Now) {
					DateTime next = NextStart(start, (int)frequencies[i], (string)units[i]);
					DateTime end = next < limit ? next : limit;
					// Newest first.
					StartDates.Insert(0, start);
					EndDates.Insert(0, end.AddSeconds(-1));
					Items.Insert(0, start.ToShortDateString() + " - " + end.AddDays(-1).ToShortDateString());
					start = next;
				}
			}
			if (Items.Count > 0) {
				SelectedIndex = 0;
			}
			if (DatesLoaded != null) {
				DatesLoaded(this, EventArgs.Empty);
			}
		}

		private static DateTime NextStart(DateTime start, int frequency, string unit) {
			// A frequency below 1 would never move on.
			frequency = Math.Max(frequency, 1);
			switch (unit) {
				case "DAY":
					return start.AddDays(frequency);
				case "WEEK":
					return start.AddDays(7 * frequency);
				case "YEAR":
					return start.AddYears(frequency);
				default:
					return start.AddMonths(frequency);
			}
		}

		/// <summary>
		/// The first moment of the selected period.
		/// </summary>
		public DateTime StartDate {
			get {
				return (DateTime)StartDates[SelectedIndex];
			}
		}

		/// <summary>
		/// The last second of the selected period.
		/// </summary>
		public DateTime EndDate {
			get {
				return (DateTime)EndDates[SelectedIndex];
			}
		}

		/// <summary>
		/// Same index as Items.
		/// </summary>
		private ArrayList StartDates = new ArrayList();
		private ArrayList EndDates = new ArrayList();
	}
}
