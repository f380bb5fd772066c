using System;

namespace SelneRen.UI.DynamicAutocomplete.DatePicker
{
    /// <summary>
    /// A picked range of dates: the day it starts and how long it lasts (one day for a single date).
    /// </summary>
    public class DateSpan
    {
        DateTime startDate;
        TimeSpan timeSpan;

        public DateSpan(DateTime StartDate)
            : this(StartDate, new TimeSpan(1, 0, 0, 0))
        {
        }

        public DateSpan(DateTime StartDate, TimeSpan TimeSpan)
        {
            this.startDate = StartDate;
            this.timeSpan = TimeSpan;
        }

        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
            }
        }

        public TimeSpan TimeSpan
        {
            get
            {
                return timeSpan;
            }
            set
            {
                timeSpan = value;
            }
        }
    }
}
