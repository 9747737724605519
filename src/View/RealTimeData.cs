/*
 * Plots sound-level data on a LiveCharts cartesian chart hosted in a WinForms control, and exports
 * what it shows as an image or CSV file. Live data arrives through LevelMeter events, is buffered
 * eight samples at a time and flushed into line series whose X values are DateTime ticks. Stored
 * measurements are bound through BindMeasurementsToChart and laid out by _viewType as time lines,
 * hourly columns or weekday columns. Every series is found by its Tag, "_series" plus a name. The
 * summary lists filled while binding are what SaveToCsv writes in Day and Week views.
 * CreateSeriesBasic must run before live data can arrive, because it creates the series and
 * subscribes the handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Defaults;
using LiveCharts.Geared;
using LiveCharts.Wpf;
using ElreTec.Controller;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using Axis = LiveCharts.Wpf.Axis;
using Color = System.Drawing.Color;
using VisualElement = LiveCharts.Wpf.VisualElement;
using LiveCharts.Helpers;
using System.Windows;
using ElreTec.DebugTools;
using System.Runtime.CompilerServices;

namespace ElreTec.View
{
    public partial class RealTimeData : UserControl
    {
        /// <summary>
        /// Two marker slots, numbered from zero; the count matches NbOfMarkers and the two entries
        /// of _markerColors.
        /// </summary>
        public enum Marker
        {
            X1 = 0,
            X2 = 1
        }

        private const int NbOfMarkers = 2;

        #region Events
        /// <summary>
        /// Raised at the end of each AddRange flush, once every eight realtime samples, with the
        /// shared _leq accumulator.
        /// </summary>
        public delegate void LeqChanged(LEQ leq);
        public event LeqChanged OnLeqChanged;

        /// <summary>
        /// Reports the visible X range in ticks. zoomall is true from AddDataPoint's auto-extension
        /// and from ZoomAll, and false from SetView and the debounced range timer.
        /// </summary>
        public delegate void ViewChanged(double startX, double endX, bool zoomall);
        public event ViewChanged OnViewChanged;

        /// <summary>
        /// Gives Invoke a target so ZoomAll can re-enter itself on the UI thread.
        /// </summary>
        public delegate void OnZoomAll();
        #endregion

        #region Enums, delegates, constants
        /// <summary>
        /// Selects how BindMeasurementsToChart lays out data, which CSV writer SaveToCsv uses, and
        /// how hover text is formatted. Default has no case in those switches, so nothing is drawn
        /// for it.
        /// </summary>
        public enum ViewType
        {
            Day,
            Week,
            Continous,
            Other,
            Default
        }
        /// <summary>
        /// Typed targets for Invoke and BeginInvoke, so each public method can marshal itself onto
        /// the UI thread with the same arguments.
        /// </summary>
        private delegate void OnSetView(double startX, double startY, double EndX, double EndY, double xInterval, double yInterval);
        private delegate void OnBindMeasurementsToChart(string name, Measurement type, double[] xcol, double[] ycol);
        private delegate void OnAddPoints(string series, DateTime dt, float newPoint);
        private delegate void OnRemoveOldPoints(TimeSpan howOld);
        private delegate void dClear();
        #endregion

        /// <summary>
        /// Default vertical window 0 to 130, used by every Zoom call in this class; the top value
        /// matches the upper bound of the limit bands in CreateLimitBackground.
        /// </summary>
        private int yStart = 0;
        private int yHeight = 130;
        /// <summary>
        /// Passed as the Y interval to SetView.
        /// </summary>
        private int yTickInterval = 10;
        /// <summary>
        /// Next free slot in the eight-slot fast buffers; NewConnection resets it to zero.
        /// </summary>
        private int count = 0;

        /// <summary>
        /// Eight-slot buffers filled by LevelMeter_OnRealTimeData. The same point objects are
        /// reused for every batch, which is why AddRange copies each one into a new DateTimePoint
        /// before adding it to a series.
        /// </summary>
        private DateTimePoint[] _dbAfast = new DateTimePoint[8];
        private DateTimePoint[] _dbCfast = new DateTimePoint[8];
        /// <summary>
        /// While true, the automatic axis moves in AddRange, AddDataPoint and
        /// LevelMeter_OnRealTimeData are skipped.
        /// </summary>
        private bool _isZoomed;
        private ZoomView _zoomView = new ZoomView();
        /// <summary>
        /// Fed with each batch's LAeq and LCpeak values in AddRange and handed to OnLeqChanged
        /// subscribers.
        /// </summary>
        private LEQ _leq = new LEQ();

        /// <summary>
        /// Starts as Continous, so BindMeasurementsToChart draws time lines until TypeOfView is
        /// changed.
        /// </summary>
        ViewType _viewType = ViewType.Continous;
        Measurement _measurement = Measurement.leq60min;
        /// <summary>
        /// One-shot flag read by the next AddRange, which then inserts a zero point in every series
        /// and skips that batch.
        /// </summary>
        bool _prependZeros = false;
        /// <summary>
        /// Appended to values in hover text; kept in step with the measurement by the
        /// CurrentMeasurement setter.
        /// </summary>
        string _unit = "dB(A)";
        /// <summary>
        /// Stored by DeviceSelected and AddBackgroundLimits alongside drawing the bands.
        /// </summary>
        float _backgroundLowerLimit;
        float _backgroundUpperLimit;
        /// <summary>
        /// Defaults span a whole day, from 00:00:00 to 23:59:59, and are read and written only
        /// through MeasStart and MeasEnd.
        /// </summary>
        TimeSpan _measStart = new TimeSpan(0, 0, 0);
        TimeSpan _measEnd = new TimeSpan(23, 59, 59);
        Color[] _markerColors = new Color[] { Color.Red, Color.Blue };
        /// <summary>
        /// Filled by Week-view binding and written by SaveWeekData.
        /// </summary>
        List<DaySummary> _daysSummaries = new List<DaySummary>();
        /// <summary>
        /// Filled by Day-view binding and read by SaveDayData and by the Day branch of
        /// SaveNormalData.
        /// </summary>
        List<DayData> _hoursSummaries = new List<DayData>();
        /// <summary>
        /// Timestamp of the latest flushed realtime batch; LEQ values take it as their X so they
        /// line up with the realtime curves.
        /// </summary>
        DateTime _lastFastTime = DateTime.Now;
        /// <summary>
        /// X values are DateTime ticks. A negative or too-large tick count makes the DateTime
        /// constructor throw; the error is logged and the label stays empty.
        /// </summary>
        Func<double, string> Format1min = value =>
        {
            string s = "";
            try
            {
                s = new DateTime((long)value).ToString("HH:mm:ss", Helpers.GetCulture());
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return s;
        };
        /// <summary>
        /// Incremented once per AddRange flush.
        /// </summary>
        private float _currentSampleCount = 1f;
        /// <summary>
        /// Lets LevelMeter_OnRealTimeData run its first-batch cleanup and zoom only once.
        /// </summary>
        private bool isFirstRealtimeData = true;

        public RealTimeData()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // Seeds every slot so the buffers never hold null before the first eight samples
            // arrive.
            for (int i = 0; i < 8; i++)
            {
                _dbAfast[i] = new DateTimePoint { DateTime = DateTime.Now, Value = 0 };
                _dbCfast[i] = new DateTimePoint { DateTime = DateTime.Now, Value = 0 };
            }

            // Must run before CreateMinAndMaxLine, which writes AxisY[0], an axis that InitChart
            // creates.
            InitChart("SPL(dB)", yStart, yStart + yHeight);
            CreateMinAndMaxLine();
            // Each AddSeries tags the series "_series" plus the description, which is the key
            // AddRange and FindSeriesByName look up.
            AddSeries(Measurement.LCpeak.TypeDescription(), Color.Red, true, 1);
            AddSeries(Measurement.slowdBA.TypeDescription(), Color.Orange, true, 1);
            AddSeries(Measurement.fastdBA.TypeDescription(), Color.Blue, true, 1);
            AddSeries(Measurement.leq15min.TypeDescription(), Color.Black, true, 1);
            AddSeries(Measurement.leq30min.TypeDescription(), Color.FromArgb(91, 55, 255), true, 1);
            AddSeries(Measurement.leq60min.TypeDescription(), Color.DarkOliveGreen, true, 1);
            AddSeries(Measurement.laeq1s.TypeDescription(), Color.FromArgb(0xC0, 0x00, 0xC0), true, 1);
            DateTime now = DateTime.Now;

            // The navigation buttons start hidden; their click handlers still work if another
            // caller shows them.
            btnBackward.Hide();
            btnForward.Hide();
            // Static event; the handler marshals itself onto the UI thread before touching the
            // chart.
            Common.OnTimeChangedFromGUI += Common_OnTimeChangedFromGUI;
            // Adds the single hover label that chart_DataHover later moves and rewrites.
            AddValueHover();
        }
        /// <summary>
        /// Returns the visible X range in ticks as {min, max}; either value is 0 if the axis cannot
        /// be read.
        /// </summary>
        public double[] CurrentXminAndMax()
        {
            var min = GetMinX();
            var max = GetMaxX();
            return new double[] { min, max };
        }
        public TimeSpan MeasStart
        {
            get => _measStart;
            set => _measStart = value;
        }
        public TimeSpan MeasEnd
        {
            get => _measEnd;
            set => _measEnd = value;
        }

        /// <summary>
        /// The setter empties both summary lists so a later export covers only data bound under the
        /// new view. Axes change only on the next AddSeries or AddColumnSeries call.
        /// </summary>
        public ViewType TypeOfView
        {
            get => _viewType;
            set
            {
                _viewType = value;
                _daysSummaries.Clear();
                _hoursSummaries.Clear();
            }
        }
        /// <summary>
        /// The setter recomputes _unit so hover text uses the unit of the new measurement.
        /// </summary>
        public Measurement CurrentMeasurement
        {
            get => _measurement;
            set
            {
                _measurement = value;
                _unit = Helpers.UnitFromMeasurement(_measurement);
            }
        }
        /// <summary>
        /// Swallows any exception, for example when no X axis exists yet, and then returns 0;
        /// callers such as GetTimeIntervalFromChart treat 0 as an unusable range.
        /// </summary>
        double GetMaxX()
        {
            double val = 0;
            try
            { 
                val = chart.AxisX[0].MaxValue;
            }
            catch
            {
            }
            return val;
        }
        double GetMinX()
        {
            double val = 0;
            try
            {
                val = chart.AxisX[0].MinValue;
            }
            catch
            {
            }
            return val;
        }
        /// <summary>
        /// Unlike the X getters these are unguarded and throw if AxisY is empty.
        /// </summary>
        double GetMaxY()
        {
            return chart.AxisY[0].MaxValue;
        }
        double GetMinY()
        {
            return chart.AxisY[0].MinValue;
        }
        /// <summary>
        /// Fires whenever the time is changed from the GUI. It acts only when now has moved outside
        /// the visible window.
        /// </summary>
        private void Common_OnTimeChangedFromGUI()
        {
            if (InvokeRequired)
            {
                Invoke(new Common.TimeChangedFromGUI(Common_OnTimeChangedFromGUI));
                return;
            }
            var min = GetMinX();
            var max = GetMaxX();
            var now = (double)DateTime.Now.Ticks;
            // The window must contain now. For example, with an axis of 10:00–10:10 and now at
            // 11:00, the series are reset and the view is moved.
            if (now < min || now > max)
            {
                Clear();
                // The new window runs from 2 minutes before now to 5 minutes after, a width of 7
                // minutes, or 4,200,000,000 ticks.
                var start = (DateTime.Now - new TimeSpan(0, 2, 0)).Ticks;
                var end = (DateTime.Now + new TimeSpan(0, 5, 0)).Ticks;
                double interval = (end - start);

                Zoom(start, yStart, interval, yHeight);
            }
        }
        /// <summary>
        /// Restarts the fast buffer at slot 0, then waits 1.5 s on a background thread and appends
        /// a zero point 2 s after each non-empty series' last point, so the line drops to zero
        /// across a reconnect gap.
        /// </summary>
        public void NewConnection()
        {
            count = 0;
            Thread t = new Thread(new ThreadStart(delegate ()
            {
                Thread.Sleep(1500);
                try
                {
                    // The chart may only be changed on the UI thread, hence Invoke. Exceptions,
                    // such as the control having been disposed meanwhile, are swallowed.
                    Invoke(new MethodInvoker(delegate
                    {
                        foreach (LineSeries s in chart.Series)
                        {
                            if (s.Values.Count > 0)
                            {
                                DateTimePoint p = (DateTimePoint)s.Values[s.Values.Count - 1];
                                DateTime now = p.DateTime.AddSeconds(2);
                                DateTimePoint newPoint = new DateTimePoint(now, 0.0);
                                s.Values.Add(newPoint);
                            }
                        }
                    }));
                }
                catch
                {
                }
            }));
            t.Start();
        }
        /// <summary>
        /// Sets the flag only; the zero points are added by the next AddRange.
        /// </summary>
        public void PrependZerosBeforeNewData()
        {
            _prependZeros = true;
        }
        /// <summary>
        /// Creates the full live series set, sets a 1-minute X separator (600,000,000 ticks),
        /// starts the 30-second trim timer and subscribes to the LevelMeter events.
        /// FindSeriesByName returns the first series with a tag, so where the constructor already
        /// added the same description, live data goes to the constructor's series.
        /// </summary>
        public void CreateSeriesBasic()
        {
            DateTime now = DateTime.Now;
            AddSeries(Measurement.fastdBA.TypeDescription(), BaseColors.Colors[0], true,1);
            AddSeries(Measurement.slowdBA.TypeDescription(), BaseColors.Colors[11], true,2);
            AddSeries(Measurement.LCpeak.TypeDescription(), BaseColors.Colors[1], true,2);
            AddSeries(Measurement.leq15min.TypeDescription(), BaseColors.Colors[3], true,2);
            AddSeries(Measurement.leq1min.TypeDescription(), BaseColors.Colors[10], true, 2);
            AddSeries(Measurement.leq60min.TypeDescription(), BaseColors.Colors[5], true,2);
            AddSeries(Measurement.laeq1s.TypeDescription(), BaseColors.Colors[4], true,2);
            AddSeries(Measurement.fastdBC.TypeDescription(), BaseColors.Colors[2], true,2);
            AddSeries(Measurement.slowdBC.TypeDescription(), BaseColors.Colors[6], true,2);
            AddSeries(Measurement.lceq1s.TypeDescription(), BaseColors.Colors[7], true,2);
            AddSeries(Measurement.lceq1min.TypeDescription(), BaseColors.Colors[7], true,2);
            AddSeries(Measurement.lceq10min.TypeDescription(), BaseColors.Colors[7], true,2);
            AddSeries(Measurement.lceq15min.TypeDescription(), BaseColors.Colors[7], true,2);
            AddSeries(Measurement.lceq60min.TypeDescription(), BaseColors.Colors[7], true, 2);
            SetMajorTicksX(new TimeSpan(0,1, 0).Ticks, now.Ticks);
            timer1.Enabled = true;
            LevelMeter.OnRealTimeDataBasic += LevelMeter_OnRealTimeData;
            LevelMeter.OnLEQDataBasic += LevelMeter_OnLEQData;
        }

        /// <summary>
        /// Linear search on the exact Tag. The first match wins, and the result is null when none
        /// matches. A non-string Tag throws on the cast.
        /// </summary>
        private Series FindSeriesByName(string name)
        {
            Series s = null;
            foreach (Series x in chart.Series)
            {
                if (((string)x.Tag) == name)
                {
                    s = x;
                    break;
                }
            }
            return s;
        }

        /// <summary>
        /// Prefix match, so "_seriesDev" also collects "_seriesDev2" and "_seriesDev week 3".
        /// </summary>
        private SeriesCollection FindAllSeriesByName(string name)
        {
            SeriesCollection s = new SeriesCollection();
            foreach (Series x in chart.Series)
            {
                if (((string)x.Tag).StartsWith(name))
                {
                    s.Add(x);
                }
            }
            return s;
        }

        /// <summary>
        /// Uses Hidden rather than removing the series, so its points stay in place. An unknown
        /// measurement is silently ignored.
        /// </summary>
        public void SetMeasurementVisible(Measurement m, bool visible)
        {
            var description = m.TypeDescription();
            var s = FindSeriesByName("_series" + description);
            if (s != null)
            {
                if (visible) s.Visibility = Visibility.Visible; else s.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Rebuilds the Y sections as the two fixed limit lines plus up to three coloured bands: 0
        /// to lower, lower to upper, and upper to 130. For lower 55 and upper 70 the bands have
        /// widths 55, 15 and 60. Any band of width zero or less is skipped; for example, upper 130
        /// drops the top band.
        /// </summary>
        private void CreateLimitBackground(float lower, float upper)
        {
            var sectionHeight = lower - 0f;
            byte opacity = 100;
            // Replaces the whole Sections collection first, so bands from an earlier call are
            // discarded rather than stacked.
            CreateMinAndMaxLine();
            DebugLog.Log("lower " + lower + " upper " + upper);
            if (sectionHeight > 0)
            {
                var lowerSection = new AxisSection
                {
                    Value = 0,
                    Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0x00)),
                    Fill = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromArgb(opacity, 0x79, 0xC7, 0x64), System.Windows.Media.Color.FromArgb(opacity, 0xC8, 0xEA, 0xBB), 90), 
                    SectionWidth = sectionHeight,
                    Tag = "lower"
                };
                chart.AxisY[0].Sections.Add(lowerSection);
            }
            sectionHeight = upper - lower;
            if (sectionHeight > 0)
            {
                var middleSection = new AxisSection
                {
                    Value = lower,
                    Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0x00)),
                    Fill = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromArgb(opacity, 0xED, 0xD2, 0x43), System.Windows.Media.Color.FromArgb(opacity, 0xFE, 0xFA, 0xB7), 90),
                    SectionWidth = sectionHeight,
                    Tag = "middle"
                };
                chart.AxisY[0].Sections.Add(middleSection);
            }
            // The fixed 130 is the top of the default vertical window, yStart + yHeight.
            sectionHeight = 130 - upper;
            if (sectionHeight > 0)
            {
                var upperSection = new AxisSection
                {
                    Value = upper,
                    Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0x00)),
                    Fill = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromArgb(opacity, 0xFF, 0x97, 0x99), System.Windows.Media.Color.FromArgb(opacity, 0xFF, 0x71, 0x73), 90),
                    SectionWidth = sectionHeight,
                    Tag = "upper"
                };
                chart.AxisY[0].Sections.Add(upperSection);
            }
            // Forces the axis to redraw with the new sections.
            chart.AxisY[0].UpdateLayout();
        }
        /// <summary>
        /// Assigns a new Sections collection holding only the lines at 30 and 120. Any limit bands
        /// are dropped, so every axis switch that calls this also clears the bands until
        /// CreateLimitBackground runs again.
        /// </summary>
        private void CreateMinAndMaxLine()
        {
            var upper = new AxisSection
            {
                Value = 120,
                Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0x00)),
                SectionWidth = 1,
                Tag = "Limit"
            };
            var lower = new AxisSection
            {
                Value = 30,
                Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0x00)),
                SectionWidth = 1,
                Tag = "Limit"
            };
            var sections = new SectionsCollection {upper, lower};
            chart.AxisY[0].Sections = sections;
        }

        /// <summary>
        /// Uses BeginInvoke so the LevelMeter thread is not blocked. Every value is stamped with
        /// _lastFastTime, the time of the last realtime batch, not the time this event arrives.
        /// </summary>
        void LevelMeter_OnLEQData(float laeq1min, float laeq10min, float laeq15min, float laeq60min, 
            float lceq1min, float lceq10min, float lceq15min, float lceq60min, byte[] peakCounters)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new LevelMeter.dLEQData(LevelMeter_OnLEQData), new object[] { laeq1min, laeq10min, laeq15min, laeq60min, lceq1min, lceq10min, lceq15min, lceq60min, peakCounters });
                return;
            }
            // AddDataPoint quietly drops a value whose tag has no series.
            AddDataPoint("_series" + Measurement.leq15min.TypeDescription(), _lastFastTime, laeq15min);
            AddDataPoint("_series" + Measurement.leq1min.TypeDescription(), _lastFastTime, laeq1min);
            AddDataPoint("_series" + Measurement.leq60min.TypeDescription(), _lastFastTime, laeq60min);
            AddDataPoint("_series" + Measurement.leq10min.TypeDescription(), _lastFastTime, laeq10min);

            AddDataPoint("_series" + Measurement.lceq15min.TypeDescription(), _lastFastTime, lceq15min);
            AddDataPoint("_series" + Measurement.lceq1min.TypeDescription(), _lastFastTime, lceq1min);
            AddDataPoint("_series" + Measurement.lceq60min.TypeDescription(), _lastFastTime, lceq60min);
            AddDataPoint("_series" + Measurement.lceq10min.TypeDescription(), _lastFastTime, lceq10min);
        }

        /// <summary>
        /// Flushes one batch of eight realtime samples: the slow, peak and 1 s values become one
        /// point each, and the eight buffered fast samples are appended after them.
        /// </summary>
        void AddRange(DateTime dt, float dbAslow, float dbLCpeak, float laeq1s,
            DateTimePoint[] dbAfast, DateTimePoint[] dbCfast, float dbCslow, float lceq1s)
        {
            _lastFastTime = dt;
            _currentSampleCount++;
            foreach (Series s in chart.Series)
            {
                // With the flag set, every series gets a zero point 2 s before this batch, and the
                // batch itself is not added.
                if (_prependZeros)
                {
                    var p = new DateTimePoint(dt.AddSeconds(-2), 0);
                    s.Values.Add(p);
                }
            }
            if (_prependZeros)
            {
                _prependZeros = false;
                return;
            }

            // The lookups are dereferenced without a null check, so every one of these series must
            // already exist, which CreateSeriesBasic ensures.
            var lasSeries = FindSeriesByName("_series" + Measurement.slowdBA.TypeDescription());
            lasSeries.Values.Add(new DateTimePoint(dt, dbAslow));

            var cs = FindSeriesByName("_series" + Measurement.slowdBC.TypeDescription());
            cs.Values.Add(new DateTimePoint(dt, dbCslow));

            var lcpeakSeries = FindSeriesByName("_series" + Measurement.LCpeak.TypeDescription());
            lcpeakSeries.Values.Add(new DateTimePoint(dt, dbLCpeak));

            var laeq1sSeries = FindSeriesByName("_series" + Measurement.laeq1s.TypeDescription());
            laeq1sSeries.Values.Add(new DateTimePoint(dt, laeq1s));

            var lceq1sSeries = FindSeriesByName("_series" + Measurement.lceq1s.TypeDescription());
            lceq1sSeries.Values.Add(new DateTimePoint(dt, lceq1s));

            _leq.NewLAEQ(laeq1s, true);
            _leq.NewLCpeak(dbLCpeak);

#region Fast
            var lafSeries = FindSeriesByName("_series" + Measurement.fastdBA.TypeDescription());
            // Copies each buffered point, because the buffer objects are overwritten by the next
            // eight samples.
            foreach (var p in dbAfast)
            {
                lafSeries.Values.Add(new DateTimePoint(p.DateTime, p.Value));
            }

            var cf = FindSeriesByName("_series" + Measurement.fastdBC.TypeDescription());
            foreach (var p in dbCfast)
            {
                cf.Values.Add(new DateTimePoint(p.DateTime, p.Value));
            }
            #endregion

            // Auto-scroll. When the newest time reaches the right edge, the window keeps its left
            // edge and extends to 5 minutes past dt. For example, with min at 10:00 and dt at
            // 10:07, the view becomes 10:00–10:12.
            if (!_isZoomed && dt.Ticks >= GetMaxX())
            {
                double start = GetMinX();
                double end = (dt + new TimeSpan(0, 5, 0)).Ticks;
                // Swaps the ends if the current left edge lies after the new end, so the width
                // stays positive.
                if (end < start)
                {
                    double temp = start;
                    start = end;
                    end = temp;
                }
                double width = end - start;
                // Caps the view at one day: start is pulled to end minus TimeSpan.TicksPerDay,
                // keeping the newest data at the right.
                if (width > TimeSpan.TicksPerDay)
                {
                    width = TimeSpan.TicksPerDay;
                    start = end - TimeSpan.TicksPerDay;
                }
                Zoom(start, yStart, width, yHeight);
            }
            if (OnLeqChanged != null) OnLeqChanged(_leq);
        }

        /// <summary>
        /// Collects samples in the eight-slot buffers and calls AddRange on every eighth. Samples 1
        /// to 8 fill slots 0 to 7; on the eighth, count reaches 8 and wraps to 0.
        /// </summary>
        private void LevelMeter_OnRealTimeData(DateTime dt, float dBAfast, float laeq1s,
            float dBAslow, float dBLCpeak, float dbCfast, float dbCslow, float lceq1s)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new LevelMeter.dRealTimeData(LevelMeter_OnRealTimeData),
                    dt, dBAfast, laeq1s, dBAslow, dBLCpeak, dbCfast, dbCslow, lceq1s);
                return;
            }
            _dbAfast[count].DateTime = dt;
            _dbAfast[count].Value = dBAfast;

            _dbCfast[count].DateTime = dt;
            _dbCfast[count].Value = dbCfast;

            count++;
            // A batch older than the visible left edge moves the window so it starts at that batch
            // and ends 5 minutes later.
            if (count >= 8)
            {
                count = 0;
                var start = dt.Ticks;
                if (start < GetMinX() && !_isZoomed)
                {
                    SetStartX(start);
                    SetEndX((dt + new TimeSpan(0, 5, 0)).Ticks);
                }
                AddRange(dt, dBAslow, dBLCpeak, laeq1s, _dbAfast, _dbCfast, dbCslow, lceq1s);

                // On the first batch only, one leading point is dropped from every non-empty
                // series, and the view is zoomed from the current left edge to 5 minutes past dt.
                if (isFirstRealtimeData)
                {
                    isFirstRealtimeData = false;
                    foreach (Series s in chart.Series)
                    {
                        if (s.Values.Count > 0)
                        {
                            s.Values.RemoveAt(0);
                        }
                    }

                    var start2 = GetMinX();
                    var end = (dt + new TimeSpan(0, 5, 0)).Ticks;
                    var interval = (end - start2);
                    Zoom(start2, yStart, interval, yHeight);
                }
                // count is 0 here, so slot 0 takes this sample and is written again by the next
                // call.
                _dbAfast[count].DateTime = dt;
                _dbAfast[count].Value = dBAfast;
            }
        }
        /// <summary>
        /// Replaces the X axis only when the current title is not "Time", so repeated AddSeries
        /// calls keep the user's range. The new axis spans now ±1 minute with ten separators: 2
        /// minutes / 10 = 12 s = 120,000,000 ticks.
        /// </summary>
        private void SetContinousTimeAxis()
        {
            if (chart.AxisX.Count == 0 || chart.AxisX[0].Title != "Time")
            {
                var axis = new LiveCharts.Wpf.Axis();
                axis.Title = "Time";
                axis.MaxValue = DateTime.Now.AddMinutes(1).Ticks;
                axis.MinValue = DateTime.Now.AddMinutes(-1).Ticks;
                axis.Separator = new LiveCharts.Wpf.Separator { Step = (axis.MaxValue - axis.MinValue) / 10.0 };
                axis.LabelFormatter = Format1min;
                // Range changes drive the separator, the label format and the debounced
                // OnViewChanged.
                axis.RangeChanged += RealTimeData_RangeChanged;
                // Clearing first leaves exactly one X axis, so AxisX[0] everywhere refers to this
                // one.
                chart.AxisX.Clear();
                chart.AxisX.Add(axis);
                chart.Zoom = ZoomingOptions.X;
                CreateMinAndMaxLine();
            }
        }
        /// <summary>
        /// Category axis with 25 labels, 00:00 through 24:00, one for each of the 25 values
        /// AddValuesOnlyForDay produces. Zooming is off because positions are indexes, not ticks.
        /// </summary>
        private void SetDayTimeAxis()
        {
            if (chart.AxisX.Count == 0 || chart.AxisX[0].Title != "Day")
            {
                var axis = new LiveCharts.Wpf.Axis();
                axis.Title = "Day";
                var labels = new List<string>();
                for (int i = 0; i <= 24; i++)
                {
                    labels.Add(string.Format("{0:00}:00", i));
                }
                axis.Labels = labels;

                chart.AxisX.Clear();
                chart.AxisX.Add(axis);
                chart.Zoom = ZoomingOptions.None;
                CreateMinAndMaxLine();
            }
        }
        /// <summary>
        /// Labels run Monday first, the same order AddValuesOnlyForWeek fills its seven values.
        /// DayOfWeek.ToString gives English names regardless of culture.
        /// </summary>
        private void SetWeekTimeAxis()
        {
            if (chart.AxisX.Count == 0 || chart.AxisX[0].Title != "Week")
            {
                var axis = new LiveCharts.Wpf.Axis();
                axis.Title = "Week";
                var labels = new List<string>();
                labels.Add(DayOfWeek.Monday.ToString());
                labels.Add(DayOfWeek.Tuesday.ToString());
                labels.Add(DayOfWeek.Wednesday.ToString());
                labels.Add(DayOfWeek.Thursday.ToString());
                labels.Add(DayOfWeek.Friday.ToString());
                labels.Add(DayOfWeek.Saturday.ToString());
                labels.Add(DayOfWeek.Sunday.ToString());
                axis.Labels = labels;

                chart.AxisX.Clear();
                chart.AxisX.Add(axis);
                chart.Zoom = ZoomingOptions.None;
                CreateMinAndMaxLine();
            }
        }
        /// <summary>
        /// The mapper plots each DateTimePoint at its DateTime ticks. Building the SeriesCollection
        /// with it lets every series hold DateTimePoint values directly.
        /// </summary>
        public void InitChart(string yTitle, double yMin, double yMax)
        {
            var mapper = LiveCharts.Configurations.Mappers.Xy<DateTimePoint>()
                .X(dateModel => dateModel.DateTime.Ticks)
                .Y(dateModel => dateModel.Value);
            chart.Series.Clear();
            chart.Series = new SeriesCollection(mapper);
            // The untitled X axes added here are replaced at once by SetContinousTimeAxis, since
            // their title is not "Time".
            chart.AxisX.Add(new LiveCharts.Wpf.Axis());
            chart.AxisX.Add(new LiveCharts.Wpf.Axis());
            chart.AxisY.Add(new LiveCharts.Wpf.Axis());
            chart.AxisY[0].MinValue = yMin;
            chart.AxisY[0].MaxValue = yMax;
            chart.AxisY[0].Title = yTitle;
            chart.AxisY[0].Separator = new LiveCharts.Wpf.Separator { Step = 20 };
            SetContinousTimeAxis();
            // Animations, hover and tooltip are turned off on the chart; the value label is shown
            // through chart_DataHover instead.
            chart.DisableAnimations = true;
            chart.Hoverable = false;
            chart.DataTooltip = null;
            chart.Zoom = ZoomingOptions.X;
            chart.LegendLocation = LegendLocation.Right;
        }
        /// <summary>
        /// range is in ticks; TimeSpan.TicksPerDay is 864,000,000,000 = 8.64E11, so the thresholds
        /// are 1, 10, 60 and 540 days. A 3-day range (2.592E12) gets "HH:mm" over "dd/MM". These
        /// formatters use the current culture, unlike Format1min.
        /// </summary>
        private void SetXaxisFormat(double range)
        {
            if (range < 8.64E11)        // < 1 day
            {
                chart.AxisX[0].LabelFormatter = x => new DateTime((long)x).ToString("HH:mm:ss");
            }
            else if (range < 8.64E12)  // < 10 days 
            {
                chart.AxisX[0].LabelFormatter = x => new DateTime((long)x).ToString("HH:mm\r\ndd/MM");
            }
            else if (range < 5.184E13)  // < 60 days
            {
                chart.AxisX[0].LabelFormatter = x => new DateTime((long)x).ToString("dd MMM\r\nyy");
            }
            else if (range < 4.6656E14)  // < 540 days
            {
                chart.AxisX[0].LabelFormatter = x => new DateTime((long)x).ToString("MMM yy");
            }
            else
            {
                chart.AxisX[0].LabelFormatter = x => new DateTime((long)x).ToString("yyyy");
            }
        }
        /// <summary>
        /// Restarting timerRangeChange debounces the event: OnViewChanged fires only once the range
        /// has been still for 1 s. The separator and label format update at once.
        /// </summary>
        void RealTimeData_RangeChanged(LiveCharts.Events.RangeChangedEventArgs eventArgs)
        {
            timerRangeChange.Stop();
            timerRangeChange.Start();
            double range = eventArgs.Range;
            var start = GetMinX();
            var end = GetMaxX();

            var nextTick = Utility.NextTick(range);
            SetMajorTicksX(nextTick, 0);
            SetXaxisFormat(range);
        }

        /// <summary>
        /// The yellow and red LED low levels become the lower and upper edges of the background
        /// bands.
        /// </summary>
        public void DeviceSelected(KnownDevice device)
        {
            _backgroundLowerLimit = device.LedConfigYellow.LowLevel;
            _backgroundUpperLimit = device.LedConfigRed.LowLevel;
            CreateLimitBackground(device.LedConfigYellow.LowLevel, device.LedConfigRed.LowLevel);
            Invalidate();
        }

        public void AddBackgroundLimits(float lowerLimit, float upperLimit)
        {
            _backgroundLowerLimit = lowerLimit;
            _backgroundUpperLimit = upperLimit;
            CreateLimitBackground(lowerLimit, upperLimit);
        }

        private void CreateBackground()
        {
        }
        /// <summary>
        /// Removes the series themselves, whereas Clear keeps them and only resets their points.
        /// </summary>
        public void ClearAllSeries()
        {
            chart.Series.Clear();
            _daysSummaries.Clear();
            _hoursSummaries.Clear();
        }
        /// <summary>
        /// Drops Week-view day summaries for the device, then every series whose tag starts with
        /// "_series" plus name, such as the "name-date" day columns and "name week N" columns.
        /// _hoursSummaries is left alone.
        /// </summary>
        public void ClearSeriesWithName(string name)
        {
            _daysSummaries.RemoveAll(x => x.DeviceName == name);
            var lstToRemove = new List<Series>();

            name = "_series" + name;
            foreach (Series x in chart.Series)
            {
                if (((string)x.Tag).StartsWith(name))
                {
                    lstToRemove.Add(x);
                }
            }
            // Removal happens after the scan, because removing from chart.Series while enumerating
            // it would break the foreach.
            while(lstToRemove.Count>0)
            {
                var removeThis = lstToRemove[0];
                chart.Series.Remove(removeThis);
                lstToRemove.Remove(removeThis);
            }
        }
        /// <summary>
        /// XaxisDays of 1 selects the 25-hour Day axis, and any other value selects the Week axis.
        /// Values are plain doubles placed at category indexes.
        /// </summary>
        public void AddColumnSeries(string legend, Color lineColor, int lineThickness, int XaxisDays) //xaxis days = 1 or weeks = 7
        {
            if (XaxisDays == 1)
                SetDayTimeAxis();
            else
                SetWeekTimeAxis();

            var s = new GColumnSeries();
            s.Tag = "_series" + legend;
            s.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(lineColor.A, lineColor.R, lineColor.G, lineColor.B));
            s.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(lineColor.A, lineColor.R, lineColor.G, lineColor.B));
            s.StrokeThickness = lineThickness;
            s.Title = legend;
            s.Values = new GearedValues<double>();
            chart.Series.Add(s);
        }
        /// <summary>
        /// Switches back to the time axis first, then adds a thin line without point markers, fill
        /// or smoothing. Duplicates are not checked here, so callers test SeriesExists.
        /// </summary>
        public void AddSeries(string legend, Color lineColor, bool bCreateFirstPoint, float lineThickness)
        {
            SetContinousTimeAxis();
            var s = new GLineSeries();
            s.Tag = "_series" + legend;
            s.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(lineColor.A, lineColor.R, lineColor.G, lineColor.B));
            s.StrokeThickness = lineThickness;
            s.PointGeometry = null;
            s.Fill = System.Windows.Media.Brushes.Transparent;
            s.Title = legend;
            s.Values = new GearedValues<DateTimePoint>();
            s.LineSmoothness = 0;
            chart.Series.Add(s);
        }

        /// <summary>
        /// Marshals through BeginInvoke, so the call returns before the point is added. Exceptions
        /// are logged and swallowed.
        /// </summary>
        public void AddDataPoint(string series, DateTime dt, float newPoint)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new OnAddPoints(AddDataPoint), new object[] { series, dt, newPoint });
                }
                else
                {
                    var s = FindSeriesByName(series);
                    if (s == null) return;
                    s.Values.Add(new DateTimePoint(dt, newPoint));
                    // When a new point reaches the right edge, the edge moves to 1 minute past it
                    // and the separator is recomputed from the new width. For example, 10:00–10:10
                    // with dt 10:10:30 becomes 10:00–10:11:30.
                    if (!_isZoomed && dt.Ticks >= GetMaxX())
                    {
                        string fmt = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                        SetEndX(dt.AddMinutes(1).Ticks);
                        double nextTick = Utility.NextTick(GetMaxX() - GetMinX());
                        SetMajorTicksX(nextTick, 0);
                        if (OnViewChanged != null)
                        {
                            OnViewChanged(GetMinX(), GetMaxX(),true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }
        /// <summary>
        /// The cutoff is measured back from the axis right edge, not from now. With the axis ending
        /// at 12:00 and howOld of 24 h, points before 12:00 the previous day go. Series with two
        /// points or fewer are left alone.
        /// </summary>
        public void RemoveOldPoints(TimeSpan howOld)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new OnRemoveOldPoints(RemoveOldPoints), new object[] { howOld });
                }
                else
                {
                    var endX = GetMaxX();
                    var dt = new DateTime((long)endX) - howOld;
                    for (int i = 0; i < chart.Series.Count; i++)
                    {
                        if (chart.Series[i].Values.Count > 2)
                        {
                            // Removes from the front until the first point at or after the cutoff,
                            // so the points must be in time order. j-- keeps the index on the
                            // element that moved into the removed slot.
                            for (int j = 0; j < chart.Series[i].Values.Count; j++)
                            {
                                var p = (DateTimePoint)chart.Series[i].Values[j];
                                if (p.DateTime < dt)
                                {
                                    chart.Series[i].Values.RemoveAt(j);
                                    j--;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }
        /// <summary>
        /// Uses a blocking Invoke. Each series keeps one zero point at now, so later code that
        /// reads Values[Count-1] still finds a point, and the axis is reset to now..now+10 minutes.
        /// </summary>
        public void Clear()
        {
            if (InvokeRequired)
            {
                Invoke(new dClear(Clear));
                return;
            }
            foreach (Series s in chart.Series)
            {
                s.Values.Clear();
                s.Values.Add(new DateTimePoint(DateTime.Now, 0.0));
            }

            RecreateTimeAxis();
        }

        void RecreateTimeAxis()
        {
            SetStartX(DateTime.Now.Ticks);
            SetEndX((DateTime.Now + new TimeSpan(0, 10, 0)).Ticks);
        }
        /// <summary>
        /// Runs every 30 s once CreateSeriesBasic enables it. If the window is wider than 6 h, the
        /// left edge moves to endX - 6 h + 5 min, a 5 h 55 min view. For example, 00:00–08:00
        /// becomes 02:05–08:00.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {

                var endX = new DateTime((long)GetMaxX());
                var startX = new DateTime((long)GetMinX());
                TimeSpan range = endX - startX;
                var limit = new TimeSpan(6, 0, 0);
                if (range.TotalHours > 6)
                {
                    SetStartX((endX - limit + new TimeSpan(0, 5, 0)).Ticks);
                    for (int i = 0; i < chart.Series.Count; i++)
                    {
                        if (chart.Series[i].Values.Count > 2)
                        {
                            for (int j = 0; j < chart.Series[i].Values.Count; j++)
                            {
                                var p = (DateTimePoint)chart.Series[i].Values[j];
                                // Trims against the old left edge captured before SetStartX, so
                                // points between it and the new edge stay until a later tick.
                                if (p.DateTime < startX)
                                {
                                    chart.Series[i].Values.RemoveAt(j);
                                    j--;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            // Start is called after the try, so the timer keeps running even when an exception was
            // swallowed.
            timer1.Start();
        }


        /// <summary>
        /// Keeps a 2-pixel margin between the chart and the control's edges.
        /// </summary>
        private void Graph_Resize(object sender, EventArgs e)
        {
            chart.Height = this.Height - 2;
            chart.Width = this.Width -2;
        }

        /// <summary>
        /// Checks for an exact tag, so "Dev" does not match a series tagged "Dev2".
        /// </summary>
        public bool SeriesExists(string legend)
        {
            var s = FindSeriesByName("_series" + legend);
            return s != null;
        }
        /// <summary>
        /// X values are OLE Automation dates, in days from 1899-12-30. ys must be at least as long
        /// as xs.
        /// </summary>
        private DateTimePoint[] PointsFromDoubles(double[] xs, double[] ys)
        {
            var pts = new DateTimePoint[xs.Length];
            for (int i = 0; i < xs.Length; i++)
            {
                pts[i] = new DateTimePoint(DateTime.FromOADate(xs[i]), ys[i]);
            }
            return pts;
        }
        /// <summary>
        /// Builds 25 column values. Slots 0–23 take the first point of each hour, in list order, or
        /// 0 if the hour has none. For example, 08:00=55.2 and 08:30=57 put 55.2 in slot 8.
        /// </summary>
        private void AddValuesOnlyForDay(Series s, DateTimePoint[] points)
        {
            s.Values.Clear();
            var pts = points.ToList();
            var pcts = new double[25];
            int index = 0;
            for (int i = 0; i < 24; i++)
            {
                double y = 0;
                if (pts.Exists(x => x.DateTime.Hour == i))
                {
                    y = pts.First(x => x.DateTime.Hour == i).Value;
                }
                pcts[index] = y;
                index++;
            }
            // Slot 24 holds the 23:59 point, if any, so the final 24:00 label has a value;
            // otherwise it stays 0.
            if (pts.Exists(x => x.DateTime.Hour == 23 && x.DateTime.Minute == 59))
            {
                var val = pts.First(x => x.DateTime.Hour == 23 && x.DateTime.Minute == 59).Value;
                pcts[24] = val;
            }
            var s1 = new GearedValues<double> { Quality = Quality.Highest };
            s1.AddRange(pcts);
            s.Values = s1;
        }
        /// <summary>
        /// Seven values, Monday first. dayOfWeekValues maps the column index to DayOfWeek, where
        /// Sunday is 0, so index 6 reads Sunday's point. A weekday with no point gives 0, and the
        /// first point for a weekday wins.
        /// </summary>
        private void AddValuesOnlyForWeek(Series s, DateTimePoint[] points)
        {
            var dayOfWeekValues = new[] { 1, 2, 3, 4, 5, 6, 0 };
            s.Values.Clear();
            var pts = points.ToList();
            var pcts = new double[7];
            int index = 0;
            for (int i = 0; i < 7; i++)
            {
                double y = 0;
                if (pts.Exists(x => (int)x.DateTime.DayOfWeek == dayOfWeekValues[i]))
                {
                    y = pts.First(x => (int)x.DateTime.DayOfWeek == dayOfWeekValues[i]).Value;
                }
                pcts[index] = y;
                index++;
            }
            var s1 = new GearedValues<double> { Quality = Quality.Highest };
            s1.AddRange(pcts);
            s.Values = s1;
        }
        /// <summary>
        /// Low quality lets the geared series thin the points it draws, which suits long raw
        /// curves.
        /// </summary>
        private void AddFastPoints(Series s, DateTimePoint[] points)
        {
            s.Values.Clear();
            var pcts = new GearedValues<DateTimePoint> {Quality = Quality.Low};
            pcts.AddRange(points);
            s.Values = pcts;
        }
        /// <summary>
        /// Uses a blocking Invoke, so the series exist on return. Any existing series with this
        /// exact name is removed first, then the data is laid out by _viewType. Exceptions are
        /// logged.
        /// </summary>
        public void BindMeasurementsToChart(string name, Measurement type, double[] xcol, double[] ycol)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new OnBindMeasurementsToChart(BindMeasurementsToChart), new object[] { name, type, xcol, ycol });
                }
                else
                {
                    var s = FindSeriesByName("_series" + name);
                    if (s != null) { chart.Series.Remove(s); }
                    switch (_viewType)
                    {
                        case ViewType.Day:
                            double[] xo = new double[0];
                            double[] yo = new double[0];
                            // SelectHoursOnly fills xo and yo from the columns; SplitInDays then
                            // returns DayData records, each with a Date and X/Y lists.
                            Helpers.SelectHoursOnly(xcol, ycol, ref xo, ref yo);
                            var dd = ElreTec.Controller.Library.SplitInDays(name, xo, yo);
                            // Appended rather than replaced, so binding the same name twice
                            // repeats its rows in SaveDayData.
                            _hoursSummaries.AddRange(dd);
                            // Removes the older "name-date" columns before fresh ones are added;
                            // it does not touch _hoursSummaries.
                            ClearSeriesWithName(name);
                            foreach (var d in dd)
                            {
                                AddColumnSeries(name + "-" + d.Date.ToShortDateString(),
                                    BaseColors.GetColor(name + "-" + d.Date.ToShortDateString()), 1, 1);
                                var s1 = FindSeriesByName("_series" + name + "-" + d.Date.ToShortDateString());
                                AddValuesOnlyForDay(s1, PointsFromDoubles(d.X.ToArray(), d.Y.ToArray()));
                            }
                            break;
                        case ViewType.Continous:
                            // An empty column still gets an empty series, so the name appears in
                            // the legend.
                            if (xcol.Length != 0)
                            {
                                AddSeries(name, BaseColors.GetColor(name),false,0.5f);
                                var s1 = FindSeriesByName("_series" + name);
                                AddFastPoints(s1, PointsFromDoubles(xcol, ycol));
                            }
                            else
                                AddSeries(name, BaseColors.GetColor(name),true, 0.5f);
                            break;
                        case ViewType.Week:
                            ClearSeriesWithName(name);
                            var xds = new List<double>();
                            var yds = new List<double>();
                            // Each DaySummary becomes one point: its date as an OA date and its
                            // Average as the value.
                            var ds = ElreTec.Controller.Library.GetDaySummary(name, type, xcol, ycol);
                            _daysSummaries.AddRange(ds);
                            foreach (var d in ds)
                            {
                                xds.Add(d.Date.ToOADate());
                                yds.Add(d.Average);
                            }
                            if (xds.Count > 0)
                            {
                                // The weekly split is also published to Library.CurrentWeekData.
                                // Each week gets one column series named "name week N", reused if
                                // it already exists.
                                var wr = ElreTec.Controller.Library.SplitInWeeks(xds.ToArray(), yds.ToArray());
                                ElreTec.Model.Library.CurrentWeekData = wr;
                                foreach (var d in wr)
                                {
                                    var week = d.Week;
                                    var weekName = name + " week " + week;
                                    if (!SeriesExists(weekName))
                                    {
                                        AddColumnSeries(weekName, BaseColors.GetColor(weekName), 1, 7);
                                    }
                                    var s1 = FindSeriesByName("_series" + weekName);
                                    AddValuesOnlyForWeek(s1, PointsFromDoubles(d.X.ToArray(), d.Y.ToArray()));
                                }
                            }
                            break;
                        case ViewType.Other:
                            // Only an empty series is created; no points are bound in this view.
                            AddSeries(name, BaseColors.GetColor(name), false,1);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Returns the percentage of points below lower, from lower up to upper, and at or above
        /// upper. An empty device name selects the measurement's own series. For example, 10 points
        /// split 2/5/3 give {20, 50, 30}. A missing or empty series yields {100, 0, 0}.
        /// </summary>
        public float[] CalculateMeasurementDistribution(string device, Measurement measurement, float lower, float upper)
        {
            var m = measurement.TypeDescription();
            string serie = "_series" + device;
            if (device == "")
            {
                serie = "_series" + m;
            }
            var s = FindSeriesByName(serie);
            float[] result = { 100, 0, 0 };
            float lowCount = 0;
            float middleCount = 0;
            float highCount = 0;
            if (s != null)
            {
                if (s.Values.Count > 0)
                {
                    foreach (DateTimePoint p in s.Values)
                    {
                        if (p.Value < lower)
                        {
                            lowCount++;
                        }
                        else if (p.Value < upper)
                        {
                            middleCount++;
                        }
                        else
                        {
                            highCount++;
                        }
                    }
                    var total = s.Values.Count;
                    var low = (lowCount * 100) / total;
                    var middle = (middleCount * 100) / total;
                    var high = (highCount * 100) / total;
                    return new float[] { low, middle, high };
                }
            }
            return result;
        }
        /// <summary>
        /// Creates the series on first use, adds the point, then trims every series to 24 h before
        /// the axis right edge.
        /// </summary>
        public void AddMeasurementToSingleDevice(string name, Measurement measurement, DateTime x, float y)
        {
            if (!SeriesExists(name))
            {
                AddSeries(name, BaseColors.GetColor(name), false,1);
            }
            AddDataPoint("_series" + name, x, y);
            RemoveOldPoints(new TimeSpan(24, 0, 0));
        }

        private void FreezeChart(bool freeze)
        {
        }

        /// <summary>
        /// Counts visible series only; any exception yields 0.
        /// </summary>
        public int GetSeriesCount()
        {
            int count = 0;
            try
            {
                var resultList = chart.Series.Where(x => x.IsSeriesVisible).ToList();
                count = resultList.Count();
            }
            catch
            {
            }
            return count;
        }

        /// <summary>
        /// Matches the exact tag "_series" + device + " " + name.
        /// </summary>
        public void RemoveSeries(string device, string name) //unthreadsafe
        {
            try
            {
                FreezeChart(true);
                string serieName = "_series" + device + " " + name;
                if (FindSeriesByName(serieName) != null)
                    chart.Series.Remove(FindSeriesByName(serieName));
                FreezeChart(false);
            }
            catch (Exception ex)
            {
                DebugLog.Log("RemoveSeries: " + ex.Message);
            }
        }

        /// <summary>
        /// Prefix match, so every series whose tag starts with the device name is removed.
        /// </summary>
        public void RemoveSeries(string device)
        {
            var list = FindAllSeriesByName("_series" + device);
            while (list.Count > 0)
            {
                chart.Series.Remove(list[0]);
                list.RemoveAt(0);
            }
        }

        /// <summary>
        /// Smallest first X over series with more than two points: ticks for DateTimePoint values,
        /// and the raw number for double (column) values. With no qualifying series it falls back
        /// to one minute before now.
        /// </summary>
        double MinimumXOfAll()   //unthreadsafe
        {
            double minX = DateTime.MaxValue.Ticks;
            foreach (Series s in chart.Series)
            {
                if (s.Values != null)
                {
                    if (s.Values.Count > 2)
                    {
                        double x = 0;
                        if (s.Values[0] is DateTimePoint)
                        {
                            var p = (DateTimePoint)s.Values[0];
                            x = p.DateTime.Ticks;
                        }
                        if (s.Values[0] is double) x = (double)s.Values[0];
                        if (x < minX) minX = x;
                    }
                }
            }
            if (minX == DateTime.MaxValue.Ticks)
            {
                minX = DateTime.Now.AddMinutes(-1).Ticks;
            }
            return minX;
        }
        /// <summary>
        /// Largest X, taken from the last point of DateTimePoint series but from the first value of
        /// double series. It falls back to one minute after now.
        /// </summary>
        double MaximumXOfAll()   //unthreadsafe
        {
            double maxX = DateTime.MinValue.Ticks;
            foreach (Series s in chart.Series)
            {
                if (s.Values != null)
                {
                    if (s.Values.Count > 2)
                    {
                        double x = 0;
                        if (s.Values[0] is DateTimePoint)
                        {
                            var p = (DateTimePoint)s.Values[s.Values.Count - 1];
                            x = p.DateTime.Ticks;
                        }
                        if (s.Values[0] is double) x = (double)s.Values[0];
                        if (x > maxX) maxX = x;
                    }
                }
            }
            if (maxX == DateTime.MinValue.Ticks)
            {
                maxX = DateTime.Now.AddMinutes(1).Ticks;
            }
            return maxX;
        }
        /// <summary>
        /// Continous fits every series into view. Day only sets a separator step of 1, so each hour
        /// label shows. In every view OnViewChanged is raised with zoomall true.
        /// </summary>
        public void ZoomAll()                                           //threadsafe
        {
            if (InvokeRequired)
            {
                Invoke(new OnZoomAll(ZoomAll));
                return;
            }
            string fmt = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            switch (_viewType)
            {
                case ViewType.Continous:
                    double interval;
                    var obsoleteFirst = new DateTime(2010, 1, 1);
                    var start = MinimumXOfAll();
                    var end = MaximumXOfAll();
                    // Values before 2010-01-01, such as raw column doubles or an empty axis, are
                    // taken as no data and replaced with now ±1 minute. A start after the end is
                    // handled the same way.
                    if (end < obsoleteFirst.Ticks)
                    {
                        end = DateTime.Now.AddMinutes(1).Ticks;
                    }
                    if (start < obsoleteFirst.Ticks || start > end)
                    {
                        start = DateTime.Now.AddMinutes(-1).Ticks;
                    }
                    SetStartX(start);
                    SetEndX(end);
                    interval = Utility.NextTick(GetMaxX() - GetMinX());
                    SetMajorTicksX(interval, 0);
                    SetXaxisFormat(end-start);
                    break;
                case ViewType.Day:
                    SetMajorTicksX(1, 0);
                    break;
            }

            if (OnViewChanged != null)
            {
                OnViewChanged(GetMinX(), GetMaxX(),true);
            }
        }

        /// <summary>
        /// Sets axis bounds directly without marshalling, so they must be called on the UI thread.
        /// </summary>
        public void SetStartX(double start)
        {
            chart.AxisX[0].MinValue = start;
        }
        public void SetEndX(double end)
        {
            chart.AxisX[0].MaxValue = end;
        }
        public void SetStartY(double start)
        {
            chart.AxisY[0].MinValue = start;
        }
        public void SetEndY(double end)
        {
            chart.AxisY[0].MaxValue = end;
        }
        public void SetYCrossing(double xval)
        {
        }
        public void SetMajorTicksY(double ticks)
        {
        }
        public void SetMinorTicksY(double ticks)
        {
        }
        /// <summary>
        /// Replaces the X separator. Its step is in axis units: ticks on the time axis, category
        /// indexes on the Day and Week axes.
        /// </summary>
        public void SetMajorTicksX(double ticks, double startTick)
        {
            chart.AxisX[0].Separator = new LiveCharts.Wpf.Separator { Step = ticks };
        }

        /// <summary>
        /// Ignores a zero-size view and any start before 2010-01-01. The X separator comes from
        /// Utility.NextTick(width), and the window ends at startX + width.
        /// </summary>
        private void Zoom(double startX, double startY, double width, double height)
        {
            var obsoleteFirst = new DateTime(2010, 1, 1);
            if ((width == 0 && height == 0) || startX < obsoleteFirst.Ticks)
            {
                return;
            }
            double xInterval = Utility.NextTick(width);
            double yInterval = yTickInterval;
            SetView(startX, startY, startX + width, startY + height, xInterval, yInterval);
        }

        /// <summary>
        /// Marshals through a blocking Invoke, applies both ranges and separators, and reports the
        /// new X range with zoomall false.
        /// </summary>
        public void SetView(double startX, double startY, double EndX, double EndY, double xInterval, double yInterval)
        {
            if (InvokeRequired)
            {
                Invoke(new OnSetView(SetView), new object[] { startX, startY, EndX, EndY, xInterval, yInterval });
                return;
            }
            SetStartX(startX);
            SetStartY(startY);
            SetEndX(EndX);
            SetEndY(EndY);
            SetYCrossing(startX);
            SetMajorTicksX(xInterval,0);
            SetMajorTicksY(yInterval);
            SetMinorTicksY(yInterval / 2);
            if (OnViewChanged != null)
            {
                OnViewChanged(startX, EndX,false);
            }
        }

        #region Forward backward functions to move the graph left and right
        private void btnForward_Click(object sender, EventArgs e)
        {
            var start = GetMinX();
            var width = GetMaxX() - GetMinX();

            Zoom(start, GetMinY(), width, GetMaxY() - GetMinY());
        }

        /// <summary>
        /// Moves the window one width earlier and keeps the Y range. For example, 10:00–10:10
        /// becomes 09:50–10:00.
        /// </summary>
        private void btnBackward_Click(object sender, EventArgs e)
        {
            var width = GetMaxX() - GetMinX();
            var start = GetMinX() - width;

            Zoom(start, GetMinY(), width, GetMaxY() - GetMinY());
        }

        #endregion

        #region Export Function

        /// <summary>
        /// Returns at once. The background task reports progress, waits 1 s, then captures the
        /// chart on the UI thread, since DrawToBitmap touches the control.
        /// </summary>
        public void SaveToImage(string path)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                ProgressIndicator.DescribeAction("Saving chart...");
                ProgressIndicator.HandleProgress(1);

                await Task.Delay(1000);
                this.Invoke(new System.Windows.Forms.MethodInvoker(delegate ()
                {
                    GetImage().Save(path);
                }));
                ProgressIndicator.HandleProgress(100);
            });
        }

        /// <summary>
        /// The bitmap matches the chart's pixel size and takes the screen DPI, so it prints at the
        /// same physical size. The caller owns the returned image.
        /// </summary>
        public Image GetImage()
        {
            var dpiX = 0;
            var dpiY = 0;
            using (Graphics g = chart.CreateGraphics())
            {
                dpiX = (int)g.DpiX;
                dpiY = (int)g.DpiY;
            }
            DebugLog.Log("Resolution " + dpiX + "," + dpiY);
            chart.BringToFront();
            var c = chart;

            var im = new Bitmap(c.Width, c.Height, PixelFormat.Format32bppRgb);
            im.SetResolution(dpiX, dpiY);
            c.DrawToBitmap(im, new System.Drawing.Rectangle(0, 0, c.Width, c.Height));

            return im;
        }

        /// <summary>
        /// Writes one CSV row per date, with one column per device holding that day's average to
        /// one decimal; a device without data gives an empty cell. Errors inside the task go to
        /// HandleError; the outer catch sees only failures to start the task.
        /// </summary>
        public void SaveWeekData(string path, List<DaySummary> daysSummaries)
        {
            try
            {
                Task.Run(() =>
                {
                    ProgressIndicator.DescribeAction("Exporting current view to CSV file...");
                    try
                    {
                    ProgressIndicator.HandleProgress(1);
                    File.WriteAllText(path, "");
                    var l1 = daysSummaries.OrderBy(x => x.Date).ThenBy(x=>x.DeviceName).ToList();     //all the dates for all devices
                    var l2 = l1.Select(x => x.Date.Date).Distinct().ToList();   // only the unique dates
                    l2.Sort();
                    var devices = l1.Select(x => x.DeviceName).Distinct().ToList(); // only the different querried device names
                    devices.Sort();
                    var ci = Helpers.GetCulture();
                    var separator = ci.TextInfo.ListSeparator;
                    var newLogBody = "Date" + separator;
                    foreach (var n in devices)
                    {
                        newLogBody += n + "[Laeq, day]" + separator;
                    }
                    ProgressIndicator.HandleProgress(3);
                    var currentIndex = 0;
                    // Rows are flushed every dates/100 rows: 250 dates flush every 2 rows. Under
                    // 100 dates the step is 0, so every row is flushed.
                    var progressStep = l2.Count / 100;
                    var currentProgressStep = 0;
                    foreach (var dt in l2)
                    {
                        newLogBody += "\r\n" + dt.ToShortDateString() + separator;
                        var dd = l1.Where(x => x.Date.Date == dt.Date).ToList();    //current day to process
                        foreach (var de in devices) //devices
                        {
                            if (dd.Exists(x => x.DeviceName == de))
                            {
                                var data = dd.First(x => x.DeviceName == de);
                                newLogBody += string.Format("{0:0.0}{1}", data.Average, separator);
                            }
                            else
                                newLogBody += separator;
                        }
                        currentIndex++;
                        currentProgressStep++;
                        if (currentProgressStep >= progressStep)
                        {
                            currentProgressStep = 0;
                            try
                            {
                                File.AppendAllText(path, newLogBody);
                                newLogBody = "";
                            }
                            catch (Exception e)
                            {
                                DebugLog.Log(e.Message);
                            }
                            // Reported once the rows are written, so 100 means the file is whole.
                            ProgressIndicator.HandleProgress((currentIndex * 100) / l2.Count);
                        }
                    }

                    File.AppendAllText(path, newLogBody);
                    ProgressIndicator.HandleProgress(100);
                    }
                    catch (Exception ex)
                    {
                        ProgressIndicator.HandleError(ex.Message);
                    }
                });
            }
            catch (Exception e)
            {
                ProgressIndicator.HandleError(e.Message);
            }
        }

        /// <summary>
        /// Writes hourly rows from 00:00 of the first date through 00:00 of the day after the last,
        /// inclusive. Dates on the 3rd and 4th give 3rd 00:00 to 5th 00:00, 49 rows. An empty list
        /// makes Min throw, which reaches HandleError.
        /// </summary>
        public void SaveDayData(string path, List<DayData> hoursSummaries)
        {
            try
            {
                Task.Run(() =>
                {
                    ProgressIndicator.DescribeAction("Exporting current view to CSV file...");
                    try
                    {
                    ProgressIndicator.HandleProgress(1);
                    File.WriteAllText(path, "");
                    {
                        var l1 = hoursSummaries.OrderBy(x => x.Date).ThenBy(x => x.DeviceName).ToList();     //all the dates for all devices
                        var startDate = l1.Min(x => x.Date).Date;
                        var endDate = l1.Max(x => x.Date).Date.AddDays(1);
                        var l2 = new List<DateTime>();
                        for (var currentDate = startDate; currentDate <= endDate; currentDate = currentDate.AddHours(1))
                        {
                            l2.Add(currentDate);
                        }
                        var devices = l1.Select(x => x.DeviceName).Distinct().ToList(); // only the different querried device names
                        devices.Sort();
                        var ci = Helpers.GetCulture();
                        var separator = ci.TextInfo.ListSeparator;
                        var newLogBody = "Date" + separator;
                        foreach (var n in devices)
                        {
                            newLogBody += n + "[" + _measurement.TypeDescription() + "]" + separator;
                        }
                        ProgressIndicator.HandleProgress(3);
                        var currentIndex = 0;
                        var progressStep = l2.Count / 100;
                        var currentProgressStep = 0;
                        foreach (var dt in l2)
                        {
                            newLogBody += "\r\n" + dt.ToString() + separator;
                            var dd = l1.Where(x => x.Date.Date == dt.Date.Date).ToList();    //current day to process
                            foreach (var de in devices) //devices
                            {
                                if (dd.Exists(x => x.DeviceName == de))
                                {
                                    var data = dd.First(x => x.DeviceName == de);
                                    var time = dt.ToOADate();
                                    // Finds the device's value for this row by matching the time
                                    // of day within that day's record; no match leaves the cell
                                    // empty.
                                    var index = data.X.FindIndex(x => DateTime.FromOADate(x).TimeOfDay == dt.TimeOfDay);
                                    if (index >= 0)
                                    {
                                        var vl = data.Y[index];
                                        newLogBody += string.Format("{0:0.0}{1}", vl, separator);
                                    }
                                    else
                                    {
                                        newLogBody += separator;
                                    }
                                }
                                else
                                    newLogBody += separator;
                            }
                            currentIndex++;
                            currentProgressStep++;
                            if (currentProgressStep >= progressStep)
                            {
                                currentProgressStep = 0;
                                try
                                {
                                    File.AppendAllText(path, newLogBody);
                                    newLogBody = "";
                                }
                                catch (Exception e)
                                {
                                    DebugLog.Log(e.Message);
                                }
                                // Reported once the rows are written, so 100 means the file is whole.
                                ProgressIndicator.HandleProgress((currentIndex * 100) / l2.Count);
                            }
                        }

                        File.AppendAllText(path, newLogBody);
                        ProgressIndicator.HandleProgress(100);
                    }
                    }
                    catch (Exception ex)
                    {
                        ProgressIndicator.HandleError(ex.Message);
                    }
                });
            }
            catch (Exception e)
            {
                ProgressIndicator.HandleError(e.Message);
            }
        }
        /// <summary>
        /// Outputs OA dates. The axis range is used when it lies strictly inside DateTime's tick
        /// range; otherwise the data extent is used. GetMinX returns 0 on failure, which equals
        /// DateTime.MinValue.Ticks and so falls through to the data extent.
        /// </summary>
        void GetTimeIntervalFromChart(out double start, out double end)
        {
            var min = GetMinX();
            if (min > DateTime.MinValue.Ticks)//Reasonable limits
            {
                var max = GetMaxX();
                if (max < DateTime.MaxValue.Ticks)
                {
                    start = new DateTime((long)GetMinX()).ToOADate();
                    end = new DateTime((long)GetMaxX()).ToOADate();
                    return;
                }
            }
            start = new DateTime((long)MinimumXOfAll()).ToOADate();
            end = new DateTime((long)MaximumXOfAll()).ToOADate();
            if (start == 0)
            {
                start = DateTime.MinValue.ToOADate();
            }
            // An inverted or empty interval is widened to DateTime.MaxValue so the export still
            // covers the data.
            if (start >= end)
                end = DateTime.MaxValue.ToOADate();

        }
        /// <summary>
        /// Cursor over one device's measurement arrays. Setting MeasurementType picks the
        /// time-rounding function and sample interval that GetFromDate compares with, so it must be
        /// set, along with Measurements, before GetFromDate is called.
        /// </summary>
        class DeviceDataForExport
        {
            public int StartIndex { get; set; }         //this is the start index
            public int EndIndex { get; set; }           //this is the end index
            public int CurrentIndex { get; set; }
            public string Name { get; set; }            //device name
            public string Id { get; set; }              //device id
            public MeasurementCollection Measurements { get; set; } 
            private Helpers.ToTime toTime= Helpers.ToTimeSecondsResolution;
            private TimeSpan Interval { get; set; }
            private Measurement _measurementType;
            public Measurement MeasurementType
            {
                get => _measurementType;
                set
                {
                    _measurementType = value;
                    SetupTimeConverter(_measurementType);
                }
            }

            /// <summary>
            /// Picks the rounding by the resolution string "sec", "min" or "hour"; any other value
            /// keeps seconds.
            /// </summary>
            private void SetupTimeConverter(Measurement m)
            {
                toTime = Helpers.ToTimeSecondsResolution;
                Interval = Helpers.TimeSpanFromMeasurement(m);
                if (Helpers.ResolutionFromMeasurement(m) == "sec")
                {
                    toTime = Helpers.ToTimeSecondsResolution;
                    return;
                }
                if (Helpers.ResolutionFromMeasurement(m) == "min")
                {
                    toTime = Helpers.ToTimeMinutesResolution;
                    return;
                }
                if (Helpers.ResolutionFromMeasurement(m) == "hour")
                {
                    toTime = Helpers.ToTimeHoursResolution;
                    return;
                }
            }

            /// <summary>
            /// Fast path: when the cursor's sample matches the date, it is returned and the cursor
            /// advances, so ascending calls cost one comparison each. Otherwise up to 65 samples
            /// either side are scanned; with CurrentIndex 100 that is indexes 35–164. On a miss it
            /// returns 0, which the writer treats as no value.
            /// </summary>
            public float GetFromDate(DateTime date)
            {
                float result = 0;           //give up, nothing found
                if (CurrentIndex < Measurements.Xvalues.Length)
                {
                    var dt = toTime(Measurements.Xvalues[CurrentIndex], Interval);
                    if (date == dt)
                    {
                        result = (float)Measurements.Yvalues[CurrentIndex];
                        CurrentIndex++;
                    }
                    else
                    {
                        var start = Math.Max(0, CurrentIndex - 65);
                        var end = Math.Min(Measurements.Xvalues.Length, CurrentIndex + 65);
                        for (int i = start; i < end; i++)
                        {
                            dt = toTime(Measurements.Xvalues[i], Interval);
                            if (date == dt)
                            {
                                result = (float)Measurements.Yvalues[i];
                                CurrentIndex = i;         
                                CurrentIndex++;
                                break;
                            }
                        }
                    }
                }
                return result;
            }
        }

        class ExportLine
        {
            public DateTime Date { get; set; }
            public float[] DeviceData { get; set; }
        }

        /// <summary>
        /// One entry per device in Library.DevicesMeasurements, in that order; the list index is
        /// also the column index in each ExportLine.
        /// </summary>
        List<DeviceDataForExport> GetDeviceDataForCsv(Measurement type, double start, double end)
        {
            var result = new List<DeviceDataForExport>();
            foreach (var device in ElreTec.Model.Library.DevicesMeasurements)
            {
                var curves = device.MeasurementsFromType(type);
                var startIndex = curves.Xvalues.FindNearestIndex(start);
                var endIndex = curves.Xvalues.FindNearestIndex(end);
                var dd = new DeviceDataForExport
                {
                    CurrentIndex = startIndex,
                    StartIndex = startIndex,
                    EndIndex = endIndex,
                    Id = device.Id,
                    Name = device.Name,
                    Measurements = curves,
                    MeasurementType = type
                };
                result.Add(dd);
            }
            return result;
        }

        /// <summary>
        /// Builds an empty row for each interval step from the rounded start to one interval past
        /// the rounded end, inclusive. With a 1-minute interval, rounded start 10:00 and end 10:05
        /// give rows 10:00 through 10:06, seven in all. deviceData is used only for the column
        /// count.
        /// </summary>
        List<ExportLine> CreateExportRecords(Measurement type, List<DeviceDataForExport> deviceData, double oaStartDate, double oaEndDate)
        {
            var exportLines = new List<ExportLine>();
            var toTime = Helpers.GetTimeConverter(type);
            var interval = Helpers.TimeSpanFromMeasurement(type);
            var deviceCount = deviceData.Count;
            var start = toTime(oaStartDate, interval);
            var end = toTime(oaEndDate, interval).Add(interval);
            var currentDate = start;
            while (currentDate <= end)
            {
                var left = new ExportLine { Date = currentDate, DeviceData = new float[deviceCount] };
                exportLines.Add(left);
                currentDate = currentDate.Add(interval);
            }

            return exportLines;
        }

        /// <summary>
        /// A row counts as empty unless some value is positive, so zeros and negatives are treated
        /// as missing.
        /// </summary>
        bool AllValuesAreEmpty(ExportLine l)
        {
            foreach (var m in l.DeviceData)
            {
                if (m > 0)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Day view exports from midnight of the first summarised day to 23:00 of the last; other
        /// views use GetTimeIntervalFromChart. In Day view with no summaries, Min throws on the
        /// caller's thread, before the task starts.
        /// </summary>
        void SaveNormalData(string path)
        {
            double start;
            double end;
            if (_viewType == ViewType.Day)
            {
                var t1 = _hoursSummaries.Min(x => x.Date).Date;
                start = t1.ToOADate();
                var t2 = _hoursSummaries.Max(x => x.Date).Date;
                end = t2.AddHours(23).ToOADate();
            }
            else
            {
                GetTimeIntervalFromChart(out start, out end);
            }


            // Two passes on a worker thread: first every row is filled by looking up each device,
            // then the non-empty rows are written with a fixed ";" separator and flushed every
            // rows/100 written rows.
            Task.Run(() =>
            {
                var sw = Stopwatch.StartNew();
                ProgressIndicator.DescribeAction("Assembling data for export...");
                try
                {
                ProgressIndicator.HandleProgress(1);

                // Fill an array with devices to get data from. Must be exported serially.
                var deviceData = GetDeviceDataForCsv(_measurement, start, end);

                // Create the returned records in Date, Time format with a row for each sampled point within Start -> End
                var resultRecords = CreateExportRecords(_measurement, deviceData, start, end);

                var currentIndex = 0;
                var progressStep = 0;
                var progressStepCur = resultRecords.Count / 100;
                StringBuilder newLogBody = new StringBuilder(1000000);
                // Fill those records in with data
                foreach (var line in resultRecords)
                {
                    for (var i = 0; i < deviceData.Count; i++)
                    {
                        var val = deviceData[i].GetFromDate(line.Date);
                        line.DeviceData[i] = val;
                    }
                    currentIndex++;
                    progressStep++;
                    if (progressStep >= progressStepCur)
                    {
                        ProgressIndicator.HandleProgress((currentIndex * 100) / resultRecords.Count);
                        progressStep = 0;
                    }
                }

                File.WriteAllText(path, ""); // Create a new CSV file (and empty it if needed)

                var ci = Helpers.GetCulture();
                var separator = ";";
                var newLogBody1 = "Date" + separator + "Time" + separator;
                foreach (var device in deviceData)
                {
                    newLogBody1 += device.Name + "[" + _measurement.TypeDescription() + "]" + separator;
                }

                newLogBody.Append(newLogBody1);


                ProgressIndicator.DescribeAction("Writing data to CSV file...");
                ProgressIndicator.HandleProgress(1);
                currentIndex = 0;
                progressStep = 0;

                foreach (var line in resultRecords)
                {
                    if (!AllValuesAreEmpty(line))
                    {
                        newLogBody.Append("\r\n" + line.Date.ToString("yyyy-MM-dd") + separator + line.Date.ToString("HH\\:mm\\:ss") + separator);
                        for (var i = 0; i < line.DeviceData.Length; i++)
                        {
                            if (line.DeviceData[i] > 0f)
                                newLogBody.Append(string.Format("{0:0.0}{1}", line.DeviceData[i], separator));
                            else
                                newLogBody.Append(separator);
                        }


                        currentIndex++;
                        progressStep++;
                        if (progressStep >= progressStepCur)
                        {
                            progressStep = 0;
                            try
                            {
                                File.AppendAllText(path, newLogBody.ToString());
                                newLogBody.Clear();
                            }
                            catch (Exception e)
                            {
                                DebugLog.Log(e.Message);
                            }
                            // Reported once the rows are written, so 100 means the file is whole.
                            ProgressIndicator.HandleProgress((currentIndex * 100) / resultRecords.Count);
                        }
                    }
                }

                File.AppendAllText(path, newLogBody.ToString());
                DebugLog.Log("Elapsed: " + sw.Elapsed.TotalSeconds);
                ProgressIndicator.HandleProgress(100);
                }
                catch (Exception ex)
                {
                    ProgressIndicator.HandleError(ex.Message);
                }
            });
        }
        /// <summary>
        /// Week and Day views write their summary lists; every other view exports raw device data
        /// over the visible time range.
        /// </summary>
        public void SaveToCsv(string path)
        {
            if (_viewType == ViewType.Week)
            {
                SaveWeekData(path, _daysSummaries);
            }
            else if (_viewType == ViewType.Day)
            {
                SaveDayData(path, _hoursSummaries);
            }
            else
            {
                SaveNormalData(path);
            }
        }
        /// <summary>
        /// Exports the same data as SaveToCsv.
        /// </summary>
        public void SaveAllToCsv(string path)
        {
            SaveToCsv(path);
        }
        #endregion

        /// <summary>
        /// One-shot: it stops itself and reports the range as it stands 1 s after the last
        /// RangeChanged.
        /// </summary>
        private void timerRangeChange_Tick(object sender, EventArgs e)
        {
            timerRangeChange.Stop();
            double xmin = chart.AxisX[0].MinValue;
            double xmax = chart.AxisX[0].MaxValue;

            if (OnViewChanged != null)
            {
                OnViewChanged(xmin, xmax,false);
            }
        }

        #region Email alarms
        /// <summary>
        /// Clears every visual element, including the hover label added by AddValueHover.
        /// </summary>
        public void ClearAlarms()
        {
            chart.VisualElements.Clear();
        }
        /// <summary>
        /// Skips any alarm at an X that already has an element, so repeated alarms at one time show
        /// once. The label hangs from Y, centred on X.
        /// </summary>
        public void AddEmailAlarmTextbox(double x, double y, string text)
        {
            var found = chart.VisualElements.ToList()
                .Exists(z => z.X == x);
            if (found) return;
            var ve = new VisualElement
            {
                X = x,
                Y = y,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                UIElement = new System.Windows.Controls.TextBlock
                {
                    Text = text,
                    FontSize = 12,
                    Opacity = .6,
                    Padding = new System.Windows.Thickness(2),
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 0, 0)),
                }
            };
            chart.VisualElements.Add(ve);
        }
        /// <summary>
        /// Created once at construction with placeholder text; chart_DataHover moves it and
        /// replaces the text.
        /// </summary>
        private void AddValueHover()
        {
            veValue = new VisualElement
            {
                X = 100,
                Y = 100,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                UIElement = new System.Windows.Controls.TextBlock
                {
                    Text = "Warning!",
                    FontSize = 12,
                    Opacity = .6,
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 200, 200)),
                }
            };
            chart.VisualElements.Add(veValue);
        }

        private VisualElement veValue;
        /// <summary>
        /// Continous and Other show the series, the full timestamp from the tick X and the value;
        /// "hh" is a 12-hour clock. Day treats X as the hour index. Week maps X 0 to Monday: X + 1
        /// gives the DayOfWeek number, and 7 wraps to 0, so X 6 is Sunday.
        /// </summary>
        private void chart_DataHover(object sender, ChartPoint p)
        {
            veValue.X = p.X;
            veValue.Y = p.Y + 5;
            string txt = "txt";
            switch (_viewType)
            {
                case  ViewType.Continous:
                case  ViewType.Other:
                    txt = $"{p.SeriesView.Title}\r\n{new DateTime((long)p.X):yyyy-MM-dd hh:mm:ss}\r\n{p.Y:0.0} {_unit}";
                    break;
                case ViewType.Day:
                    txt = $"{p.SeriesView.Title}\r\n{p.X:00}:00-{p.Y:0.0} {_unit}";
                    break;
                case ViewType.Week:
                    int i = (int)p.X + 1;
                    if (i > 6)
                    {
                        i = 0;
                    }
                    var d = (DayOfWeek)i;
                    txt = $"{d}\r\n{p.SeriesView.Title}\r\n{p.Y:0.0} {_unit}";
                    break;
            }
            ((System.Windows.Controls.TextBlock)veValue.UIElement).Text = txt;
            // timerShowValue hides the label again 3 s later.
            timerShowValue.Start();
            veValue.UIElement.Visibility = Visibility.Visible;
        }

        #endregion

        /// <summary>
        /// One-shot: it stops itself and hides the label.
        /// </summary>
        private void timerShowValue_Tick(object sender, EventArgs e)
        {
            timerShowValue.Stop();
            veValue.UIElement.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Seeds the dialog with the current Y range and step, and applies the values only if the
        /// user confirms with OK.
        /// </summary>
        private void btnAxis_Click_1(object sender, EventArgs e)
        {
            AxisSetting s = new AxisSetting();
            s.Min = chart.AxisY[0].MinValue;
            s.Max = chart.AxisY[0].MaxValue;
            s.Interval = chart.AxisY[0].Separator.Step;
            if (s.ShowDialog() == DialogResult.OK)
            {
                chart.AxisY[0].MinValue = s.Min;
                chart.AxisY[0].MaxValue = s.Max;
                chart.AxisY[0].Separator = new LiveCharts.Wpf.Separator {Step = s.Interval};
            }
        }
    }
}
