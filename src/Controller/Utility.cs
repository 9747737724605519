/*
 * Static helpers for checking site IDs, rounding a DateTime to a span, and rounding numbers for
 * chart axes. Most number helpers rely on FindFirstDecimalDigit, which reads the value's
 * current-culture string to find the place of the first nonzero decimal. GetRelevantDecimals and
 * CeilingOfFirstSignificantDecimal scale by that count, round and scale back, and so do
 * NearestFive and CeilingFive after reducing the value by powers of ten. NextTick and TickOffset
 * work in DateTime ticks to choose an axis interval and where its first mark falls.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ElreTec.Controller
{
    public static class Utility
    {

        /// <summary>
        /// Test the input string against the allowed characters for site ID.
        /// </summary>
        /// <param name="siteid"></param>
        /// <returns>A comma separator string containing the illegal characters quoted with single quotes</returns>
        public static string IsValidSiteId(string siteid)
        {
            string retval = "";
            // Each character outside the class is a separate match, so repeats are listed more
            // than once. For "ab c!" the result is "' ','!'", and a valid ID gives an empty
            // string.
            MatchCollection col = Regex.Matches(siteid, "[^a-zA-Z0-9-_æøåÆØÅ]");
            foreach (Match m in col)
            {
                retval += string.Format("'{0}',", m.Value);
            }
            retval = retval.TrimEnd(new char[] { ',' });
            return retval;
        }

        public static DateTime DateTimeRound(this System.DateTime date, TimeSpan span)
        {
            // Adding half the span rounds to the nearest multiple, and the extra tick makes a
            // value one tick below the midpoint round up too. With a 10-tick span, 14 gives
            // (14+5+1)/10 = 2, so 20.
            long ticks = (date.Ticks + (span.Ticks / 2) + 1) / span.Ticks;
            return new DateTime(ticks * span.Ticks);
        }

        public static DateTime DateTimeFloor(this System.DateTime date, TimeSpan span)
        {
            long ticks = (date.Ticks / span.Ticks);
            return new DateTime(ticks * span.Ticks);
        }

        public static DateTime DateTimeCeil(this System.DateTime date, TimeSpan span)
        {
            long ticks = (date.Ticks + span.Ticks - 1) / span.Ticks;
            return new DateTime(ticks * span.Ticks);
        }
        public static DateTime DateTimeMinimumOAvalue()
        {
            return new DateTime(1899, 12, 30);
        }

        public static double SetSignificantFigures(double d, int digits)
        {
            // scale is the power of ten just above |d|, so d/scale lies in [0.1, 1), and rounding
            // it to digits places keeps that many significant figures. For example, 1234 with 2
            // digits gives scale 10000, then 0.12, then 1200. For d = 0 the scale is 0 and the
            // result is NaN.
            double scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(d))) + 1);
            return scale * Math.Round(d / scale, digits);
        }
        public static int FindFirstDecimalDigit(double value)
        {
            int retval = 0;
            string input = value.ToString();
            value = Math.Abs(value);

            string decSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            
            int i = 0;
            // A nonzero digit before the separator means the magnitude is at least 1, so the
            // answer is 0. A sign is skipped. A string in exponent form such as 1E-05 also returns
            // 0 here.
            while(i<input.Length && input[i] != decSep[0])
            {
                if(Char.IsNumber(input[i]) && input[i] != '0')
                {
                    return 0;
                }
                i++;
            }
            // The separator is counted along with the zeros after it, so the result is the 1-based
            // place of the first nonzero decimal: 0.05 gives 2 and 0.5 gives 1.
            while (i < input.Length && (input[i] == '0' || input[i] == decSep[0]))
            {
                retval++;
                i++;
            }
            
            return retval;
        }

        public static int GetRelevantDecimals(double value)
        {
            int retval = 0;
            
            // Values of 10 and above give 0, and values above 1 but below 10 give 1. Values of 1
            // and below, negatives included, take the first nonzero decimal's place, so 0.05 gives
            // 2.
            if (value < 10)
            {
                if (value > 1)
                {
                    retval = 1;
                }
                else
                {
                    int numDecimals = Utility.FindFirstDecimalDigit(value);
                    {
                        retval = numDecimals;
                    }
                }
            }
            return retval;
        }
        public static double CeilingOfFirstSignificantDecimal(double value)
        {
            double retval = 0;
            bool neg = value < 0;
            value = Math.Abs(value);
            if (value < 1)
            {
                //Calculate x.xxxxx
                int decimals = FindFirstDecimalDigit(value);
                // Shifts the first significant decimal to the units place: 0.043 has 2 decimals,
                // so 4.3 rounds up to 5 and scales back to 0.05. Because the sign was set aside,
                // -0.043 becomes -0.05.
                retval = value * Math.Pow(10, decimals);
                retval = Math.Ceiling(retval);
                retval /= Math.Pow(10, decimals);
            }
            else if (value < 10)
            {
                retval = Math.Ceiling(value);
            }
            else
            {
                double scale = Math.Pow(10, Math.Floor(Math.Log10(value)));
                // Rounds up at the leading digit: 347 gives scale 100, then ceil(3.47) = 4, so
                // 400.
                retval = Math.Ceiling(value / scale) * scale;
            }

            if(neg)
            {
                return -1 * retval;
            }

            return retval;
        }

        public static double NearestFive(double value)
        {
            double exp = 0;
            while (value > 10.0)
            {
                value /= 10;
                exp++;
            }
            int decimals = FindFirstDecimalDigit(value);
            double tmpVal = value * Math.Pow(10, decimals);
            double retval;
            if (tmpVal < 1.5)
            {
                retval = 1;
            }
            else if (tmpVal < 2.5)
            {
                retval = 2;
            }
            else
            {
                // Math.Round uses banker's rounding. For an input of 347 the mantissa is 3.47,
                // round(0.694) = 1 gives 5, and the exp of 2 scales it to 500.
                retval = Math.Round(tmpVal / (5.0)) * 5.0;
            }
            retval /= Math.Pow(10, decimals);
            return retval * Math.Pow(10.0, exp);
        }
        public static double CeilingFive(double value)
        {
            double exp = 0;
            while (value > 10.0)
            {
                value = value / 10;
                exp++;
            }
            int decimals = FindFirstDecimalDigit(value);
            double tmpVal = value * Math.Pow(10, decimals);
            double retval;
            if (tmpVal < 0.5)
            {
                retval = 0.5;
            }
            else if (tmpVal < 1)
            {
                retval = 1;
            }
            else if (tmpVal < 1.5)
            {
                retval = 1.5;
            }
            else if (tmpVal < 2)
            {
                retval = 2;
            }
            else
            {
                // Uses ceiling instead of rounding, so 180 becomes 1.8, then 2 through the branch
                // above, then 200, and 1.2 becomes 1.5.
                retval = Math.Ceiling(tmpVal / 5) * 5;
            }
            retval /= Math.Pow(10, decimals);
            return retval * Math.Pow(10.0, exp);
        }
        /// <summary>
        /// Candidate intervals, compared with a twelfth of the span in days. NextTick picks the
        /// closest one.
        /// </summary>
        private static double[] _validTicks = new double[] { 1.1574074074074073E-05,
            2.3148148148148147E-05, 5.787037037037037E-05, 0.00011574074074074075, 
            0.00017361111111111112, 0.0002314814814814815, 0.00034722222222222224, 
            0.0006944444444444445, 0.001388888888888889, 0.003472222222222222, 
            0.006944444444444444, 0.010416666666666666, 0.013888888888888888, 
            0.020833333333333332, 0.041666666666666664, 0.08333333333333333, 
            0.16666666666666666, 0.25, 0.5 };
        /// <summary>
        /// This returns the next number in a series of valid ticks for plotting in an axis
        /// </summary>
        /// <param name="size">Interval as double in days</param>
        /// <returns>Next tick given the supplied interval</returns>
        public static double NextTick(double size)
        {
            TimeSpan span = new TimeSpan((long)size);
            double tick = span.TotalDays / 12.0;

            double nextTick;
            if (tick < 1.0)
            {
                // size is first cast to a tick count. The nearest entry wins by absolute
                // difference, and OrderBy is stable, so on a tie the earlier entry wins.
                // TimeSpan.FromHours(6).Ticks gives 0.25/12, which picks 0.020833333333333332,
                // returned again as a tick count.
                nextTick = (from p in _validTicks select new { Value = p, Difference = Math.Abs(p - tick) })
                .OrderBy(p => p.Difference)
                .First()
                .Value;
            }
            else
            {
                nextTick = Math.Round(tick);
            }

            span = TimeSpan.FromDays(nextTick);
            return span.Ticks;
        }

        public static double TickOffset(double start, double tick)
        {
            // Distance from start up to the next multiple of tick, or 0 when start already is one:
            // start 7 with tick 5 gives 10 - 7 = 3.
            double factor = Math.Ceiling(start / tick);
            return tick * factor - start;
        }
    }
}
