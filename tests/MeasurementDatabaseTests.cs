/*
 * Checks one round trip through the shared measurement database: register a device, store minute
 * values and fast A-weighted values, load a one-day window, and export that day as a
 * semicolon-separated table. The static Common.SelectedRange must be set before ExportTableToCSV,
 * which reads it to pick the rows. The device is removed before and after the test, so state left
 * by an earlier run cannot change the counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    public class MeasurementDatabaseTests
    {
        [Fact]
        public void DatabaseStoresSlowMeasurementsLoadsADateRangeAndExportsATableToCsv()
        {
            var db = Common.MeasurementDatabase;
            // Removing first clears rows left by an earlier run that failed before its cleanup,
            // which would otherwise add rows to the load and the export.
            db.RemoveDevice("Meter 9001", 9001);
            db.AddDevice("Meter 9001", 9001);
            Assert.Contains(db.GetDevices(), d => d.UniqueId == "9001" && d.Name == "Meter 9001");

            // Three minutes on 4 March and one on 6 March.
            var start = new DateTime(2024, 3, 4, 10, 0, 0);
            // The fourth time is two days later and falls outside the loaded window, so only three
            // of the four points should come back.
            var times = new[] { start, start.AddMinutes(1), start.AddMinutes(2), start.AddDays(2) };
            var stored = new Library.DeviceMeasurements { Id = "9001", Name = "Meter 9001" };
            for (int i = 0; i < times.Length; i++)
            {
                // X values are OLE Automation dates; point i gets 50+i for leq1min and 60+i for
                // fastdBA, so 50..52 and 60..62 are expected in the window.
                stored.MeasurementsFromType(Common.Measurement.leq1min).Add(times[i].ToOADate(), 50 + i);
                stored.MeasurementsFromType(Common.Measurement.fastdBA).Add(times[i].ToOADate(), 60 + i);
            }
            db.AddSlowMeasurements(new List<Library.DeviceMeasurements> { stored });

            var device = new Library.KnownLibraryDevice { UniqueId = "9001", Name = "Meter 9001", MeasPointName = "" };
            var loaded = db.LoadMeasurements(new List<Library.KnownLibraryDevice> { device }, start.Date, start.Date.AddDays(1),
                TimeSpan.Zero, new TimeSpan(23, 59, 59), new List<Common.Measurement> { Common.Measurement.leq1min, Common.Measurement.fastdBA });
            var leq = loaded.Single().MeasurementsFromType(Common.Measurement.leq1min);
            // The loaded arrays may hold more slots than Count, so only the filled part is
            // compared.
            Assert.Equal(new double[] { 50, 51, 52 }, leq.Yvalues.Take(leq.Count));
            Assert.Equal(times.Take(3).Select(t => t.ToOADate()), leq.Xvalues.Take(leq.Count));
            var laf = loaded.Single().MeasurementsFromType(Common.Measurement.fastdBA);
            Assert.Equal(new double[] { 60, 61, 62 }, laf.Yvalues.Take(laf.Count));

            // Start and end on the same day with times 00:00:00 to 23:59:59 select that single day
            // for the export.
            Common.SelectedRange = new Common.SelectedDateRange { start = start.Date, end = start.Date, timeStart = TimeSpan.Zero, timeEnd = new TimeSpan(23, 59, 59) };
            string csv = Path.GetTempFileName();
            try
            {
                db.ExportTableToCSV("9001", csv);
                var lines = File.ReadAllLines(csv);
                Assert.Equal("Date;LAFmax;LAeq1smax;LASmax;LCpeakMax;LAeq1min;LAeq15min;LCFmax;LCSmax;LCeq1min;", lines[0]);
                // One header line plus the three rows of the selected day; the fourth point is on
                // a later day.
                Assert.Equal(4, lines.Length);
                // The first row is stamped with the first time in current-culture format, and the
                // LAFmax column holds fastdBA 60 formatted with one decimal.
                Assert.StartsWith(start.ToString() + ";" + 60.0.ToString("F1") + ";", lines[1]);
                Assert.Contains(";" + 52.0.ToString("F1") + ";", lines[3]);
            }
            finally
            {
                File.Delete(csv);
                // Inside finally, so the test device is removed even when an assertion fails.
                db.RemoveDevice("Meter 9001", 9001);
            }
        }
    }
}
