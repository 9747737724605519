/*
 * Drives the date, time and drop-down popups. It clicks day buttons, sets the time pickers and
 * sends a close request through PopupMenu's non-public HandleClick, then checks the selection, the
 * raised events and the menu's size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElreTec.View;
using Xunit;

namespace Tests
{
    /// <summary>Popups derive from Interfaces.PopupMenu, which joins the build with Program and Form1.</summary>
    public class PopupTests
    {
        static Button Day(DateSelect popup, DateTime date)
        {
            // Day buttons carry their date in Tag; First takes the first button whose Tag equals
            // the date.
            return popup.Controls.OfType<Button>().First(b => b.Tag is DateTime && (DateTime)b.Tag == date);
        }

        [Fact]
        public void DateSelectTicksOnlyAvailableDaysAndHandsBackTheTickedOnes()
        {
            var popup = new DateSelect();
            var d1 = new DateTime(2024, 3, 4);
            var d2 = new DateTime(2024, 3, 5);
            popup.AvailableDates = new List<DateTime> { d1, d2 };
            popup.ResetSelected(d2, false);
            // Trace of the events below: d1 click gives (d1, true), d2 gives (d2, true), the 6
            // March click gives none, and d1 again gives (d1, false). This leaves d2 selected.
            var events = new List<Tuple<DateTime, bool>>();
            popup.OnDateSelected += (d, selected) => events.Add(Tuple.Create(d, selected));
            popup.Show();

            Day(popup, d1).PerformClick();
            Day(popup, d2).PerformClick();
            Day(popup, new DateTime(2024, 3, 6)).PerformClick();   // no measurements that day
            Day(popup, d1).PerformClick();
            popup.Close();

            Assert.Equal(new[] { d2 }, popup.SelectedDates);
            Assert.Equal(new[] { Tuple.Create(d1, true), Tuple.Create(d2, true), Tuple.Create(d1, false) }, events);
            // Clears the selection and reports d2, the one still selected, as unselected.
            popup.ResetSelected(d1, true);
            Assert.Empty(popup.SelectedDates);
            Assert.Equal(Tuple.Create(d2, false), events.Last());
        }

        [Fact]
        public void TimeSelectHandsBackTheChosenPartOfTheDay()
        {
            var popup = new TimeSelect();
            var changes = new List<Tuple<TimeSpan, TimeSpan>>();
            popup.OnTimeChanged += (start, end) => changes.Add(Tuple.Create(start, end));
            var pickers = popup.Controls.OfType<DateTimePicker>().ToList();

            // A new popup covers the whole day, 00:00:00 to 23:59:59.
            Assert.Equal(TimeSpan.Zero, popup.StartTime);
            Assert.Equal(new TimeSpan(23, 59, 59), popup.EndTime);
            // The first picker in Controls order is the start time and the second the end time.
            // Each change raises OnTimeChanged with both times.
            pickers[0].Value = DateTime.Today.AddHours(8);
            pickers[1].Value = DateTime.Today.AddHours(17);

            Assert.Equal(Tuple.Create(TimeSpan.FromHours(8), TimeSpan.FromHours(17)), changes.Last());
            Assert.Equal(TimeSpan.FromHours(8), popup.StartTime);
            Assert.Equal(TimeSpan.FromHours(17), popup.EndTime);
        }

        [Fact]
        public void PopupMenuOpensWithTheMenuAndItsCloseRequestClosesBoth()
        {
            var mdd = new MenuDropDown { Size = new System.Drawing.Size(200, 35) };
            var popup = new TimeSelect();
            mdd.MenuPopup = popup;
            var changes = new List<object>();
            mdd.OnMenuDropDownChange += (item, open) => changes.Add(open);

            // A left click at (5, 5) opens the popup and raises the change event with true.
            ViewControlTests.Raise(mdd, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            bool shown = popup.Visible;
            // Calls the non-public HandleClick(int, object) overload with -1 and null. The asserts
            // show that this hides the popup and reports the menu closed.
            typeof(ElreTec.Interfaces.PopupMenu).GetMethod("HandleClick", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(int), typeof(object) }, null).Invoke(popup, new object[] { -1, null });

            Assert.True(shown);
            Assert.False(popup.Visible);
            Assert.Equal(new object[] { true, false }, changes);
            // Once closed, the menu is back at its 35-pixel height.
            Assert.Equal(35, mdd.Height);
        }
    }
}
