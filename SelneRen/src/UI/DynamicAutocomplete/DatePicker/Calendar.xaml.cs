using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ShellLib;

namespace SelneRen.UI.DynamicAutocomplete.DatePicker
{
    /// <summary>
    /// Interaction logic for Calendar.xaml
    /// </summary>
    public partial class Calendar : UserControl
    {
        /// <summary>
        /// Holds the selected start date and, in Week and Month styles, the span length; navigation
        /// and clicks replace or shift it, and every redraw reads from it.
        /// </summary>
        DateSpan currSelection;
        DatePickerStyles datePickerStyle;
        /// <summary>
        /// Nothing in this class reads or writes this cache; styles are looked up again on every
        /// redraw.
        /// </summary>
        Dictionary<string, Style> getDateStyleCache = new Dictionary<string, Style>();
        /// <summary>
        /// Maps each day label to the date or week it stands for; cleared and refilled on every
        /// redraw, so a label is only clickable after a full fill.
        /// </summary>
        Dictionary<Label, DateSpan> DateSpanLookup = new Dictionary<Label, DateSpan>();
        /// <summary>
        /// Indexed as labels[row][col]; row 0 holds the weekday headings, rows 1 to 6 hold days.
        /// </summary>
        List<List<Label>> labels = new List<List<Label>>();

        #region Initialization
        public Calendar()
        {
            InitializeComponent();

            // The time of day is dropped so the selection starts at midnight.
            DateTime controlCreateTime = DateTime.Now;
            DateTime displayDateTime = new DateTime(controlCreateTime.Year, controlCreateTime.Month, controlCreateTime.Day);

            this.currSelection = new DateSpan(displayDateTime);
            // Setting the property rather than the field runs the layout build and the first draw.
            this.DatePickerStyle = DatePickerStyles.Date;
        }

        /// <summary>
        /// Maps a weekday to its grid column with Sunday in column 0, matching the "Su".."Sa"
        /// headings; for example Wednesday gives 3, so three days of the previous month lead the
        /// first row.
        /// </summary>
        int getDayOfWeekOffset(DayOfWeek dow)
        {
            int offset;

            switch (dow)
            {
                case DayOfWeek.Monday:
                    offset = 1;
                    break;

                case DayOfWeek.Tuesday:
                    offset = 2;
                    break;

                case DayOfWeek.Wednesday:
                    offset = 3;
                    break;

                case DayOfWeek.Thursday:
                    offset = 4;
                    break;

                case DayOfWeek.Friday:
                    offset = 5;
                    break;

                case DayOfWeek.Saturday:
                    offset = 6;
                    break;

                case DayOfWeek.Sunday:
                    offset = 0;
                    break;

                default:
                    offset = 0;
                    break;
            }

            return offset;
        }

        /// <summary>
        /// Not wired to any button in the markup; like the other navigation handlers, it acts only
        /// in Date style.
        /// </summary>
        void PrevYearClicked(object sender, RoutedEventArgs e)
        {
            switch (this.DatePickerStyle)
            {
                case DatePickerStyles.Date:
                    //update the selected DateSpan to represent the new, decremented year
                    this.currSelection.StartDate = this.currSelection.StartDate.AddYears(-1);
                    UpdateDateDisplay();
                    break;

                default:
                    break;
            }
        }
        void PrevMonthClicked(object sender, RoutedEventArgs e)
        {
            switch (this.DatePickerStyle)
            {
                case DatePickerStyles.Date:
                    //update the selected DateSpan to represent the new, decremented month
                    this.currSelection.StartDate = this.currSelection.StartDate.AddMonths(-1);
                    UpdateDateDisplay();
                    break;

                default:
                    break;
            }
        }

        void NextYearClicked(object sender, RoutedEventArgs e)
        {
            switch (this.DatePickerStyle)
            {
                case DatePickerStyles.Date:
                    //update the selected DateSpan to represent the new, incremented year
                    this.currSelection.StartDate = this.currSelection.StartDate.AddYears(1);
                    UpdateDateDisplay();
                    break;

                default:
                    break;
            }
        }
        void NextMonthClicked(object sender, RoutedEventArgs e)
        {
            switch (this.DatePickerStyle)
            {
                case DatePickerStyles.Date:
                    //update the selected DateSpan to represent the new, incremented month
                    this.currSelection.StartDate = this.currSelection.StartDate.AddMonths(1);
                    UpdateDateDisplay();
                    break;

                default:
                    break;
            }
        }

        //displays the passed month on this instance of the calendar
        void UpdateDateDisplay()
        {
            switch (this.DatePickerStyle)
            {
                //draw the calendar to fit in a single date picker box, with no possibility of date-range selection
                case DatePickerStyles.Date:
                    // Must be cleared before refilling, because Dictionary.Add throws on a label
                    // that is already a key.
                    this.DateSpanLookup.Clear();

                    //grab the stored values for the various stylings: up top, we DON'T support dynamic changing of styles

                    Style WeekHeading = null;
                    Style Weekend = null;
                    Style Weekday = null;

                    try
                    {
                        WeekHeading = (Style)this.PickerGrid.FindResource("WeekHeading");
                        Weekend = (Style)this.PickerGrid.FindResource("Weekend");
                        Weekday = (Style)this.PickerGrid.FindResource("Weekday");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Unable to find headingstyle");
                        return;
                    }

                    string[] weekHeadings = new string[] { "Su", "Mo", "Tu", "We", "Th", "Fr", "Sa" };

                    //if we haven't already created the days for this instance of the calendar, do so now
                    if (this.PickerGrid.RowDefinitions.Count == 0)
                    {
                        //clear the grid and clear the lookup list
                        this.PickerGrid.RowDefinitions.Clear();
                        this.PickerGrid.ColumnDefinitions.Clear();
                        this.PickerGrid.Children.Clear();
                        this.labels.Clear();

                        //definitions for how big the grid is going to be: it is now assumed,
                        //and will always be, that we are going to provide a 6x7 cell layout for date visuals
                        const int colCount = 7;
                        const int rowCount = 7;

                        //build the needed number of rows, and add them to the grid
                        while (this.PickerGrid.RowDefinitions.Count < rowCount)
                        {
                            RowDefinition dynamicRowDef = new RowDefinition();
                            dynamicRowDef.Height = new GridLength(27, GridUnitType.Pixel);
                            this.PickerGrid.RowDefinitions.Add(dynamicRowDef);
                        }

                        //build the needed number of columns, and add them to the grid
                        while (this.PickerGrid.ColumnDefinitions.Count < colCount)
                        {
                            ColumnDefinition dynamicColDef = new ColumnDefinition();
                            dynamicColDef.Width = new GridLength(32, GridUnitType.Pixel);
                            this.PickerGrid.ColumnDefinitions.Add(dynamicColDef);
                        }

                        //with the rows and columns all dynamically built, adding children should be easy:

                        for (int currRow = 0; currRow < this.PickerGrid.RowDefinitions.Count; currRow++)
                        {
                            List<Label> rowList = new List<Label>();

                            for (int currCol = 0; currCol < this.PickerGrid.ColumnDefinitions.Count; currCol++)
                            {
                                Label dynamicLabel = new Label();
                                rowList.Add(dynamicLabel);
                                dynamicLabel.Name = "date_" + currRow.ToString() + "_" + currCol.ToString();

                                //set attached properties for column and row for the label we have created
                                dynamicLabel.SetValue(Grid.RowProperty, currRow);
                                dynamicLabel.SetValue(Grid.ColumnProperty, currCol);

                                // Only the heading row gets text here; day numbers are written on
                                // each redraw below.
                                if (currRow == 0) //if this is a weekday heading, 
                                {
                                    dynamicLabel.Content = weekHeadings[currCol];
                                    dynamicLabel.Style = WeekHeading;
                                }
                                else
                                {
                                    if (currCol == 0 || currCol == 6)
                                    {
                                        dynamicLabel.Style = Weekend;
                                    }
                                    else
                                    {
                                        dynamicLabel.Style = Weekday;
                                    }
                                }

                                //wire-in our generic event handlers
                                dynamicLabel.MouseLeftButtonDown += new MouseButtonEventHandler(DateLabelClicked);

                                //finally, add the label
                                this.PickerGrid.Children.Add(dynamicLabel);
                            }

                            this.labels.Add(rowList);
                        }
                    }

                    //show the year, and select the correct item in the month dropdown
                    this.YearDisplay.Text = this.currSelection.StartDate.Year.ToString();
                    // This assignment raises MonthSelector_SelectionChanged, which returns early
                    // because the month already matches.
                    this.MonthSelector.SelectedIndex = this.currSelection.StartDate.Month - 1;

                    //again, due to the dynamic way we use these labels, we need to
                    //construct our individual values from an enumeration which is still somewhat complex:

                    //four things have to be enumerated:

                    //1: row/column where the first day of the month falls, or if it falls at the very 
                    //   beginning of the file, the last few days of the previous month
                    //2: for columns before the 1st, we need to get the number of hte day, and the italics
                    //3: from that point, go until however many days are in the month + the column it started at is reached
                    //4: from the first digit which does not go to the day after the calendar ends, run to the very end of the 
                    //   cells, incrementing the day-number, with italics

                    //OPTION "4" above is never ideal: blank rows should still show days, for consistency, so we ALWAYS need to use option 5

                    //5. if a column after all of the months is non-blank, run until you reach column "3", then run per option4

                    //color scheme declarations worth noting here
                    Brush currMonthBrush = Brushes.Black;
                    Brush offMonthBrush = Brushes.LightGray;

                    //first, get the initial starting point: where does this month start: it technically
                    //starts at the beginning of week in which it falls: we calculate this beginning of week, or move "back", by following this series of steps:
                    //  subtract the date.
                    //  add one day
                    //  add enough days to offset back to previous sunday

                    DateTime proposedStartDate = this.currSelection.StartDate.AddDays(-this.currSelection.StartDate.Day + 1);

                    //find DayOfWeek offset for ProposedStartDate
                    int firstDayColumn = getDayOfWeekOffset(proposedStartDate.DayOfWeek);

                    // Steps back to the Sunday that opens the first row; if the 1st is a Sunday
                    // the offset is 0 and no earlier days are shown.
                    proposedStartDate = proposedStartDate.AddDays(-firstDayColumn);

                    // Fills only the leading cells of row 1 with the previous month's trailing
                    // days, in grey.
                    for (int currCol = 0; currCol < firstDayColumn; currCol++)
                    {
                        Label currDateIndicator = this.labels[1][currCol];
                        currDateIndicator.Content = proposedStartDate.Day;
                        this.DateSpanLookup.Add(currDateIndicator, new DateSpan(proposedStartDate));
                        currDateIndicator.FontWeight = FontWeights.Normal;
                        if (currCol == 0 || currCol == 6)
                        {
                            currDateIndicator.Style = Weekend;
                        }
                        else
                        {
                            currDateIndicator.Style = Weekday;
                        }
                        currDateIndicator.Foreground = offMonthBrush;

                        proposedStartDate = proposedStartDate.AddDays(1);
                    }


                    int startCol = firstDayColumn;
                    // By now proposedStartDate is the 1st of the selected month again, so this
                    // gives that month's length.
                    int monthTotalDayCount = System.DateTime.DaysInMonth(proposedStartDate.Year, proposedStartDate.Month);
                    int fillRow = 1;

                    //write the days of the current month
                    for (int currDayCount = 1; fillRow < this.PickerGrid.RowDefinitions.Count && currDayCount <= monthTotalDayCount; fillRow++)
                    {
                        for (; startCol < this.PickerGrid.ColumnDefinitions.Count && currDayCount <= monthTotalDayCount; startCol++)
                        {
                            Label currDateIndicator = this.labels[fillRow][startCol];
                            currDateIndicator.Foreground = currMonthBrush;
                            this.DateSpanLookup.Add(currDateIndicator, new DateSpan(proposedStartDate));
                            currDateIndicator.Content = proposedStartDate.Day;

                            // Compares only the day number; every drawn date of this month is in
                            // the selected month, so this marks the selected day.
                            if (this.currSelection.StartDate.Day == proposedStartDate.Day)
                            {
                                currDateIndicator.Style = (Style)this.PickerGrid.FindResource("CurrSelection");
                            }
                            else if (startCol == 0 || startCol == 6)
                            {
                                currDateIndicator.Style = Weekend;
                            }
                            else
                            {
                                currDateIndicator.Style = Weekday;
                            }

                            proposedStartDate = proposedStartDate.AddDays(1);
                            currDayCount++;
                        }

                        // Breaks before fillRow++ so the trailing fill starts on the same row as
                        // the last day of the month.
                        if (currDayCount > monthTotalDayCount)
                        {
                            break;
                        }

                        // Every row after the first starts at Sunday.
                        startCol = 0;
                    }

                    //fill the rest of the grid, from where the month ended, with the days of the following month
                    for (; fillRow < this.PickerGrid.RowDefinitions.Count; fillRow++)
                    {
                        for (; startCol < this.PickerGrid.ColumnDefinitions.Count; startCol++)
                        {
                            Label currDateIndicator = this.labels[fillRow][startCol];
                            currDateIndicator.Content = proposedStartDate.Day;
                            this.DateSpanLookup.Add(currDateIndicator, new DateSpan(proposedStartDate));

                            if (startCol == 0 || startCol == 6)
                            {
                                currDateIndicator.Style = Weekend;
                            }
                            else
                            {
                                currDateIndicator.Style = Weekday;
                            }

                            currDateIndicator.FontWeight = FontWeights.Normal;
                            currDateIndicator.Foreground = offMonthBrush;
                            proposedStartDate = proposedStartDate.AddDays(1);
                        }

                        startCol = 0;
                    }
                    break;

                case DatePickerStyles.Week:
                    this.DateSpanLookup.Clear();

                    //grab the stored values for the various stylings: up top, we DON'T support dynamic changing of styles

                    Style WeekHeading1 = null;
                    Style Weekend1 = null;
                    Style Weekday1 = null;

                    try
                    {
                        WeekHeading1 = (Style)this.PickerGrid.FindResource("WeekHeading");
                        Weekend1 = (Style)this.PickerGrid.FindResource("Weekend");
                        Weekday1 = (Style)this.PickerGrid.FindResource("Weekday");
                        // Fetched only so a missing template is caught here; the value is not used
                        // later.
                        ControlTemplate WeekSelection = (ControlTemplate)this.PickerGrid.FindResource("WeekSelection");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Unable to find headingstyle");
                        return;
                    }

                    string[] weekHeadings2 = new string[] { "Su", "Mo", "Tu", "We", "Th", "Fr", "Sa" };

                    //definitions for how big the grid is going to be
                    const int colCount2 = 7;
                    const int rowCount2 = 7;

                    //if we haven't already created the days for this instance of the calendar, do so now
                    if (this.PickerGrid.RowDefinitions.Count == 0)
                    {
                        //clear the grid and clear the lookup list
                        this.PickerGrid.RowDefinitions.Clear();
                        this.PickerGrid.ColumnDefinitions.Clear();
                        this.PickerGrid.Children.Clear();
                        this.labels.Clear();

                        //build the needed number of rows, and add them to the grid
                        while (this.PickerGrid.RowDefinitions.Count < rowCount2)
                        {
                            RowDefinition dynamicRowDef = new RowDefinition();
                            dynamicRowDef.Height = new GridLength(27, GridUnitType.Pixel);
                            this.PickerGrid.RowDefinitions.Add(dynamicRowDef);
                        }

                        for (int currRow = 0; currRow < rowCount2; currRow++)
                        {
                            List<Label> rowList = new List<Label>();
                            // In Week style each row is a nested Grid, and the labels are placed
                            // only by column inside it.
                            Grid currRowGrid = new Grid();
                            currRowGrid.SetValue(Grid.RowProperty, currRow);

                            //build the needed number of columns, and add them to the grid
                            while (currRowGrid.ColumnDefinitions.Count < colCount2)
                            {
                                ColumnDefinition dynamicColDef = new ColumnDefinition();
                                dynamicColDef.Width = new GridLength(32, GridUnitType.Pixel);
                                currRowGrid.ColumnDefinitions.Add(dynamicColDef);
                            }

                            for (int currCol = 0; currCol < colCount2; currCol++)
                            {
                                Label dynamicLabel = new Label();
                                rowList.Add(dynamicLabel);
                                dynamicLabel.Name = "date_" + currRow.ToString() + "_" + currCol.ToString();

                                //set attached properties for column and row for the label we have created
                                dynamicLabel.SetValue(Grid.ColumnProperty, currCol);

                                if (currRow == 0) //if this is a weekday heading, 
                                {
                                    dynamicLabel.Content = weekHeadings2[currCol];
                                    dynamicLabel.Style = WeekHeading1;
                                }
                                else
                                {
                                    if (currCol == 0 || currCol == 6)
                                    {
                                        dynamicLabel.Style = Weekend1;
                                    }
                                    else
                                    {
                                        dynamicLabel.Style = Weekday1;
                                    }
                                }

                                //wire-in our generic event handlers
                                dynamicLabel.MouseLeftButtonDown += new MouseButtonEventHandler(DateLabelClicked);

                                //finally, add the label
                                currRowGrid.Children.Add(dynamicLabel);
                            }

                            this.labels.Add(rowList);
                            this.PickerGrid.Children.Add(currRowGrid);
                        }
                    }

                    
                    //show the year, and select the correct item in the month dropdown
                    this.YearDisplay.Text = this.currSelection.StartDate.Year.ToString();
                    this.MonthSelector.SelectedIndex = this.currSelection.StartDate.Month - 1;


                    //color scheme declarations worth noting here
                    Brush currMonthBrush2 = Brushes.Black;
                    Brush offMonthBrush2 = Brushes.LightGray;

                    //first, get the initial starting point: where does this month start: it technically
                    //starts at the beginning of week in which it falls: we calculate this beginning of week, or move "back", by following this series of steps:
                    //  subtract the date.
                    //  add one day
                    //  add enough days to offset back to previous sunday

                    DateTime proposedStartDate2 = this.currSelection.StartDate.AddDays(-this.currSelection.StartDate.Day + 1);

                    //find DayOfWeek offset for ProposedStartDate
                    int firstDayColumn2 = getDayOfWeekOffset(proposedStartDate2.DayOfWeek);

                    proposedStartDate2 = proposedStartDate2.AddDays(-firstDayColumn2);

                    //while writing the numbers in the calendar, write the whole date-range information into the dictionary row as well, to make identifying the prospective show range easier

                    DateTime rowWeekStart = proposedStartDate2;
                    TimeSpan OneWeekTimeSpan = new TimeSpan(7, 0, 0, 0);

                    //whether or not the current set of labels defines the currently-selected date-span
                    bool IsSelection = false;

                    if (this.currSelection.StartDate.Day == proposedStartDate2.Day)
                    {
                        IsSelection = true;
                    }

                    // Leading cells of row 1 share the week that starts on the Sunday before the
                    // 1st.
                    for (int currCol = 0; currCol < firstDayColumn2; currCol++)
                    {
                        Label currDateIndicator = this.labels[1][currCol];
                        currDateIndicator.Content = proposedStartDate2.Day;
                        this.DateSpanLookup.Add(currDateIndicator, new DateSpan( rowWeekStart, OneWeekTimeSpan));
                        currDateIndicator.FontWeight = FontWeights.Normal;
                        if (currCol == 0 || currCol == 6)
                        {
                            currDateIndicator.Style = Weekend1;
                        }
                        else
                        {
                            currDateIndicator.Style = Weekday1;
                        }
                        currDateIndicator.Foreground = offMonthBrush2;

                        proposedStartDate2 = proposedStartDate2.AddDays(1);
                    }


                    int startCol2 = firstDayColumn2;
                    int monthTotalDayCount2 = System.DateTime.DaysInMonth(proposedStartDate2.Year, proposedStartDate2.Month);
                    int fillRow2 = 1;

                    //write the days of the current month
                    for (int currDayCount = 1; fillRow2 < this.PickerGrid.RowDefinitions.Count && currDayCount <= monthTotalDayCount2; fillRow2++)
                    {
                        // Because the setter rewinds the selection to a Sunday, a row is
                        // highlighted when its first date is the selected start date.
                        if (this.currSelection.StartDate == proposedStartDate2)
                        {
                            IsSelection = true;
                        }
                        else
                        {
                            IsSelection = false;
                        }

                        //if we're writing a new row, hold onto the new current date for the DateSpan
                        if (startCol2 == 0)
                        {
                            rowWeekStart = proposedStartDate2;
                        }

                        for (; startCol2 < colCount2 && currDayCount <= monthTotalDayCount2; startCol2++)
                        {
                            Label currDateIndicator = this.labels[fillRow2][startCol2];
                            currDateIndicator.Foreground = currMonthBrush2;
                            this.DateSpanLookup.Add(currDateIndicator, new DateSpan(rowWeekStart, OneWeekTimeSpan));
                            currDateIndicator.Content = proposedStartDate2.Day;

                            if (IsSelection)
                            {
                                currDateIndicator.Style = (Style)this.PickerGrid.FindResource("CurrSelection");
                            }
                            else if (startCol2 == 0 || startCol2 == 6)
                            {
                                currDateIndicator.Style = Weekend1;
                            }
                            else
                            {
                                currDateIndicator.Style = Weekday1;
                            }

                            proposedStartDate2 = proposedStartDate2.AddDays(1);
                            currDayCount++;
                        }

                        // Breaks before the row advances, so the trailing fill keeps this row's
                        // week start for the remaining cells.
                        if (currDayCount > monthTotalDayCount2)
                        {
                            break;
                        }

                        startCol2 = 0;
                    }

                    //fill the rest of the grid, from where the month ended, with the days of the following month
                    for (; fillRow2 < this.PickerGrid.RowDefinitions.Count; fillRow2++)
                    {
                        // Only a new row starts a new week; a partly filled row keeps its week
                        // start and its highlight flag.
                        if (startCol2 == 0)
                        {
                            //the "start date" for this item in this next row shall henceforth occur on the first column
                            rowWeekStart = proposedStartDate2;

                            //if this row defines the current date span of week
                            if (this.currSelection.StartDate == proposedStartDate2)
                            {
                                IsSelection = true;
                            }
                            else
                            {
                                IsSelection = false;
                            }
                        }

                        for (; startCol2 < colCount2; startCol2++)
                        {
                            Label currDateIndicator = this.labels[fillRow2][startCol2];
                            currDateIndicator.Content = proposedStartDate2.Day;
                            this.DateSpanLookup.Add(currDateIndicator, new DateSpan(rowWeekStart, OneWeekTimeSpan));

                            if (IsSelection)
                            {
                                currDateIndicator.Style = (Style)this.PickerGrid.FindResource("CurrSelection");
                            }
                            else if (startCol2 == 0 || startCol2 == 6)
                            {
                                currDateIndicator.Style = Weekend1;
                            }
                            else
                            {
                                currDateIndicator.Style = Weekday1;
                            }

                            currDateIndicator.FontWeight = FontWeights.Normal;
                            currDateIndicator.Foreground = offMonthBrush2;
                            proposedStartDate2 = proposedStartDate2.AddDays(1);
                        }

                        startCol2 = 0;
                    }

                    break;

                case DatePickerStyles.Month:
                    break;

                default:
                    break;
            }
        }

        private void DateLabelClicked(object sender, RoutedEventArgs e)
        {
            //let.. em.. Just throw it on the floor if we find we're in some internal state where this doesn't work:
            //the event handler should never be wired
            if (sender is Label && this.DateSpanLookup.ContainsKey(sender as Label))
            {
                // The lookup's DateSpan becomes the selection itself, so later navigation moves
                // the start date of the object stored for that label.
                currSelection = this.DateSpanLookup[sender as Label];
                UpdateDateDisplay();
            }
        }

        #endregion

        #region DatePickerStyles Enumeration and Property Setting

        public enum DatePickerStyles
        {
            Date,
            Week,
            Month
        }

        /// <summary>
        /// Setting this changes the selection's span, rebuilds the grid and redraws; in Month style
        /// nothing is drawn.
        /// </summary>
        public DatePickerStyles DatePickerStyle
        {
            get
            {
                return datePickerStyle;
            }
            set
            {
                datePickerStyle = value;

                //set the timespan for the highlighted column

                switch (datePickerStyle)
                {
                    case DatePickerStyles.Month:

                        //handle "Month" by creating a datespan with the month's number of days, from the beginning
                        int totalDayCount = DateTime.DaysInMonth(this.currSelection.StartDate.Year, this.currSelection.StartDate.Month);

                        this.currSelection.StartDate = new DateTime(this.currSelection.StartDate.Year, this.currSelection.StartDate.Month, 1);
                        currSelection.TimeSpan = new TimeSpan(totalDayCount, 0, 0, 0);

                        break;

                    case DatePickerStyles.Week:

                        this.currSelection.TimeSpan = new TimeSpan(7, 0, 0, 0);

                        //find what the currently-selected value's day of week is, and "rewind" the start date to the beginning of that week
                        while (this.currSelection.StartDate.DayOfWeek != DayOfWeek.Sunday)
                        {
                            this.currSelection.StartDate = this.currSelection.StartDate.AddDays(-1);
                        }

                        break;

                    case DatePickerStyles.Date:
                        break;
                }


                //wipe-out all cached data for the current control, so it can be recreated in the new style
                this.PickerGrid.RowDefinitions.Clear();
                this.PickerGrid.ColumnDefinitions.Clear();
                this.PickerGrid.Children.Clear();

                UpdateDateDisplay();
            }
        }

        #endregion

        private void MonthSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The constructor's InitializeComponent runs before currSelection is set, and the
            // selection may already match after a redraw; both cases are skipped here.
            if (this.currSelection != null && this.MonthSelector.SelectedIndex != -1 &&
                 this.currSelection.StartDate.Month != this.MonthSelector.SelectedIndex + 1)
            {
                // Moves by the difference in months rather than setting the month, so the day is
                // clamped the way AddMonths does it; for example 31 January picked as April
                // becomes 30 April.
                this.currSelection.StartDate = this.currSelection.StartDate.AddMonths(this.MonthSelector.SelectedIndex + 1 - this.currSelection.StartDate.Month);
                UpdateDateDisplay();
            }
        }

        private void YearDisplay_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Waits for four characters so partial typing such as "20" does not jump to year 20.
            if (this.currSelection != null && 
                this.YearDisplay.Text.Length == 4 && 
                Globals.IsNumeric(this.YearDisplay.Text, false, false))
            {
                try
                {
                    Int32 newYear = Convert.ToInt32(this.YearDisplay.Text);

                    if (this.currSelection.StartDate.Year != newYear)
                    {
                        // AddYears clamps 29 February to 28 February when the new year is not a
                        // leap year.
                        this.currSelection.StartDate = this.currSelection.StartDate.AddYears(newYear - this.currSelection.StartDate.Year);
                        UpdateDateDisplay();
                    }
                }
                catch (Exception ex)
                {
                    Globals.HandleUnexpectedError(ex, "Incorrect year format");
                }
            }
        }
    }
}
