/*
 * Keeps process-wide static model state: cached lists of known library devices loaded through a
 * controller, and per-device measurement series stored as parallel X/Y arrays. The device lists
 * load on first property read, and they reload when DeviceAdded or DeviceRemoved is called, which
 * then raises OnLibraryDevicesChanged. Measurement data sits in DevicesMeasurements, a list of
 * DeviceMeasurements objects that each hold MeasurementCollection instances by Measurement type.
 * The static add, remove and get methods change that list under one shared lock and raise the
 * added or removed events. The date-based lookups in a collection read its X values as OLE
 * Automation dates.
 */
using static ElreTec.Model.Common;
using ElreTec.Controller;
using ElreTec.DebugTools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElreTec.Model
{
    /**
     *  Library devices and known devices used to set alerts, reporting etc.
     */
    public static class Library
    {
        /// <summary>
        /// Backing field for CurrentWeekData. It stays null until a caller assigns the property,
        /// because nothing in this class fills it.
        /// </summary>
        private static List<WeekData> _weekData = null;
        /// <summary>
        /// A known device that also carries a library path and an origin. LoadLibraryDevicesLegacy
        /// uses LibraryPath as the key that decides which loaded devices count as duplicates.
        /// </summary>
        [Serializable]
        public class KnownLibraryDevice : KnownDevice
        {
            private string _devicePath;
            public string LibraryPath { get => _devicePath; set => _devicePath = value; }
            private string _origin;
            public string Origin { get => _origin; set => _origin = value; }
        }

        public static List<Library.WeekData> CurrentWeekData { get => _weekData; set => _weekData = value; }

        /// <summary>
        /// A per-day summary of one measurement type for one device. Equality and the hash look
        /// only at the calendar date, so device, type, average and count are ignored: two summaries
        /// for different devices on the same day compare equal and collapse into one in a HashSet
        /// or Distinct.
        /// </summary>
        public class DaySummary : IEquatable<DaySummary>
        {
            public DaySummary(DateTime date, string devicename, Measurement type, double average, int count)
            {
                this.Date = date;
                this.DeviceName = devicename;
                this.Type = type;
                this.Average = average;
                this.MeasurementCount = count;
            }
            public DateTime Date { get; set; }
            public string DeviceName { get; set; }
            public Measurement Type { get; set; }
            public double Average { get; set; }
            public int MeasurementCount { get; set; }

            public bool Equals(DaySummary other)
            {
                if (other == null) return false;

                // Only Date.Date ticks are compared, so 08:00 and 17:30 on the same day are equal.
                return this.Date.Date.Ticks == other.Date.Date.Ticks;
            }

            public override int GetHashCode()
            {
                return Date.Date.Ticks.GetHashCode();
            }
        }

        /// <summary>
        /// One day's X/Y series for a named device. Both lists start empty rather than null.
        /// </summary>
        public class DayData : Object
        {
            public DayData()
            {
                X = new List<double>();
                Y = new List<double>();
            }
            public DateTime Date { get; set; }
            public List<double> X { get; set; }
            public List<double> Y { get; set; }
            public string DeviceName { get; set; }
        }
        /// <summary>
        /// One week's X/Y series keyed by week number. Both lists start empty rather than null.
        /// </summary>
        public class WeekData : Object
        {
            public WeekData()
            {
                X = new List<double>();
                Y = new List<double>();
            }
            public int Week { get; set; }
            public List<double> X { get; set; }
            public List<double> Y { get; set; }
        }


        /// <summary>
        /// Raised after DeviceAdded or DeviceRemoved has reloaded the known-device list. It runs on
        /// the caller's thread and takes no lock.
        /// </summary>
        public static event LibraryDevicesChanged OnLibraryDevicesChanged;
        public delegate void LibraryDevicesChanged();


        /// <summary>
        /// Cache for LibraryDevices. Null means not loaded yet, and the property getter then loads
        /// it on first read.
        /// </summary>
        private static List<KnownLibraryDevice> _libraryDevices = null;
        /// <summary>
        /// Cache for LibraryDevicesLegacy. Unlike the main cache, it is merged into on each load
        /// rather than replaced.
        /// </summary>
        private static List<KnownLibraryDevice> _libraryDevicesLegacy = null;

        /// <summary>
        /// Replaces the cache with whatever the controller returns, so the empty list created first
        /// is overwritten at once. If the controller returns null, the cache is null again and the
        /// next LibraryDevices read triggers another load.
        /// </summary>
        public static void LoadLibraryDevices()
        {
            if (_libraryDevices == null) { _libraryDevices = new List<KnownLibraryDevice>(); }
            var controller = new Controller.Library();
            _libraryDevices = controller.LoadKnownLibraryDevices();
        }

        /// <summary>
        /// Merges instead of replacing: devices already cached keep their place, and a loaded
        /// device is added only when no cached device has the same LibraryPath. Because each added
        /// device is checked against the list as it grows, repeated calls never drop entries and
        /// never store two devices with one path.
        /// </summary>
        public static void LoadLibraryDevicesLegacy()
        {
            if (_libraryDevicesLegacy == null) { _libraryDevicesLegacy = new List<KnownLibraryDevice>(); }
            var controller = new Controller.Library();
            var list = controller.LoadKnownLibraryDevicesLegacy();
            foreach(var dev in list)
            {
                if (!_libraryDevicesLegacy.Exists(x => x.LibraryPath == dev.LibraryPath))
                {
                    _libraryDevicesLegacy.Add(dev);
                }
            }
        }

        public static List<KnownLibraryDevice> LibraryDevices
        {
            get
            {
                if (_libraryDevices == null)
                {
                    LoadLibraryDevices();
                }
                return _libraryDevices;
            }
        }

        public static List<KnownLibraryDevice> LibraryDevicesLegacy
        {
            get
            {
                if (_libraryDevicesLegacy == null)
                {
                    LoadLibraryDevicesLegacy();
                }
                return _libraryDevicesLegacy;
            }
        }

        /// <summary>
        /// DeviceRemoved and DeviceAdded do the same work: reload from the controller, then notify
        /// subscribers, who can read LibraryDevices afresh.
        /// </summary>
        public static void DeviceRemoved()
        {
            LoadLibraryDevices();
            OnLibraryDevicesChanged?.Invoke();
        }

        public static void DeviceAdded()
        {
            LoadLibraryDevices();
            OnLibraryDevicesChanged?.Invoke();
        }

        /// <summary>
        /// One measurement type's data held as two preallocated parallel arrays, with _index
        /// counting how many pairs are filled. The arrays can be longer than Count until Truncate
        /// or TruncateTo runs. AddRange and both Remove overloads replace the arrays with new
        /// copies, and most mutators hold datalock.
        /// </summary>
        public class MeasurementCollection
        {
            /// <summary>
            /// Number of valid X/Y pairs. Slots at or beyond this index are unused capacity.
            /// </summary>
            private int _index = 0;
            private double[] _xValues = new double[100000];
            private double[] _yValues = new double[100000];
            private object datalock = new object();

            /// <summary>
            /// Capacity is fixed here. With size 500, the 501st Add writes past the end of the
            /// array and throws.
            /// </summary>
            public MeasurementCollection(int size = 100000)
            {
                _xValues = new double[size];
                _yValues = new double[size];
            }

            public Measurement Type { get; set; }

            /// <summary>
            /// Copies the first Count pairs into objects, orders them by X and writes them back, so
            /// every Y stays with its X. OrderBy is stable, so pairs with equal X keep their
            /// relative order. Slots beyond Count are left as they are.
            /// </summary>
            public void SortAscending()
            {
                lock (datalock)
                {
                    List<InnerMeasurement> pairs = new List<InnerMeasurement>();
                    for (int i = 0; i < this._index; i++)
                    {
                        pairs.Add(new InnerMeasurement() { XVal = _xValues[i], YVal = _yValues[i] });
                    }

                    pairs = pairs.OrderBy(x => x.XVal).ToList();
                    for (int i = 0; i < this._index; i++)
                    {
                        this._xValues[i] = pairs[i].XVal;
                        this._yValues[i] = pairs[i].YVal;
                    }
                }
            }

            /// <summary>
            /// The getter returns the live array including any unused capacity. The setter sets
            /// Count to the full array length, so the array assigned should be completely filled.
            /// Yvalues does not touch Count, so X and Y should be assigned with equal lengths.
            /// </summary>
            public double[] Xvalues
            {
                get
                {
                    return _xValues;
                }
                set
                {
                    _xValues = value;
                    _index = _xValues.Length;
                }
            }

            public double[] Yvalues { get => _yValues; set => _yValues = value; }

            public void Add(double x, double y)
            {
                // The write and the increment happen together under the lock, so concurrent Add
                // calls do not claim the same slot.
                lock (datalock)
                {
                    _xValues[_index] = x;
                    _yValues[_index] = y;
                    _index += 1;
                }
            }

            /// <summary>
            /// Reads newpoints' whole arrays through Xvalues and Yvalues, while Count grows only by
            /// newpoints.Count.
            /// </summary>
            public void AddRange(MeasurementCollection newpoints)
            {
                lock (datalock)
                {
                    if (newpoints.Count == 0) return;
                    // When this collection is empty, its arrays become exact copies of newpoints'
                    // arrays and the preallocated capacity is discarded.
                    if (this._index == 0)
                    {
                        List<double> valuesx = new List<double>();
                        List<double> valuesy = new List<double>();
                        valuesx.AddRange(newpoints.Xvalues);
                        valuesy.AddRange(newpoints.Yvalues);
                        _xValues = valuesx.ToArray();
                        _yValues = valuesy.ToArray();
                    }
                    else
                    {
                        // These lists start from the full current arrays, including unused
                        // capacity slots.
                        List<double> valuesx = new List<double>(_xValues);
                        List<double> valuesy = new List<double>(_yValues);
                        // The insert position comes from newpoints' first X. A negative result is
                        // mapped to Count, which means right after the filled part.
                        int index = _xValues.FindNearestIndexAboveValue(newpoints._xValues[0]);
                        if (index < 0)
                        {
                            index = this._index;
                        }
                        // X and Y are inserted at the same index so pairs stay aligned. For
                        // example, with X [1,2,5] and new [3,4], a lookup result of 2 gives
                        // [1,2,3,4,5].
                        if (index == _xValues.Length)
                        {
                            valuesx.AddRange(newpoints.Xvalues);
                            valuesy.AddRange(newpoints.Yvalues);
                        }
                        else
                        {
                            valuesx.InsertRange(index, newpoints.Xvalues);
                            valuesy.InsertRange(index, newpoints.Yvalues);
                        }
                        _xValues = valuesx.ToArray();
                        _yValues = valuesy.ToArray();
                    }
                    this._index += newpoints.Count;
                }
            }

            /// <summary>
            /// Starts near the nearest index for the date's OLE value, then scans up to ten slots
            /// on each side in ascending order. It returns the first X whose day-of-month equals
            /// date.Day, or -1 if none is found. Month and year are not compared.
            /// </summary>
            private int GetFirstIndexOf(DateTime date)
            {
                int index = _xValues.FindNearestIndex(date.ToOADate()) - 1;
                int low = index - 10;
                if (low < 0) low = 0;
                int high = index + 10;
                // The loop stops at i < high, so clamping to Length keeps the reads inside the
                // array.
                if (high > _xValues.Length) high = _xValues.Length;
                for (int i = low; i < high; i++)
                {
                    if (DateTime.FromOADate(_xValues[i]).Day == date.Day)
                        return i;
                }
                return -1;
            }

            /// <summary>
            /// Centres the search on the start of the following day and scans downward from high to
            /// low + 1, so it finds the last slot whose day-of-month matches. The slot at low
            /// itself is never checked.
            /// </summary>
            private int GetLastIndexOf(DateTime date)
            {
                DateTime next = date.AddDays(1);
                int index = _xValues.FindNearestIndex(next.ToOADate());
                int low = index - 10;
                if (low < 0) low = 0;
                int high = index + 10;
                // High is clamped to Length - 1 because the loop reads _xValues[high].
                if (high >= _xValues.Length) high = _xValues.Length - 1;
                for (int i = high; i > low; i--)
                {
                    if (DateTime.FromOADate(_xValues[i]).Day == date.Day)
                        return i;
                }
                return -1;
            }

            /**
             * Removes all values from lists between day 00:00 to 23:59
             */
            public void Remove(DateTime date)
            {
                lock (datalock)
                {
                    // Start and end are both inclusive indices of the day's first and last
                    // samples.
                    int start = GetFirstIndexOf(date);
                    int end = GetLastIndexOf(date);

                    // If neither end is found, nothing is removed. If only one is missing, the
                    // range runs open to the start or the end of the array.
                    if (start == -1 && end == -1) return;
                    if (start < 0) start = 0;
                    if (end < 0 || end > _xValues.Length) end = _xValues.Length;
                    if (end < start) return;
                    List<double> valuesx = new List<double>(_xValues);
                    List<double> valuesy = new List<double>(_yValues);
                    // Removes an inclusive range: start 10 and end 14 removes 5 pairs. When end
                    // was clamped to Length, the next check cuts count so it does not run past the
                    // list.
                    var count = end - start + 1;

                    if ((start + count) > valuesx.Count)
                    {
                        count = valuesx.Count - start;
                    }
                    // If the range covers every slot, both arrays are reset to empty and Count
                    // becomes zero.
                    if (valuesx.Count > count)
                    {
                        valuesx.RemoveRange(start, count);
                        valuesy.RemoveRange(start, count);
                        _xValues = valuesx.ToArray();
                        _yValues = valuesy.ToArray();
                        // Count becomes the new array length, so any unused capacity left over is
                        // now counted as data.
                        _index = _xValues.Length;
                    }
                    else
                    {
                        _xValues = new double[0];
                        _yValues = new double[0];
                        _index = 0;
                    }
                }
            }

            /**
             * Removes all values from lists between the two values - if found...
             */
            public void Remove(double from, double to)
            {
                lock (datalock)
                {
                    // Removes the half-open range [start, end): start is one below the index
                    // nearest to from, and end is the index nearest to to. For example, start 3
                    // and end 7 removes the four pairs at indices 3 to 6.
                    int start = _xValues.FindNearestIndex(from) - 1;
                    int end = _xValues.FindNearestIndex(to);
                    if (start < 0) start = 0;
                    if (end < 0 || end > _xValues.Length) end = _xValues.Length;
                    // An empty or inverted range is logged and leaves the data unchanged.
                    if (end <= start)
                    {
                        DebugLog.Log("Not Removing...");
                        return;
                    }
                    List<double> valuesx = new List<double>(_xValues);
                    List<double> valuesy = new List<double>(_yValues);
                    valuesx.RemoveRange(start, end - start);
                    valuesy.RemoveRange(start, end - start);
                    _xValues = valuesx.ToArray();
                    _yValues = valuesy.ToArray();
                    _index = _xValues.Length;
                }
            }

            /**
             * truncate the arrays to as many values as have been added...
             */
            public void Truncate()
            {
                // Shrinks both arrays to exactly Count, dropping spare capacity. Count is
                // unchanged.
                lock (datalock)
                {
                    Array.Resize(ref _xValues, _index);
                    Array.Resize(ref _yValues, _index);
                }
            }

            public int Count
            {
                get
                {
                    return _index;
                }
            }

            /// <summary>
            /// Resizes both arrays to size and sets Count to size. When growing, the new slots are
            /// zero-filled and are then counted as data.
            /// </summary>
            public void TruncateTo(int size)
            {
                lock (datalock)
                {
                    Array.Resize(ref _xValues, size);
                    Array.Resize(ref _yValues, size);
                    _index = _xValues.Length;
                }
            }

            #region Helper classes
            /// <summary>
            /// Holder that keeps X and Y together while SortAscending orders the pairs.
            /// </summary>
            private class InnerMeasurement
            {
                public double XVal { get; set; }
                public double YVal { get; set; }
            }
            #endregion
        }

        /**
         *  Head class for meas data.
         */

        private static List<DeviceMeasurements> _measurementsFromDevices = new List<DeviceMeasurements>();
        /// <summary>
        /// Guards the device list inside the static add, remove and get methods. The
        /// DevicesMeasurements property reads and replaces the list without taking this lock.
        /// </summary>
        private static object _deviceLock = new object();
        public static List<DeviceMeasurements> DevicesMeasurements { get => _measurementsFromDevices; set => _measurementsFromDevices = value; }

        /// <summary>
        /// One device's data: an Id and Name plus its measurement collections. Access through
        /// MeasurementsFromType keeps at most one collection per type.
        /// </summary>
        public class DeviceMeasurements
        {
            private List<MeasurementCollection> _measurements = new List<MeasurementCollection>();
            public string Name { get; set; }
            private string _measPointName;
            /// <summary>
            /// Every get and set is written to the debug log.
            /// </summary>
            public string MeasPointName
            {
                get
                { 
                    DebugLog.Log($"Get MeasPointName {_measPointName}");
                    return _measPointName;
                }
                set 
                {
                    DebugLog.Log($"Set MeasPointName{value}");
                    _measPointName = value; 
                }
            }
            public string Id { get; set; }
            public List<MeasurementCollection> Measurements
            {
                get => _measurements;
                set
                {
                    _measurements = value;
                }
            }

            /// <summary>
            /// Get-or-create by type, with no locking. A null list is recreated first, and a new
            /// collection gets the default capacity of 100000 and is added to the list.
            /// </summary>
            public MeasurementCollection MeasurementsFromType(Measurement type)
            {
                if (_measurements == null) _measurements = new List<MeasurementCollection>();
                if (_measurements.Exists(x => x.Type == type))
                    return _measurements.First(x => x.Type == type);

                MeasurementCollection collection = new MeasurementCollection()
                {
                    Type = type,
                };
                _measurements.Add(collection);
                return collection;
            }

            /// <summary>
            /// Merges m into the collection of the same type, creating that collection if needed,
            /// then truncates it to Count so the spare capacity is dropped. Only m's values are
            /// copied in; m itself is not added to the list.
            /// </summary>
            public void AddMeasurementCollection(MeasurementCollection m)
            {
                var measToAddTo = MeasurementsFromType(m.Type);
                measToAddTo.AddRange(m);
                measToAddTo.Truncate();
            }
        }


        /// <summary>
        /// The requestId is passed to subscribers unchanged.
        /// </summary>
        public delegate void DeviceMeasurementsChanged(int requestId, DeviceMeasurements d);

        public static event DeviceMeasurementsChanged OnDeviceMeasurementsAdded;
        public static event DeviceMeasurementsChanged OnDeviceMeasurementsRemoved;

        /// <summary>
        /// Stores d only if no entry already has its Id, but the event is raised in either case
        /// with the d that was passed in. Handlers run while _deviceLock is still held.
        /// </summary>
        public static void AddDeviceMeasurements(int requestId, DeviceMeasurements d)
        {
            lock (_deviceLock)
            {
                if (!_measurementsFromDevices.Exists(x => x.Id == d.Id))
                {
                    _measurementsFromDevices.Add(d);
                }
                if (OnDeviceMeasurementsAdded != null) { OnDeviceMeasurementsAdded.Invoke(requestId, d); }
            }
        }

        /// <summary>
        /// Removes the first entry matching the device's UniqueId and sets its Measurements to
        /// null, so any other holder of that object sees no data, then raises the removed event. If
        /// there is no match, nothing happens.
        /// </summary>
        public static void RemoveDeviceMeasurements(int requestId, KnownLibraryDevice dev)
        {
            lock (_deviceLock)
            {
                if (_measurementsFromDevices.Exists(x => x.Id == dev.UniqueId))
                {
                    var d = _measurementsFromDevices.First(x => x.Id == dev.UniqueId);
                    _measurementsFromDevices.Remove(d);
                    d.Measurements = null;
                    if (OnDeviceMeasurementsRemoved != null) { OnDeviceMeasurementsRemoved.Invoke(requestId, d); }
                }
            }
        }

        /// <summary>
        /// Removes that calendar day from every collection of the matching entry. The entry stays
        /// in the list, and its Measurements becomes null only when every collection ends up empty.
        /// The event fires whenever a matching entry with measurements is found.
        /// </summary>
        public static void RemoveDeviceMeasurements(int requestId, KnownLibraryDevice dev, DateTime date)
        {
            lock (_deviceLock)
            {
                if (_measurementsFromDevices.Exists(x => x.Id == dev.UniqueId))
                {
                    var d = _measurementsFromDevices.First(x => x.Id == dev.UniqueId);
                    if (d == null || d.Measurements == null) return;
                    bool allremoved = true;
                    for (int i = 0; i < d.Measurements.Count; i++)
                    {
                        d.Measurements[i].Remove(date);
                        allremoved = allremoved && d.Measurements[i].Count == 0;
                    }
                    if (allremoved)
                    {
                        d.Measurements = null;
                    }
                    if (OnDeviceMeasurementsRemoved != null) { OnDeviceMeasurementsRemoved.Invoke(requestId, d); }
                }
            }
        }

        /// <summary>
        /// Removes the entry silently: its measurements are not cleared and no event is raised.
        /// </summary>
        public static void RemoveDeviceMeasurements(string uniqueId)
        {
            lock (_deviceLock)
            {
                if (_measurementsFromDevices.Exists(x => x.Id == uniqueId))
                {
                    var d = _measurementsFromDevices.First(x => x.Id == uniqueId);
                    _measurementsFromDevices.Remove(d);
                }
            }
        }
        
        /// <summary>
        /// Get-or-create keyed on both Id and Name. measPointName is used only when a new entry is
        /// created; an existing entry keeps its MeasPointName.
        /// </summary>
        public static DeviceMeasurements GetDeviceMeasurements(string id, string name, string measPointName)
        {
            lock (_deviceLock)
            {
                if (_measurementsFromDevices.Exists(x => x.Id == id && x.Name == name))
                {
                    return _measurementsFromDevices.First(x => x.Id == id && x.Name == name);
                }
                DeviceMeasurements dm = new DeviceMeasurements()
                {
                    Id = id,
                    Name = name,
                    MeasPointName = measPointName
                };      
                _measurementsFromDevices.Add(dm);
                return dm;
            }
        }
    }
}
