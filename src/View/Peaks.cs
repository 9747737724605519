/*
 * Collects sound-level samples per device and shows running and range figures for one device at a
 * time, or combined under an "All" entry once more than one name is known. Samples arrive through
 * the single-sample and array AddMinMax/AddLcPeak methods, or through AddDeviceMeasurements and
 * AddPeakCount, which feed those same methods; each finds or creates a DeviceStats entry, updates
 * its running max, min, average and peak counts, and can store points in per-minute series.
 * UpdateStatistics, started on a pool thread by RefreshContent, recomputes every entry's figures
 * from the stored series for a time range. A one-second timer calls UpdateCurrent, which writes
 * the entry selected by _currentIndex in _devices into the text boxes; the arrow buttons move that
 * selection. _deviceStatLock guards the entry list across the pool threads and the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;
using static ElreTec.Model.Library;
using ElreTec.Model;
using static ElreTec.Model.Common;
using ElreTec.DebugTools;
using ElreTec.Controller;
using System.Linq;
using ElreTec.Interfaces;

namespace ElreTec.View
{
    public partial class Peaks : DropDown
    {
        /// <summary>
        /// Position in _devices of the name being shown; UpdateCurrent sets it back to 0 when it is
        /// past the end, for example after names are removed.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Taken by AddDeviceMeasurements and UpdateStatistics on pool threads and by the display
        /// code on the UI thread, so an entry's lists are not read while they are being filled or
        /// reset.
        /// </summary>
        private object _deviceStatLock = new object();
        /// <summary>
        /// One DeviceStats per device name; lookups use First on the name, so a name is expected to
        /// appear once.
        /// </summary>
        private List<DeviceStats> _deviceStats = new List<DeviceStats>();
        /// <summary>
        /// ResetPeaks clears this list along with the others.
        /// </summary>
        List<DeviceMeasurement> _deviceMax = new List<DeviceMeasurement>();
        private int[] _peaks = new int[4];

        /// <summary>
        /// Exposed through the PeakCounters property and emptied by ResetPeaks.
        /// </summary>
        private List<PeakCounters> _peakCounts = new List<PeakCounters>();
        /// <summary>
        /// Read by GetStatistics under _listLock, filtered by device name and date; ResetPeaks
        /// empties it and _lcpeaks.
        /// </summary>
        private List<DeviceMeasurement> _minMax = new List<DeviceMeasurement>();
        private List<DeviceMeasurement> _lcpeaks = new List<DeviceMeasurement>();
        /// <summary>
        /// Names the arrows page through, kept by ManageDevices: sorted with SemiNumericComparer
        /// and with "All" at index 0 whenever two or more device names are present.
        /// </summary>
        private List<String> _devices = new List<String>();
        /// <summary>
        /// Held in GetStatistics while _lcpeaks and _minMax are filtered into new lists.
        /// </summary>
        private object _listLock = new object();


        /// <summary>
        /// One timed value tagged with its device, so GetStatistics can select it by name and by
        /// date range.
        /// </summary>
        private class DeviceMeasurement
        {
            public string DeviceName { get; set; }
            public DateTime Date { get; set; }
            public double Value { get; set; }

        }

        /// <summary>
        /// The setter copies the new start into SelectedStartDate of every entry that exists now;
        /// entries created later keep the DateTime.MinValue that Reset gives them. The
        /// single-sample Add methods also read _start when deciding whether a sample updates the
        /// running figures.
        /// </summary>
        public DateTime Start { 
            get { 
                return _start; 
            } 
            set { 
                this._start = value;
                lock (this._deviceStatLock)
                {
                    foreach (DeviceStats s in _deviceStats) {
                        s.SelectedStartDate = this._start;
                    }
                }

            }
        }
        /// <summary>
        /// Same as Start: the new end goes into SelectedEndDate of the current entries, and _end is
        /// the upper bound, inclusive, for samples that update the running figures.
        /// </summary>
        public DateTime End { 
            get { 
                return _end; 
            }
            set { 
                this._end = value; 
                lock (this._deviceStatLock)
                {
                    foreach (DeviceStats s in _deviceStats) {
                        s.SelectedEndDate = this._end;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults span the whole DateTime range, so the range check in the single-sample Add
        /// methods lets every sample through until Start and End are set.
        /// </summary>
        private DateTime _start = DateTime.MinValue;
        private DateTime _end = DateTime.MaxValue;
        
        /// <summary>
        /// Chooses how averages and stored series are built: laeq1s, LCpeak and slowdBA use
        /// LEQ.NewMeas and per-minute buckets; other types use NewLAEQ and keep one stored point
        /// per sample. SetActiveMeasurement changes it.
        /// </summary>
        private Measurement _measurement = Measurement.laeq1s;

        /// <summary>
        /// When true, UpdateStatistics replaces the requested range with the earliest and latest
        /// stored points over all entries.
        /// </summary>
        public bool SelectAll { get; set; }

        /// <summary>
        /// Running figures for one device plus the stored series that UpdateMinMax and UpdatePeaks
        /// read; stored X values are DateTime ticks held as doubles, while the Tmp lists hold the
        /// raw times of the minute still being collected.
        /// </summary>
        class DeviceStats {
            private LEQ _leq = new LEQ();

            /// <summary>
            /// Reset creates the lists, so they exist before an object initializer sets the name
            /// and dates.
            /// </summary>
            public DeviceStats()
            {
                Reset();
            }

            /// <summary>
            /// Min starts at 200 so the first positive sample below it becomes the minimum; Max and
            /// LCpeakMax start at 0 so the first larger sample replaces them. Lists that already
            /// exist are cleared in place, and new ones are made only while the properties are
            /// still null, which is the case when the constructor calls this.
            /// </summary>
            public void Reset()
            {
                this.Max = 0;
                this.Min = 200;
                this.LCpeakMax = 0;
                this.Average = 0;
                this.StartDate = this.EndDate = this.SelectedStartDate = this.SelectedEndDate = DateTime.MinValue;
                this.LCpeakMaxTime = MinTime = MaxTime = StartDate = EndDate = DateTime.MinValue;
                this.Peak4 = this.Peak3 = this.Peak1 = this.Peak2 = 0;
                if (this.Xvals != null)
                    this.Xvals.Clear();
                else
                    this.Xvals = new List<double>();
                if (this.Yvals != null)
                    this.Yvals.Clear();
                else
                    this.Yvals = new List<double>();
                if (this.YvalsMax != null)
                    this.YvalsMax.Clear();
                else
                    this.YvalsMax = new List<double>();
                if (this.YvalsMin != null)
                    this.YvalsMin.Clear();
                else
                    this.YvalsMin = new List<double>();
                if (this.LcPeakXvals != null)
                    this.LcPeakXvals.Clear();
                else
                    this.LcPeakXvals = new List<double>();
                if (this.LcPeakYvals != null)
                    this.LcPeakYvals.Clear();
                else
                    this.LcPeakYvals = new List<double>();
                if (this.XvalsTmp != null)
                    this.XvalsTmp.Clear();
                else
                    this.XvalsTmp = new List<double>();
                if (this.YvalsTmp != null)
                    this.YvalsTmp.Clear();
                else
                    this.YvalsTmp = new List<double>();
                if (this.LcPeakXvalsTmp != null)
                    this.LcPeakXvalsTmp.Clear();
                else
                    this.LcPeakXvalsTmp = new List<double>();
                if (this.LcPeakYvalsTmp != null)
                    this.LcPeakYvalsTmp.Clear();
                else
                    this.LcPeakYvalsTmp = new List<double>();
                // Restarts the running average, so a reloaded device does not mix its old samples
                // with the new ones.
                _leq.Reset();
                
            }

            /// <summary>
            /// Running-average accumulator that feeds Average on the single-sample and array
            /// min/max paths.
            /// </summary>
            public LEQ LEQhelper { get { return this._leq; } }

            public string DeviceName { get; set; }
            public double Max { get; set; }
            public DateTime MaxTime { get; set; }
            public double Min { get; set; }
            public DateTime MinTime { get; set; }
            public double LCpeakMax { get; set; }
            public DateTime LCpeakMaxTime { get; set; }
            public double Average { get; set; }

            /// <summary>
            /// Counts of peaks strictly above 105, 110, 115 and 120; a value of 121 adds one to all
            /// four and a value of exactly 110 adds only to Peak1.
            /// </summary>
            public int Peak1 { get; set; }
            public int Peak2 { get; set; }
            public int Peak3 { get; set; }
            public int Peak4 { get; set; }
            /// <summary>
            /// Xvals holds ticks and Yvals holds the value at the same index. For the per-minute
            /// types each point is one minute's total LAeq, and YvalsMax and YvalsMin hold that
            /// minute's extremes in the same order.
            /// </summary>
            public List<double> Xvals { get; set; }
            public List<double> Yvals { get; set; }
            public List<double> YvalsMax { get; set; }
            public List<double> YvalsMin { get; set; }
            /// <summary>
            /// Raw times and values of the minute being collected; they are flushed into the stored
            /// series when a sample arrives whose minute differs from the first buffered one.
            /// </summary>
            public List<double> XvalsTmp { get; set; }
            public List<double> YvalsTmp { get; set; }
            /// <summary>
            /// Stored peaks in ticks and values: from each flushed minute, every value above 105,
            /// or the minute's single highest value if none exceeds 105.
            /// </summary>
            public List<double> LcPeakXvals { get; set; }
            public List<double> LcPeakYvals { get; set;}

            /// <summary>
            /// Buffer for the LC peak minute being collected, flushed the same way as XvalsTmp and
            /// YvalsTmp.
            /// </summary>
            public List<double> LcPeakXvalsTmp { get; set; }
            public List<double> LcPeakYvalsTmp { get; set; }

            /// <summary>
            /// Span shown in the From and To labels. The single-sample paths move EndDate to the
            /// latest in-range sample, the array paths set both from the batch, and
            /// UpdateStatistics overwrites both with its range.
            /// </summary>
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }

            /// <summary>
            /// Filled from the Start and End setters.
            /// </summary>
            public DateTime SelectedStartDate { get; set; }
            public DateTime SelectedEndDate { get; set; }
        }

        /// <summary>
        /// Range figures built by GetStatistics and shown by the ShowDeviceTab and ShowTabAll
        /// overloads that take one.
        /// </summary>
        class Statistics {
            public float Max { get; set; }
            public float Min { get; set; }
            public float Avg { get; set; }

            public int Peak1 { get; set; }
            public int Peak2 { get; set; }
            public int Peak3 { get; set; }
            public int Peak4 { get; set; }

            public float MaxPeak { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }

        }

        /// <summary>
        /// With isTicks the value is read as DateTime ticks (the cast to long drops any fraction);
        /// otherwise it is an OLE Automation date in days, whose fraction is the time of day, so a
        /// value ending in .5 is noon.
        /// </summary>
        private DateTime ConvertToDate(double value, bool isTicks)
        {
            if (isTicks)
                return new DateTime((long)value);
            else
                return DateTime.FromOADate(value);
        }

        /// <summary>
        /// Under the lock, returns the entry named device or first creates one with StartDate and
        /// EndDate at this sample's time and adds the name to _devices through ManageDevices.
        /// </summary>
        private DeviceStats GetDeviceStats(string device, double time, bool isTimeTicks) {
            lock (this._deviceStatLock)
            {
                if (!_deviceStats.Exists(x => x.DeviceName == device))
                {
                    _deviceStats.Add(new DeviceStats { DeviceName = device, StartDate = ConvertToDate(time, isTimeTicks), EndDate = ConvertToDate(time, isTimeTicks) });
                    ManageDevices(device, false);
                }
                return _deviceStats.First(x => x.DeviceName == device);
            }
        }
        
        /// <summary>
        /// Live sample whose time is DateTime ticks or an OLE Automation date; no OA date reaches
        /// DateTime.MaxValue's, so a larger time is ticks. alwaysAdd also stores it in the series.
        /// </summary>
        public void AddMinMaxMeasurement(string device, double time, double value, bool alwaysAdd = false)
        {
            // DateTime.MaxValue.ToOADate() is about 2958466, while the ticks of a present-day time
            // are around 6e17, so a time above that bound cannot be a valid OA date.
            AddMinMaxMeasurement(device, time, value, alwaysAdd, time > DateTime.MaxValue.ToOADate());
        }

        /// <summary>
        /// Passes preserve as false, so the sample only updates the running peak figures and
        /// nothing is stored for UpdateStatistics.
        /// </summary>
        public void AddLcPeakMeasurement(string device, double time, double value)
        {
            AddLcPeakMeasurement(device, time, value, false, time > DateTime.MaxValue.ToOADate());
        }

        /// <summary>
        /// The single-sample path: running figures change only for samples inside _start.._end, but
        /// when preserve is set the sample is stored whatever its time, so a later recalculation
        /// over another range can still use it.
        /// </summary>
        public void AddMinMaxMeasurement(string device, double time, double value, bool preserve, bool isTimeTicks, bool keepHighDef = false)
        {
            // Samples below 10 are dropped before any entry is looked up, so a device whose
            // samples all fall below 10 gets no entry and no name in _devices.
            if (value < 10)
                return;
            DeviceStats s = this.GetDeviceStats(device, time, isTimeTicks);
            DateTime t = ConvertToDate(time, isTimeTicks);
            // Both bounds are inclusive.
            if (t >= this._start && t <= this._end)
            {
                if (s.Max < value)
                {
                    s.Max = value;
                    s.MaxTime = ConvertToDate(time, isTimeTicks);

                }
                if (s.Min > value && value > 0)
                {
                    s.Min = value;
                    s.MinTime = ConvertToDate(time, isTimeTicks);
                }

                // For these three types the average comes straight from NewMeas; other types go
                // through NewLAEQ and the accumulator's Mean.
                if (this._measurement == Measurement.laeq1s || this._measurement == Measurement.LCpeak || this._measurement == Measurement.slowdBA)
                    s.Average = s.LEQhelper.NewMeas(value);
                else
                {
                    s.LEQhelper.NewLAEQ(value, true);   // calculate totallaeq
                    s.Average = s.LEQhelper.Mean;
                }
            
                // Only EndDate follows the samples; StartDate stays at the time the entry was
                // created.
                s.EndDate = ConvertToDate(time, isTimeTicks);
            }

            // Without preserve nothing is stored, so UpdateStatistics has nothing for this sample.
            if (!preserve) return;
            // Stores every sample at its own time without minute bucketing and adds nothing to
            // YvalsMax or YvalsMin.
            if (keepHighDef)
            {
                s.Xvals.Add(ConvertToDate(time, isTimeTicks).Ticks);
                s.Yvals.Add(value);
                return;
            }
            // Samples collect in the Tmp lists until one arrives in a different minute from the
            // first buffered sample; then the buffer's min, max and total LAeq, including that new
            // sample, are stored at the new sample's time. Example: samples at 10:00:58, 10:00:59
            // and 10:01:00 flush on the third, storing one point stamped 10:01:00 over all three.
            // Only the Minute field is compared, so 10:05 and 11:05 count as the same minute, and
            // a partly filled minute stays buffered until a later sample arrives.
            if (this._measurement == Measurement.laeq1s || this._measurement == Measurement.LCpeak || this._measurement == Measurement.slowdBA)
            {
                s.XvalsTmp.Add(time);
                s.YvalsTmp.Add(value);
                if (ConvertToDate(s.XvalsTmp[0], isTimeTicks).Minute != ConvertToDate(time, isTimeTicks).Minute)
                {
                    s.YvalsMin.Add(s.YvalsTmp.Min());
                    s.YvalsMax.Add(s.YvalsTmp.Max());
                    s.Xvals.Add(ConvertToDate(time, isTimeTicks).Ticks);
                    // A fresh LEQ makes the total cover this minute's buffer only, apart from the
                    // entry's running accumulator.
                    LEQ leq = new LEQ();
                    s.Yvals.Add(leq.TotalLAeq(s.YvalsTmp));
                    s.XvalsTmp.Clear();
                    s.YvalsTmp.Clear();
                }
            }
            else
            {
                // Other measurement types keep one stored point per sample and add nothing to the
                // min and max series.
                s.Xvals.Add(ConvertToDate(time, isTimeTicks).Ticks);
                s.Yvals.Add(value);
            }
        }
        /// <summary>
        /// Unlike the min/max path there is no lower limit on the value here; in-range samples
        /// raise the running LCpeakMax and the four counters, which keep growing until UpdatePeaks
        /// recounts them from the stored series.
        /// </summary>
        public void AddLcPeakMeasurement(string device, double time, double value, bool preserve, bool isTimeTicks, bool keepHighDef = false)
        {
            DeviceStats s = this.GetDeviceStats(device, time, isTimeTicks);
            DateTime t = ConvertToDate(time, isTimeTicks);
            if (t >= this._start && t <= this._end)
            {

                if (s.LCpeakMax < value)
                {
                    s.LCpeakMax = value;
                    s.LCpeakMaxTime = ConvertToDate(time, isTimeTicks);
                }
                // Example: a value of 112 adds one to Peak1 and Peak2 and leaves Peak3 and Peak4
                // unchanged.
                if (value > 105)
                    s.Peak1++;
                if (value > 110)
                    s.Peak2++;
                if (value > 115)
                    s.Peak3++;
                if (value > 120)
                    s.Peak4++;
                s.EndDate = ConvertToDate(time, isTimeTicks);
            }
            
            // Stored peaks use the same minute buffer as the min/max path, flushed when a sample's
            // minute differs from the first buffered one.
            if (preserve)
            {
                if (keepHighDef)
                {
                    // keep all records here
                    s.LcPeakXvals.Add(ConvertToDate(time, isTimeTicks).Ticks);
                    s.LcPeakYvals.Add(value);
                    return;
                }
                s.LcPeakXvalsTmp.Add(time);
                s.LcPeakYvalsTmp.Add(value);
                if (ConvertToDate(s.LcPeakXvalsTmp[0], isTimeTicks).Minute != ConvertToDate(time, isTimeTicks).Minute)
                {
                    // Flush rule, for example: a minute of 98, 107 and 101 stores just 107,
                    // because only values above 105 are kept; a minute of 98 and 101 stores 101 at
                    // its own time, so quiet minutes still leave one point.
                    double max = 0;
                    double maxTime = 0;
                    bool hasMoreThan105 = false;
                    for (int i = 0; i < s.LcPeakXvalsTmp.Count; i++)
                    {
                        if (s.LcPeakYvalsTmp[i] > 105)
                        {
                            hasMoreThan105 = true;
                            s.LcPeakXvals.Add(ConvertToDate(s.LcPeakXvalsTmp[i], isTimeTicks).Ticks);
                            s.LcPeakYvals.Add(s.LcPeakYvalsTmp[i]);
                        }
                        if (max < s.LcPeakYvalsTmp[i])
                        {
                            max = s.LcPeakYvalsTmp[i];
                            maxTime = s.LcPeakXvalsTmp[i];
                        }
                    }
                    if (!hasMoreThan105)
                    {
                        s.LcPeakXvals.Add(ConvertToDate(maxTime, isTimeTicks).Ticks);
                        s.LcPeakYvals.Add(max);
                    }
                    s.LcPeakXvalsTmp.Clear();
                    s.LcPeakYvalsTmp.Clear();
                }
            }
            
        }

        /// <summary>
        /// Bulk load for one device; value is indexed with the same positions as time, so both
        /// arrays need the same length. There is no lower limit on values and no _start/_end check,
        /// and the last element forces a flush, so a batch leaves nothing buffered. The shown
        /// caller runs it while holding _deviceStatLock.
        /// </summary>
        public void AddMinMaxMeasurements(string device, double[] time, double[] value, bool preserve, bool isTimeTicks)
        {
            if (time.Length == 0)
                return;
            if (!_deviceStats.Exists(x => x.DeviceName == device))
            {
                // A new entry spans the first to the last time of the batch.
                _deviceStats.Add(new DeviceStats { DeviceName = device, StartDate = ConvertToDate(time[0], isTimeTicks), EndDate = ConvertToDate(time[time.Length-1], isTimeTicks) });
            }
            // Called for every batch; ManageDevices returns early when the name is already listed.
            ManageDevices(device, false);
            DeviceStats s = this._deviceStats.First(x => x.DeviceName == device);
            for (int i = 0; i < time.Length; i++)
            {
                if (s.Max < value[i])
                {
                    s.Max = value[i];
                    s.MaxTime = ConvertToDate(time[i], isTimeTicks);
                }
                if (s.Min > value[i])
                {
                    s.Min = value[i];
                    s.MinTime = ConvertToDate(time[i], isTimeTicks);
                }
                if (this._measurement == Measurement.laeq1s || this._measurement == Measurement.LCpeak || this._measurement == Measurement.slowdBA)
                    s.Average = s.LEQhelper.NewMeas(value[i]);
                else
                {
                    s.LEQhelper.NewLAEQ(value[i], true);
                    s.Average = s.LEQhelper.Mean;
                }

                if (!preserve)
                    continue;
                // Per-minute buckets as in the single-sample path, plus a flush at the last
                // element. Example: three samples all within 10:05 are flushed together at i = 2
                // and stamped with the third sample's time.
                if (this._measurement == Measurement.laeq1s || this._measurement == Measurement.LCpeak || this._measurement == Measurement.slowdBA || this._measurement == Measurement.laeq1s)
                {
                    s.XvalsTmp.Add(time[i]);
                    s.YvalsTmp.Add(value[i]);
                    if (ConvertToDate(s.XvalsTmp[0], isTimeTicks).Minute != ConvertToDate(time[i], isTimeTicks).Minute || i == (time.Length - 1))
                    {
                        s.YvalsMin.Add(s.YvalsTmp.Min());
                        s.YvalsMax.Add(s.YvalsTmp.Max());
                        s.Xvals.Add(ConvertToDate(time[i], isTimeTicks).Ticks);
                        LEQ leq = new LEQ();
                        s.Yvals.Add(leq.TotalLAeq(s.YvalsTmp));
                        s.XvalsTmp.Clear();
                        s.YvalsTmp.Clear();
                    }
                }
                else
                {
                    s.Xvals.Add(ConvertToDate(time[i], isTimeTicks).Ticks);
                    s.Yvals.Add(value[i]);
                }
            }
            // Xvals already holds ticks, so it is read back with isTicks true; an empty series
            // falls back to the batch's first time.
            if (s.Xvals.Count > 0)
                s.StartDate = ConvertToDate(s.Xvals[0], true);
            else
                s.StartDate = ConvertToDate(time[0], isTimeTicks);
            s.EndDate = (ConvertToDate(time[time.Length - 1], isTimeTicks));
        }

        /// <summary>
        /// Bulk LC peak load: every element raises LCpeakMax and the counters with no range check,
        /// and the last element forces the minute buffer to flush, as in AddMinMaxMeasurements.
        /// </summary>
        public void AddLcPeakMeasurement(string device, double[] time, double[] value, bool preserve, bool isTimeTicks)
        {
            if (time.Length == 0)
                return;
            if (!_deviceStats.Exists(x => x.DeviceName == device))
            {
                _deviceStats.Add(new DeviceStats { DeviceName = device, StartDate = ConvertToDate(time[0], isTimeTicks), EndDate = ConvertToDate(time[time.Length-1], isTimeTicks) });
            }
            ManageDevices(device, false);
            DeviceStats s = this._deviceStats.First(x => x.DeviceName == device);
            for (int i = 0; i < time.Length; i++)
            {
                if (s.LCpeakMax < value[i])
                {
                    s.LCpeakMax = value[i];
                    s.LCpeakMaxTime = ConvertToDate(time[i], isTimeTicks);
                }
                if (value[i] > 105)
                    s.Peak1++;
                if (value[i] > 110)
                    s.Peak2++;
                if (value[i] > 115)
                    s.Peak3++;
                if (value[i] > 120)
                    s.Peak4++;
                if (preserve)
                {
                    s.LcPeakXvalsTmp.Add(time[i]);
                    s.LcPeakYvalsTmp.Add(value[i]);

                    // Same flush rule as the single-sample path: values above 105 are kept,
                    // otherwise the minute's highest value.
                    if (ConvertToDate(s.LcPeakXvalsTmp[0], isTimeTicks).Minute != ConvertToDate(time[i], isTimeTicks).Minute || i == (time.Length-1)) {
                        double max = 0;
                        double maxTime = 0;
                        bool hasMoreThan105 = false;
                        for (int j = 0; j < s.LcPeakXvalsTmp.Count; j++)
                        {
                            if (s.LcPeakYvalsTmp[j] > 105)
                            {
                                hasMoreThan105 = true;
                                s.LcPeakXvals.Add(ConvertToDate(s.LcPeakXvalsTmp[j], isTimeTicks).Ticks);
                                s.LcPeakYvals.Add(s.LcPeakYvalsTmp[j]);
                            }
                            if (max < s.LcPeakYvalsTmp[j])
                            {
                                max = s.LcPeakYvalsTmp[j];
                                maxTime = s.LcPeakXvalsTmp[j];
                            }
                        }
                        if (!hasMoreThan105)
                        {
                            s.LcPeakXvals.Add(ConvertToDate(maxTime, isTimeTicks).Ticks);
                            s.LcPeakYvals.Add(max);
                        }
                        s.LcPeakXvalsTmp.Clear();
                        s.LcPeakYvalsTmp.Clear();
                    }
                }
            }
            // Writes the counters after the whole batch, which include anything the entry had
            // already counted.
            DebugLog.Log("Above 105: " + s.Peak1.ToString());
            DebugLog.Log("Above 110: " + s.Peak2.ToString());
            DebugLog.Log("Above 115: " + s.Peak3.ToString());
            DebugLog.Log("Above 120: " + s.Peak4.ToString());
            s.EndDate = ConvertToDate(time[time.Length-1], isTimeTicks);
        }

        /// <summary>
        /// Redraws the selected entry once a second; UpdateCurrent catches its own exceptions, so a
        /// failed redraw is logged and the next tick tries again.
        /// </summary>
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            UpdateCurrent();
        }

        /// <summary>
        /// Stopping the timer freezes the text boxes; the Add methods keep updating the entries
        /// meanwhile.
        /// </summary>
        public void SuspendStatisticsUpdate(bool suspend)
        {
            this.refreshTimer.Enabled = !suspend;
        }

        /// <summary>
        /// The control starts with the centre label only and the arrows hidden; UpdateCurrent shows
        /// them once two or more names exist. The tooltips read "Awaiting measurements..." until
        /// SetTooltips or SetTooltipsNoData replaces them.
        /// </summary>
        public Peaks()
        {
            this.InitializeComponent();
            this.lblDevice2.Visible = true;
            this.lblDevice.Visible = false;
            this.btnLeft.Visible = false;
            this.btnRight.Visible = false;
            this.toolTip1.SetToolTip(this.txtTotal, "Awaiting measurements...");
            this.toolTip1.SetToolTip(this.txtMax, "Awaiting measurements...");
            this.toolTip1.SetToolTip(this.txtP1, "Awaiting measurements...");
            this.toolTip1.SetToolTip(this.txtP2, "Awaiting measurements...");
            this.toolTip1.SetToolTip(this.txtP3, "Awaiting measurements...");
            this.toolTip1.SetToolTip(this.txtP4, "Awaiting measurements...");
            this.toolTip1.SetToolTip(this.txtPeak, "Awaiting measurements...");
            
            Common.OnKnownDeviceUpdated += Common_OnKnownDeviceUpdated;
            Common.OnKnownDeviceRemoved += Common_OnKnownDeviceRemoved;
            this.lblTo.Visible = false;
            this.lblFrom.Visible = false;
        }
        
        /// <summary>
        /// Builds range figures from _minMax and _lcpeaks; an empty name takes all devices. Dates
        /// filter only when both bounds are set and _start &lt; _end. Exceptions are logged and the
        /// partly filled result is returned: with no peaks, peaks.Max throws after the counts are
        /// set, so MaxPeak stays 0.
        /// </summary>
        private Statistics GetStatistics(string devicename)
        {
            List<DeviceMeasurement> peaks = _lcpeaks, minmax = _minMax;
            Statistics ret = new Statistics();
            try
            {
                lock (_listLock)
                {
                    if (devicename != "")
                    {
                        peaks = _lcpeaks.Where(x => x.DeviceName == devicename).ToList();
                        // _end defaults to DateTime.MaxValue, which passes the MinValue test, so a
                        // set _start with the default end still filters.
                        if (_start != DateTime.MinValue && _end != DateTime.MinValue && _start < _end)
                            peaks = peaks.Where(x => x.Date >= _start && x.Date <= _end).ToList();
                        
                        minmax = _minMax.Where(x => x.DeviceName == devicename).ToList();
                        if (_start != DateTime.MinValue && _end != DateTime.MinValue && _start < _end)
                            minmax = minmax.Where(x => x.Date >= _start && x.Date <= _end).ToList();
        
                    }
                    else
                    {
                        if (_start != DateTime.MinValue && _end != DateTime.MinValue && _start < _end)
                            peaks = peaks.Where(x => x.Date >= _start && x.Date <= _end).ToList();
                        if (_start != DateTime.MinValue && _end != DateTime.MinValue && _start < _end)
                            minmax = minmax.Where(x => x.Date >= _start && x.Date <= _end).ToList();
                    }
                }
                
                if(minmax.Count > 0)
                {
                    ret.StartDate = minmax.Min(x => x.Date);
                    ret.EndDate = minmax.Max(x => x.Date);
                }
                
                // Types other than these three are combined through NewLAEQ and CalculateMean; for
                // these three the plain arithmetic mean is used, and on an empty list Average
                // throws before Min and Max are filled.
                if (this._measurement != Measurement.laeq1s && this._measurement != Measurement.slowdBA && this._measurement != Measurement.LCpeak)
                {
                    LEQ h = new LEQ();
                    h.Reset();
                    foreach (DeviceMeasurement d in minmax) {
                        h.NewLAEQ(d.Value, false);
                    }
                    h.CalculateMean();
                    ret.Avg = (float)h.Mean;
                }
                else
                {
                    // measurements are in LA Eq in all decendents
                    ret.Avg = (float)minmax.Average(x => x.Value);
                }
                                
                if(minmax.Count > 0)
                {
                    ret.StartDate = minmax.Min(x => x.Date);
                    ret.EndDate = minmax.Max(x => x.Date);
                    ret.Min = (float)minmax.Min(x => x.Value);
                    ret.Max = (float)minmax.Max(x => x.Value);
                }
                ret.Peak1 = peaks.Where(x => x.Value > 105).Count();
                ret.Peak2 = peaks.Where(x => x.Value > 110).Count();
                ret.Peak3 = peaks.Where(x => x.Value > 115).Count();
                ret.Peak4 = peaks.Where(x => x.Value > 120).Count();
                
                ret.MaxPeak = (float)peaks.Max(x => x.Value);
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);

            }
            return ret;
        }

        /// <summary>
        /// Stored collections carry OLE Automation dates, hence isTimeTicks false, and preserve
        /// true so UpdateStatistics can use them.
        /// </summary>
        private void AddMinMaxs(string device, MeasurementCollection col)
        {
            this.AddMinMaxMeasurements(device, col.Xvalues, col.Yvalues, true, false);
        }

        private void AddLCpeaks(string device, MeasurementCollection col)
        {
            this.AddLcPeakMeasurement(device, col.Xvalues, col.Yvalues, true, false);
        }
        
        /// <summary>
        /// Marshals to the UI thread, then drops the entry and the name. If the removed name was on
        /// screen, SlideLeft moves the index back first; it does nothing when fewer than two names
        /// are listed, and UpdateCurrent later clamps an index past the end to 0.
        /// </summary>
        private void Common_OnKnownDeviceRemoved(KnownDevice newDev)
        {
            if (InvokeRequired)
            {
                Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceRemoved), new object[] { newDev });
                return;
            }
            try
            {
                this._deviceStats.RemoveAll(x => x.DeviceName == newDev.Name);
                int removedIndex = _devices.IndexOf(newDev.Name);
                if (_currentIndex == removedIndex)
                {
                    this.SlideLeft();
                }
                _devices.RemoveAll(x => x == newDev.Name);
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);

            }
        }
        
        /// <summary>
        /// Any device update clears all entries and names; they are rebuilt as samples arrive
        /// through GetDeviceStats or the array Add methods, and until then UpdateCurrent shows
        /// dashes.
        /// </summary>
        private void Common_OnKnownDeviceUpdated(KnownDevice newDev)
        {
            if (InvokeRequired)
            {
                Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceUpdated), new object[] { newDev });
                return;
            }
            else
            {
                _deviceStats.Clear();
                _devices.Clear();
            }
        }

        /// <summary>
        /// Recalculates on a pool thread so the UI stays free; UpdateStatistics takes the lock
        /// itself, and the new figures appear at the next timer tick.
        /// </summary>
        public void RefreshContent()
        {
            Task.Run(() =>
                    {
                        DebugLog.Log(String.Format("Peaks update from {0} to {1}", _start, _end));
                        this.UpdateStatistics(_start, _end);
                    });
        }

        public List<PeakCounters> PeakCounters
        {
            get { return _peakCounts; }
            set { _peakCounts = value; }
        }

        /// <summary>
        /// UpdateCurrent rewrites this label on every tick, so a value set here lasts until the
        /// next redraw.
        /// </summary>
        public string CurrentDeviceName
        {
            get
            {
                return this.lblDevice2.Text;
            }
            set
            {
                this.lblDevice2.Text = value;
            }
        }

        /// <summary>
        /// Same steps as the removal handler but under the lock, then ManageDevices reviews "All".
        /// Example: All, A, B with B removed leaves All, A; two names with "All" among them means
        /// "All" is dropped, leaving A.
        /// </summary>
        public void RemovePeakCount(string devicename)
        {
            lock (this._deviceStatLock)
            {
                this._deviceStats.RemoveAll(x => x.DeviceName == devicename);
                int removedIndex = _devices.IndexOf(devicename);
                if (_currentIndex == removedIndex)
                {
                    this.SlideLeft();
                }
                _devices.RemoveAll(x => x == devicename);
                this.ManageDevices(devicename, true);
            }
        }

        /// <summary>
        /// Touches controls, so it must run on the UI thread. It restarts the timer, empties the
        /// lists and the entries and puts "-" in every box; names come back as new samples arrive.
        /// </summary>
        public void ResetPeaks()
        {
            this.refreshTimer.Start();
            
            _peakCounts.Clear();
            _devices.Clear();
            _minMax.Clear();
            _lcpeaks.Clear();
            this.lblDevice2.Visible = true;
            this.lblDevice.Visible = false;
            this.btnLeft.Visible = false;
            this.btnRight.Visible = false;
            this.txtP1.Text = "-";
            this.txtP2.Text = "-";
            this.txtP3.Text = "-";
            this.txtP4.Text = "-";
            this.txtMax.Text = "-";
            this.txtMin.Text = "-";
            this.txtPeak.Text = "-";
            this.txtTotal.Text = "-";
            this._deviceMax.Clear();
            this.lblTo.Text="";
            this.lblFrom.Text="";
            lock(this._deviceStatLock)
            {
                _deviceStats.Clear();
            }
        }

        /// <summary>
        /// Turns cumulative band counters into synthetic LC peak samples at counts.Date, and
        /// changes the counters of the object passed in. Each loop subtracts its count from the
        /// lower bands, so a peak is added once, in its own band. Example: Above105 5, Above110 3,
        /// Above115 1, Above120 0 with Max 116 gives one 116, two 112.5 and two 107.5, which
        /// recount as 5, 3, 1 and 0.
        /// </summary>
        public void AddPeakCount(PeakCounters counts)
        {
            float max = counts.Max;
            // With every counter at zero, one sample of Max is still added, so the highest peak is
            // recorded.
            if (counts.Above105 == 0 && counts.Above110 == 0 && counts.Above115 == 0 && counts.Above120 == 0)
            {
                // this is possibly building. we do not have all count peaks, set at least max value
                AddLcPeakMeasurement(counts.DeviceName, counts.Date.ToOADate(), max, true, false, false);
            }
            // A band uses Max when Max falls inside it and otherwise a fixed value between that
            // band's thresholds.
            float peakVal = 122.5f;
            if (max >= 120)
                peakVal = max;
            for (int i = 0; i < counts.Above120; i++)
            {
                AddLcPeakMeasurement(counts.DeviceName, counts.Date.ToOADate(), peakVal, true, false, false);
                counts.Above115--;
                counts.Above110--;
                counts.Above105--;
            }
            peakVal = 117.5f;
            if (max >= 115 && max < 120)
                peakVal = max;
            for (int i = 0; i < counts.Above115; i++)
            {
                AddLcPeakMeasurement(counts.DeviceName, counts.Date.ToOADate(), peakVal, true, false, false);
                counts.Above110--;
                counts.Above105--;
            }
            peakVal = 112.5f;
            if (max >= 110 && max < 115)
                peakVal = max;
            for (int i = 0; i < counts.Above110; i++)
            {
                AddLcPeakMeasurement(counts.DeviceName, counts.Date.ToOADate(), peakVal, true, false, false);
                counts.Above105--;
            }
            peakVal = 107.5f;
            if (max >= 105 && max < 110)
                peakVal = max;
            for (int i = 0; i < counts.Above105; i++)
            {
                AddLcPeakMeasurement(counts.DeviceName, counts.Date.ToOADate(), peakVal, true, false, false);
            }
        }

        /// <summary>
        /// Only sets the type and the labels; figures already computed or stored under the previous
        /// type are left as they are until samples are reloaded.
        /// </summary>
        public void SetActiveMeasurement(Measurement measurement)
        {
            this._measurement = measurement;
            this.lblMin.Text = measurement.TypeDescription() + "," + "min";
            this.lblMax.Text = measurement.TypeDescription() + "," + "max";
            this.lblAvg.Text = measurement.TypeDescription() + "," + "avg";
            this.lblDb1.Text = Helpers.UnitFromMeasurement(measurement);
            this.lblDb2.Text = Helpers.UnitFromMeasurement(measurement);
            this.lblDb3.Text = Helpers.UnitFromMeasurement(measurement);
        }
        
        /// <summary>
        /// A peaksAbove105 collection that sums to zero counts as having no counters, so
        /// AddDeviceMeasurements uses the LCpeak collection instead.
        /// </summary>
        private bool HasPeakCounters(DeviceMeasurements d)
        {
            MeasurementCollection col = d.MeasurementsFromType(Measurement.peaksAbove105);
            bool ret = false;
            if(col.Count > 0)
            {
                ret = col.Yvalues.Sum() > 0;
            }
            return ret;
        }

        /// <summary>
        /// Loads a device's stored collections on a pool thread under _deviceStatLock. Existing
        /// entries named d.Name or d.MeasPointName are reset first, so a reload replaces the counts
        /// instead of adding to them. Min/max samples are filed under d.MeasPointName and peaks
        /// under d.Name.
        /// </summary>
        public void AddDeviceMeasurements(DeviceMeasurements d)
        {
            Task.Run(() => {
                DebugLog.Log("ADD!!");
                // The collection for the active type is read before the lock is taken.
                MeasurementCollection col = d.MeasurementsFromType(this._measurement);
                    lock (_deviceStatLock)
                    {
                        if (_deviceStats.Exists(x => x.DeviceName == d.Name))
                        {
                            DeviceStats ds = _deviceStats.First(x => x.DeviceName == d.Name);
                            ds.Reset();
                        }
                        if (_deviceStats.Exists(x => x.DeviceName == d.MeasPointName))
                            _deviceStats.First(x => x.DeviceName == d.MeasPointName).Reset();
                        // Min/max samples go under MeasPointName and peaks under Name, so when the
                        // two differ the device appears in _devices twice.
                        this.AddMinMaxs(d.MeasPointName, col);
                        // use either LCpeak or peakcounters
                        if (!HasPeakCounters(d))
                        {
                            MeasurementCollection lcpeak = d.MeasurementsFromType(Measurement.LCpeak);
                            this.AddLCpeaks(d.Name, lcpeak);
                        }
                        else
                        {
                            this.AddLcPeaksAbove(d.Name, d);
                        }
                    }
            });
        }

        /// <summary>
        /// Peaks made from the counters, with LCpeak giving only the highest peak. The counters are
        /// copied, as AddFakePeaks lowers those it reads.
        /// </summary>
        private void AddLcPeaksAbove(string name, DeviceMeasurements d)
        {
            MeasurementCollection col = d.MeasurementsFromType(Measurement.LCpeak);
            MeasurementCollection[] counts = new[] { Measurement.peaksAbove105, Measurement.peaksAbove110, Measurement.peaksAbove115, Measurement.peaksAbove120 }.Select(type =>
            {
                MeasurementCollection copy = new MeasurementCollection(0);
                copy.AddRange(d.MeasurementsFromType(type));
                return copy;
            }).ToArray();
            // Capacity is the total of all counters, one slot per synthetic peak.
            MeasurementCollection fakePeaks = new MeasurementCollection((int)counts.Sum(x => x.Yvalues.Sum()));
            // The highest LCpeak value, or 0 when the device has no LCpeak data.
            this.AddFakePeaks(fakePeaks, counts[0], counts[1], counts[2], counts[3], col.Yvalues.DefaultIfEmpty(0).Max());
            fakePeaks.Truncate();
            fakePeaks.SortAscending();
            // The minute bucketing in AddLcPeakMeasurement compares each time with the first
            // buffered one, so it depends on the order the collection is left in by the calls
            // above.
            this.AddLCpeaks(name, fakePeaks);
        }

        /// <summary>
        /// Lowers by one the count at the first position whose X equals XValue exactly; with no
        /// match nothing changes. It works on the copies made in AddLcPeaksAbove.
        /// </summary>
        private void DecreaseYValue(MeasurementCollection col, double XValue)
        {
            int index = col.Xvalues.ToList().IndexOf(XValue);
            if (index >= 0 && index < col.Yvalues.Length)
            {
                col.Yvalues[index] -= 1;
            }
        }

        /// <summary>
        /// Works from the highest band down: each counted peak at time X becomes one synthetic
        /// sample, and the lower bands at that same X are lowered by one so it is not counted
        /// again. Example at one time: 105:4, 110:2, 115:1 with max 113 gives 115.1, then 113, then
        /// 105.1 twice, which recount as 4 above 105, 2 above 110 and 1 above 115. A count pushed
        /// below zero runs its loop zero times.
        /// </summary>
        private void AddFakePeaks(MeasurementCollection fakePeaks, MeasurementCollection peaks105, MeasurementCollection peaks110, MeasurementCollection peaks115, MeasurementCollection peaks120, double max)
        {
            for (int cnt = 0; cnt < peaks120.Yvalues.Length; cnt++)
            {
                for (int i = 0; i < peaks120.Yvalues[cnt]; i++)
                {
                    double usedMax = max;
                    // Any max at or below 120 becomes 120.1, so the sample still counts as above
                    // 120.
                    if (usedMax <= 120) usedMax = 120.1;
                    fakePeaks.Add(peaks120.Xvalues[cnt], usedMax);
                    if (peaks105.Xvalues.Contains(peaks120.Xvalues[cnt]))
                        DecreaseYValue(peaks105, peaks120.Xvalues[cnt]);
                    if (peaks110.Xvalues.Contains(peaks120.Xvalues[cnt]))
                        DecreaseYValue(peaks110, peaks120.Xvalues[cnt]);
                    if (peaks115.Xvalues.Contains(peaks120.Xvalues[cnt]))
                        DecreaseYValue(peaks115, peaks120.Xvalues[cnt]);
                }
            }
            for (int cnt = 0; cnt < peaks115.Yvalues.Length; cnt++)
            {
                for (int i = 0; i < peaks115.Yvalues[cnt]; i++)
                {
                    double usedMax = max;
                    // Max is used only when it lies in (115, 120]; otherwise 115.1 keeps the
                    // sample inside this band.
                    if (usedMax > 120 || usedMax <= 115) usedMax = 115.1;
                    fakePeaks.Add(peaks115.Xvalues[cnt], usedMax);
                    if (peaks105.Xvalues.Contains(peaks115.Xvalues[cnt]))
                        DecreaseYValue(peaks105, peaks115.Xvalues[cnt]);
                    if (peaks110.Xvalues.Contains(peaks115.Xvalues[cnt]))
                        DecreaseYValue(peaks110, peaks115.Xvalues[cnt]);
                }
            }
            for (int cnt = 0; cnt < peaks110.Yvalues.Length; cnt++)
            {
                for (int i = 0; i < peaks110.Yvalues[cnt]; i++)
                {
                    double usedMax = max;
                    if (usedMax > 115 || usedMax <= 110) usedMax = 110.1;
                    fakePeaks.Add(peaks110.Xvalues[cnt], usedMax);
                    if (peaks105.Xvalues.Contains(peaks110.Xvalues[cnt]))
                        DecreaseYValue(peaks105, peaks110.Xvalues[cnt]);
                }
            }
            for (int cnt = 0; cnt < peaks105.Yvalues.Length; cnt++)
            {
                for (int i = 0; i < peaks105.Yvalues[cnt]; i++)
                {
                    double usedMax = max;
                    if (usedMax > 110 || usedMax <= 105) usedMax = 105.1;
                    fakePeaks.Add(peaks105.Xvalues[cnt], usedMax);
                
                }
            }
        }
        
        /// <summary>
        /// Adds a new name and returns early when it is already present, so the review below runs
        /// only after an addition or with remove set. "All" is dropped when it is one of just two
        /// names and inserted when two or more device names have none, and then the sorted list is
        /// rebuilt with "All" moved to the front. Reassigning _devices can shift which name
        /// _currentIndex points at.
        /// </summary>
        private void ManageDevices(String devicename, bool remove)
        {
            try
            {
                if (!remove)
                {
                    if (!_devices.Contains(devicename))
                    {
                        DebugLog.Log("Adding " + devicename);

                        _devices.Add(devicename);
                    }
                    else
                        return;
                }

                if (_devices.Count == 2 && _devices.Contains("All"))
                    _devices.Remove("All");
                if (_devices.Count > 1 && !_devices.Contains("All"))
                    _devices.Insert(0, "All");
                if (_devices != null && _devices.Count > 0)
                {
                    _devices = _devices.OrderBy(x => x, new SemiNumericComparer()).ToList();
                    if (_devices.Contains("All"))
                    {
                        _devices.Remove("All");
                        _devices.Insert(0, "All");
                    }
                }
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);

            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Passes -1 and null to the DropDown base's HandleClick.
            this.HandleClick(-1,null);
        }

        private void Peaks_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Under the lock, recalculates each entry from its stored series for from..to, overwriting
        /// the running figures and both dates. If no entry has stored points, Min over the empty
        /// sequence throws, the error is logged and no entry is recalculated.
        /// </summary>
        private void UpdateStatistics(DateTime from, DateTime to) {
            lock (this._deviceStatLock)
            {
                try
                {
                    if (SelectAll)
                    {
                        // select all from oldest
                        DateTime start = new DateTime((long)_deviceStats.Where(x => x.Xvals.Count>0).Min(x => x.Xvals.First()));
                        // A widened bound is accepted only when its year lies strictly between
                        // 2010 and 2050; otherwise the passed bound is kept.
                        if (start.Year > 2010 && start.Year < 2050)
                            from = start;
                        start = new DateTime((long)_deviceStats.Where(x => x.Xvals.Count>0).Max(x => x.Xvals.Last()));
                        if (start.Year > 2010 && start.Year < 2050)
                            to = start;
                    }
                    foreach (DeviceStats s in this._deviceStats)
                    {
                        DebugLog.Log(String.Format("Peaks update from {0} to {1}", from, to));
                            
                        s.StartDate = from; s.EndDate = to;
                        this.UpdateMinMax(s, from, to);
                        this.UpdatePeaks(s, from, to);
                    }

                }
                catch (Exception e)
                {
                    DebugLog.Log(e.Message);

                }
            }
        }
        
        /// <summary>
        /// Start is the last stored point at or before from, so one point before the range is taken
        /// when present; end is the first at or after to and is excluded from the slice. Example:
        /// points at 10:00, 10:01, 10:02 and 10:03 with from 10:01:30 and to 10:02:30 give start 1
        /// and end 3, so the slice is 10:01 and 10:02. Fewer than two points zero Max, Min and
        /// Average.
        /// </summary>
        private void UpdateMinMax(DeviceStats s, DateTime from, DateTime to) {
            // find index start/end of double lists
            int start = s.Xvals.FindLastIndex(z => z <= from.Ticks);
            if (start < 0)
                start = 0;
            int end = s.Xvals.FindIndex(z => z >= to.Ticks);
            if (end < 0)
                end = s.Xvals.Count - 1;
            // create sublists. add one measurement per minute (1 hz - 3600, 10hz - 600)
            int count = end - start;
            if (count < 2)
            {
                s.Max = 0; s.Min = 0; s.Average = 0;
                return;
            }
            List<double> xvals = s.Xvals.Skip(start).Take(end - start).ToList();
            List<double> yvals = s.Yvals.Skip(start).Take(end - start).ToList();
            
            // For the per-minute types max and min come from each minute's extremes; other types
            // use the stored values. The index found in the chosen list is used to read the time
            // from xvals.
            List<double> yvalsMaxtmp = yvals, yvalsMintmp = yvals;
            if(this._measurement == Measurement.laeq1s || this._measurement == Measurement.LCpeak || this._measurement == Measurement.slowdBA || this._measurement == Measurement.laeq1s)
            {
                List<double> yvaltmp;
                yvaltmp = s.YvalsMax.Skip(start).Take(end - start).ToList();
                if (yvaltmp.Count > 0)
                    yvalsMaxtmp = yvaltmp;
                yvaltmp = s.YvalsMax.Skip(start).Take(end - start).ToList();
                if (yvaltmp.Count > 0)
                    yvalsMintmp = s.YvalsMin.Skip(start).Take(end - start).ToList();
            }
            s.Max = yvalsMaxtmp.Max();    // use this max/min values to show correct information when value is too frequent and in one seconds there are 10 measurements
            int index = yvalsMaxtmp.IndexOf(s.Max);
            s.MaxTime = new DateTime((long)xvals[index]);
            s.Min = yvalsMintmp.Min();
            index = yvalsMintmp.IndexOf(s.Min);
            s.MinTime = new DateTime((long)xvals[index]);

            // Per-minute types average the stored minute totals arithmetically; other types
            // combine the values with TotalLAeq.
            if (this._measurement == Measurement.laeq1s || this._measurement == Measurement.LCpeak || this._measurement == Measurement.slowdBA)
                s.Average = yvals.Average();
            else
            {
                LEQ leq = new LEQ();
                s.Average = leq.TotalLAeq(yvals);
            }
            
        }

        /// <summary>
        /// Uses the same bounds as UpdateMinMax but includes the end point, capped at the list
        /// length. Example: peaks 107, 99, 112 at 10:00, 10:05, 10:10 with from 10:02 and to 10:07
        /// give start 0 and end 2, so all three count: LCpeakMax 112, Peak1 2, Peak2 1. Start &gt;=
        /// end, including a single stored peak, zeroes everything.
        /// </summary>
        private void UpdatePeaks(DeviceStats s, DateTime from, DateTime to)
        {
            // find index start/end of double lists
            int start = s.LcPeakXvals.FindLastIndex(z => z <= from.Ticks);
            if (start < 0)
                start = 0;
            int end = s.LcPeakXvals.FindIndex(z => z >= to.Ticks);
            if (end < 0)
                end = s.LcPeakXvals.Count - 1;
            if (start >= end)
            {
                s.LCpeakMax = 0;
                s.Peak1 = 0; s.Peak2 = 0; s.Peak3 = 0; s.Peak4 = 0;
                return;
            }
            // create sublists
            int count = end - start+1;
            if (count > s.LcPeakXvals.Count)
                count = s.LcPeakXvals.Count;
            List<double> xvals = s.LcPeakXvals.Skip(start).Take(count).ToList();
            List<double> yvals = s.LcPeakYvals.Skip(start).Take(count).ToList();
            s.LCpeakMax = yvals.Max();
            int index = yvals.IndexOf(s.LCpeakMax);
            s.LCpeakMaxTime = new DateTime((long)xvals[index]);
            s.Peak1 = yvals.Count(z => z > 105);
            s.Peak2 = yvals.Count(z => z > 110);
            s.Peak3 = yvals.Count(z => z > 115);
            s.Peak4 = yvals.Count(z => z > 120);
        }

        /// <summary>
        /// The button stays disabled and the panel hidden until the animation calls MoveComplete;
        /// the index wraps from the last name to 0 and the new figures are drawn at once.
        /// </summary>
        private void SlideRight()
        {
            if (_devices != null && _devices.Count > 1)
            {
                this.btnRight.Enabled = false;
                this.pnlPeak.Hide();
                Animations.SlideToLeftAndHide(this.lblDevice);
                Animations.SlideFromRight(this.lblDevice2, 38, MoveComplete);
                _currentIndex++;
                if (_currentIndex >= _devices.Count)
                    _currentIndex = 0;
                UpdateCurrent();
            }
        }

        /// <summary>
        /// Mirror of SlideRight: the index wraps from 0 to the last name.
        /// </summary>
        private void SlideLeft()
        {
            if (_devices != null && _devices.Count > 1)
            {
                this.btnLeft.Enabled = false;
                this.pnlPeak.Hide();
                Animations.SlideToRightAndHide(this.lblDevice2);
                Animations.SlideFromLeft(this.lblDevice, 38, MoveComplete);
                _currentIndex--;
                if (_currentIndex < 0)
                    _currentIndex = _devices.Count - 1;
                UpdateCurrent();
            }
        }

        /// <summary>
        /// Runs on the UI thread from the timer and the arrow buttons. Arrows appear only with more
        /// than one name; with no names every peak box shows "-" and the tooltips report no data.
        /// "All" goes to ShowTabAll, any other name to ShowDeviceTab.
        /// </summary>
        private void UpdateCurrent()
        {
            try
            {
                if (_devices.Count > 1)
                {
                    this.lblDevice.Visible = true;
                    this.btnLeft.Visible = true;
                    this.btnRight.Visible = true;
                }
                else
                {
                    this.lblDevice.Visible = false;
                    this.lblDevice2.Visible = true;
                    this.btnLeft.Visible = false;
                    this.btnRight.Visible = false;
                }
                if (_devices.Count > 0)
                {
                    if (_currentIndex >= _devices.Count)
                        _currentIndex = 0;
                    string device = _devices[_currentIndex];
                    if (device != "All")
                    {
                        ShowDeviceTab(device);
                    }
                    else
                    {
                        ShowTabAll();
                    }
                }
                else
                {
                    txtP1.Text = "-";
                    txtP2.Text = "-";
                    txtP3.Text = "-";
                    txtP4.Text = "-";
                    txtPeak.Text = "-";
                    lblDevice.Text = "-";
                    lblDevice2.Text = "-";
                    SetTooltipsNoData();
                }

            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);

            }
        }

        /// <summary>
        /// Writes a Statistics result; an average of 21 or less shows "-", and an exception leaves
        /// the boxes as they were with nothing logged.
        /// </summary>
        private void ShowDeviceTab(string devicename, Statistics stats) {
            try {
                this.lblDevice.Text = devicename;
                this.lblDevice2.Text = devicename;
                if (stats.Avg > 21)
                {
                    txtTotal.Text = string.Format("{0:0.0}", stats.Avg);
                }
                else
                {
                    txtTotal.Text = "-";
                    toolTip1.SetToolTip(txtTotal, "Not enough measurements yet...");
                }
                txtMin.Text = string.Format("{0:0.0}", stats.Min);
                txtMax.Text = string.Format("{0:0.0}", stats.Max);
                txtP1.Text = string.Format("{0}", stats.Peak1);
                txtP2.Text = string.Format("{0}", stats.Peak2);
                txtP3.Text = string.Format("{0}", stats.Peak3);
                txtP4.Text = string.Format("{0}", stats.Peak4);
                txtPeak.Text = string.Format("{0:0.0}", stats.MaxPeak);
                SetTooltips(stats.StartDate, stats.EndDate);
            }catch {
                
            }
        }
        
        /// <summary>
        /// The entry is looked up under the lock, but its fields are read after the lock is
        /// released. A missing name returns early and leaves the previous figures on screen.
        /// </summary>
        private void ShowDeviceTab(string devicename)
        {
            try
            {
                DeviceStats stats;
                lock (this._deviceStatLock)
                {
                    if (!_deviceStats.Exists(x => x.DeviceName == devicename))
                    {
                        return;
                    }
                    stats = _deviceStats.First(x => x.DeviceName == devicename);
                }
                this.lblFrom.Text = "From " + stats.StartDate.ToShortDateString() + "\r\n" + stats.StartDate.ToLongTimeString();
                this.lblFrom.Visible = true;
                this.lblTo.Text = "to " + stats.EndDate.ToShortDateString() + "\r\n" + stats.EndDate.ToLongTimeString();
                this.lblTo.Visible = true;
                this.lblDevice.Text = devicename;
                this.lblDevice2.Text = devicename;
                if (stats.Average > 21)
                {
                    txtTotal.Text = string.Format("{0:0.0}", stats.Average);
                }
                else
                {
                    txtTotal.Text = "-";
                    toolTip1.SetToolTip(txtTotal, "Not enough measurements yet...");
                }
                txtMin.Text = string.Format("{0:0.0}", stats.Min);
                txtMax.Text = string.Format("{0:0.0}", stats.Max);
                txtP1.Text = string.Format("{0}", stats.Peak1);
                txtP2.Text = string.Format("{0}", stats.Peak2);
                txtP3.Text = string.Format("{0}", stats.Peak3);
                txtP4.Text = string.Format("{0}", stats.Peak4);
                txtPeak.Text = string.Format("{0:0.0}", stats.LCpeakMax);
                SetTooltips(stats.StartDate, stats.EndDate);
            }
            catch(Exception e)
            {
                DebugLog.Log(e.Message);
            }
        }

        /// <summary>
        /// Combines the entries under the lock: the averages through NewLAEQ and Mean, the highest
        /// max, the lowest min, the highest peak, summed counters and the widest date span. Values
        /// of 20 or less show "-". With no entries Max throws and the catch puts "-" in every box.
        /// </summary>
        private void ShowTabAll() {
            
            this.lblDevice.Text = "All";
            this.lblDevice2.Text = "All";
            try
            {
                double max = 0, min = 0, leqhighest = 0, leqtotal = 0;
                int peak1 = 0, peak2 = 0, peak3 = 0, peak4 = 0;
                DateTime start, end;

                lock (this._deviceStatLock)
                {
                    LEQ totalleq = new LEQ();
                    totalleq.Reset();
                    foreach (DeviceStats s in _deviceStats)
                    {
                        totalleq.NewLAEQ(s.Average, true);
                    }
                    leqtotal = totalleq.Mean;
                    max = _deviceStats.Max(x => x.Max);
                    min = _deviceStats.Min(x => x.Min);
                    leqhighest = _deviceStats.Max(x => x.LCpeakMax);
                    peak1 = _deviceStats.Sum(x => x.Peak1);
                    peak2 = _deviceStats.Sum(x => x.Peak2);
                    peak3 = _deviceStats.Sum(x => x.Peak3);
                    peak4 = _deviceStats.Sum(x => x.Peak4);
                    start = _deviceStats.Min(x => x.StartDate);
                    end = _deviceStats.Max(x => x.EndDate);
                    this.lblFrom.Text = "From " + start.ToShortDateString() + "\r\n" + start.ToLongTimeString();
                    this.lblFrom.Visible = true;
                    this.lblTo.Text = "to " + end.ToShortDateString() + "\r\n" + end.ToLongTimeString();
                    this.lblTo.Visible = true;
                    SetTooltips(start, end);
                }
                if (leqtotal > 20)
                    txtTotal.Text = string.Format("{0:0.0}", leqtotal);
                else
                {
                    txtTotal.Text = "-";
                    this.toolTip1.SetToolTip(this.txtTotal, "Not enough measurements yet...");
                }
                if (max > 20)
                    txtMax.Text = string.Format("{0:0.0}", max);
                else
                {
                    txtMax.Text = "-";
                    this.toolTip1.SetToolTip(this.txtMax, "Not enough measurements yet...");
                }
                if (min > 20)
                    txtMin.Text = string.Format("{0:0.0}", min);
                else
                {
                    txtMin.Text = "-";
                    this.toolTip1.SetToolTip(this.txtMin, "Not enough measurements yet...");
                }
                txtP1.Text = string.Format("{0}", peak1);
                txtP2.Text = string.Format("{0}", peak2);
                txtP3.Text = string.Format("{0}", peak3);
                txtP4.Text = string.Format("{0}", peak4);
                txtPeak.Text = string.Format("{0:0.0}", leqhighest);
            }
            catch(Exception e)
            {
                DebugLog.Log(e.Message);

                txtP1.Text = txtP2.Text = txtP3.Text = txtP4.Text = txtPeak.Text = txtTotal.Text = txtMax.Text = txtMin.Text = "-";
                SetTooltipsNoData();
            }
        }
        
        /// <summary>
        /// Same layout as ShowTabAll but from a Statistics result, with 21 as the limit below which
        /// a figure shows "-".
        /// </summary>
        private void ShowTabAll(Statistics stats) {
            
            this.lblDevice.Text = "All";
            this.lblDevice2.Text = "All";
            try
            {
                if (stats.Avg > 21)
                {
                    txtTotal.Text = String.Format("{0:0.0}", stats.Avg);
                
                }
                else
                {
                    txtTotal.Text = "-";
                    this.toolTip1.SetToolTip(this.txtTotal, "Not enough measurements yet...");
                }
                if (stats.Max > 21)
                {
                    txtMax.Text = String.Format("{0:0.0}", stats.Max);

                }
                else
                {
                    txtMax.Text = "-";
                    this.toolTip1.SetToolTip(this.txtMax, "Not enough measurements yet...");
                }
                if (stats.Min > 21)
                {
                    txtMin.Text = String.Format("{0:0.0}", stats.Min);

                }
                else
                {
                    txtMin.Text = "-";
                    this.toolTip1.SetToolTip(this.txtMin, "Not enough measurements yet...");
                }
                txtP1.Text = String.Format("{0}", stats.Peak1);
                txtP2.Text = String.Format("{0}", stats.Peak2);
                txtP3.Text = String.Format("{0}", stats.Peak3);
                txtP4.Text = String.Format("{0}", stats.Peak4);
                txtPeak.Text = String.Format("{0:0.0}", stats.MaxPeak);
            }
            catch
            {
                txtP1.Text = txtP2.Text = txtP3.Text = txtP4.Text = txtPeak.Text = txtTotal.Text = txtMax.Text = "-";
                SetTooltipsNoData();
            }
        }

        /// <summary>
        /// Puts the range into all eight tooltips as short time then short date, both in the
        /// current culture's format.
        /// </summary>
        private void SetTooltips(DateTime start, DateTime end) {
            this.toolTip1.SetToolTip(this.txtP1, "Number of peak values that exceed 105 dB(C) from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtP2, "Number of peak values that exceed 110 dB(C) from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtP3, "Number of peak values that exceed 115 dB(C) from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtP4, "Number of peak values that exceed 120 dB(C) from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtPeak, "Highest peak value from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtTotal, "Average from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtMin, "Minumum value from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtMax, "Maximum from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
        }

        /// <summary>
        /// Same range text as SetTooltips, with the device names passed in added to the peak, max
        /// and total tooltips.
        /// </summary>
        private void SetTooltipsTabAll(DateTime start, DateTime end, string devicenameLowestLaeq, string devicenameHighestLaeq, string devicenameHighestPeak)
        {
            this.toolTip1.SetToolTip(this.txtP1, "Number of peak values from all devices that exceed 105 dB(C) from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtP2, "Number of peak values from all devices that exceed 110 dB(C) from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtP3, "Number of peak values from all devices that exceed 115 dB(C) from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtP4, "Number of peak values from all devicesthat exceed 120 dB(C) from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString());
            this.toolTip1.SetToolTip(this.txtPeak, "Highest peak value from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString() + " is from '" + devicenameHighestPeak + "'");
            this.toolTip1.SetToolTip(this.txtTotal, "Lowest value from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString() + " is from '" + devicenameLowestLaeq + "'");
            this.toolTip1.SetToolTip(this.txtMax, "Highest value from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString() + " is from '" + devicenameHighestLaeq + "'");
            this.toolTip1.SetToolTip(this.txtTotal, "Average value from " + start.ToShortTimeString() + " " + start.ToShortDateString() + " to " + end.ToShortTimeString() + " " + end.ToShortDateString() + " is from '" + devicenameHighestLaeq + "'");
        }

        /// <summary>
        /// Replaces the tooltips of all eight boxes when there is nothing to show.
        /// </summary>
        private void SetTooltipsNoData() {
            this.toolTip1.SetToolTip(this.txtP1, "No measurements available");
            this.toolTip1.SetToolTip(this.txtP2, "No measurements available");
            this.toolTip1.SetToolTip(this.txtP3, "No measurements available");
            this.toolTip1.SetToolTip(this.txtP4, "No measurements available");
            this.toolTip1.SetToolTip(this.txtPeak, "No measurements available");
            this.toolTip1.SetToolTip(this.txtTotal, "No measurements available");
            this.toolTip1.SetToolTip(this.txtMax, "No measurements available");
            this.toolTip1.SetToolTip(this.txtMin, "No measurements available");
        }

        private void btnRight_Click(object sender, EventArgs e)
        {
            SlideRight();
        }

        private void btnLeft_Click(object sender, EventArgs e)
        {
            SlideLeft();
        }
        /// <summary>
        /// Callback both slide animations receive; until it runs, the pressed arrow stays disabled,
        /// so a second slide cannot start mid-animation.
        /// </summary>
        private void MoveComplete()
        {
            this.pnlPeak.Show();
            this.btnLeft.Enabled = true;
            this.btnRight.Enabled = true;
        }

		/// <summary>
		/// Clicking the "Peak count:" label clears all figures through ResetPeaks.
		/// </summary>
		private void label3_Click(object sender, EventArgs e)
		{
            this.ResetPeaks();
        }
		


    }
}
