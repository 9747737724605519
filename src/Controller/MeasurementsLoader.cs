/*
 * Loads stored measurements for a set of devices and a date range, and slices loaded series by
 * time. Load asks DataFileCsv for one device at a time under this loader's random request id.
 * Results come back through the static Model.Library.OnDeviceMeasurementsAdded event, whose
 * handler keeps only data for that id, cuts it to the _start–_end window, stores it and sets
 * _waitData. Load waits on that signal before it requests the next device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;

namespace ElreTec.Controller
{
    public class MeasurementsLoader
    {
        /// <summary>
        /// Random for each instance, so loaders sharing the static event can tell their own results
        /// apart.
        /// </summary>
        int _requestId;
        List<DeviceMeasurements> _measurements = new List<DeviceMeasurements>();
        DateTime _start = DateTime.Now;
        DateTime _end = DateTime.Now;

        protected AutoResetEvent _waitData = new AutoResetEvent(false);

        public MeasurementsLoader()
        {
            Model.Library.OnDeviceMeasurementsAdded += Library_OnDeviceMeasurementsAdded;
            _requestId = new Random().Next();
        }

        /// <summary>
        /// Runs for every loader on every event, so the request id check keeps out data meant for
        /// other loaders. _start and _end must already hold the current range, which Load sets
        /// before it requests data.
        /// </summary>
        private void Library_OnDeviceMeasurementsAdded(int requestId, DeviceMeasurements d)
        {
            if(requestId == _requestId)
            {
                DeviceMeasurements newDev = new DeviceMeasurements();
                newDev.Id = d.Id;
                newDev.Name = d.Name;
                newDev.MeasPointName = d.MeasPointName;
                newDev.Measurements = GetRelevantMeasurements(d.Measurements, _start, _end);
                _measurements.Add(newDev);
                _waitData.Set();
            }
        }
        /// <summary>
        /// Returns one new collection for each input collection, with the same type and only the
        /// samples whose X lies inside the inclusive range; an input with no samples in range still
        /// yields an empty collection. When start equals end, the window is one day long, so a
        /// single midnight selects that whole day.
        /// </summary>
        public static List<MeasurementCollection> GetRelevantMeasurements(List<MeasurementCollection> all, DateTime start, DateTime end)
        {
            if(start == end)
            {
                end = end.AddDays(1);
            }
            double from = start.ToOADate();
            double to = end.ToOADate();
            List<MeasurementCollection> newMeasurements = new List<MeasurementCollection>();

            foreach (MeasurementCollection col in all)
            {
                MeasurementCollection newMeasurementCol = new MeasurementCollection(col.Count);
                newMeasurementCol.Type = col.Type;
                for (int i = 0; i < col.Xvalues.Length; i++)
                {
                    if ((col.Xvalues[i] >= from) && col.Xvalues[i] <= to)
                    {
                        newMeasurementCol.Add(col.Xvalues[i], col.Yvalues[i]);
                    }
                }
                newMeasurementCol.Truncate();
                newMeasurements.Add(newMeasurementCol);
            }
            return newMeasurements;
        }

        /// <summary>
        /// Reads each file name's last three dash-separated parts as year, month and day. Names
        /// that do not parse are logged and skipped, dates after tomorrow are left out, and
        /// repeated dates appear once. Directory.GetFiles runs outside the try, so a missing folder
        /// throws to the caller.
        /// </summary>
        public List<DateTime> GetAvailableDates(KnownLibraryDevice device)
        {
            List<DateTime> dates = new List<DateTime>();

            string[] files = Directory.GetFiles(device.LibraryPath);
            try
            {
                DataFileCsv dataReader = new DataFileCsv();

                foreach (string file in files)
                {
                    try
                    {
                        string[] parts = Path.GetFileNameWithoutExtension(file).Split('-');
                        DateTime ofFile = new DateTime(int.Parse(parts[parts.Length - 3]), int.Parse(parts[parts.Length - 2]), int.Parse(parts[parts.Length - 1]));
                        if (ofFile > DateTime.MinValue)
                        {
                            if (ofFile.Date <= DateTime.Now.Date.AddDays(1))
                            {
                                dates.Add(ofFile.Date);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log("GetDatesWithMeasurements exception: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return dates.Distinct().ToList();
        }
        /// <summary>
        /// Fills each requested type for each device with random values from 30 to 90, one value
        /// per interval of that type, from startOfDay to just before endOfDay on each date.
        /// </summary>
        public List<DeviceMeasurements> LoadFake(List<KnownLibraryDevice> devices, DateTime start, DateTime end, TimeSpan startOfDay, TimeSpan endOfDay, List<Common.Measurement> types)
        {
            List<DeviceMeasurements> measurements = new List<DeviceMeasurements>();

            _start = start;
            _end = end;
            List<DateTime> dates = CreateDateList(start, end);

            foreach(KnownLibraryDevice dev in devices)
            {
                DeviceMeasurements devMeas = new DeviceMeasurements() { Id= dev.UniqueId, Name=dev.Name, MeasPointName= dev.MeasPointName};
                
                foreach(Common.Measurement type in types)
                {
                    TimeSpan filesInterval = Helpers.TimeSpanFromMeasurement(type);
                    // Capacity for whole days: for example, 3 dates with a 60-second interval give
                    // 3 × 86400 / 60 = 4320 points.
                    long numPoints = (long)((86400 * dates.Count) / filesInterval.TotalSeconds);
                    MeasurementCollection measColl = new MeasurementCollection((int)numPoints) { Type = type };

                    foreach (DateTime date in dates)
                    {
                        DateTime start1 = new DateTime(date.Year, date.Month, date.Day, startOfDay.Hours, startOfDay.Minutes, startOfDay.Seconds);
                        DateTime end1 = new DateTime(date.Year, date.Month, date.Day, endOfDay.Hours, endOfDay.Minutes, endOfDay.Seconds);

                        Random rnd = new Random();
                        for(DateTime time = start1; time < end1; time = time.Add(filesInterval))
                        {
                            measColl.Add(time.ToOADate(), 30+60*rnd.NextDouble());
                        }
                    }
                    devMeas.AddMeasurementCollection(measColl);
                }
                measurements.Add(devMeas);
            }

            foreach (DeviceMeasurements devMeas in measurements)
            {
                if(devMeas.Measurements != null)
                {
                    foreach(MeasurementCollection coll in devMeas.Measurements)
                    {
                        coll.Truncate();
                        coll.SortAscending();
                    }
                }
            }

            return measurements;
        }

        /// <summary>
        /// Clears this request's cached data for every device and date, then loads the devices one
        /// after another. The list returned is the loader's own _measurements, which the next Load
        /// call clears.
        /// </summary>
        public List<DeviceMeasurements> Load(List<KnownLibraryDevice> devices, DateTime start, DateTime end, TimeSpan startOfDay, TimeSpan endOfDay, List<Common.Measurement> types, bool forceCompactFile = false, bool evaluateLimits = false)
        {
            _start = start;
            _end = end;
            List<DateTime> dates = CreateDateList(start, end);

            foreach (var date in dates)
            {
                foreach (KnownLibraryDevice dev in devices)
                {
                    Model.Library.RemoveDeviceMeasurements(_requestId, dev, date);
                }
            }
            DataFileCsv dataReader = new DataFileCsv();
            _measurements.Clear();

            // We do no longer load all data concurrently, because it caused some "Attempted to read or write protected memory" exceptions
            // to happen. This exception is an SEHException, which cannot be catched by Try-Catch blocks anymore since .NET 4.0.
            // https://docs.microsoft.com/de-de/dotnet/api/system.runtime.interopservices.sehexception?view=netframework-4.8
            foreach (KnownLibraryDevice dev in devices)
            {
                
                // Reset drops any old signal, so WaitOne returns only when this device's data
                // arrives or after the 60-second timeout.
                _waitData.Reset();
                dataReader.LoadMeasurements(_requestId, dev, dates, startOfDay, endOfDay, types,forceCompactFile);
                _waitData.WaitOne(60000);
                Task.Delay(10);
            }
            foreach (DeviceMeasurements devMeas in _measurements)
            {
                if (devMeas.Measurements != null)
                {
                    foreach (MeasurementCollection coll in devMeas.Measurements)
                    {
                        coll.Truncate();
                        coll.SortAscending();
                    }
                }
            }

            return _measurements;
        }
        public static MeasurementCollection GetMeasurements(List<DeviceMeasurements> measurements, KnownLibraryDevice dev, Common.Measurement type)
        {
            // First throws InvalidOperationException when no device has this Name.
            DeviceMeasurements devMeas = measurements.First(x => x.Name == dev.Name);
            MeasurementCollection collection = devMeas.MeasurementsFromType(type);
            collection.SortAscending();
            collection.Truncate();
            return collection;
        }
        /// <summary>
        /// Returns the samples from the one nearest start up to, but not including, the one nearest
        /// end.
        /// </summary>
        public static MeasurementCollection GetMeasurements(List<DeviceMeasurements> measurements, KnownLibraryDevice dev, Common.Measurement type, DateTime start, DateTime end)
        {
            DeviceMeasurements devMeas = measurements.First(x => x.Name == dev.Name);
            MeasurementCollection collection = devMeas.MeasurementsFromType(type);
            collection.SortAscending();
            collection.Truncate();

            int startI = collection.Xvalues.FindNearestIndex(start.ToOADate());
            int endI = collection.Xvalues.FindNearestIndex(end.ToOADate());

            MeasurementCollection splitted = new MeasurementCollection(100000);
            splitted.Type = type;
            splitted.Xvalues = collection.Xvalues.Skip(startI).Take(endI - startI).ToArray();
            splitted.Yvalues = collection.Yvalues.Skip(startI).Take(endI - startI).ToArray();
            return splitted;
        }

        /// <summary>
        /// Lists start and each following day while it stays before end, keeping start's time of
        /// day; the do-while adds start even when end is not after it. Example: Monday 00:00 to
        /// Wednesday 00:00 gives Monday and Tuesday, and an end of Wednesday 08:00 also adds
        /// Wednesday.
        /// </summary>
        private List<DateTime> CreateDateList(DateTime start, DateTime end)
        {
            List<DateTime> dates = new List<DateTime>();
            DateTime dt = start;
            do {
                dates.Add(dt);
                dt = dt.AddDays(1);
            } while (dt < end);
            return dates;
        }
    }
}
