/*
 * Reads sound-level CSV logs whose separators and date formats vary, and turns their columns into
 * chart series, measurement collections or per-minute records. Readers first guess the file's
 * culture: GetSeparators counts separator characters in the first data rows, and
 * GetCultureFromDate picks a culture whose patterns parse the first row's date and time.
 * AvailableMeasurements maps header cells to Measurement values and column indexes, and the
 * loaders use these to pick cells from each row. ImportHighResCsv reduces fine-grained files to
 * minutes with ReduceLog and writes them through DataFileCommon and MeasurementDatabase.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms.DataVisualization.Charting;

using Newtonsoft.Json;
using ElreTec.DebugTools;
using ElreTec.Interfaces;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;

namespace ElreTec.Controller
{
    /// <summary>
    /// Implements ILogFile over CSV logs and keeps some per-instance state: soundMeterName is
    /// written by LoadFromHighResFile2 and read right after it by ImportHighResCsv, and fileLock is
    /// taken in LoadFromDevice and in both LoadMeasurements overloads.
    /// </summary>
    class DataFileCsv : ILogFile
    {
        /// <summary>
        /// Holds a list separator and a decimal separator. The constructor starts from the user
        /// culture given by Helpers.GetCulture, and GetSeparators then overwrites both fields from
        /// character counts, so only an instance built directly keeps the culture's values.
        /// </summary>
        public class Separators
        {
            public string DecimalSeparator;
            public string ListSeparator;

            public Separators()
            {
                DecimalSeparator = Helpers.GetCulture().NumberFormat.NumberDecimalSeparator;
                ListSeparator = Helpers.GetCulture().TextInfo.ListSeparator;
            }
        }

        /// <summary>
        /// Meter name from the last non-empty name cell read by LoadFromHighResFile2;
        /// ImportHighResCsv passes it to AddMeasurementsToSlowDatabase right after that load.
        /// </summary>
        private string soundMeterName;
        /// <summary>
        /// Taken while log files are read in LoadFromDevice and the first LoadMeasurements
        /// overload; in the overload with types it covers only creating each task, not the reading
        /// the task does.
        /// </summary>
        private object fileLock = new object();
        private object measurementLock = new object();

        /// <summary>
        /// Chooses a culture that parses the date cell with its short date pattern and the time
        /// cell with its long time pattern. The two flags persist across the loop, and the method
        /// returns at the first culture where both are set. For example, if culture A parses only
        /// the date and a later culture B parses only the time, the result has A's date format with
        /// B's time pattern and separator. If that point is never reached, the user culture is
        /// returned; an empty list makes First throw, which GetCultureInfoFromString catches.
        /// </summary>
        private CultureInfo GetCultureFromDate(List<CultureInfo> available, string date, string time)
        {
            // Clone gives a writable copy, so the assignments below do not alter the first culture
            // in the list. Its number format stays in the result, which is consistent because
            // every candidate shares the detected list and decimal separators.
            CultureInfo result = (CultureInfo)available.First().Clone();

            bool dateFound = false;
            bool timeFound = false;

            foreach (var c in available)
            {
                DateTime dt;

                if (DateTime.TryParseExact(date, c.DateTimeFormat.ShortDatePattern, c, DateTimeStyles.None, out dt))
                {
                    // Takes the whole date/time format of the culture whose short date pattern
                    // accepted the cell. A later culture that also accepts the date replaces it
                    // again, including any time pattern copied in an earlier pass.
                    result.DateTimeFormat = c.DateTimeFormat;
                    dateFound = true;
                }

                // Checked on every culture, even after a date match, so the time pattern may come
                // from a different culture than the date.
                if (DateTime.TryParseExact(time, c.DateTimeFormat.LongTimePattern, c, DateTimeStyles.None, out dt))
                {
                    // Only the long time pattern and the time separator are copied, which leaves
                    // the date patterns from the culture that matched the date.
                    result.DateTimeFormat.LongTimePattern = c.DateTimeFormat.LongTimePattern;
                    result.DateTimeFormat.TimeSeparator = c.DateTimeFormat.TimeSeparator;
                    timeFound = true;
                }

                // if we found both date and time -> use it
                if (dateFound && timeFound)
                {
                    return result;
                }
            }

            // well, we did not find the said format, but what did we find ...
            return Helpers.GetCulture();
        }

        private CultureInfo GetCultureInfoFromFile(string path)
        {
            string[] filedata = ReadLinesFromFile(path, 1, 5);
            return GetCultureInfoFromString(filedata);
        }

        /// <summary>
        /// Guesses a culture from the first data rows. It detects separators over all rows, keeps
        /// only specific cultures with the same list and decimal separator, and then tries the
        /// first row's first two cells as date and time. Any exception, such as an empty array, a
        /// null first line or a row with a single cell, is logged and the user culture from
        /// Helpers.GetCulture is returned instead.
        /// </summary>
        private CultureInfo GetCultureInfoFromString(string[] filedata)
        {
            CultureInfo loggerCulture = Helpers.GetCulture();
            try
            {
                // String.Join treats null entries as empty, so lines read past the end of the file
                // add nothing to the counts.
                Separators seps = GetSeparators(String.Join("", filedata));
                List<CultureInfo> matched = CultureInfo.GetCultures(CultureTypes.SpecificCultures).ToList();

                // Example: detected ';' and ',' keep only cultures whose list separator is ';' and
                // whose decimal separator is ','. If none match, GetCultureFromDate gets an empty
                // list and the fallback applies.
                var potentialMatches = matched.Where(x =>
                    x.TextInfo.ListSeparator == seps.ListSeparator
                    && x.NumberFormat.NumberDecimalSeparator == seps.DecimalSeparator).ToList();

                // Only the first character of the list separator is used for splitting. parts[0]
                // and parts[1] are taken as date and time, so a row with fewer than two cells
                // throws and ends in the user culture.
                string[] parts = filedata[0].Split(seps.ListSeparator.ToCharArray()[0]);
                loggerCulture = GetCultureFromDate(potentialMatches, parts[0], parts[1]);
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return loggerCulture;
        }

        /// <summary>
        /// Guesses separators by counting characters in the joined sample text. Any semicolon makes
        /// ';' the list separator, and ',' becomes the decimal separator only when commas outnumber
        /// dots; a tie or more dots gives '.'. Without semicolons the result is always ',' and '.',
        /// whatever the counts. Dots and commas inside dates count too. Example:
        /// '12/24/2020;10:00:00;500;45,3;50,1' has four semicolons, two commas and no dots, giving
        /// ';' and ','.
        /// </summary>
        private Separators GetSeparators(string text)
        {
            var seps = new Separators();

            int numSemi = text.Count(x => x == ';');
            int numComma = text.Count(x => x == ',');
            int numDot = text.Count(x => x == '.');

            if (numSemi > 0)
            {
                seps.ListSeparator = ";";
                if (numComma > numDot)
                {
                    seps.DecimalSeparator = ",";
                }
                else
                {
                    seps.DecimalSeparator = ".";
                }
            }
            else
            {
                seps.DecimalSeparator = ".";
                seps.ListSeparator = ",";
            }
            return seps;
        }


        /// <summary>
        /// Skips the first from lines and returns the next to minus from lines. Past the end of the
        /// file ReadLine returns null, and those nulls stay in the result. If opening or reading
        /// throws, the message is logged and the lines read so far are returned. The text is
        /// decoded with Encoding.Default.
        /// </summary>
        private string[] ReadLinesFromFile(string path, int from, int to)
        {
            List<string> ret = new List<string>();
            try
            {
                var sr = new StreamReader(File.Open(path, FileMode.Open), System.Text.Encoding.Default);
                for (var x = 0; x < from; x++)
                {
                    sr.ReadLine();
                }
                for (var x = from; x < to; x++)
                {
                    ret.Add(sr.ReadLine());
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Returns the timestamp of the first of up to three data rows that has more than three
        /// cells: the date and time cells parsed with the detected file culture, plus the third
        /// cell as milliseconds, so '10:15:00' with '250' gives 10:15:00.250. Any exception inside
        /// the try, including a null line at the end of a short file, yields DateTime.MinValue. The
        /// file is opened before the try, so a missing file throws to the caller.
        /// </summary>
        public DateTime FirstDateInFile(string path)
        {
            CultureInfo fileCi = GetCultureInfoFromFile(path);
            string seps = fileCi.TextInfo.ListSeparator;

            DateTime retval = DateTime.MinValue;
            var sr = new StreamReader(File.Open(path, FileMode.Open), System.Text.Encoding.Default);
            // Consumes the header so that the loop starts at the first data row.
            string line = sr.ReadLine();
            try
            {
                for (var x = 0; x < 3; x++)
                {
                    line = sr.ReadLine();
                    var split = line.Split(seps.ToCharArray()[0]);
                    if (split.Length > 3)
                    {
                        retval = DateTime.Parse(split[0] + " " + split[1], fileCi);
                        retval = retval.AddMilliseconds(Convert.ToInt32(split[2]));
                        break;
                    }
                }
            }
            catch
            {
                retval = DateTime.MinValue;
            }
            sr.Close();
            return retval;
        }

        /// <summary>
        /// A log counts as valid when its first line starts with 'Date'. The reader has no explicit
        /// encoding, so it detects UTF-8 or a byte-order mark, which is enough for this ASCII
        /// check. An empty file makes ReadLine return null and StartsWith throw; LoadMeasurement
        /// handles that in its catch.
        /// </summary>
        public bool IsValidLog(string path)
        {
            var sr = new StreamReader(File.Open(path, FileMode.Open));
            bool ret = false;
            string line1 = sr.ReadLine();
            if (line1.StartsWith("Date"))
            {
                ret = true;
            }

            sr.Close();
            return ret;
        }


        /// <summary>
        /// Estimates the sampling interval in seconds from data rows 1 to 19. Rows are always split
        /// on ';' whatever the file culture, and rows with fewer than four cells are ignored. Two
        /// layouts are tried: date and time in cells 0 and 1 with milliseconds in cell 2, or a time
        /// in cell 2 with milliseconds in cell 3. DateTime.TryParse without a culture uses the
        /// current thread culture.
        /// </summary>
        public double GetLogIntervalSecs(string path)
        {
            string seps = ";";
            string[] filedata = ReadLinesFromFile(path, 1, 20);
            List<DateTime> times = new List<DateTime>();
            // A single try covers the whole loop, so a bad millisecond cell or a null line past
            // the end of a short file stops the collection and keeps the times gathered so far.
            try
            {
                foreach (var line in filedata)
                {
                    var split = line.Split(seps.ToCharArray()[0]);
                    if (split.Length > 3)
                    {
                        if (DateTime.TryParse(split[0] + " " + split[1], out DateTime t))
                        {
                            t = t.AddMilliseconds(Convert.ToInt32(split[2]));
                            times.Add(t);
                        }
                        else if (DateTime.TryParse(split[2], out t))
                        {
                            t = t.AddMilliseconds(Convert.ToInt32(split[3]));
                            times.Add(t);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }

            // Averages the gaps between consecutive times and ignores gaps of 70 seconds or more.
            // Example: 10:00:00.0, 10:00:01.0 and 10:00:02.5 give gaps of 1 and 1.5, so the result
            // is 1.25. With no gap under 70 seconds, 0 divided by 0 yields NaN for a double.
            double interval = 0;
            int count = 0;
            for (int x = 0; x < times.Count - 1; x++)
            {
                var diff = (times[x + 1] - times[x]);
                if (diff.TotalSeconds < 70)
                {
                    interval += diff.TotalSeconds;
                    count++;
                }
            }
            interval = interval / count;

            DebugLog.Log("Interval found is " + interval.ToString());

            return interval;
        }


        /// <summary>
        /// Maps header cells to measurement types. The header is split on the list separator of
        /// culture, as its rows are (the program writes its minute files with the user's list
        /// separator). Known spellings are rewritten to the type's description so that callers
        /// can match by Title; LCF and LCS keep their short names. Unknown headers are kept with Measurement.unknown
        /// and their raw text. Unit is always "dB". On a read error the list is empty.
        /// </summary>
        public List<LoggedMeasurement> AvailableMeasurements(string path, CultureInfo culture)
        {
            List<LoggedMeasurement> retVal = new List<LoggedMeasurement>();
            try
            {
                // Encoding.Default matches ReadLinesFromFile, so header names are decoded the same
                // way as the rows used for culture detection.
                var sr = new StreamReader(File.Open(path, FileMode.Open), System.Text.Encoding.Default);
                string text = sr.ReadLine();
                sr.Close();

                string listSeparator = culture.TextInfo.ListSeparator;
                // The header is split on the first character of the given culture's list
                // separator. A header written with another separator stays one cell, matches no
                // known name and becomes a single unknown entry at index 0.
                string[] settings = text.Split(listSeparator.ToCharArray()[0]);

                for (var x = 0; x < settings.Length; x++)
                {
                    // Empty cells, for example after a trailing separator, create no entry, but x
                    // still advances, so Index always equals the cell's position in the row.
                    if (settings[x] != "")
                    {
                        LoggedMeasurement loggedMeas = new LoggedMeasurement();
                        loggedMeas.Index = x;
                        loggedMeas.Measurement = Measurement.unknown;

                        // The first matching branch decides. Verbose names such as 'dB(A) slow'
                        // and short ones such as 'LAS' map to the same Measurement, so files using
                        // either naming get the same Title.
                        if (settings[x] == "dB(A) slow" || settings[x] == "LAS" || settings[x] == "LASmax")
                        {
                            settings[x] = Measurement.slowdBA.TypeDescription();
                            loggedMeas.Measurement = Measurement.slowdBA;
                        }
                        else if (settings[x] == "dB(A) fast" || settings[x] == "LAF" || settings[x] == "LAFmax")
                        {
                            settings[x] = Measurement.fastdBA.TypeDescription();
                            loggedMeas.Measurement = Measurement.fastdBA;
                        }
                        else if (settings[x] == "LAeq1s" || settings[x] == "LAeq1smax")
                        {
                            settings[x] = Measurement.laeq1s.TypeDescription();
                            loggedMeas.Measurement = Measurement.laeq1s;
                        }
                        else if (settings[x] == "dB(C) fast" || settings[x] == "LCF")
                        {
                            settings[x] = "LCF";
                            loggedMeas.Measurement = Measurement.fastdBC;
                        }
                        else if (settings[x] == "dB(C) slow" || settings[x] == "LCS")
                        {
                            settings[x] = "LCS";
                            loggedMeas.Measurement = Measurement.slowdBC;
                        }
                        else if (settings[x] == "LEQ15" || settings[x] == "LAeq15" || settings[x] == "LAeq15min")
                        {
                            settings[x] = Measurement.leq15min.TypeDescription();
                            loggedMeas.Measurement = Measurement.leq15min;
                        }
                        else if (settings[x] == "LEQ30" || settings[x] == "LAeq30" || settings[x] == "LAeq30min")
                        {
                            settings[x] = Measurement.leq30min.TypeDescription();
                            loggedMeas.Measurement = Measurement.leq30min;
                        }
                        else if (settings[x] == "LEQ60" || settings[x] == "LAeq60" || settings[x] == "LAeq60min")
                        {
                            settings[x] = Measurement.leq60min.TypeDescription();
                            loggedMeas.Measurement = Measurement.leq60min;
                        }
                        else if (settings[x] == "LCpeak")
                        {
                            settings[x] = Measurement.LCpeak.TypeDescription();
                            loggedMeas.Measurement = Measurement.LCpeak;
                        }
                        else if (settings[x] == "LAeq1min")
                        {
                            settings[x] = Measurement.leq1min.TypeDescription();
                            loggedMeas.Measurement = Measurement.leq1min;
                        }
                        else if (settings[x] == "LCpeak above 105dB count")
                        {
                            settings[x] = Measurement.peaksAbove105.TypeDescription();
                            loggedMeas.Measurement = Measurement.peaksAbove105;
                        }
                        else if (settings[x] == "LCpeak above 110dB count")
                        {
                            settings[x] = Measurement.peaksAbove110.TypeDescription();
                            loggedMeas.Measurement = Measurement.peaksAbove110;
                        }
                        else if (settings[x] == "LCpeak above 115dB count")
                        {
                            settings[x] = Measurement.peaksAbove115.TypeDescription();
                            loggedMeas.Measurement = Measurement.peaksAbove115;
                        }
                        else if (settings[x] == "LCpeak above 120dB count")
                        {
                            settings[x] = Measurement.peaksAbove120.TypeDescription();
                            loggedMeas.Measurement = Measurement.peaksAbove120;
                        }
                        else if (settings[x] == "LCeq1s")
                        {
                            settings[x] = Measurement.lceq1s.TypeDescription();
                            loggedMeas.Measurement = Measurement.lceq1s;
                        }
                        else if (settings[x] == "SoundMeterName")
                        {
                            // The name and ID columns are mapped like levels, so they also get
                            // Unit 'dB' below. LoadAllMeasurements parses every available column,
                            // so their cells fail float parsing there, become 0 and add no point.
                            settings[x] = Measurement.soundMeterName.TypeDescription();
                            loggedMeas.Measurement = Measurement.soundMeterName;
                        }
                        else if (settings[x] == "SoundMeterID")
                        {
                            settings[x] = Measurement.soundMeterID.TypeDescription();
                            loggedMeas.Measurement = Measurement.soundMeterID;
                        }

                        // Title carries the rewritten text. DetermineMeasurementToLoad,
                        // LoadMeasurement and ImportHighResCsv compare it with TypeDescription
                        // results or literal titles, while the other loaders select columns by
                        // Measurement and Index.
                        loggedMeas.Title = settings[x];
                        loggedMeas.Unit = "dB";
                        retVal.Add(loggedMeas);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log("AvailableMeasurements: Exception: " + ex.Message);
            }
            return retVal;
        }


        /// <summary>
        /// Guesses the file's culture and lists its header columns using that culture's list
        /// separator. If either step throws, the empty list is returned.
        /// </summary>
        public List<LoggedMeasurement> MeasurementsWithData(string path)
        {
            List<LoggedMeasurement> retVal = new List<LoggedMeasurement>();
            try
            {
                CultureInfo fileCi = GetCultureInfoFromFile(path);

                return AvailableMeasurements(path, fileCi);
            }
            catch (Exception ex)
            {
                DebugLog.Log("MeasurementsWithData exception: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Picks which averaged column to load for a requested averaging length in minutes. It
        /// checks Titles against TypeDescription values in a fixed order and defaults to laeq1s
        /// when nothing matches. A negative length prefers the 1-minute average, then the
        /// 15-minute, then the 30-minute, then the 1-second level.
        /// </summary>
        private Measurement DetermineMeasurementToLoad(List<LoggedMeasurement> available, int laeqMinutes)
        {
            Measurement ret = Measurement.laeq1s;

            if (laeqMinutes < 0)
            {
                if (available.Exists(x => x.Title == Measurement.leq1min.TypeDescription()))
                {
                    ret = Measurement.leq1min;
                }
                else if (available.Exists(x => x.Title == Measurement.leq15min.TypeDescription()))
                {
                    ret = Measurement.leq15min;
                }
                else if (available.Exists(x => x.Title == Measurement.leq30min.TypeDescription()))
                {
                    ret = Measurement.leq30min;
                }
                else if (available.Exists(x => x.Title == Measurement.laeq1s.TypeDescription()))
                {
                    ret = Measurement.laeq1s;
                }
            }
            else
            {
                // For lengths above 60 the finest stored average wins, so 90 with a 1-minute
                // column gives leq1min. Exactly 60, or above 60 with none of the finer columns,
                // gives leq60min when present. 30 and 15 select their own column. Any other
                // length, such as 20, falls through to 1-minute, then 1-second, then slowdBA.
                if (laeqMinutes > 60 && available.Exists(x => x.Title == Measurement.leq1min.TypeDescription()))
                {
                    ret = Measurement.leq1min;
                }
                else if (laeqMinutes > 60 && available.Exists(x => x.Title == Measurement.leq15min.TypeDescription()))
                {
                    ret = Measurement.leq15min;
                }
                else if (laeqMinutes > 60 && available.Exists(x => x.Title == Measurement.leq30min.TypeDescription()))
                {
                    ret = Measurement.leq30min;
                }
                else if (laeqMinutes >= 60 && available.Exists(x => x.Title == Measurement.leq60min.TypeDescription()))
                {
                    ret = Measurement.leq60min;
                }
                else if (laeqMinutes == 30 && available.Exists(x => x.Title == Measurement.leq30min.TypeDescription()))
                {
                    ret = Measurement.leq30min;
                }
                else if (laeqMinutes == 15 && available.Exists(x => x.Title == Measurement.leq15min.TypeDescription()))
                {
                    ret = Measurement.leq15min;
                }
                else if (available.Exists(x => x.Title == Measurement.leq1min.TypeDescription()))
                {
                    ret = Measurement.leq1min;
                }
                else if (available.Exists(x => x.Title == Measurement.laeq1s.TypeDescription()))
                {
                    ret = Measurement.laeq1s;
                }
                else if (available.Exists(x => x.Title == Measurement.slowdBA.TypeDescription()))
                {
                    ret = Measurement.slowdBA;
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads one measurement column from a log as chart points. The file must exist and start
        /// with a 'Date' header. The column is found by comparing the measurement's TypeDescription
        /// with each header Title, and GetIntervalMinutes decides whether times are rounded to the
        /// minute. Returns null when the file is missing or invalid, when no column matches, or
        /// when an exception occurs. If several columns share the Title, each one is loaded and the
        /// last one's points are returned.
        /// </summary>
        public Collection<DataPoint> LoadMeasurement(string path, Measurement measurement, TimeSpan start, TimeSpan end, bool intervalFromMeasurement)
        {
            Collection<DataPoint> ret = null;
            try
            {
                if (File.Exists(path))
                {
                    if (IsValidLog(path))
                    {
                        CultureInfo fileCi = GetCultureInfoFromFile(path);
                        List<LoggedMeasurement> available = AvailableMeasurements(path, fileCi);

                        foreach (var avail in available)
                        {
                            if (measurement.TypeDescription() == avail.Title)
                            {
                                // LoadFromFile returns one series per listed column, so with a
                                // single-element list, index 0 is that column's series.
                                ret = LoadFromFile(path, new List<LoggedMeasurement> { avail }, GetIntervalMinutes(measurement), start, end)[0];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Maps averaged types to their length in minutes: 1, 15, 30 or 60, with 0 for laeq1s and
        /// -1 for anything else. LoadFromFile only tests for a value above zero, which makes it
        /// truncate row times to the whole minute.
        /// </summary>
        private int GetIntervalMinutes(Measurement m)
        {
            int ret = -1;
            switch (m)
            {
                case Measurement.leq1min:
                    ret = 1;
                    break;
                case Measurement.leq15min:
                    ret = 15;
                    break;
                case Measurement.leq30min:
                    ret = 30;
                    break;
                case Measurement.leq60min:
                    ret = 60;
                    break;
                case Measurement.laeq1s:
                    {
                        ret = 0;
                    }
                    break;
                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Reads the given columns into one point series each, in the order of the measurement
        /// list. Rows are split and parsed with the user culture from Helpers.GetCulture rather
        /// than a culture guessed from the file, so rows that do not fit it fail to parse and are
        /// logged one by one.
        /// </summary>
        private Collection<DataPoint>[] LoadFromFile(string path, List<LoggedMeasurement> measurement, int intervalMinutes, TimeSpan start, TimeSpan end)
        {
            // Every series is created up front, so each slot is non-null even if no row is read.
            Collection<DataPoint>[] retVal = new Collection<DataPoint>[measurement.Count];
            for (int i = 0; i < retVal.Length; i++)
            {
                retVal[i] = new Collection<DataPoint>();
            }

            string text = "  -";
            int count = File.ReadLines(path).Count();

            int lineNum = 0;
            var sr = new StreamReader(File.Open(path, FileMode.Open));
            LEQ leq = new LEQ();
            int x = 0;
            // Consumes the header line; each pass of the loop then reads one data row.
            text = sr.ReadLine();

            CultureInfo userCi = Helpers.GetCulture();

            DateTime previousTime = DateTime.MinValue;
            DateTime firstTime = DateTime.MinValue;
            DateTime time = DateTime.MinValue;

            // Reading ends at the end of the file or at a line reading \END. An empty line also
            // ends it: that line fails to parse, is logged, and the loop condition then stops.
            while (text != null && text != "")
            {
                text = sr.ReadLine();
                if (text == null || text == "\\END")
                {
                    break;
                }
                var split = text.Split(userCi.TextInfo.ListSeparator.ToCharArray()[0]);

                try
                {
                    // The date and time cells are joined and parsed with the user culture, and
                    // cell 2 adds milliseconds, so '10:15:00' with '250' gives 10:15:00.250.
                    time = DateTime.Parse(split[0] + " " + split[1], userCi);
                    time = time.AddMilliseconds(Convert.ToInt32(split[2], userCi));

                    // Skips a row whose timestamp equals the last accepted one. previousTime is
                    // set only for rows inside the window, and after rounding when intervalMinutes
                    // is above zero.
                    if (time == previousTime) { continue; }

                    double td = (time - previousTime).TotalMilliseconds;

                    var timeSpan = time.TimeOfDay;
                    // Both bounds are inclusive and compare only the time of day, so the window
                    // applies to rows of any date in the file.
                    if (timeSpan < start || timeSpan > end)
                    {
                        continue;
                    }

                    if (intervalMinutes > 0)
                    {
                        // Drops seconds and milliseconds: 10:15:42.250 becomes 10:15:00.000.
                        time = time.AddSeconds(-time.Second).AddMilliseconds(-time.Millisecond);
                    }

                    previousTime = time;
                    float thisMeasurment = 0;
                    x = 0;
                    foreach (var m in measurement)
                    {
                        if (split.Length > m.Index)
                        {
                            if (split[m.Index] == "")
                            {
                                continue;
                            }
                            // A failed parse leaves thisMeasurment at 0 because TryParse zeroes
                            // its output, so the checks below add nothing for that cell.
                            if (!float.TryParse(split[m.Index], NumberStyles.Float, userCi, out thisMeasurment))
                            {
                                DebugLog.Log("Parse error with current culture");
                            }
                            // Negative values are clamped to zero and zero values are not plotted,
                            // so a cell of -3 or 0 adds no point.
                            if (thisMeasurment < 0) { thisMeasurment = 0; }
                            if (thisMeasurment != 0)
                            {
                                retVal[x].Add(new DataPoint(time.ToOADate(), thisMeasurment));
                                if (firstTime == DateTime.MinValue) { firstTime = time; }

                                // Values whose Title contains 'LAeq,1s' or 'LCpeak' are also
                                // passed to the LEQ accumulator.
                                if (m.Title.Contains("LAeq,1s"))
                                {
                                    leq.NewLAEQ(thisMeasurment, false);
                                }
                                else if (m.Title.Contains("LCpeak"))
                                {
                                    leq.NewLCpeak(thisMeasurment);
                                }
                            }
                        }
                        x++;
                    }
                    leq.CalculateMean();
                    lineNum++;
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }
            }

            sr.Close();

            // Every series that got no point receives two points of value -10, at firstTime and at
            // previousTime. If no row was accepted at all, both times are DateTime.MinValue, whose
            // ToOADate is 0.
            x = 0;
            foreach (var m in measurement)
            {
                if (retVal[x].Count == 0)
                {
                    retVal[x].Add(new DataPoint(firstTime.ToOADate(), -10));
                    retVal[x].Add(new DataPoint(previousTime.ToOADate(), -10));
                }
                x++;
            }
            return retVal;
        }

        /// <summary>
        /// Concatenates one day's series per date, in the order of dates; a date without a log that
        /// LoadMeasurement can read adds nothing. fileLock keeps these reads from overlapping with
        /// other locked loads on this instance.
        /// </summary>
        public Collection<DataPoint> LoadFromDevice(KnownDevice device, List<DateTime> dates, TimeSpan measStart, TimeSpan measEnd, Measurement measurement)
        {
            Collection<DataPoint> points = new Collection<DataPoint>();
            foreach (var date in dates)
            {
                String path = Common.PathFromDevice(device, date);
                Collection<DataPoint> retPoints;
                lock (fileLock)
                {
                    retPoints = LoadMeasurement(path, measurement, measStart, measEnd, false);
                }
                // A null result covers a missing file, an invalid header, no matching column or an
                // error, and that date is skipped.
                if (retPoints == null)
                {
                    continue;
                }

                foreach (var p in retPoints)
                {
                    points.Add(p);
                }
            }
            return points;
        }

        /// <summary>
        /// Prepends the samples carried over from the previous file when this file's first sample
        /// is less than two seconds after the last carried one. Example: carried samples ending at
        /// 23:59:59.500 and a first sample at 00:00:00.500 differ by 1 s, so they are inserted. A
        /// negative difference also passes. An empty list on either side throws inside the try,
        /// which only logs it, and nothing is inserted.
        /// </summary>
        void AddLastDaysMeasurment(List<LogMeasurement> thisDays, List<LogMeasurement> lastDays)
        {
            try
            {
                var timeDiff = (thisDays[0].Time - lastDays[lastDays.Count - 1].Time).TotalSeconds;
                if (timeDiff < 2.0)
                {
                    thisDays.InsertRange(0, lastDays);
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }


        /// <summary>
        /// Reads every data row into a LogMeasurement using the detected file culture. Column roles
        /// come from list position, not from Title: entries 0 to 5 of measurement supply LAF, LAeq,
        /// LAS, LCpeak, LCF and LCS in that order, so the list needs at least six entries. Any
        /// exception, from a short list to an unparsable date or an empty line, ends the whole read
        /// and returns the rows collected so far.
        /// </summary>
        private List<LogMeasurement> LoadFromHighResFile(string path, List<LoggedMeasurement> measurement, TimeSpan start, TimeSpan end)
        {
            List<LogMeasurement> ret = new List<LogMeasurement>();
            try
            {
                CultureInfo fileCi = GetCultureInfoFromFile(path);

                string text = "  -";
                int count = File.ReadLines(path).Count();
                string[] items;

                int lineNum = 0;
                var sr = new StreamReader(File.Open(path, FileMode.Open));
                LEQ leq = new LEQ();
                text = sr.ReadLine();

                DateTime previousTime = DateTime.MinValue;
                DateTime firstTime = DateTime.MinValue;
                DateTime time = DateTime.MinValue;

                while (text != null && text != "")
                {
                    text = sr.ReadLine();
                    if (text == null || text == "\\END")
                    {
                        break;
                    }
                    // Splits on every character of the list separator, whereas the other readers
                    // split on the first character only.
                    items = text.Split(fileCi.TextInfo.ListSeparator.ToCharArray());

                    time = DateTime.Parse(items[0] + " " + items[1], fileCi);
                    time = time.AddMilliseconds(Convert.ToInt32(items[2]));

                    float thisLaf = 0;
                    LogMeasurement m = new LogMeasurement();
                    m.Time = time;
                    // A cell beyond the row's end leaves the field at its LogMeasurement default.
                    // An unparsable cell stores 0, because TryParse sets its output to 0 on
                    // failure.
                    if (measurement[0].Index < items.Length)
                    {
                        thisLaf = 0;
                        if (!float.TryParse(items[measurement[0].Index], NumberStyles.Float, fileCi, out thisLaf))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LAF = thisLaf;
                    }
                    if (measurement[1].Index < items.Length)
                    {
                        thisLaf = 0;
                        if (!float.TryParse(items[measurement[1].Index], NumberStyles.Float, fileCi, out thisLaf))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LAeq = thisLaf;
                    }
                    if (measurement[2].Index < items.Length)
                    {
                        thisLaf = 0;
                        if (!float.TryParse(items[measurement[2].Index], NumberStyles.Float, fileCi, out thisLaf))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LAS = thisLaf;
                    }
                    if (measurement[3].Index < items.Length)
                    {
                        thisLaf = 0;
                        if (!float.TryParse(items[measurement[3].Index], NumberStyles.Float, fileCi, out thisLaf))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LCpeak = thisLaf;
                        // Each threshold is strict and sets its own flag, so an LCpeak of 112 sets
                        // counters 0 and 1, while exactly 105 sets none. ReduceLog later sums
                        // these 0/1 flags per minute.
                        if (m.LCpeak > 105) { m.PeakCounters[0] = 1; }
                        if (m.LCpeak > 110) { m.PeakCounters[1] = 1; }
                        if (m.LCpeak > 115) { m.PeakCounters[2] = 1; }
                        if (m.LCpeak > 120) { m.PeakCounters[3] = 1; }
                    }
                    if (measurement[4].Index < items.Length)
                    {
                        thisLaf = 0;
                        if (!float.TryParse(items[measurement[4].Index], NumberStyles.Float, fileCi, out thisLaf))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LCF = thisLaf;
                    }
                    if (measurement[5].Index < items.Length)
                    {
                        thisLaf = 0;
                        if (!float.TryParse(items[measurement[5].Index], NumberStyles.Float, fileCi, out thisLaf))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LCS = thisLaf;
                    }

                    ret.Add(m);

                    lineNum++;
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                DebugLog.Log("At i,port: " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Reads the second high-resolution layout. Rows are always split on ';', while dates and
        /// numbers use the detected file culture. Roles again come from list position: entry 0 is
        /// the meter name, and entries 4 to 8 give LAF, LAeq, LAS, LCpeak and LCeq. Entries 1 to 3
        /// are not read, but at least nine entries are needed. Empty cells leave their field unset,
        /// and any exception ends the read with the rows gathered so far.
        /// </summary>
        private List<LogMeasurement> LoadFromHighResFile2(string path, List<LoggedMeasurement> measurement, TimeSpan start, TimeSpan end)
        {
            List<LogMeasurement> ret = new List<LogMeasurement>();
            try
            {
                CultureInfo fileCi = GetCultureInfoFromFile(path);

                string text = "  -";
                int count = File.ReadLines(path).Count();
                string[] items;

                int lineNum = 0;
                var sr = new StreamReader(File.Open(path, FileMode.Open));
                LEQ leq = new LEQ();
                text = sr.ReadLine();

                DateTime previousTime = DateTime.MinValue;
                DateTime firstTime = DateTime.MinValue;
                DateTime time = DateTime.MinValue;

                while (text != null && text != "")
                {
                    text = sr.ReadLine();
                    if (text == null || text == "\\END")
                    {
                        break;
                    }
                    items = text.Split(';');

                    string timeString = (items[0] + " " + items[1]);
                    time = DateTime.Parse(timeString, fileCi);
                    time = time.AddMilliseconds(Convert.ToInt32(items[2]));

                    float thisMeasurment = 0;
                    LogMeasurement m = new LogMeasurement();
                    m.Time = time;

                    if (measurement[0].Index < items.Length)
                    {
                        if (items[measurement[0].Index].Length > 0)
                        {
                            // Each row with a name overwrites the instance field, so the last
                            // non-empty name in the file wins. If every cell is empty, the name
                            // from an earlier file stays.
                            soundMeterName = items[measurement[0].Index];
                        }
                        else
                        {
                            DebugLog.Log("error parsing SoundMeterName");
                        }
                    }

                    if (measurement[4].Index < items.Length && items[measurement[4].Index] != "")
                    {
                        thisMeasurment = 0;
                        if (!float.TryParse(items[measurement[4].Index], NumberStyles.Float, fileCi, out thisMeasurment))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LAF = thisMeasurment;
                    }

                    if (measurement[5].Index < items.Length && items[measurement[5].Index] != "")
                    {
                        thisMeasurment = 0;
                        if (!float.TryParse(items[measurement[5].Index], NumberStyles.Float, fileCi, out thisMeasurment))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LAeq = thisMeasurment;
                    }

                    if (measurement[6].Index < items.Length && items[measurement[6].Index] != "")
                    {
                        thisMeasurment = 0;
                        if (!float.TryParse(items[measurement[6].Index], NumberStyles.Float, fileCi, out thisMeasurment))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LAS = thisMeasurment;
                    }

                    if (measurement[7].Index < items.Length && items[measurement[7].Index] != "")
                    {
                        thisMeasurment = 0;
                        if (!float.TryParse(items[measurement[7].Index], NumberStyles.Float, fileCi, out thisMeasurment))
                        {
                            DebugLog.Log("error parsing with current culture");
                        }
                        m.LCpeak = thisMeasurment;

                        // Same strict thresholds as in LoadFromHighResFile: above 105, 110, 115
                        // and 120.
                        if (m.LCpeak > 105) { m.PeakCounters[0] = 1; }
                        if (m.LCpeak > 110) { m.PeakCounters[1] = 1; }
                        if (m.LCpeak > 115) { m.PeakCounters[2] = 1; }
                        if (m.LCpeak > 120) { m.PeakCounters[3] = 1; }
                    }

                    if (measurement[8].Index < items.Length && items[measurement[8].Index] != "")
                    {
                        thisMeasurment = 0;
                        // Unlike the other cells, a failed parse here is not logged, and the value
                        // becomes 0.
                        float.TryParse(items[measurement[8].Index], NumberStyles.Float, fileCi, out thisMeasurment);
                        m.LCeq = thisMeasurment;
                    }

                    ret.Add(m);

                    lineNum++;
                    // Reports progress every 1000 rows as a share of 90, measured against the line
                    // count including the header. Example: row 43000 of an 86400-line file gives
                    // 43000*90/86400 = 44 after integer division.
                    if (lineNum % 1000 == 0)
                    {
                        ProgressIndicator.HandleProgress((lineNum * 90) / count);
                    }
                }

                sr.Close();
            }
            catch (Exception ex)
            {
                DebugLog.Log("At i,port: " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Copies into the folder of destPath, created if missing, under the source file's own name.
        /// File.Copy does not overwrite, so an existing file there throws and ends the import in
        /// ImportHighResCsv.
        /// </summary>
        private void CopyLowResFile(string sourcePath, string destPath)
        {
            // The target folder is the folder of destPath; Directory.CreateDirectory does nothing
            // when it already exists.
            string directory = Path.GetDirectoryName(destPath);
            string fileName = Path.GetFileName(sourcePath);
            Directory.CreateDirectory(directory);
            File.Copy(sourcePath, directory + "\\" + fileName);
        }


        /// <summary>
        /// Converts each high-resolution log in path into per-minute records for the matching entry
        /// of baseDst. The two lists are parallel, and count is their shared index. Files whose
        /// estimated interval is over 10 seconds are copied unchanged. Converted minutes gather in
        /// lowres and are written to lastDest whenever the destination changes, and once more at
        /// the end. Any exception, such as copying onto an existing file or an empty load, ends the
        /// whole import and is reported through ProgressIndicator.HandleError.
        /// </summary>
        public void ImportHighResCsv(List<string> path, List<string> baseDst)
        {
            try
            {
                string lastDest = baseDst[0];
                List<LogMeasurement> lowres = new List<LogMeasurement>();
                int count = 0;
                List<LogMeasurement> lastDaysMeasurements = new List<LogMeasurement>();


                ProgressIndicator.DescribeAction("Converting log files...");
                ProgressIndicator.HandleProgress(20);

                // Before each file, progress is set to progress*100/path.Count, so four files
                // report 25, 50, 75 and 100, followed by 90 and 100 at the end.
                // LoadFromHighResFile2 reports its own 0 to 90 in between.
                int progress = 1;
                foreach (var p in path)
                {
                    ProgressIndicator.DescribeAction("Converting " + Path.GetFileName(p) + "(" + progress.ToString() + " of " + path.Count.ToString());
                    ProgressIndicator.HandleProgress((progress * 100) / path.Count);
                    progress++;

                    // GetLogIntervalSecs splits on ';' and returns NaN when it finds no gap under
                    // 70 seconds. NaN is not above 10, so such a file takes the conversion branch.
                    if (GetLogIntervalSecs(p) > 10)
                    {
                        CopyLowResFile(p, baseDst[count]);
                    }
                    else
                    {
                        // The flush happens before this file is loaded, so the minutes written
                        // belong to lastDest. lastDest starts as baseDst[0], so the file at index
                        // 0 never triggers a flush.
                        if (lastDest != baseDst[count])
                        {
                            DataFileCommon csv = new DataFileCommon();
                            csv.AddMeasurementsToFile(lastDest, lowres);
                            lowres.Clear();
                        }

                        CultureInfo fileCi = GetCultureInfoFromFile(p);
                        List<LoggedMeasurement> available = AvailableMeasurements(p, fileCi);
                        // A file is converted only if it has an LAF or LAF max column. A skipped
                        // file is reported and keeps lastDest, but its destination is passed.
                        if (available.Count == 0 || (!available.Exists(x => x.Title == "LAF max") && !available.Exists(x => x.Title == "LAF")))
                        {
                            ProgressIndicator.HandleInfo("It seems that there are no valid measurements in this file");
                            count++;
                            continue;
                        }
                        if (available.Exists(x => x.Title == "LAS max") && available.Exists(x => x.Title == "LAeq,1s") && available.Exists(x => x.Title == "LC peak"))
                        {
                            // The layout with LAS max, LAeq,1s and LC peak columns is read through
                            // LoadFromHighResFile over the whole day.
                            var loaded = LoadFromHighResFile(p, available, new TimeSpan(0, 0, 0, 0), new TimeSpan(0, 23, 59, 59, 999));
                            AddLastDaysMeasurment(loaded, lastDaysMeasurements);
                            lowres.AddRange(ReduceLog(loaded));
                            // An empty load throws on this index and ends the import. Samples
                            // after 23:59:00 of the last sample's day are kept for the next file:
                            // with a last sample at 23:59:59.900, those from 23:59:00.001 on carry
                            // over.
                            var lastTime = loaded[loaded.Count - 1].Time;
                            var cutoffDate = new DateTime(lastTime.Year, lastTime.Month, lastTime.Day, 23, 59, 00);
                            lastDaysMeasurements = loaded.Where(x => x.Time > cutoffDate).ToList();
                        }
                        else if (available.Exists(x => x.Title == "LAF") && available.Exists(x => x.Title == "LAeq,1s") && available.Exists(x => x.Title == "LCeq,1s"))
                        {
                            var loaded = LoadFromHighResFile2(p, available, new TimeSpan(0, 0, 0, 0), new TimeSpan(0, 23, 59, 59, 999));
                            AddLastDaysMeasurment(loaded, lastDaysMeasurements);
                            lowres.AddRange(ReduceLog(loaded));
                            var lastTime = loaded[loaded.Count - 1].Time;
                            var cutoffDate = new DateTime(lastTime.Year, lastTime.Month, lastTime.Day, 23, 59, 00);
                            lastDaysMeasurements = loaded.Where(x => x.Time > cutoffDate).ToList();
                            // This branch also sends the whole lowres list to the measurement
                            // database under the name read from the rows, including minutes from
                            // earlier files that have not been flushed yet.
                            AddMeasurementsToSlowDatabase(soundMeterName, lowres);
                        }
                        else
                        {
                            ProgressIndicator.HandleInfo("It seems that some required measurements are missing in the file");
                            count++;
                            continue;
                        }
                        // Only converted files own the minutes collected in lowres.
                        lastDest = baseDst[count];
                    }

                    count++;
                }
                ProgressIndicator.HandleProgress(90);
                // Whatever remains in lowres is written to the destination of the last converted
                // file.
                if (lowres.Count > 0)
                {
                    ProgressIndicator.DescribeAction("Saving log files...");
                    DataFileCommon csv = new DataFileCommon();
                    csv.AddMeasurementsToFile(lastDest, lowres);
                }
                ProgressIndicator.HandleProgress(100);
            }
            catch (Exception ex)
            {
                ProgressIndicator.HandleError(ex.Message);
            }
        }

        /// <summary>
        /// Spreads per-minute records over sixteen collections, one per Measurement type, each
        /// sized for the record count, and stores them through the overload that parses destBase.
        /// Times are truncated to the minute. Records are added only when there are more than two;
        /// with two or fewer, the collections are passed on empty.
        /// </summary>
        private void AddMeasurementsToSlowDatabase(string destBase, List<LogMeasurement> measurements)
        {
            int count = measurements.Count;

            MeasurementCollection lafmax = new MeasurementCollection(count);
            lafmax.Type = Measurement.fastdBA;
            MeasurementCollection laeq1s = new MeasurementCollection(count);
            laeq1s.Type = Measurement.laeq1s;
            MeasurementCollection lasmax = new MeasurementCollection(count);
            lasmax.Type = Measurement.slowdBA;
            MeasurementCollection lcpeak = new MeasurementCollection(count);
            lcpeak.Type = Measurement.LCpeak;
            MeasurementCollection eq1min = new MeasurementCollection(count);
            eq1min.Type = Measurement.leq1min;
            MeasurementCollection eq15min = new MeasurementCollection(count);
            eq15min.Type = Measurement.leq15min;
            MeasurementCollection eq60min = new MeasurementCollection(count);
            eq60min.Type = Measurement.leq60min;
            MeasurementCollection peak105count = new MeasurementCollection(count);
            peak105count.Type = Measurement.peaksAbove105;
            MeasurementCollection peak110count = new MeasurementCollection(count);
            peak110count.Type = Measurement.peaksAbove110;
            MeasurementCollection peak115count = new MeasurementCollection(count);
            peak115count.Type = Measurement.peaksAbove115;
            MeasurementCollection peak120count = new MeasurementCollection(count);
            peak120count.Type = Measurement.peaksAbove120;
            MeasurementCollection lcfast = new MeasurementCollection(count);
            lcfast.Type = Measurement.fastdBC;
            MeasurementCollection lcslow = new MeasurementCollection(count);
            lcslow.Type = Measurement.slowdBC;
            MeasurementCollection lceq1min = new MeasurementCollection(count);
            lceq1min.Type = Measurement.lceq1min;
            MeasurementCollection lceq15min = new MeasurementCollection(count);
            lceq15min.Type = Measurement.lceq15min;
            MeasurementCollection lceq60min = new MeasurementCollection(count);
            lceq60min.Type = Measurement.lceq60min;

            if (measurements.Count > 2)
            {
                TimeSpan dt = measurements[1].Time - measurements[0].Time;
                foreach (var m in measurements)
                {
                    double time = new DateTime(m.Time.Year, m.Time.Month, m.Time.Day, m.Time.Hour, m.Time.Minute, 0).ToOADate();
                    lafmax.Add(time, m.LAF);
                    laeq1s.Add(time, m.LAeq);
                    lasmax.Add(time, m.LAS);
                    lcpeak.Add(time, m.LCpeak);
                    // eq1min gets the same LAeq as laeq1s; in records built by ReduceLog, that
                    // value is already the mean over one minute.
                    eq1min.Add(time, m.LAeq);
                    eq15min.Add(time, m.LEQ15);
                    eq60min.Add(time, m.LEQ60);
                    peak105count.Add(time, m.PeakCounters[0]);
                    peak110count.Add(time, m.PeakCounters[1]);
                    peak115count.Add(time, m.PeakCounters[2]);
                    peak120count.Add(time, m.PeakCounters[3]);
                    lcfast.Add(time, m.LCF);
                    lcslow.Add(time, m.LCS);
                    lceq1min.Add(time, m.LCeq);
                    lceq15min.Add(time, m.LCEQ15);
                    lceq60min.Add(time, m.LCEQ60);
                }
            }


            DeviceMeasurements devMeas = new DeviceMeasurements();
            devMeas.Measurements.Add(lafmax);
            devMeas.Measurements.Add(laeq1s);
            devMeas.Measurements.Add(lasmax);
            devMeas.Measurements.Add(lcpeak);
            devMeas.Measurements.Add(eq1min);
            devMeas.Measurements.Add(eq15min);
            devMeas.Measurements.Add(eq60min);
            devMeas.Measurements.Add(peak105count);
            devMeas.Measurements.Add(peak110count);
            devMeas.Measurements.Add(peak115count);
            devMeas.Measurements.Add(peak120count);
            devMeas.Measurements.Add(lcfast);
            devMeas.Measurements.Add(lcslow);
            devMeas.Measurements.Add(lceq1min);
            devMeas.Measurements.Add(lceq15min);
            devMeas.Measurements.Add(lceq60min);

            AddMeasurementsToSlowDatabase(destBase, devMeas);
        }

        /// <summary>
        /// Derives a device name and number from destBase. The text without directory and extension
        /// is split on '_'; the last part must parse as an integer, and the parts before it,
        /// rejoined with '_', form the name. Example: 'Hall_B_12' gives device 12 named 'Hall_B'. A
        /// value without '_' stores nothing, a last part that is not a number throws
        /// FormatException, and text after the last dot is dropped as an extension before
        /// splitting.
        /// </summary>
        private void AddMeasurementsToSlowDatabase(string destBase, DeviceMeasurements deviceMeasurements)
        {
            string[] paramsSplit = Path.GetFileNameWithoutExtension(destBase).Split('_');

            int deviceNum = 0;
            if (paramsSplit.Length >= 2)
            {
                deviceNum = Int32.Parse(paramsSplit[paramsSplit.Length - 1]);
                string theNameString = "";
                if (paramsSplit.Length > 2)
                {
                    theNameString = String.Join("_", paramsSplit.Take(paramsSplit.Length - 1));
                }
                else
                {
                    theNameString = paramsSplit[0];
                }

                // A device is registered only when its number is new. An existing device is not
                // renamed, although the measurements carry the name parsed here.
                if (!MeasurementDatabase.DeviceExists(deviceNum))
                {
                    MeasurementDatabase.AddDevice(theNameString, deviceNum);
                }

                deviceMeasurements.Name = theNameString;
                deviceMeasurements.Id = deviceNum.ToString();

                MeasurementDatabase.AddSlowMeasurements(new List<DeviceMeasurements> { deviceMeasurements });
            }

        }

        /// <summary>
        /// Reduces samples, in the order given, to one record per minute. A record is emitted when
        /// a sample's Minute differs from the previous sample's. It holds the maxima of LAF, LAS
        /// and LCpeak, the LEQ mean of positive LAeq values and the summed peak flags of the
        /// samples before that point, but it is stamped with the new sample's minute. Example:
        /// samples from 10:00:00 to 10:00:59 followed by 10:01:00 yield a record at 10:01 with
        /// 10:00's values. Samples after the last change are never emitted.
        /// </summary>
        public List<LogMeasurement> ReduceLog(List<LogMeasurement> measurements)
        {
            LEQ leq = new LEQ();
            DateTime lastTime = DateTime.MinValue;
            DataFileCommon commonFile = new DataFileCommon();
            float acc_lafMax = 0;
            float acc_lasMax = 0;
            float acc_lcMax = 0;
            int[] peak_counters = new int[4];

            List<LogMeasurement> ret = new List<LogMeasurement>();
            foreach (var m in measurements)
            {
                if (lastTime != DateTime.MinValue)
                {
                    // Every minute
                    if (lastTime.Minute != m.Time.Minute)
                    {
                        LogMeasurement lowRes = new LogMeasurement();
                        lowRes.Time = new DateTime(m.Time.Year, m.Time.Month, m.Time.Day, m.Time.Hour, m.Time.Minute, 0);
                        lowRes.LAF = acc_lafMax;
                        lowRes.LAS = acc_lasMax;
                        lowRes.LCpeak = acc_lcMax;
                        leq.CalculateMean();
                        lowRes.LAeq = (float)leq.Mean;
                        leq.Reset();

                        // AccumulateLEQ gets the new minute's time and this minute's mean; entries
                        // 0 and 2 of its result fill LEQ15 and LEQ60. Each ReduceLog call uses a
                        // new DataFileCommon.
                        float[] leqLevels = commonFile.AccumulateLEQ(m.Time, lowRes.LAeq);

                        lowRes.LEQ15 = (float)leqLevels[0];
                        lowRes.LEQ60 = (float)leqLevels[2];

                        // Peak sums move into the record and restart at zero for the next minute.
                        for (int i = 0; i < 4; i++)
                        {
                            lowRes.PeakCounters[i] = peak_counters[i];
                            peak_counters[i] = 0;
                        }

                        acc_lafMax = 0;
                        acc_lasMax = 0;
                        acc_lcMax = 0;
                        // A record is dropped if one with the same date, hour and minute already
                        // exists, which happens when the samples return to a minute already
                        // emitted. The accumulators are reset either way.
                        if (!ret.Exists(x => x.Time.Date == lowRes.Time.Date && x.Time.Hour == lowRes.Time.Hour && x.Time.Minute == lowRes.Time.Minute))
                        {
                            ret.Add(lowRes);
                        }
                    }
                }
                // The maxima start at 0, so negative levels never lower them and a minute with
                // only negative values reports 0.
                acc_lafMax = Math.Max(acc_lafMax, m.LAF);
                acc_lasMax = Math.Max(acc_lasMax, m.LAS);
                acc_lcMax = Math.Max(acc_lcMax, m.LCpeak);
                // Only positive LAeq values enter the mean, so zeros, such as those from
                // unparsable cells, are left out.
                if (m.LAeq > 0)
                {
                    leq.NewLAEQ(m.LAeq, false);
                }

                for (int i = 0; i < 4; i++)
                {
                    peak_counters[i] += m.PeakCounters[i];
                }

                lastTime = m.Time;
            }
            return ret;
        }

        /// <summary>
        /// Runs ImportHighResCsv on a new thread and returns true at once, before any file is read.
        /// Results and errors are reported only through ProgressIndicator. A new Thread is a
        /// foreground thread by default, so it keeps the process alive until the import ends.
        /// </summary>
        public bool CopyWithLEQ(List<string> paths, List<string> destPaths)
        {
            bool ret = false;

            Thread serverThread = new Thread(() => { ImportHighResCsv(paths, destPaths); });
            serverThread.Start();
            ret = true;
            return ret;
        }


        /// <summary>
        /// Loads selected measurements from the log lib.
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="device"></param>
        /// <param name="dates"></param>
        /// <param name="measStart"></param>
        /// <param name="measEnd"></param>
        public void LoadMeasurements(int requestId, KnownDevice device, List<DateTime> dates, TimeSpan measStart, TimeSpan measEnd)
        {
            DateTime startLoadTime = DateTime.Now;
            // For each date, builds the log path, fetches a DeviceMeasurements from Library for
            // the device, fills it with every column via LoadAllMeasurements and hands it to
            // Library under requestId only when loading succeeded. Each step runs under fileLock
            // on the calling thread, so the dates load one after another.
            foreach (var date in dates)
            {
                String path = Common.PathFromDevice(device, date);
                lock (fileLock)
                {
                    DeviceMeasurements deviceMeasurements = Model.Library.GetDeviceMeasurements(device.UniqueId, device.Name, device.MeasPointName);
                    bool ok = LoadAllMeasurements(path, deviceMeasurements, date, measStart, measEnd);
                    if (ok)
                    {
                        Model.Library.AddDeviceMeasurements(requestId, deviceMeasurements);
                    }
                }
            }
            DebugLog.Log("Loaded measurements in " + (DateTime.Now - startLoadTime).TotalSeconds.ToString());
        }
        /// <summary>
        /// Loads measurements from a log library. Missing optimal files are (hopefully) subtitute by lesser optimal files
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="device"></param>
        /// <param name="dates"></param>
        /// <param name="measStart"></param>
        /// <param name="measEnd"></param>
        /// <param name="types"></param>
        /// <param name="forceCompactFile"></param>
        public void LoadMeasurements(int requestId, KnownLibraryDevice device, List<DateTime> dates, TimeSpan measStart, TimeSpan measEnd, List<Measurement> types, bool forceCompactFile = false)
        {
            // Starts one task per date and returns at once. A final task waits for all of them,
            // sorts each collection and gives the merged DeviceMeasurements to Library under
            // requestId. fileTasks has one slot per date, and each loop pass fills one.
            Task[] fileTasks = new Task[dates.Count];
            int fileTaskIndex = 0;
            // Sorting changes the caller's list in place. The tasks can still finish in any order,
            // so the collections are sorted again at the end.
            dates.Sort();

            object measLock = new object();
            var devMeasAll = new DeviceMeasurements() { Id = device.UniqueId, Name = device.Name, MeasPointName = device.MeasPointName };
            foreach (var date in dates)
            {
                lock (fileLock)
                {
                    // fileLock is held only while the task is created; the reading inside runs
                    // after the lock is released and can overlap with the reading of other dates.
                    fileTasks[fileTaskIndex] = Task.Run(() =>
                    {
                        // path is the file used for LCpeak counts and path2 is the file chosen for
                        // the requested types. forceCompactFile points both at the leq1min file,
                        // so no second load happens.
                        String path = Common.PathFromDeviceForLCpeak(device.LibraryPath, date);
                        String path2 = Common.PathFromDevice(device.LibraryPath, date, types);
                        if (forceCompactFile)
                        {
                            path2 = Common.PathFromDevice(device.LibraryPath, date, new List<Measurement> { Measurement.leq1min });
                            path = path2;
                        }

                        DateTime startLoadTime = DateTime.Now;
                        var devMeas = new DeviceMeasurements() { Id = device.UniqueId, Name = device.Name, MeasPointName = device.MeasPointName };
                        LoadSelectedMeasurements(path2, devMeas, date, measStart, measEnd, types);
                        // The four peak counters come from the LCpeak file only when the first
                        // file gave no peaksAbove105 collection.
                        if (path != path2)
                        {
                            // load the missing ones - only LCpeak so far
                            if (!devMeas.Measurements.Exists(x => x.Type == Measurement.peaksAbove105))
                            {
                                LoadSelectedMeasurements(path, devMeas, date, measStart, measEnd, new List<Measurement> { Measurement.peaksAbove105, Measurement.peaksAbove110, Measurement.peaksAbove115, Measurement.peaksAbove120 });
                            }
                        }

                        // measLock serialises the merge into devMeasAll, because several tasks add
                        // to it concurrently.
                        lock (measLock)
                        {
                            foreach (var m in devMeas.Measurements)
                            {
                                devMeasAll.AddMeasurementCollection(m);
                            }
                        }

                    });
                    fileTaskIndex++;
                }
            }

            Task.Run(() =>
            {
                // Task.WaitAll returns at once for an empty date list, so an empty
                // DeviceMeasurements is still delivered. If any task faulted, WaitAll throws
                // inside this task and nothing is delivered.
                Task.WaitAll(fileTasks);

                foreach (var mc in devMeasAll.Measurements)
                {
                    mc.SortAscending();
                }
                Model.Library.AddDeviceMeasurements(requestId, devMeasAll);
            });
        }


        /// <summary>
        /// Loads every header column of one log into new collections for one date and adds them to
        /// devMeas. Rows are parsed with the detected file culture and are skipped when their
        /// timestamp repeats the last accepted row or falls outside start..end. Values are kept
        /// only when positive and on the given date. Returns false for an empty path or for an
        /// error outside the per-row handling; a row that fails to parse is logged and skipped.
        /// </summary>
        public bool LoadAllMeasurements(string path, DeviceMeasurements devMeas, DateTime date, TimeSpan start, TimeSpan end)
        {
            bool retVal = false;
            try
            {
                if (path == "")
                {
                    return false;
                }

                CultureInfo fileCi = GetCultureInfoFromFile(path);
                List<LoggedMeasurement> available = AvailableMeasurements(path, fileCi);
                // devMeasArray is parallel to available, so measCount, the position in available,
                // also picks the collection. Each collection starts with room for 100000 values.
                MeasurementCollection[] devMeasArray = new MeasurementCollection[available.Count];
                for (int x = 0; x < available.Count; x++)
                {
                    devMeasArray[x] = new MeasurementCollection(100000);
                    devMeasArray[x].Type = available[x].Measurement;
                }

                string text = "  -";
                string[] lines = File.ReadAllLines(path);
                int count = lines.Length;

                int measCount = 0;
                DateTime lastTime = DateTime.MinValue;
                DateTime firstTime = DateTime.MinValue;
                DateTime time = DateTime.MinValue;

                // Starts at 1 to skip the header. ReadAllLines never yields null, so the loop ends
                // at \END or at the last line.
                for (int idx = 1; idx < lines.Length; idx++)
                {
                    text = lines[idx];
                    if (text == null || text == "\\END")
                    {
                        break;
                    }
                    // Only the first character of the list separator is used, as in the culture
                    // detection.
                    String[] items = text.Split(fileCi.TextInfo.ListSeparator[0]);

                    try
                    {
                        time = DateTime.Parse(items[0] + " " + items[1], fileCi);
                        // Milliseconds are part of the timestamp here, so rows within the same
                        // second are kept as separate points.
                        time = time.AddMilliseconds(Convert.ToInt32(items[2], fileCi));

                        if (time == lastTime) { continue; }

                        double td = (time - lastTime).TotalMilliseconds;

                        var timeSpan = time.TimeOfDay;
                        if (timeSpan < start || timeSpan > end)
                        {
                            continue;
                        }
                        lastTime = time;
                        float thisMeasurment = 0;

                        measCount = 0;
                        foreach (var fit in available)
                        {
                            if (items.Length > fit.Index)
                            {
                                // An empty cell adds nothing, but its column still counts.
                                if (items[fit.Index] == "")
                                {
                                    measCount++;
                                    continue;
                                }
                                if (!float.TryParse(items[fit.Index], NumberStyles.Float, fileCi, out thisMeasurment))
                                {
                                    DebugLog.Log("Parse error with current culture");
                                }
                                if (thisMeasurment < 0) { thisMeasurment = 0; }
                                // Zero and clamped negative values add nothing, and rows of other
                                // dates in the same file are ignored, so a file spanning midnight
                                // contributes only to the requested day.
                                if (thisMeasurment != 0 && time.Date == date.Date)
                                {
                                    devMeasArray[measCount].Add(time.ToOADate(), thisMeasurment);
                                    if (firstTime == DateTime.MinValue) { firstTime = time; }
                                }
                            }
                            measCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log(ex.Message);
                    }
                }

                measCount = 0;
                // Each collection is truncated and added even when it is empty, so every header
                // column appears in devMeas.
                foreach (var fit in available)
                {
                    int numMeas = devMeasArray[measCount].Count;
                    devMeasArray[measCount].Truncate();
                    devMeas.AddMeasurementCollection(devMeasArray[measCount]);
                    measCount++;
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Loads only the columns whose Measurement is in types, adds their collections to devMeas
        /// and returns whether it finished without an outer error. It differs from
        /// LoadAllMeasurements in four ways: times have no milliseconds, zero values are kept, a
        /// \END line is only logged as a parse error, and a row is skipped when its time equals
        /// that of the previous row in the window.
        /// </summary>
        private bool LoadSelectedMeasurements(string path, DeviceMeasurements devMeas, DateTime date, TimeSpan start, TimeSpan end, List<Measurement> types)
        {
            bool retVal = false;
            try
            {
                if (path == "")
                {
                    return false;
                }

                CultureInfo fileCi = GetCultureInfoFromFile(path);
                List<LoggedMeasurement> available = AvailableMeasurements(path, fileCi);
                List<LoggedMeasurement> foundMeasurements = new List<LoggedMeasurement>();

                string[] lines = File.ReadAllLines(path);
                int count = lines.Length;

                // Collections are created in header order for the matching columns, so
                // devMeasArray lines up with available once the other columns are removed below.
                // The array is sized by types. If more columns match than types has entries, for
                // example two headers that both map to slowdBA, typeIndex runs past the end and
                // the method returns false.
                MeasurementCollection[] devMeasArray = new MeasurementCollection[types.Count];
                int typeIndex = 0;
                int[] intervals = new int[types.Count];
                for (int x = 0; x < available.Count; x++)
                {
                    if (types.Contains(available[x].Measurement))
                    {
                        devMeasArray[typeIndex] = new MeasurementCollection(count);
                        devMeasArray[typeIndex].Type = available[x].Measurement;
                        intervals[typeIndex] = (int)Helpers.TimeSpanFromMeasurement(available[x].Measurement).TotalMinutes;
                        typeIndex++;
                    }
                }
                // Removing the unmatched columns keeps the matched ones in the order used to
                // create devMeasArray.
                available.RemoveAll(x => !types.Contains(x.Measurement));

                string text = "  -";

                int measCount = 0;
                DateTime lastTime = DateTime.MinValue;
                DateTime firstTime = DateTime.MinValue;
                DateTime time = DateTime.MinValue;
                for (int idx = 1; idx < lines.Length; idx++)
                {
                    text = lines[idx];
                    String[] items = text.Split(fileCi.TextInfo.ListSeparator[0]);

                    try
                    {
                        // Only date and time are parsed and the millisecond cell is ignored, so
                        // rows within one second share a timestamp and only the first of them adds
                        // values.
                        time = DateTime.Parse(items[0] + " " + items[1], fileCi);
                        var timeSpan = time.TimeOfDay;
                        if (timeSpan < start || timeSpan > end)
                        {
                            continue;
                        }

                        float thisMeasurment = 0;
                        measCount = 0;
                        foreach (var fit in available)
                        {
                            if (items.Length > fit.Index)
                            {
                                // An empty cell adds nothing, but its column still counts.
                                if (items[fit.Index] == "")
                                {
                                    measCount++;
                                    continue;
                                }
                                if (!float.TryParse(items[fit.Index], NumberStyles.Float, fileCi, out thisMeasurment))
                                {
                                    DebugLog.Log("Parse error with current culture");
                                }
                                // A failed parse or a negative value stores 0, and zeros are added
                                // as points here.
                                if (thisMeasurment < 0) { thisMeasurment = 0; }

                                if (time.Date == date.Date && lastTime != time)
                                {
                                    devMeasArray[measCount].Add(time.ToOADate(), thisMeasurment);
                                    if (firstTime == DateTime.MinValue) { firstTime = time; }
                                }
                            }
                            measCount++;
                        }
                        // lastTime is updated for every row inside the window, whether or not that
                        // row added values.
                        lastTime = time;
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log(ex.Message);
                    }
                }

                measCount = 0;
                // Iterates available, not types, so requested types with no column add no
                // collection; any trailing entries of devMeasArray then stay null and are never
                // touched.
                foreach (var fit in available)
                {
                    int numPoints = devMeasArray[measCount].Count;
                    devMeasArray[measCount].Truncate();
                    devMeas.AddMeasurementCollection(devMeasArray[measCount]);
                    measCount++;
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return retVal;
        }
    }
}
