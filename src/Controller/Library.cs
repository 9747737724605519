/*
 * Finds the measurement devices known to the library and reshapes time-stamped readings, whose X
 * values are OLE Automation dates, into per-day, per-week and per-day-average series. Device lists
 * come from subfolders of the data directory in the legacy path, from the noise web service when
 * logged in, and from the measurement database otherwise. The splitting methods walk the X array
 * once in order and start a new group whenever the day, week or cut-off period changes, so they
 * expect input sorted by time. GetDaySummary builds on the named SplitInDays overload, and
 * GetDaysAverage turns those summaries into one value per day for each device.
 */
using Newtonsoft.Json;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using ElreTec.Model.NoiseWebService;
using MeasurementCollection = ElreTec.Model.Library.MeasurementCollection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ElreTec.Controller
{
    public class Library
    {
        /// <summary>
        /// Each entry is a folder under Common.DataDir that is scanned for devices and recorded as
        /// the device's Origin; the last entry is the only one treated as not connected over USB,
        /// so the order matters.
        /// </summary>
        private string[] _subdirs = { "USB", "Internal", "PC", "Wireless" };
        
        Random _rnd = new Random();
        /// <summary>
        /// Treats every subfolder of each origin folder as a device named after that folder,
        /// skipping a full path already in the list. An exception ends the scan and is logged, and
        /// the devices found up to then are still returned.
        /// </summary>
        public List<KnownLibraryDevice> LoadKnownLibraryDevicesLegacy()
        {
            List<KnownLibraryDevice> knownDevices = new List<KnownLibraryDevice>();
            try
            {
                foreach (string subDir in _subdirs)
                {
                    string aDir = Common.DataDir + subDir;
                    if (Directory.Exists(aDir))
                    {
                        string[] dirs = Directory.GetDirectories(aDir);
                        foreach (string dev in dirs)
                        {
                            if (knownDevices.Exists(x => x.LibraryPath == dev) == false)
                            {
                                KnownLibraryDevice libdev = new KnownLibraryDevice();
                                libdev.Name = Path.GetFileName(dev);
                                libdev.LibraryPath = dev;
                                libdev.Origin = subDir;
                                knownDevices.Add(libdev);

                                if (subDir == _subdirs[_subdirs.Length-1])
                                {
                                    libdev.ConnectedOnUsb = false;
                                }else
                                {
                                    libdev.ConnectedOnUsb = true;
                                }
                                if (libdev.Name == "Feb1")
                                {
                                    DebugLog.Log("Debug");
                                }
                                // Reuses the id of a known device with the same name, so a device
                                // keeps its id between scans; otherwise a new random one is made
                                // and then passed through Common.CompactId.
                                libdev.UniqueId = Common.CompactId(GetId(libdev.Name));
                            }
                        }
                    }

                }
            }catch(Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return knownDevices;
        }
        /// <summary>
        /// Uses the web service's list for Login.SiteId when logged in and the local database
        /// otherwise; if the call throws, the error is logged and the empty list is returned.
        /// </summary>
        public List<KnownLibraryDevice> LoadKnownLibraryDevices()
        {
            List<KnownLibraryDevice> knownDevices = new List<KnownLibraryDevice>();
            try
            {
                if (Common.NoiseWebService.IsLoggedIn())
                {
                    knownDevices = Common.NoiseWebService.GetDevices(Login.SiteId);
                }else
                {
                    knownDevices = Common.MeasurementDatabase.GetDevices();
                }

            } catch (Exception ex)
            {
                DebugLog.Log(ex.ToString());
            }
            return knownDevices;
        }
        /// <summary>
        /// Builds an id from three random integers, each from 100000 to below int.MaxValue, written
        /// in hex and joined by dashes. If Common.KnownDevices has an entry with this name, the
        /// first such entry's UniqueId is returned instead.
        /// </summary>
        private string GetId(string name)
        {
            string id = string.Format("{0:X}-{1:X}-{2:X}", _rnd.Next(100000, int.MaxValue), _rnd.Next(100000, int.MaxValue), _rnd.Next(100000, int.MaxValue));
            if (Common.KnownDevices.Exists(x => x.Name == name))
            {
                var dev = Common.KnownDevices.First(x => x.Name == name);
                id = dev.UniqueId;
            }

            return id;
        }
        public static bool ExistsInKnownDevices(KnownLibraryDevice dev)
        {
            return Common.KnownDevices.Exists(x => x.UniqueId == dev.UniqueId);
        }

        /// <summary>
        /// Groups consecutive samples by calendar date into DayData entries, and a change of date
        /// starts a new entry. Each X keeps only its time of day on one fixed reference day, so all
        /// days share one time axis and can be overlaid. Empty input gives an empty list.
        /// </summary>
        public static List<DayData> SplitInDays(string name, double[] x, double[] y)
        {
            List<DayData> result = new List<DayData>();
            DayData current = null;
            DateTime lastDate = DateTime.MinValue;

            for(int i = 0; i < x.Length; i++)
            {
                DateTime dt = DateTime.FromOADate(x[i]);

                // lastDate starts at DateTime.MinValue, a date no OA value in x can fall on, so
                // the first sample always opens a group and current is set before it is used.
                if(lastDate.Date != dt.Date)
                {
                    current = new DayData() { Date = dt, DeviceName = name };
                    result.Add(current);
                }
                DateTime newDatum = new DateTime(2000, 1, 1);
                newDatum = newDatum.Add(DateTime.FromOADate(x[i]).TimeOfDay);
                current.X.Add(newDatum.ToOADate());
                current.Y.Add(y[i]);
                lastDate = dt;
            }
            return result;
        }
        /// <summary>
        /// Phases of a cut-off period: GetFirstDay takes samples after the cut on the period's
        /// first date, and GetSecondDay takes the next date's samples up to the cut.
        /// </summary>
        enum CollectState
        {
            GetFirstDay,
            GetSecondDay
        }
        /// <summary>
        /// Splits samples into periods running from just after cut on one date to cut on the next
        /// date; for example, a 06:00 cut gives 06:00-to-06:00 periods. Each collection is
        /// truncated and sorted when it is closed, and the last one is added after the loop. Empty
        /// input returns an empty list.
        /// </summary>
        public static List<MeasurementCollection> SplitInDays(double[] x, double[] y, TimeSpan cut)
        {
            CollectState state = CollectState.GetFirstDay;
            List<MeasurementCollection> result = new List<MeasurementCollection>();
            MeasurementCollection current = new MeasurementCollection(100000); 
            if (x.Length == 0)
            {
                return result;
            }

            DateTime firstDt = DateTime.FromOADate(x[0]);

            // A first sample at or before the cut belongs to a period that began on the previous
            // date, so collection starts in the second phase.
            if(firstDt.TimeOfDay > cut)
            {
                state = CollectState.GetFirstDay;
            }else
            {
                state = CollectState.GetSecondDay;
            }

            DateTime lastDate = firstDt.Date;

            for (int i = 0; i < x.Length; i++)
            {
                DateTime dt = DateTime.FromOADate(x[i]);

                // Example with cut 06:00 and samples at 10:00 and 23:00, then 02:00 and 07:00 on
                // the next date: 02:00 switches to GetSecondDay, and 07:00 is after the cut, so
                // 10:00, 23:00 and 02:00 form one period and 07:00 opens the next.
                if ((state == CollectState.GetSecondDay) && (dt.TimeOfDay > cut))
                {
                    if(current != null)
                    {
                        current.Truncate();
                        current.SortAscending();
                    }
                    result.Add(current);
                    current = new MeasurementCollection(100000);
                    state = CollectState.GetFirstDay;
                }else if(lastDate.Date != dt.Date)
                {
                    // Only a step to the very next date keeps the period open. A jump over dates,
                    // or back to an earlier one, closes it and starts a new period in the first
                    // phase.
                    if(dt.Date == (lastDate.Date.AddDays(1)))
                    {
                        lastDate = dt.Date;
                        state = CollectState.GetSecondDay;
                    }else
                    {
                        if (current != null)
                        {
                            current.Truncate();
                            current.SortAscending();
                        }
                        result.Add(current);
                        current = new MeasurementCollection(100000);
                        state = CollectState.GetFirstDay;
                        lastDate = dt.Date;
                    }
                }
                // Runs after every branch, so the sample that caused a split becomes the first one
                // of the new collection.
                current.Add(dt.ToOADate(), y[i]);
            }
            current.Truncate();
            current.SortAscending();
            result.Add(current);
            return result;
        }
        /// <summary>
        /// Groups consecutive samples by calendar date and keeps the original X values. Each new
        /// collection is added when it is created, the one it replaces is finished at that moment,
        /// and the last one is finished after the loop.
        /// </summary>
        public static List<MeasurementCollection> SplitInDays(double[] x, double[] y)
        {
            List<MeasurementCollection> result = new List<MeasurementCollection>();
            MeasurementCollection current = new MeasurementCollection(100000);
            DateTime lastDate = DateTime.MinValue;

            for (int i = 0; i < x.Length; i++)
            {
                DateTime dt = DateTime.FromOADate(x[i]);

                if (lastDate.Date != dt.Date)
                {
                    if(current != null)
                    {
                        current.Truncate();
                        current.SortAscending();
                    }
                    current = new MeasurementCollection(100000);
                    result.Add(current);
                }
                current.Add(dt.ToOADate(), y[i]);
                lastDate = dt;
            }
            current.Truncate();
            current.SortAscending();
            return result;
        }
        /// <summary>
        /// Groups consecutive samples into WeekData by the number from WeekOfYear; only the week
        /// number is compared, not the year.
        /// </summary>
        public static List<WeekData> SplitInWeeks(double[] x, double[] y)
        {
            List<WeekData> result = new List<WeekData>();
            WeekData current = null;
            DateTime lastDate = DateTime.MinValue;

            for (int i = 0; i < x.Length; i++)
            {
                DateTime dt = DateTime.FromOADate(x[i]);

                if (current == null || lastDate.WeekOfYear() != dt.WeekOfYear())
                {
                    current = new WeekData() { Week = dt.WeekOfYear() };
                    result.Add(current);
                }
                current.X.Add(dt.ToOADate());
                current.Y.Add(y[i]);
                lastDate = dt;
            }
            return result;
        }
        /// <summary>
        /// Gives one DaySummary per date, holding the date at midnight, the device, the type, a
        /// per-day value and the sample count. Sound levels and peak counts use the arithmetic
        /// mean, while Leq types are combined with LEQ.TotalLAeq. On an exception the error is
        /// logged and the summaries built so far are returned.
        /// </summary>
        public static List<DaySummary> GetDaySummary(string device, Common.Measurement type, double[] xvalues, double[] yvalues)
        {
            List<DaySummary> summary = new List<DaySummary>();
            try
            {
                List<DayData> days = SplitInDays(device, xvalues, yvalues);
                double average = 0;

                foreach (DayData day in days)
                {
                    switch (type)
                    {
                        case Common.Measurement.fastdBA:
                        case Common.Measurement.slowdBA:
                            average = day.Y.Average();
                            break;
                        case Common.Measurement.laeq1s:
                        case Common.Measurement.LCpeak:
                        case Common.Measurement.leq1min:
                        case Common.Measurement.leq2min:
                        case Common.Measurement.leq3min:
                        case Common.Measurement.leq4min:
                        case Common.Measurement.leq5min:
                        case Common.Measurement.leq6min:
                        case Common.Measurement.leq7min:
                        case Common.Measurement.leq8min:
                        case Common.Measurement.leq9min:
                        case Common.Measurement.leq10min:
                        case Common.Measurement.leq15min:
                        case Common.Measurement.leq30min:
                        case Common.Measurement.leq60min:
                        case Common.Measurement.leq8h:
                        case Common.Measurement.leq24h:
                        case Common.Measurement.leqall:
                            LEQ leqAverageCalculator = new LEQ();
                            average = leqAverageCalculator.TotalLAeq(day.Y);
                            break;
                        case Common.Measurement.peaksAbove105:
                        case Common.Measurement.peaksAbove110:
                        case Common.Measurement.peaksAbove115:
                        case Common.Measurement.peaksAbove120:
                        case Common.Measurement.unknown:
                            average = day.Y.Average();
                            break;
                    }                       
                    summary.Add(new DaySummary(day.Date.Date, device, type, average, day.Y.Count));
                }

            }catch(Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return summary;
        }

        /// <summary>
        /// For each device, builds a new DeviceMeasurements with the same Id, Name and
        /// MeasPointName and one collection with a point per day: X is the day's midnight and Y is
        /// the summary value. The collection is labelled leq24h whatever type was asked for, so
        /// three days of leq1min data give three leq24h points.
        /// </summary>
        public static List<DeviceMeasurements> GetDaysAverage(List<DeviceMeasurements> measurements, Common.Measurement type)
        {
            List<DeviceMeasurements> average = new List<DeviceMeasurements>();

            foreach (DeviceMeasurements devMeas in measurements)
            {
                MeasurementCollection col = devMeas.MeasurementsFromType(type);
                col.Truncate();
                var sum = GetDaySummary(devMeas.Name, type, col.Xvalues, col.Yvalues);
                MeasurementCollection avgMeas = new MeasurementCollection(100000);
                avgMeas.Type = Common.Measurement.leq24h;

                foreach (DaySummary summary in sum)
                    avgMeas.Add(summary.Date.ToOADate(), summary.Average);

                DeviceMeasurements newDevMeas = new DeviceMeasurements();
                newDevMeas.Id = devMeas.Id;
                newDevMeas.Name = devMeas.Name;
                newDevMeas.MeasPointName = devMeas.MeasPointName;
                newDevMeas.AddMeasurementCollection(avgMeas);
                average.Add(newDevMeas);
            }
            return average;
        }
    }
}
