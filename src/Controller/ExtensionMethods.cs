/*
 * Static helpers for truncating times, range-checking OLE Automation dates, culture-based week
 * calculations, enum description lookups, and searches and level averages over chart data. The
 * nearest-point helpers for WinForms chart series share one pattern: Aggregate picks the point
 * whose XValue is closest to the target, and FindByValue then returns the first point with that X,
 * so its index or Y can be read. The LEQ helpers combine decibel samples energetically: each level
 * L becomes 10^(L/10), the values are averaged, and the mean goes back through 10·log10. Many
 * helpers catch exceptions and return a fallback such as -1, 0 or 1 instead of throwing.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ElreTec.Controller
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Drops only the seconds component, so fractions of a second stay: 1:02:03.5 becomes
        /// 1:02:00.5.
        /// </summary>
        public static TimeSpan TruncateSeconds(this TimeSpan time)
        {
            return time.Subtract(new TimeSpan(0, 0, time.Seconds));
        }

        /// <summary>
        /// Drops minutes and seconds but keeps fractions: 1:02:03.5 becomes 1:00:00.5.
        /// </summary>
        public static TimeSpan TruncateMinutes(this TimeSpan time)
        {
            return time.Subtract(new TimeSpan(0, time.Minutes, time.Seconds));
        }

        /// <summary>
        /// 10:15:42.250 becomes 10:15:00.250; milliseconds are kept.
        /// </summary>
        public static DateTime TruncateSeconds(this DateTime date)
        {
            return date.Subtract(new TimeSpan(0, 0, date.Second));
        }

        /// <summary>
        /// 10:15:42.250 becomes 10:00:00.250.
        /// </summary>
        public static DateTime TruncateMinutes(this DateTime date)
        {
            return date.Subtract(new TimeSpan(0, date.Minute, date.Second));
        }

        /// <summary>
        /// True only for values strictly between the OA dates of 2000-01-01 and 2200-01-01, so both
        /// bounds are excluded. NaN fails both comparisons and gives false.
        /// </summary>
        public static bool IsValidOaDate(this double oadate)
        {
            DateTime min = new DateTime(2000, 1, 1, 0, 0, 0);
            if (min.ToOADate() < oadate)
            {
                DateTime max = new DateTime(2200, 1, 1, 0, 0, 0);
                if (max.ToOADate() > oadate)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// diff is the number of days back to the culture's first weekday, kept in 0..6. With
        /// Monday first, a Wednesday gives 2 and a Sunday gives -1+7=6, which lands on the previous
        /// Monday. .Date strips the time.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime dt)
        {
            DayOfWeek firstDay = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            var diff = dt.DayOfWeek - firstDay;
            if (diff < 0)
            {
                diff += 7;
            }
            return dt.AddDays(-1 * diff).Date;
        }

        /// <summary>
        /// Uses the current culture's week rule and first weekday. It returns 1 if the calendar
        /// call throws.
        /// </summary>
        public static int WeekOfYear(this DateTime dt)
        {
            int weekOfyear = 1;
            try
            {
                var dtfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
                var cal = dtfi.Calendar;
                weekOfyear = cal.GetWeekOfYear(dt, dtfi.CalendarWeekRule, dtfi.FirstDayOfWeek);
            }
            catch
            {
            }
            return weekOfyear;
        }

        /// <summary>
        /// Returns the member's Description attribute text when present, otherwise the member name.
        /// </summary>
        public static string TypeDescription(this Enum enumType)
        {
            var type = enumType.GetType().GetField(enumType.ToString());
            var attributes = (DescriptionAttribute[])type.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : enumType.ToString();
        }

        /// <summary>
        /// Throws InvalidOperationException unless T is an enum, and ArgumentException when no
        /// member matches. Fields are checked in declaration order and the first match wins.
        /// </summary>
        public static T GetValueFromDescription<T>(this string description)
        {
            var type = typeof(T);
            if (!type.IsEnum)
            {
                throw new InvalidOperationException();
            }

            foreach (var field in type.GetFields())
            {
                // A member with a Description is matched only by that text, never by its name.
                if (Attribute.GetCustomAttribute(field,
                       typeof(DescriptionAttribute)) is DescriptionAttribute a)
                {
                    if (a.Description == description)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description)
                        return (T)field.GetValue(null);
                }
            }

            throw new ArgumentException("Not found.", "description");
        }

        /// <summary>
        /// Skips disabled, null or empty series and returns double.MaxValue when none qualify.
        /// </summary>
        public static double MinimumXOfAll(this System.Windows.Forms.DataVisualization.Charting.SeriesCollection scol)
        {
            double min = double.MaxValue;
            foreach (var serie in scol)
            {
                if (serie.Points != null && serie.Points.Count > 0 && serie.Enabled)
                {
                    double tmin = serie.Points.Min(x => x.XValue);
                    if (tmin < min)
                    {
                        min = tmin;
                    }
                }
            }
            return min;
        }

        /// <summary>
        /// Starts from 0, so it returns 0 when no enabled series has points.
        /// </summary>
        public static double MaximumXOfAll(this System.Windows.Forms.DataVisualization.Charting.SeriesCollection scol)
        {
            double max = 0;
            foreach (var serie in scol)
            {
                if (serie.Points != null && serie.Points.Count > 0 && serie.Enabled)
                {
                    double tmax = serie.Points.Max(x => x.XValue);
                    if (tmax > max)
                    {
                        max = tmax;
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// On a tie the strict &lt; keeps the later point. FindByValue then returns the first point
        /// with that X. Points at 1, 2 and 3 with a target of 2.4 give 2. An empty series makes
        /// Aggregate throw.
        /// </summary>
        public static System.Windows.Forms.DataVisualization.Charting.DataPoint FindNearest(this System.Windows.Forms.DataVisualization.Charting.Series s, DateTime dt)
        {
            double targetOadate = dt.ToOADate();

            var xVal = s.Points.Aggregate((x, y) => Math.Abs(x.XValue - targetOadate) < Math.Abs(y.XValue - targetOadate) ? x : y).XValue;

            return s.Points.FindByValue(xVal, "X");
        }

        public static double YValueFromNearest(this System.Windows.Forms.DataVisualization.Charting.Series s, DateTime dt)
        {
            var targetOadate = dt.ToOADate();
            return YValueFromNearest(s, targetOadate);
        }

        /// <summary>
        /// Same nearest search, returning the first Y value, or 0 when no point is found or
        /// anything throws, including on an empty series.
        /// </summary>
        public static double YValueFromNearest(this System.Windows.Forms.DataVisualization.Charting.Series s, double X)
        {
            double yval = 0;
            try
            {
                var xVal = s.Points.Aggregate((x, y) => Math.Abs(x.XValue - X) < Math.Abs(y.XValue - X) ? x : y).XValue;
                var point = s.Points.FindByValue(xVal, "X");
                if (point != null)
                    return point.YValues[0];
                else
                    return 0;
            }
            catch
            {
            }

            return yval;
        }

        /// <summary>
        /// Index of the nearest point, or -1 when FindByValue yields null.
        /// </summary>
        public static int FindNearestIndex(this System.Windows.Forms.DataVisualization.Charting.Series s, DateTime dt)
        {
            int index = -1;

            var point = s.FindNearest(dt);
            if (point != null)
            {
                index = s.Points.IndexOf(point);
            }
            return index;

        }

        public static int FindNearestIndex(this System.Windows.Forms.DataVisualization.Charting.Series s, double xval)
        {
            int index = -1;
            var nearest = s.Points.Aggregate((x, y) => Math.Abs(x.XValue - xval) < Math.Abs(y.XValue - xval) ? x : y).XValue;
            var point = s.Points.FindByValue(nearest, "X");
            if (point != null)
            {
                index = s.Points.IndexOf(point);
            }
            return index;
        }
        
        /// <summary>
        /// Binary search over Values, which must be DateTimePoints sorted by time. An exact match
        /// returns the index after it. Otherwise the result is the last midpoint probed. With times
        /// t0, t1, t2, a dt equal to t1 returns 2, and a dt between t1 and t2 also returns 2. An
        /// empty list returns 0.
        /// </summary>
        public static int FindNearestIndex(this LiveCharts.Wpf.Series s, DateTime dt)
        {
            int low = 0;
            int high = s.Values.Count - 1;
            int mid = (low + high) / 2;
            while (low <= high)
            {
                mid = (low + high) / 2;
                if (dt == ((LiveCharts.Defaults.DateTimePoint)s.Values[mid]).DateTime)
                    return mid = mid + 1;
                if (dt < ((LiveCharts.Defaults.DateTimePoint)s.Values[mid]).DateTime)
                    high = mid - 1; //move the second head pointer to "one less than middle position"
                else
                    low = mid + 1; // move the first head pointer to "one greater than middle position"
            }
            return mid;
        }

        /// <summary>
        /// Returns 0 for an empty array or a val at or below the first element, and Length for a
        /// val at or above the last. Otherwise it returns the nearest element's first index plus
        /// one, with ties going to the later value. For {1,2,3,4}, 2.4 gives 2 and 2.6 gives 3. A
        /// null array gives -1.
        /// </summary>
        public static int FindNearestIndex(this double[] vals, double val)
        {
            int index = -1;
            try
            {
                // little check first
                if (vals.Length == 0)
                {
                    return 0;
                }
                if (val <= vals.First())
                {
                    return 0;
                }
                if (val >= vals.Last())
                {
                    return vals.Length;
                }
                var nearest = vals.Aggregate((x, y) => Math.Abs(x - val) < Math.Abs(y - val) ? x : y);
                index = Array.IndexOf(vals, nearest) + 1;
            }
            catch
            {
            }
            return index;
        }

        /// <summary>
        /// Returns Length when every value is below val and 0 when every value is above it. For
        /// {1,2,3}, val 2 gives 2. A val equal to the last element passes both checks and finds no
        /// pair. An empty or null array throws inside the try and gives -1.
        /// </summary>
        public static int FindNearestIndexAboveValue(this double[] vals, double val)
        {
            int index = -1;

            try
            {
                if (vals.Last() < val)
                {
                    return vals.Length;
                }
                if (vals.First() > val)
                {
                    return 0;
                }
                // Returns i + 1 for the first pair where vals[i] is at most val and vals[i + 1]
                // is above it, and -1 if no pair qualifies.
                for(int i = 0; i < vals.Length -1; i++)
                {
                    if (vals[i] <= val && vals[i + 1] > val)
                    {
                        return i + 1;
                    }
                }
            }
            catch
            {
            }
            return index;
        }

        /// <summary>
        /// Same nearest search as the Series overload, applied directly to a point collection.
        /// </summary>
        public static int FindNearestIndex(this System.Windows.Forms.DataVisualization.Charting.DataPointCollection dp, double xval)
        {
            int index = -1;
            var nearest = dp.Aggregate((x, y) => Math.Abs(x.XValue - xval) < Math.Abs(y.XValue - xval) ? x : y).XValue;
            var point = dp.FindByValue(nearest, "X");
            if (point != null)
            {
                index = dp.IndexOf(point);
            }
            return index;
        }

        /// <summary>
        /// Level over the durationMinutes ending at position, using points from the nearest index
        /// to start up to, but not including, the nearest index to position. Points are averaged
        /// energetically in blocks of 60, and the block levels are then averaged with equal weight,
        /// so a short final block counts as much as a full one. For example, 90 points make one
        /// block of 60 and one of 30. The method returns 0 when the end index is negative, before
        /// the start, or beyond the point count.
        /// </summary>
        public static double LEQ(this System.Windows.Forms.DataVisualization.Charting.Series dbslow, int durationMinutes, DateTime position)
        {
            double leq = 0;
            var start = position - new TimeSpan(0, durationMinutes, 0);
            int start_index = dbslow.FindNearestIndex(start);
            int end_index = dbslow.FindNearestIndex(position);
            if (start_index < 0)
            {
                start_index = 0;
            }
            if (end_index < 0 || end_index < start_index || end_index > dbslow.Points.Count)
                return leq;
            int cnt = start_index;
            int blocks = 0;
            // i only counts blocks; cnt holds the actual point position and carries across blocks.
            for (int i = start_index; i < end_index; i += 60)
            {
                double sum = 0;
                int k = 0;
                for (k = 0; k < 60; k++)
                {
                    if (cnt >= end_index)
                        break;
                    sum += Math.Pow(10, (dbslow.Points[cnt].YValues[0] / 10));
                    cnt++;
                }
                // k is the number of points taken in this block, which is 60 or fewer for the
                // final block.
                sum = 10 * Math.Log10(sum / k);
                leq += Math.Pow(10, sum / 10);
                blocks++;
            }
            leq = blocks > 0 ? 10 * Math.Log10(leq / blocks) : 0;
            return leq;
        }

        /// <summary>
        /// Energetic mean of the first Y of every point. 60 dB and 70 dB give (10^6+10^7)/2 =
        /// 5.5e6, which is about 67.4 dB. Empty input gives NaN. On an exception the message is
        /// logged and the partial sum is returned.
        /// </summary>
        public static double LEQ(this IEnumerable<System.Windows.Forms.DataVisualization.Charting.DataPoint> pointsSecs)
        {
            double sum = 0;

            var count = pointsSecs.Count();
            int cnt = 0; // just a safeguard in case of exception, count inner loop
            try
            {
                for (cnt = 0; cnt < count; cnt++)
                {
                    sum += Math.Pow(10, pointsSecs.ElementAt(cnt).YValues[0] / 10);
                }
                sum = 10 * Math.Log10(sum / cnt);
            }
            catch(Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return sum;
        }
        
        /// <summary>
        /// Takes only the first Y of each point and returns an empty list for null input.
        /// </summary>
        public static List<Common.PointD> ToPointDList(this IEnumerable<System.Windows.Forms.DataVisualization.Charting.DataPoint> pointCollection)
        {
            List<Common.PointD> list = new List<Common.PointD>();
            if (pointCollection != null)
            {
                foreach (var data in pointCollection)
                {
                    list.Add(new Common.PointD() { X = data.XValue, Y = data.YValues[0] });
                }
            }
            return list;
        }

        /// <summary>
        /// The list must be sorted to agree with comparer(value, item), where a negative result
        /// means value comes before item. The method returns a matching index, or the bitwise
        /// complement of the insertion point. For {10,20,30} and 25, lower ends at 2, so the result
        /// is ~2 = -3. A null list or comparer returns -1, which reads the same as insertion point
        /// 0.
        /// </summary>
        public static int BinarySearch<TItem, TSearch>(this IList<TItem> list, TSearch value, Func<TSearch, TItem, int> comparer)
        {
            if (list == null)
                return -1;

            if (comparer == null)
                return -1;

            var lower = 0;
            var upper = list.Count - 1;
            while (lower <= upper)
            {
                // Computing the midpoint this way avoids the int overflow that lower + upper could
                // cause.
                var middle = lower + (upper - lower) / 2;
                var comparisonResult = comparer(value, list[middle]);
                if (comparisonResult < 0)
                    upper = middle - 1;
                else if (comparisonResult > 0)
                    lower = middle + 1;
                else
                    return middle;
            }

            return ~lower;
        }
    }
}
