using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using ElreTec;
using ElreTec.Properties;
using static ElreTec.Model.Library;
using ElreTec.DebugTools;

namespace ElreTec.Controller
{
    public class NoiseCalculator
    {

        private int[] _peakLimits = new int[] { 105, 110, 115, 120 };
        public NoiseCalculator()
        {
        }

        private int[] _peakCounts = new int[4];

        /// <summary>
        /// Energy-weighted mean over points startIndex to endIndex-1 of the 1 s series. Each whole
        /// 15-minute block uses the quarter-hour value nearest the block's end, weighted 900 s, and
        /// the remaining points are weighted 1 s each. Example: 900 s at 70 dB plus 100 s at 60 dB
        /// gives 10·log10(9.1e9/1000) ≈ 69.6 dB.
        /// </summary>
        public double CalculateLAEQ(System.Windows.Forms.DataVisualization.Charting.SeriesCollection allSeries, int startIndex, int endIndex)
        {
            double leq = 0;
            double divider = 0;

            try
            {
                // Get the start datetime
                DateTime startDate = DateTime.FromOADate(allSeries["_seriesLAeq,1s"].Points[startIndex].XValue);
                //Get the end datetime
                DateTime endDate = DateTime.FromOADate(allSeries["_seriesLAeq,1s"].Points[endIndex < allSeries["_seriesLAeq,1s"].Points.Count ? endIndex : endIndex - 1].XValue);
                while (startDate.AddMinutes(15) < endDate)
                {
                    //Increase startdate by 15 minutes
                    startDate = startDate.AddMinutes(15);
                    //Get the LEQ from the nearest startdate
                    double laeq15min = allSeries["_seriesLAeq,1/4h"].FindNearest(startDate).YValues[0];

                    leq += (15.0 * 60) * Math.Pow(10, (laeq15min / 10));
                    divider += (15.0 * 60);
                }
                //Increase the start index to fit the values that are missing
                startIndex = allSeries["_seriesLAeq,1s"].FindNearestIndex(startDate);
                for (int i = startIndex; i < endIndex; i++)
                {
                    leq += Math.Pow(10, (allSeries["_seriesLAeq,1s"].Points[i].YValues[0] / 10));
                    divider++;
                }
                // An empty range leaves 0/0 here, which gives NaN rather than an exception.
                leq = 10 * Math.Log10(leq / divider);
            }
            catch
            {
                DebugLog.Log("Exception calculating LEQ mean");
                leq = double.NaN;
            }
            return leq;

        }

        /// <summary>
        /// Returns the percentages below lower, in [lower, upper) and at or above upper. For
        /// example, 2, 5 and 3 of 10 points give 20, 50 and 30. Points whose value is NaN fall in
        /// no bucket and are left out of the total. An empty input gives NaN in all three.
        /// </summary>
        public float[] GetPercentage(IEnumerable<DataPoint> s, float lower, float upper)
        {
            float[] retval = new float[3];

            IEnumerable<DataPoint> below = s.Where(x => x.YValues[0] < lower);
            IEnumerable<DataPoint> middle = s.Where(x => x.YValues[0] >= lower && x.YValues[0] < upper);
            IEnumerable<DataPoint> above = s.Where(x => x.YValues[0] >= upper);

            int total = below.Count() + above.Count() + middle.Count();
            retval[0] = below.Count() * 100.0f / total;
            retval[1] = middle.Count() * 100.0f / total;
            retval[2] = above.Count() * 100.0f / total;

            return retval;
        }

        /// <summary>
        /// Given the start time of a block of measurements find the highest average for a given period
        /// </summary>
        /// <param name="start">The start time of the measurements</param>
        /// <param name="end">The end time of the measurements</param>
        /// <param name="duration">The lenght of the period, for best results this should be at least twice the measurement period/resolution</param>
        /// <param name="measurement">The measurement values</param>
        /// <returns>The start time and value of the highest average</returns>
        public static HighestAverage GetHighestAverage(DateTime start, DateTime end, TimeSpan duration, MeasurementCollection measurement)
        {
            HighestAverage retval = new HighestAverage()
            {
                Start = DateTime.MinValue,
                End = DateTime.MinValue,
                Value = 0
            };

            if (measurement.Xvalues.Length == 0)
            {
                return retval;
            }
            try
            {
                var averages = new Dictionary<DateTime, double>();

                TimeSpan step = Helpers.TimeSpanFromMeasurement(measurement.Type);
                // Windows [start, start+duration) advance by one measurement step and never pass
                // end. For example, 10:00 to 11:00 with 15 min and a 1 min step gives 45 windows,
                // the last starting at 10:44. A zero step would never end the loop.
                while (start < end.Subtract(duration))
                {
                    LEQ lAeq = new LEQ();

                    for (int i = 0; i < measurement.Xvalues.Length; i++)
                    {
                        DateTime iDate = DateTime.FromOADate(measurement.Xvalues[i]);
                        if (iDate >= start && iDate < start.Add(duration))
                        {
                            lAeq.NewLAEQ(measurement.Yvalues[i], false);
                        }
                    }

                    lAeq.CalculateMean();
                    double avg = lAeq.Mean;

                    averages.Add(start, avg);
                    start = start.Add(step);
                }
                // With no window, Max throws and the catch returns the MinValue default.
                var highest = averages.Where(x => x.Value == averages.Max(y => y.Value)).First();
                retval.Value = highest.Value;
                retval.Start = highest.Key;
                retval.End = retval.Start.Add(duration);
                return retval;
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);
            }
            return retval;
        }


        public class HighestAverage
        {
            /// <summary>
            /// This is the start of the highest average period
            /// </summary>
            public DateTime Start { get; set; }
            /// <summary>
            /// This is the end of the highest average period
            /// </summary>
            public DateTime End { get; set; }
            /// <summary>
            /// The value of this period
            /// </summary>
            public double Value { get; set; }
        }

    }
}
