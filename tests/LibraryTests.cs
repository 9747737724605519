using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ElreTec;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Takes a page's handlers off the program's static events, so a page a test is done with
        /// is not called by the tests after it.
        /// </summary>
        internal static void Unsubscribe(object page, Type owner)
        {
            foreach (EventInfo ev in owner.GetEvents(BindingFlags.Public | BindingFlags.Static))
            {
                var handlers = (Delegate)owner.GetField(ev.Name, BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
                foreach (Delegate d in handlers?.GetInvocationList() ?? new Delegate[0])
                {
                    if (d.Target == page)
                        ev.RemoveEventHandler(null, d);
                }
            }
        }

        internal static T Field<T>(object page, string name)
        {
            return (T)page.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        }

        internal static void PumpUntil(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>
        /// The library page: a device is ticked, of its days with data two are picked (the day
        /// between them has none and cannot be picked), the hours 08:00 to 09:00 are set and
        /// "Show..." loads them from the database into the chart, which exports them as CSV; shown
        /// as hours (with the statistics of the hours) and as days, it exports each view as it
        /// shows it.
        /// </summary>
        [Fact]
        public void LibraryLoadsTheChosenHoursOfTheChosenDaysIntoTheChartAndExportsThemToCsv()
        {
            var db = Common.MeasurementDatabase;
            db.RemoveDevice("Library meter", 9102);
            db.AddDevice("Library meter", 9102);
            var stored = new Library.DeviceMeasurements { Id = "9102", Name = "Library meter" };
            foreach (var day in new[] { new DateTime(2024, 3, 4), new DateTime(2024, 3, 6) })
            {
                for (int m = 0; m < 24 * 60; m += 10)
                {
                    stored.MeasurementsFromType(Common.Measurement.leq1min).Add(day.AddMinutes(m).ToOADate(), 40 + m / 60);
                    stored.MeasurementsFromType(Common.Measurement.leq60min).Add(day.AddMinutes(m).ToOADate(), 40 + day.Day);
                    // One minute of 4 March 08:30 with two peaks above 105 dB, one of them above 110 dB.
                    bool loud = day.Day == 4 && m == 510;
                    stored.MeasurementsFromType(Common.Measurement.LCpeak).Add(day.AddMinutes(m).ToOADate(), loud ? 112 : 90);
                    stored.MeasurementsFromType(Common.Measurement.peaksAbove105).Add(day.AddMinutes(m).ToOADate(), loud ? 2 : 0);
                    stored.MeasurementsFromType(Common.Measurement.peaksAbove110).Add(day.AddMinutes(m).ToOADate(), loud ? 1 : 0);
                }
            }
            db.AddSlowMeasurements(new List<Library.DeviceMeasurements> { stored });

            var page = new LibrarySelect();
            var handle = page.Handle;
            page.IsActive = true;
            var chart = Field<LibraryChart>(page, "libraryChart1");
            var data = Field<RealTimeData>(chart, "realTimeData1");
            string csv = Path.GetTempFileName();
            var written = new ManualResetEventSlim();
            bool writing = false;
            ProgressIndicator.StringCallback onAction = a => writing = a == "Writing data to CSV file..." || a == "Exporting current view to CSV file...";
            ProgressIndicator.ProgressCallback onProgress = p => { if (writing && p == 100) written.Set(); };
            try
            {
                Library.DevicesMeasurements.Clear();
                var devices = Field<SelectDevices>(page, "_selectDevices");
                var dates = Field<DateSelect>(page, "_selectStartDate");
                Field<FlowLayoutPanel>(devices, "flowLayoutPanel1").Controls.OfType<CheckBox>()
                    .Single(c => ((Library.KnownLibraryDevice)c.Tag).UniqueId == "9102").Checked = true;
                PumpUntil(() => dates.AvailableDates.Count == 2);
                foreach (int day in new[] { 4, 5, 6 })
                {
                    var button = dates.Controls.OfType<Button>().Single(b => b.Tag is DateTime d && d == new DateTime(2024, 3, day));
                    ViewControlTests.Raise(button, "OnClick", EventArgs.Empty);
                }
                Assert.Equal(new[] { new DateTime(2024, 3, 4), new DateTime(2024, 3, 6) }, dates.SelectedDates);
                var times = Field<TimeSelect>(page, "_selectTime").Controls.OfType<DateTimePicker>().ToList();
                times[0].Value = DateTime.Today.AddHours(8);
                times[1].Value = DateTime.Today.AddHours(9);

                ViewControlTests.Raise(Field<Button>(page, "btnLoad"), "OnClick", EventArgs.Empty);
                PumpUntil(() => chart.AreAnySeriesLoaded());
                Assert.True(Field<Button>(page, "btnReport").Enabled);
                var loaded = Library.DevicesMeasurements.Single(d => d.Id == "9102").MeasurementsFromType(Common.Measurement.leq1min).Xvalues.Select(DateTime.FromOADate).ToList();
                Assert.Equal(14, loaded.Count);
                Assert.All(loaded, t => Assert.InRange(t.TimeOfDay, new TimeSpan(8, 0, 0), new TimeSpan(9, 0, 0)));
                // The statistics count the peaks of the counters.
                PumpUntil(() => Field<TextBox>(Field<Peaks>(chart, "_peaks"), "txtP1").Text == "2" && Field<TextBox>(Field<Peaks>(chart, "_peaks"), "txtP2").Text == "1");

                ProgressIndicator.OnDescriptionCallback += onAction;
                ProgressIndicator.OnProgressCallback += onProgress;
                data.SaveAllToCsv(csv);
                Assert.True(written.Wait(30000));
                var lines = File.ReadAllLines(csv);
                Assert.Equal("Date;Time;Library meter[LAeq,1min];", lines[0]);
                Assert.Equal(15, lines.Length);
                Assert.Equal("2024-03-04;08:00:00;48.0;", lines[1]);
                Assert.Equal("2024-03-06;09:00:00;49.0;", lines[14]);

                // "Show as: Hours" shows each day's LAeq,1h hour by hour, "Show as: Days" the LAeq
                // of each day; each view exports what it shows.
                string sep = ElreTec.Controller.Helpers.GetCulture().TextInfo.ListSeparator;
                var showAs = Field<MenuDropDown>(chart, "mddShowAs");
                var hours = Field<List<Library.DayData>>(data, "_hoursSummaries");
                showAs.SelectMenuItem(RealTimeData.ViewType.Day);
                // Its chart statistics take the LAeq,1h from the switch on, so they are computed
                // from the values shown.
                var peaks = Field<Peaks>(chart, "_peaks");
                Assert.Equal("LAeq,1h,max", Field<Label>(peaks, "lblMax").Text);
                PumpUntil(() => hours.Count == 2);
                PumpUntil(() => Field<TextBox>(peaks, "txtMin").Text == 44.0.ToString("0.0") && Field<TextBox>(peaks, "txtMax").Text == 46.0.ToString("0.0"));
                written.Reset();
                data.SaveAllToCsv(csv);
                Assert.True(written.Wait(30000));
                lines = File.ReadAllLines(csv);
                Assert.Equal("Date" + sep + "Library meter[LAeq,1h]" + sep, lines[0]);
                // Every hour from 4 March 00:00 to 7 March 00:00; values in the chosen hours only.
                Assert.Equal(74, lines.Length);
                Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0) + sep + 44.0.ToString("0.0") + sep, lines[9]);
                Assert.Equal(new DateTime(2024, 3, 6, 9, 0, 0) + sep + 46.0.ToString("0.0") + sep, lines[58]);
                Assert.Equal(4, lines.Count(l => !l.EndsWith(sep + sep) && l != lines[0]));

                var days = Field<List<ElreTec.Model.Library.DaySummary>>(data, "_daysSummaries");
                showAs.SelectMenuItem(RealTimeData.ViewType.Week);
                PumpUntil(() => days.Count == 2);
                written.Reset();
                data.SaveAllToCsv(csv);
                Assert.True(written.Wait(30000));
                Assert.Equal(new[] { "Date" + sep + "Library meter[Laeq, day]" + sep,
                    new DateTime(2024, 3, 4).ToShortDateString() + sep + 44.0.ToString("0.0") + sep,
                    new DateTime(2024, 3, 6).ToShortDateString() + sep + 46.0.ToString("0.0") + sep }, File.ReadAllLines(csv));
            }
            finally
            {
                ProgressIndicator.OnDescriptionCallback -= onAction;
                ProgressIndicator.OnProgressCallback -= onProgress;
                File.Delete(csv);
                Unsubscribe(page, typeof(Library));
                Unsubscribe(chart, typeof(Library));
                Unsubscribe(data, typeof(Common));
                Unsubscribe(Field<object>(chart, "_peaks"), typeof(Common));
                Unsubscribe(Field<object>(page, "_selectDevices"), typeof(Library));
                page.Dispose();
                db.RemoveDevice("Library meter", 9102);
            }
        }

        /// <summary>Both drag meters' 4320 minutes, each with its last LAeq,1h.</summary>
        internal const string DraggedChart = "_seriesDrag meter 9103 4320x73 _seriesDrag meter 9104 4320x74";

        /// <summary>
        /// The library page of the main window with two devices' three days of minutes shown: the
        /// "Show in chart" slider dragged from LAeq,1min to LAeq,1h (a value change every 20 ms)
        /// ends with both devices' LAeq,1h in the chart. The window runs on a thread of its own,
        /// so that a hung window fails this test and not the whole run.
        /// </summary>
        [Fact]
        public void DraggingTheLaeqSliderEndsWithTheChartOfItsLastPosition()
        {
            var db = Common.MeasurementDatabase;
            var stored = new List<Library.DeviceMeasurements>();
            foreach (int id in new[] { 9103, 9104 })
            {
                db.AddDevice("Drag meter " + id, id);
                var dm = new Library.DeviceMeasurements { Id = id.ToString(), Name = "Drag meter " + id };
                for (DateTime t = new DateTime(2024, 4, 1); t < new DateTime(2024, 4, 4); t = t.AddMinutes(1))
                {
                    foreach (var type in new[] { Common.Measurement.leq1min, Common.Measurement.leq10min, Common.Measurement.leq15min, Common.Measurement.LCpeak })
                        dm.MeasurementsFromType(type).Add(t.ToOADate(), 50);
                    dm.MeasurementsFromType(Common.Measurement.leq60min).Add(t.ToOADate(), id - 9030);
                }
                stored.Add(dm);
            }
            db.AddSlowMeasurements(stored);
            string shown = null;
            Exception failed = null;
            var window = new Thread(() =>
            {
                try
                {
                    using (var main = new MainWindow())
                    {
                        main.Window.Page("LiveMeasurement");
                        shown = main.Window.Do(f => LibraryJobs.DragSlider(f));
                    }
                }
                catch (Exception ex)
                {
                    failed = ex;
                }
            }) { IsBackground = true };
            try
            {
                window.Start();
                Assert.True(window.Join(TimeSpan.FromSeconds(120)), "the window hangs");
                Assert.Null(failed);
                Assert.Equal(DraggedChart, shown);
            }
            finally
            {
                db.RemoveDevice("Drag meter 9103", 9103);
                db.RemoveDevice("Drag meter 9104", 9104);
            }
        }

        /// <summary>
        /// "Choose Destination folder": the library is read from and written to the database in
        /// the chosen folder from then on.
        /// </summary>
        [Fact]
        public void ChosenDataFolderHoldsTheLibraryFromThenOn()
        {
            string original = Common.DataDir;
            string chosen = Path.Combine(Path.GetTempPath(), "data folder " + Guid.NewGuid());
            Directory.CreateDirectory(chosen);
            try
            {
                Common.DataDir = chosen;
                Assert.True(File.Exists(Path.Combine(chosen, "measurements.db")));
                Common.MeasurementDatabase.AddDevice("Moved meter", 9401);
                var stored = new Library.DeviceMeasurements { Id = "9401", Name = "Moved meter" };
                stored.MeasurementsFromType(Common.Measurement.leq1min).Add(new DateTime(2024, 3, 10, 7, 0, 0).ToOADate(), 44);
                Common.MeasurementDatabase.AddSlowMeasurements(new List<Library.DeviceMeasurements> { stored });
                Assert.Contains(Library.LibraryDevices, d => d.UniqueId == "9401" && d.Name == "Moved meter");
                Assert.Equal(new[] { new DateTime(2024, 3, 10) }, Common.MeasurementDatabase.GetAvailableDates("9401"));
            }
            finally
            {
                Common.DataDir = original.TrimEnd('\\');
                Directory.Delete(chosen, true);
            }
            Assert.Equal(original, Common.DataDir);
            Assert.DoesNotContain(Library.LibraryDevices, d => d.UniqueId == "9401");
        }
    }

    /// <summary>What the library tests do in the main window's domain.</summary>
    static class LibraryJobs
    {
        /// <summary>
        /// The library page shown through the menu handler, the drag meters' days loaded, the
        /// slider dragged to LAeq,1h; gives the chart's series as name, points and last level.
        /// </summary>
        internal static string DragSlider(Form1 f)
        {
            MainWindowJobs.Handle(f, Sidemenu.MenuItems.FileOpenLib);
            var page = LibraryTests.Field<LibrarySelect>(f, "_lib");
            var chart = LibraryTests.Field<LibraryChart>(page, "libraryChart1");
            var dates = LibraryTests.Field<DateSelect>(page, "_selectStartDate");
            var selected = LibraryTests.Field<System.Collections.IList>(page, "_selectedMeasurements");
            // Ticked one after the other, as a user does: each tick looks its days up in a task.
            foreach (var box in LibraryTests.Field<FlowLayoutPanel>(LibraryTests.Field<SelectDevices>(page, "_selectDevices"), "flowLayoutPanel1").Controls.OfType<CheckBox>()
                .Where(c => ((Library.KnownLibraryDevice)c.Tag).Name.StartsWith("Drag meter")).ToList())
            {
                int before = selected.Count;
                box.Checked = true;
                WindowDriver.Wait(() => selected.Count > before, 20000);
                WindowDriver.Wait(() => false, 500);
            }
            foreach (int day in new[] { 1, 2, 3 })
                ViewControlTests.Raise(dates.Controls.OfType<Button>().Single(b => b.Tag is DateTime d && d == new DateTime(2024, 4, day)), "OnClick", EventArgs.Empty);
            ViewControlTests.Raise(LibraryTests.Field<Button>(page, "btnLoad"), "OnClick", EventArgs.Empty);
            var series = LibraryTests.Field<LiveCharts.WinForms.CartesianChart>(LibraryTests.Field<RealTimeData>(chart, "realTimeData1"), "chart").Series;
            WindowDriver.Wait(() => series.Count == 2, 20000);

            var slider = LibraryTests.Field<TrackBar>(LibraryTests.Field<LaeqSlider>(chart, "_laeqSlider"), "_slider");
            // Across to the right end, then back to LAeq,1h: a value change every 20 ms.
            foreach (int step in new[] { 1, -1 })
                do
                {
                    slider.Value += step;
                    WindowDriver.Wait(() => false, 20);
                }
                while (step > 0 ? slider.Value < slider.Maximum : chart.LeqSliderValue != 60);
            Func<string> shown = () => string.Join(" ", series.Cast<LiveCharts.Wpf.Series>().OrderBy(s => (string)s.Tag)
                .Select(s => s.Tag + " " + s.Values.Count + "x" + s.Values.Cast<LiveCharts.Defaults.DateTimePoint>().Last().Value));
            WindowDriver.Wait(() => shown() == LibraryTests.DraggedChart, 20000);
            return shown();
        }
    }
}
