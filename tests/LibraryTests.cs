using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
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

        /// <summary>
        /// The library page's load (LibrarySelect.LoadAll with request id 1) for one device, three
        /// days of which the middle one has no data, and the hours 08:00 to 09:00; the chart
        /// shows what the database hands back and exports it as CSV.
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
                    stored.MeasurementsFromType(Common.Measurement.leq1min).Add(day.AddMinutes(m).ToOADate(), 40 + m / 60);
            }
            db.AddSlowMeasurements(new List<Library.DeviceMeasurements> { stored });
            // Only days with data are offered in the date list.
            Assert.Equal(new[] { new DateTime(2024, 3, 4), new DateTime(2024, 3, 6) }, db.GetAvailableDates("9102").OrderBy(d => d));

            // As the library page sets up its chart.
            var chart = new LibraryChart { CurrentMeasurement = Common.Measurement.leq1min };
            var handle = chart.Handle;
            chart.IsActive = true;
            var device = Library.LibraryDevices.Single(d => d.UniqueId == "9102");
            Library.DevicesMeasurements.Clear();
            var dates = new List<DateTime> { new DateTime(2024, 3, 4), new DateTime(2024, 3, 5), new DateTime(2024, 3, 6) };
            db.LoadMeasurements(1, device, dates, new TimeSpan(8, 0, 0), new TimeSpan(9, 0, 0),
                new List<Common.Measurement> { Common.Measurement.LCpeak, Common.Measurement.peaksAbove105, Common.Measurement.leq1min });

            var leq = Library.DevicesMeasurements.Single(d => d.Id == "9102").MeasurementsFromType(Common.Measurement.leq1min);
            var times = leq.Xvalues.Select(DateTime.FromOADate).ToList();
            Assert.Equal(14, times.Count);
            Assert.All(times, t => Assert.InRange(t.TimeOfDay, new TimeSpan(8, 0, 0), new TimeSpan(9, 0, 0)));
            Assert.DoesNotContain(times, t => t.Day == 5);
            Assert.True(chart.AreAnySeriesLoaded());

            string csv = Path.GetTempFileName();
            var written = new ManualResetEventSlim();
            bool writing = false;
            ProgressIndicator.StringCallback onAction = a => writing |= a == "Writing data to CSV file...";
            ProgressIndicator.ProgressCallback onProgress = p => { if (writing && p == 100) written.Set(); };
            ProgressIndicator.OnDescriptionCallback += onAction;
            ProgressIndicator.OnProgressCallback += onProgress;
            var data = (RealTimeData)typeof(LibraryChart).GetField("realTimeData1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chart);
            try
            {
                data.SaveAllToCsv(csv);
                Assert.True(written.Wait(30000));
                var lines = File.ReadAllLines(csv);
                Assert.Equal("Date;Time;Library meter[LAeq,1min];", lines[0]);
                Assert.Equal(15, lines.Length);
                Assert.Equal("2024-03-04;08:00:00;48.0;", lines[1]);
                Assert.Equal("2024-03-06;09:00:00;49.0;", lines[14]);
            }
            finally
            {
                ProgressIndicator.OnDescriptionCallback -= onAction;
                ProgressIndicator.OnProgressCallback -= onProgress;
                File.Delete(csv);
                Unsubscribe(chart, typeof(Library));
                Unsubscribe(data, typeof(Common));
                Unsubscribe(typeof(LibraryChart).GetField("_peaks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chart), typeof(Common));
                chart.Dispose();
                db.RemoveDevice("Library meter", 9102);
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
}
