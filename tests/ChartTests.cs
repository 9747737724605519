/*
 * Drives the RealTimeData chart directly. One test binds two devices' points in the week view and
 * reads the CSV that SaveAllToCsv writes. The other binds a minute series, zooms to it, adds a
 * point past the view's end and checks the OnViewChanged report and the rendered bitmap.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using ElreTec;
using ElreTec.Controller;
using ElreTec.View;
using Xunit;
using Measurement = ElreTec.Model.Common.Measurement;

namespace Tests
{
    public class ChartTests
    {
        /// <summary>
        /// Polls every 100 ms, 100 times at most (about 10 s). It returns the last text read, or
        /// null if the file never appeared, so a failed Assert.Equal shows what was actually
        /// written.
        /// </summary>
        static string WaitForFile(string path, string expected)
        {
            string text = null;
            for (int i = 0; i < 100 && text != expected; i++)
            {
                Thread.Sleep(100);
                text = File.Exists(path) ? File.ReadAllText(path) : null;
            }
            return text;
        }

        [Fact]
        public void WeekViewCsvHasOneRowPerDateAndTheDayAverageOfEachDevice()
        {
            var day1 = new DateTime(2024, 3, 4, 10, 0, 0);
            var day2 = day1.AddDays(1);
            var path = Path.GetTempFileName();
            using (var chart = new RealTimeData { TypeOfView = RealTimeData.ViewType.Week, CurrentMeasurement = Measurement.slowdBA })
            {
                chart.BindMeasurementsToChart("Meter B", Measurement.slowdBA,
                    new[] { day2.ToOADate(), day2.AddHours(1).ToOADate() }, new[] { 40.0, 42.0 });
                chart.BindMeasurementsToChart("Meter A", Measurement.slowdBA,
                    new[] { day1.ToOADate(), day1.AddHours(1).ToOADate(), day2.ToOADate() }, new[] { 50.0, 60.0, 70.0 });

                chart.SaveAllToCsv(path);

                // The expected text is built with the same culture's list separator, date format
                // and number format that the chart's CSV uses.
                var sep = Helpers.GetCulture().TextInfo.ListSeparator;
                // Each cell is a device's day average and columns follow device name, so Meter A
                // comes first although Meter B was bound first. A day 1: (50+60)/2 = 55.0; A day
                // 2: 70.0; B day 2: (40+42)/2 = 41.0; B has no day 1 value, so that cell is empty.
                // Every row ends with a separator.
                var expected = string.Join(sep, "Date", "Meter A[Laeq, day]", "Meter B[Laeq, day]", "")
                    + "\r\n" + string.Join(sep, day1.ToShortDateString(), 55.0.ToString("0.0"), "", "")
                    + "\r\n" + string.Join(sep, day2.ToShortDateString(), 70.0.ToString("0.0"), 41.0.ToString("0.0"), "");
                Assert.Equal(expected, WaitForFile(path, expected));
            }
            File.Delete(path);
        }

        [Fact]
        public void LivePointPastTheViewExtendsItAndTheChartImageShowsTheSeries()
        {
            var start = DateTime.Now.Date.AddHours(8);
            var xs = Enumerable.Range(0, 30).Select(i => start.AddMinutes(i).ToOADate()).ToArray();
            var ys = Enumerable.Range(0, 30).Select(i => 40.0 + i).ToArray();
            using (var chart = new RealTimeData { TypeOfView = RealTimeData.ViewType.Continous, Size = new Size(900, 450) })
            {
                chart.ClearAllSeries();
                chart.BindMeasurementsToChart("Meter A", Measurement.leq1min, xs, ys);
                chart.ZoomAll();
                // The bounds come back in ticks, not OA dates: the 30 points run from minute 0 to
                // minute 29 after start.
                Assert.Equal(new double[] { start.Ticks, start.AddMinutes(29).Ticks }, chart.CurrentXminAndMax());

                double[] reported = null;
                chart.OnViewChanged += (s, e, all) => reported = new[] { s, e, all ? 1 : 0 };
                var late = start.AddMinutes(45);
                chart.AddMeasurementToSingleDevice("Meter A", Measurement.leq1min, late, 80f);

                // The point at minute 45 pushes the end to start + 46 min, one minute past the
                // point. The last value is 1 because the handler stores the true flag as 1.
                Assert.Equal(new double[] { start.Ticks, late.AddMinutes(1).Ticks, 1 }, reported);
                using (var image = (Bitmap)chart.GetImage())
                {
                    Assert.Equal(new Size(900, 450), image.Size);
                    // More pixels of the series' colour than its legend entry has: the line is drawn.
                    int line = BaseColors.GetColor("Meter A").ToArgb();
                    int count = 0;
                    for (int x = 0; x < image.Width; x++)
                    {
                        for (int y = 0; y < image.Height; y++)
                        {
                            count += image.GetPixel(x, y).ToArgb() == line ? 1 : 0;
                        }
                    }
                    // Only pixels exactly matching the series colour are counted, and the count
                    // must exceed 200, more than the legend entry alone gives.
                    Assert.True(count > 200, count + " pixels");
                }
            }
        }
    }
}
