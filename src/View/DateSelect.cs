/*
 * Shows a six-week grid of day buttons for one month, starting on the Monday on or before the 1st,
 * with buttons to step back or forward a month. ShowMonth redraws every button from _month,
 * _available and _selected. It is called after each change to these, so the grid is rebuilt rather
 * than patched. Each button keeps its date in Tag, which the shared click handler passes to
 * ToggleDay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Calendar popup for picking days: a month of day buttons with the days that hold
    /// measurements (AvailableDates) enabled. A click on such a day ticks or unticks it, keeps
    /// SelectedDates in step and raises OnDateSelected(day, ticked).
    /// </summary>
    public class DateSelect : Interfaces.PopupMenu
    {
        /// <summary>
        /// userSelected is true when a day is ticked and false when it is unticked, including the
        /// reports that ResetSelected sends.
        /// </summary>
        public delegate void DateSelected(DateTime date, bool userSelected);
        public event DateSelected OnDateSelected;

        private readonly List<DateTime> _selected = new List<DateTime>();
        private List<DateTime> _available = new List<DateTime>();
        /// <summary>
        /// 42 buttons make six weeks, enough for any month. A 31-day month starting on a Sunday
        /// fills grid cells 6 to 36.
        /// </summary>
        private readonly Button[] _days = new Button[42];
        private readonly Label _monthLabel = new Label();
        /// <summary>
        /// Always the first day of a month at midnight. Because of that, first.AddDays(i) in
        /// ShowMonth yields midnight dates that compare equal to x.Date.
        /// </summary>
        private DateTime _month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        private readonly Font _dayFont = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
        private readonly Font _availableFont = new Font("Arial", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);

        public DateSelect() : base(true)
        {
            ClientSize = new Size(300, 300);
            SetupDropdown();
            Font = _dayFont;

            var previous = new Button { Text = "<", Bounds = new Rectangle(10, 45, 30, 26), FlatStyle = FlatStyle.Flat };
            var next = new Button { Text = ">", Bounds = new Rectangle(260, 45, 30, 26), FlatStyle = FlatStyle.Flat };
            previous.Click += (s, e) => ShowMonth(_month.AddMonths(-1));
            next.Click += (s, e) => ShowMonth(_month.AddMonths(1));
            _monthLabel.Bounds = new Rectangle(45, 45, 210, 26);
            _monthLabel.TextAlign = ContentAlignment.MiddleCenter;
            Controls.AddRange(new Control[] { previous, next, _monthLabel });

            var names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            // AbbreviatedDayNames starts with Sunday, so (col + 1) % 7 puts Monday in column 0 and
            // Sunday in column 6, matching the grid.
            for (int col = 0; col < 7; col++)
                Controls.Add(new Label { Text = names[(col + 1) % 7], Bounds = new Rectangle(10 + col * 40, 78, 40, 20), TextAlign = ContentAlignment.MiddleCenter });
            for (int i = 0; i < _days.Length; i++)
            {
                // Button i sits in column i % 7 and week row i / 7. For example, i = 9 is the
                // Wednesday of the second row, at x 90, y 132.
                var day = new Button { Bounds = new Rectangle(10 + i % 7 * 40, 100 + i / 7 * 32, 38, 30), FlatStyle = FlatStyle.Flat };
                day.FlatAppearance.BorderSize = 0;
                day.Click += (s, e) => ToggleDay((DateTime)((Button)s).Tag);
                _days[i] = day;
                Controls.Add(day);
            }
            ShowMonth(_month);
        }

        /// <summary>The days that can be picked.</summary>
        public List<DateTime> AvailableDates
        {
            get { return _available; }
            // A null list is taken as empty. The grid is redrawn so the enabled days follow the
            // new list.
            set { _available = value ?? new List<DateTime>(); ShowMonth(_month); }
        }

        /// <summary>The ticked days, in the order they were ticked.</summary>
        public List<DateTime> SelectedDates
        {
            get { return _selected; }
        }

        /// <summary>
        /// Unticks every day (reporting each with OnDateSelected(day, false) when sendEvent) and
        /// shows the month of date.
        /// </summary>
        public void ResetSelected(DateTime date, bool sendEvent)
        {
            // The days are copied before clearing, so each can still be reported as unticked after
            // the grid is redrawn.
            var unticked = _selected.ToList();
            _selected.Clear();
            ShowMonth(new DateTime(date.Year, date.Month, 1));
            if (sendEvent)
                foreach (var d in unticked)
                    OnDateSelected?.Invoke(d, false);
        }

        private void ToggleDay(DateTime date)
        {
            // Available entries are compared by their date part, so an entry stamped 14:05 still
            // makes that day clickable.
            if (!_available.Any(x => x.Date == date))
                return;
            // Remove returns true when the day was ticked, so tick becomes false and the day is
            // unticked. Otherwise the day is appended, which keeps SelectedDates in tick order.
            bool tick = !_selected.Remove(date);
            if (tick)
                _selected.Add(date);
            ShowMonth(_month);
            OnDateSelected?.Invoke(date, tick);
        }

        /// <summary>Lays the month out Monday first: available days enabled, ticked days green.</summary>
        private void ShowMonth(DateTime month)
        {
            _month = month;
            _monthLabel.Text = month.ToString("MMMM yyyy");
            // DayOfWeek is 0 for Sunday, so (DayOfWeek + 6) % 7 gives 0 for Monday up to 6 for
            // Sunday. A month starting on a Thursday (4) therefore steps back 3 days.
            var first = month.AddDays(-(((int)month.DayOfWeek + 6) % 7));
            for (int i = 0; i < _days.Length; i++)
            {
                var date = first.AddDays(i);
                bool selected = _selected.Contains(date);
                var day = _days[i];
                day.Tag = date;
                day.Text = date.Day.ToString();
                day.Enabled = _available.Any(x => x.Date == date);
                day.Font = day.Enabled ? _availableFont : _dayFont;
                day.BackColor = selected ? Color.FromArgb(0, 164, 60) : Color.White;
                // Ticked days show white on green. Days of the neighbouring months are grey and
                // days of the shown month black, although available neighbouring days can still be
                // ticked.
                day.ForeColor = selected ? Color.White : date.Month == month.Month ? Color.Black : Color.Gray;
            }
        }
    }
}
