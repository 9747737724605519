/*
 * Shows the library's device measurements as a chart, with a statistics panel and an interval
 * slider, and lets the user switch between hourly, daily, continuous and pie views and export the
 * result. Library events for added or removed devices are marshalled to the UI thread and filtered
 * by IsActive and the request id. AddToChart then takes the collection matching _currMeasure,
 * binds it to the chart and feeds it to _peaks. Menu and slider changes update _currMeasure and
 * the view type, then raise OnLoadMeasurement so a subscriber can supply matching data. Zoom
 * changes on the chart flow back into the time range used by _peaks. Batches of additions are
 * meant to be bracketed by PrepareForMeasurements and FinalizeMeasurements.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using ElreTec.Controller;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ElreTec.View
{
    public class LibraryChart : UserControl
    {
        /// <summary>
        /// True while the pie view is chosen; the chart control is then out of the layout, and the
        /// other view cases put it back at column 0, row 1.
        /// </summary>
        bool _pieActive;
        MenuSelectDays _menuSelectDays = new MenuSelectDays();
        /// <summary>
        /// Statistics for the loaded devices, hosted in the mddPeaks menu; AddToChart feeds it data
        /// and RealTimeData1_OnViewChanged sets its time range.
        /// </summary>
        Peaks _peaks = new Peaks();
        LaeqSlider _laeqSlider = new LaeqSlider();

        /// <summary>
        /// Library events carrying any other request id are ignored by
        /// Library_OnDeviceMeasurementsAdded.
        /// </summary>
        const int _libraryRequestId = 1;

        /// <summary>
        /// Used only in the helper text for the Day and Week views; ResetView restores the full-day
        /// default.
        /// </summary>
        TimeSpan _startInterval = new TimeSpan(0, 0, 0);
        TimeSpan _endInterval = new TimeSpan(23, 59, 59);
        /// <summary>
        /// Measurement type shown; AddToChart uses it to choose which of a device's collections to
        /// draw.
        /// </summary>
        Measurement _currMeasure = Measurement.leq1min;
        int _laeqMinutes = 1;

        /// <summary>
        /// Raised with the view type and a minute count; the Week choice passes a fixed 60.
        /// </summary>
        public delegate void LoadMeasurement(RealTimeData.ViewType typeOfView, int laeqMinutes);
        public event LoadMeasurement OnLoadMeasurement;

        public LibraryChart()
        {
            InitializeComponent();
            _laeqSlider.SetHighResIntervals();
            // The layout stays hidden until a device is added; its visibility doubles as the flag
            // read by AreAnySeriesLoaded.
            noFlickerTableLayout1.Visible = false;
            realTimeData1.ClearAllSeries();
            DateTime dtNow = DateTime.Now;
            // One-minute major ticks on the X axis, anchored at the current time as an OLE
            // Automation date.
            realTimeData1.SetMajorTicksX(new TimeSpan(0, 1, 0).Ticks, dtNow.ToOADate());
            mddShowAs.AddMenuItem("Hours", RealTimeData.ViewType.Day);
            mddShowAs.AddMenuItem("Days", RealTimeData.ViewType.Week);
            mddShowAs.AddMenuItem("Chart", RealTimeData.ViewType.Continous);
            mddExport.AddMenuItem("Csv", RealTimeData.ViewType.Continous);
            mddShowAs.OnMenuDropDownChange += OnMenuDropDownChange;
            mddExport.OnMenuDropDownChange += OnMenuDropDownChange;
            mddShowAs.OnMenuClick += mddShowAs_OnMenuClick;
            mddExport.OnMenuClick += mddExport_OnMenuClick;
            
            mddPeaks.MenuControl = _peaks;
            mddShowInChart.MenuControl = _laeqSlider;
            _laeqSlider.OnLaeqValueChange += _laeqSlider_OnLaeqValueChange;
            _laeqSlider.SetValue(1, true);
            mddShowAs.SelectMenuItem(RealTimeData.ViewType.Continous);
            mddPeaks.OpenMenu();
            mddShowInChart.OpenMenu();
            realTimeData1.OnViewChanged += RealTimeData1_OnViewChanged;
            Model.Library.OnDeviceMeasurementsAdded += Library_OnDeviceMeasurementsAdded;
            // Removals go to the same handler as additions; it tells them apart by whether
            // Measurements is null.
            Model.Library.OnDeviceMeasurementsRemoved += Library_OnDeviceMeasurementsAdded;
            mddShowAs.Title = "Show as: Chart";
        }

        /// <summary>
        /// When false, library events are still marshalled but then dropped.
        /// </summary>
        public bool IsActive { get; set; }

        public void ClearChart()
        {
            realTimeData1.ClearAllSeries();
        }

        void Library_OnDeviceMeasurementsAdded(int requestId, DeviceMeasurements deviceMeasurements)
        {
            // Library events may arrive on a worker thread, so the call is re-run on the UI
            // thread, without waiting for it: the library holds its lock meanwhile.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Model.Library.DeviceMeasurementsChanged(Library_OnDeviceMeasurementsAdded), requestId, deviceMeasurements);
                return;
            }

            // Checked after marshalling, so it is read on the UI thread.
            if (!IsActive)
                return;

            if (requestId != _libraryRequestId)
                return;


            // A null Measurements list marks a removed device; any other list, even an empty one,
            // is treated as an addition.
            if (deviceMeasurements.Measurements != null)
            {
                DebugLog.Log("adding " + deviceMeasurements.Name + " " + deviceMeasurements.Measurements.Count.ToString());
                AddToChart(deviceMeasurements);
            }
            else
            {
                DebugLog.Log("removing " + deviceMeasurements.Name);
                realTimeData1.ClearSeriesWithName(deviceMeasurements.Name);
                // Hiding the layout after the last series goes makes AreAnySeriesLoaded report
                // false again.
                if (realTimeData1.GetSeriesCount() == 0)
                {
                    DebugLog.Log("hiding " + deviceMeasurements.Name);
                    this.noFlickerTableLayout1.Visible = false;
                }
                _peaks.RemovePeakCount(deviceMeasurements.Name);
            }
        }


        /// <summary>
        /// Compares each X value, an OLE Automation date, with its predecessor and logs every index
        /// where time goes backwards; for [1.0, 3.0, 2.0] only index 2 is logged. The label in the
        /// log uses _currMeasure.
        /// </summary>
        void InspectValues(string name, Measurement type, double[] xvalues)
        {
            for (int i = 1; i < xvalues.Length; i++)
            {
                if (xvalues[i - 1] > xvalues[i])
                {
                    DebugLog.Log(name + " " + _currMeasure.TypeDescription() + ": Funny stuff at index " + 
                                    i.ToString() + " " + DateTime.FromOADate(xvalues[i-1]).ToString() + " - " + DateTime.FromOADate(xvalues[i]).ToString() );
                }
            }
        }

        /// <summary>
        /// If the device has no values of the current type, nothing is bound, yet the layout is
        /// still made visible.
        /// </summary>
        public void AddToChart(DeviceMeasurements d)
        {
            MeasurementCollection mc = d.MeasurementsFromType(_currMeasure);
            if (mc.Count > 0)
            {
                mc.SortAscending(); // peaks assume measurements in ascending order 
                realTimeData1.BindMeasurementsToChart(d.Name, _currMeasure, mc.Xvalues, mc.Yvalues);
                _peaks.AddDeviceMeasurements(d);
                realTimeData1.ZoomAll();
            }
            noFlickerTableLayout1.Visible = true;
        }

        /// <summary>
        /// Call before a batch of AddToChart calls and pair it with FinalizeMeasurements; until
        /// then statistics updates stay suspended.
        /// </summary>
        public void PrepareForMeasurements()
        {
            _peaks.SuspendStatisticsUpdate(true);
        }

        public void FinalizeMeasurements()
        {
            _peaks.SuspendStatisticsUpdate(false);
        }

        /// <summary>
        /// Unlike the library handler this marshals with a blocking Invoke. startX and endX are
        /// turned into DateTime as tick counts.
        /// </summary>
        private void RealTimeData1_OnViewChanged(double startX, double endX, bool zoomall)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RealTimeData.ViewChanged(RealTimeData1_OnViewChanged), startX, endX, zoomall);
                return;
            }
            try
            {
                // If either bound is NaN the previous range is kept, but SelectAll and the active
                // measurement are still refreshed.
                if (!double.IsNaN(startX) && !double.IsNaN(endX))
                {
                    _peaks.Start = new DateTime((long)startX);
                    _peaks.End = new DateTime((long)endX);
                }
                _peaks.SelectAll = zoomall;
                _peaks.SetActiveMeasurement(_currMeasure);
                _peaks.RefreshContent();
            }
            catch (Exception ex)
            {
                // Errors are only logged, for example the ArgumentOutOfRangeException that new
                // DateTime throws when a value lies outside the tick range.
                DebugLog.Log(ex.Message);
            }
        }

        delegate void dResetView();
        /// <summary>
        /// Returns the panel to the defaults the constructor sets up: hidden layout, no series,
        /// one-minute Leq, continuous view, full-day interval.
        /// </summary>
        public void ResetView()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new dResetView(ResetView));
                return;
            }
            noFlickerTableLayout1.Visible = false;
            realTimeData1.ClearAllSeries();
            _peaks.ResetPeaks();
            _laeqMinutes = 1;
            _laeqSlider.SetValue(1, false);
            _currMeasure = Measurement.leq1min;
            _startInterval = new TimeSpan(0, 0, 0);
            _endInterval = new TimeSpan(23, 59, 59);
            realTimeData1.CurrentMeasurement = _currMeasure;
            realTimeData1.TypeOfView = RealTimeData.ViewType.Continous;
            mddShowAs.ClearSelection();
            mddShowAs.Title = "Show as: Chart";
            mddShowInChart.OpenMenu();
            mddShowInChart.HeaderVisible = true;
        }

        /// <summary>
        /// True after any AddToChart call, even one whose collection was empty, until a removal,
        /// ResetView or RemoveAll hides the layout.
        /// </summary>
        public bool AreAnySeriesLoaded()
        {
            return noFlickerTableLayout1.Visible;
        }

        /// <summary>
        /// Maps the slider's minutes to a measurement type through Common.MeasurementFromInterval,
        /// clears the peaks, and asks the subscriber to reload in the current view type.
        /// </summary>
        void _laeqSlider_OnLaeqValueChange(int valueMinutes)
        {
            _laeqMinutes = valueMinutes;
            _currMeasure = Common.MeasurementFromInterval(valueMinutes);
            _peaks.SetActiveMeasurement(_currMeasure);
            _peaks.ResetPeaks();
            if (OnLoadMeasurement != null)
                OnLoadMeasurement(realTimeData1.TypeOfView, _laeqMinutes);
        }

        public int LeqSliderValue
        {
            get { return _laeqSlider.CurrentValue; }
            set { _laeqSlider.CurrentValue = value; }
        }

        /// <summary>
        /// Keeps the chart's and the statistics' measurement in step with the panel's own copy.
        /// </summary>
        public Measurement CurrentMeasurement
        {
            get { return _currMeasure; }
            set 
            { 
                _currMeasure = value;
                realTimeData1.CurrentMeasurement = _currMeasure;
                _peaks.SetActiveMeasurement(_currMeasure);
            }
        }

        delegate void dSetMeasurement(Measurement measurement, RealTimeData.ViewType viewType);
        /// <summary>
        /// Brings menus and slider in line with a view chosen elsewhere; it raises no
        /// OnLoadMeasurement itself.
        /// </summary>
        public void SetMeasurement(Measurement measurement, RealTimeData.ViewType viewType)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new dSetMeasurement(SetMeasurement) , measurement, viewType);
                return;
            }
            realTimeData1.TypeOfView = viewType;
            mddShowAs.ClearSelection();
            // Day and Week hide the interval menu, since those views use fixed intervals; Export
            // is disabled only for Week.
            switch (viewType)
            {
                case RealTimeData.ViewType.Day:
                    mddShowAs.Title = "Show as: Hours";
                    mddShowInChart.CloseMenu();
                    mddShowInChart.HeaderVisible = false;
                    mddExport.Enabled = true;
                    break;
                case RealTimeData.ViewType.Week:
                    mddShowAs.Title = "Show as: Days";
                    mddShowInChart.CloseMenu();
                    mddShowInChart.HeaderVisible = false;
                    mddExport.Enabled = false;
                    break;
                case RealTimeData.ViewType.Continous:
                    mddShowAs.Title = "Show as: Chart";
                    mddShowInChart.HeaderVisible = true;
                    mddExport.Enabled = true;
                    break;
                case RealTimeData.ViewType.Other:
                    mddShowAs.Title = "Show as: Pie Chart";
                    mddShowInChart.HeaderVisible = true;
                    mddExport.Enabled = true;
                    break;
            }

            // Each listed type sets the slider to a fixed value; laeq1s and any type not listed
            // leave the slider as it is.
            switch (measurement)
            {
                case Measurement.fastdBA:
                    LeqSliderValue = -3;
                    break;
                case Measurement.slowdBA:
                    LeqSliderValue = -4;
                    break;
                case Measurement.LCpeak:
                    LeqSliderValue = -2;
                    break;
                case Measurement.leq1min:
                    LeqSliderValue = 1;
                    break;
                case Measurement.laeq1s:
                    break;
            }
        }

        /// <summary>
        /// Day exports a PDF of the chart image, Week a JPG, and any other view a CSV of all
        /// series. The only export item added in the constructor carries Continous, so the CSV
        /// branch is the one reached there.
        /// </summary>
        private void mddExport_OnMenuClick(object item, object itemData)
        {
            RealTimeData.ViewType vt = ((RealTimeData.ViewType)item);
            string helperText = (string)itemData;

            // Default means no choice, so no dialog is shown.
            if (vt != RealTimeData.ViewType.Default)
            {
                try
                {
                    SaveFileDialog fileSaveAs = new SaveFileDialog();
                    if (vt == RealTimeData.ViewType.Day)
                    {
                        fileSaveAs.Filter = "PDF file (*.pdf)|*.pdf";
                        if (fileSaveAs.ShowDialog() == DialogResult.OK)
                        {
                            SaveToPdf(fileSaveAs.FileName);
                        }
                    }
                    else if (vt == RealTimeData.ViewType.Week)
                    {
                        fileSaveAs.Filter = "JPG image (*.jpg)|*.jpg";
                        if (fileSaveAs.ShowDialog() == DialogResult.OK)
                        {
                            realTimeData1.SaveToImage(fileSaveAs.FileName);
                        }
                    }
                    else
                    {
                        fileSaveAs.Filter = "CSV file (*.csv)|*.csv";
                        if (fileSaveAs.ShowDialog() == DialogResult.OK)
                        {
                            realTimeData1.SaveAllToCsv(fileSaveAs.FileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, from the dialog or from writing, is shown to the user instead
                    // of propagating.
                    MessageBox.Show(ex.Message, "Error saving file");
                }
            }
        }

        /// <summary>
        /// Builds the text shown next to the menus; with the default interval the Day text reads
        /// from 00:00 to 23:59.
        /// </summary>
        private void UpdateHelperLabel(RealTimeData.ViewType viewType, Measurement meas)
        {
            string text = "";
            switch (viewType)
            {
                case RealTimeData.ViewType.Day:
                    text = "Shows LAeq, 1 hour for each hour from " + _startInterval.ToString(@"hh\:mm") + " to " + _endInterval.ToString(@"hh\:mm");
                    break;
                case RealTimeData.ViewType.Week:
                    text = "Shows the total LAeq for each day calculated from " + _startInterval.ToString(@"hh\:mm") + " to " + _endInterval.ToString(@"hh\:mm");
                    break;
                case RealTimeData.ViewType.Continous:
                    try
                    {
                        // The range comes from the chart's current X bounds as OLE Automation
                        // dates; if reading them throws, the label is left empty.
                        double[] minmax = realTimeData1.CurrentXminAndMax();
                        var st = DateTime.FromOADate(minmax[0]);
                        var en = DateTime.FromOADate(minmax[1]);
                        text = "Shows the all measurements of " + meas.TypeDescription() + " from " + st.ToString(@"yyyy-MM-dd HH:mm:ss") + " to " + en.ToString(@"yyyy-MM-dd HH:mm:ss");
                    }
                    catch
                    { }
                    break;
                case RealTimeData.ViewType.Other:
                    text = "Shows the distribution of all measurements of " + meas.TypeDescription() + " in green, yellow and red categories";
                    break;
            }
            lblHelper.Text = text;
        }

        /// <summary>
        /// Each chart case re-inserts the chart if the pie view had removed it, sets the
        /// measurement type and view, and raises OnLoadMeasurement. A wait cursor is shown
        /// meanwhile.
        /// </summary>
        private void mddShowAs_OnMenuClick(object item, object itemData)
        {
            RealTimeData.ViewType vt = ((RealTimeData.ViewType)item);
            string helperText = (string)itemData;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            switch (vt)
            {
                case RealTimeData.ViewType.Day:
                    // put the chart back, if the pie view had removed it
                    if (_pieActive)
                        noFlickerTableLayout1.Controls.Add(realTimeData1, 0, 1);
                    _pieActive = false;
                    // Hourly view uses 60-minute Leq values.
                    _laeqMinutes = 60;
                    _currMeasure = Measurement.leq60min;
                    realTimeData1.CurrentMeasurement = _currMeasure;
                    realTimeData1.TypeOfView = RealTimeData.ViewType.Day;
                    mddShowInChart.CloseMenu();
                    mddShowInChart.HeaderVisible = false;
                    mddShowAs.Title = "Show as: Hours";
                    mddExport.Enabled = true;
                    if (OnLoadMeasurement != null)
                        OnLoadMeasurement(RealTimeData.ViewType.Day, _laeqMinutes);
                    break;
                case RealTimeData.ViewType.Week:
                    // put the chart back, if the pie view had removed it
                    if (_pieActive)
                        noFlickerTableLayout1.Controls.Add(realTimeData1, 0, 1);
                    _pieActive = false;
                    // Daily view uses 24-hour Leq values.
                    _laeqMinutes = 0;
                    _currMeasure = Measurement.leq24h;
                    realTimeData1.CurrentMeasurement = _currMeasure;
                    realTimeData1.TypeOfView = RealTimeData.ViewType.Week;
                    mddShowInChart.CloseMenu();
                    mddShowInChart.HeaderVisible = false;
                    mddShowAs.Title = "Show as: Days";
                    mddExport.Enabled = true;
                    if (OnLoadMeasurement != null)
                        OnLoadMeasurement(RealTimeData.ViewType.Week, 60);
                    break;
                case RealTimeData.ViewType.Continous:
                    // put the chart back, if the pie view had removed it
                    if (_pieActive)
                        noFlickerTableLayout1.Controls.Add(realTimeData1, 0, 1);
                    _pieActive = false;
                    _laeqMinutes = 0;
                    // Continuous view draws one-second values, and the event carries the slider
                    // value instead of _laeqMinutes.
                    _currMeasure = Measurement.laeq1s;
                    realTimeData1.CurrentMeasurement = _currMeasure;
                    realTimeData1.TypeOfView = RealTimeData.ViewType.Continous;
                    mddShowInChart.HeaderVisible = true;
                    mddShowAs.Title = "Show as: Chart";
                    mddExport.Enabled = true;
                    if (OnLoadMeasurement != null)
                        OnLoadMeasurement(RealTimeData.ViewType.Continous, _laeqSlider.CurrentValue);
                    break;
                case RealTimeData.ViewType.Other:   // pie  
                    // The guard keeps a second pie click from removing a chart that is already out
                    // of the layout.
                    if (!_pieActive)
                        noFlickerTableLayout1.Controls.Remove(realTimeData1);
                    // ResetView also sets the measurement back to one-minute Leq and the view to
                    // Continous before the event is raised.
                    ResetView();    // remove all to start from zero again
                    _pieActive = true;
                    if (OnLoadMeasurement != null)
                        OnLoadMeasurement(RealTimeData.ViewType.Other, _laeqSlider.CurrentValue);
                    break;
                // Any other view type switches the chart to Day view without raising
                // OnLoadMeasurement.
                default:
                    realTimeData1.TypeOfView = RealTimeData.ViewType.Day;
                    mddShowInChart.HeaderVisible = false;
                    mddShowInChart.CloseMenu();
                    break;
            }
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        /// <summary>
        /// Closes whichever of the Show as and Export popups did not send the change, so at most
        /// one of them is open at once.
        /// </summary>
        private void OnMenuDropDownChange(object item, object itemData)
        {
            MenuDropDown mdd = item as MenuDropDown;
            bool visible = (bool)itemData;
            if (mdd != mddShowAs)
                mddShowAs.CloseMenu();
            if (mdd != mddExport)
                mddExport.CloseMenu();
        }

        delegate void dSetExpectedTimeSpan(DateTime start, DateTime end);
        /// <summary>
        /// Sets the statistics range directly; a later view change on the chart replaces it.
        /// </summary>
        public void SetExpectedTimeSpan(DateTime start, DateTime end)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new dSetExpectedTimeSpan(SetExpectedTimeSpan), start, end);
                return;
            }
            _peaks.Start = start;
            _peaks.End = end;
        }

        /// <summary>
        /// Unlike most public methods here it does not marshal, so callers need to be on the UI
        /// thread. It leaves the layout and peaks as they are.
        /// </summary>
        public void RemoveSeries(string device)
        {
            realTimeData1.RemoveSeries(device);
        }

        delegate void dRemoveAll();
        /// <summary>
        /// Does the first steps of ResetView only: measurement, slider, interval and menus are
        /// kept.
        /// </summary>
        public void RemoveAll()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new dRemoveAll(RemoveAll));
                return;
            }
            noFlickerTableLayout1.Visible = false;
            realTimeData1.ClearAllSeries();
            _peaks.ResetPeaks();
        }

        /// <summary>
        /// Writes a landscape A4 PDF containing the chart image. A4 rotated is 842 by 595 points,
        /// so the image is scaled to fit 757.8 by 535.5.
        /// </summary>
        void SaveToPdf(string path)
        {
            Document document = new Document();
            PdfWriter.GetInstance(document,
                        new FileStream(path, FileMode.Create));
            // Set before Open so that the first page already has the rotated size.
            document.SetPageSize(PageSize.A4.Rotate());
            document.Open();
            iTextSharp.text.Image imgJpg = Controller.Reporting.ReportingHelpers.PdfImage(realTimeData1.GetImage(), System.Drawing.Imaging.ImageFormat.Bmp);
            
            iTextSharp.text.Rectangle sz = new iTextSharp.text.Rectangle(document.PageSize.Width * 0.9f, document.PageSize.Height * 0.9f);
            imgJpg.ScaleToFit(sz.Width, sz.Height);
            document.Add(imgJpg);
            document.Close();
        }

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private NoFlickerTableLayout noFlickerTableLayout2;
        private RealTimeData realTimeData1;
        private MenuDropDown mddExport;
        private MenuDropDown mddShowAs;
        private NoFlickerTableLayout noFlickerTableLayout3;
        private MenuDropDown mddShowInChart;
        private MenuDropDown mddPeaks;
        private System.Windows.Forms.Label lblHelper;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a four-row grid: a 40-pixel bar with the Show as menu, helper label and Export
        /// menu, then the chart filling the rest, then an auto-sized row holding the statistics and
        /// interval menus, and a 5-pixel spacer. The chart sits at column 0, row 1, where the view
        /// handlers put it back.
        /// </summary>
        private void InitializeComponent()
        {
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.noFlickerTableLayout2 = new NoFlickerTableLayout();
            this.mddShowAs = new MenuDropDown();
            this.mddExport = new MenuDropDown();
            this.lblHelper = new System.Windows.Forms.Label();
            this.realTimeData1 = new RealTimeData();
            this.noFlickerTableLayout3 = new NoFlickerTableLayout();
            this.mddShowInChart = new MenuDropDown();
            this.mddPeaks = new MenuDropDown();
            this.noFlickerTableLayout1.SuspendLayout();
            this.noFlickerTableLayout2.SuspendLayout();
            this.noFlickerTableLayout3.SuspendLayout();
            this.SuspendLayout();
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.noFlickerTableLayout1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.noFlickerTableLayout1.ColumnCount = 1;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout2, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.realTimeData1, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout3, 0, 2);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(3, 3);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 4;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(1072, 544);
            this.noFlickerTableLayout1.TabIndex = 0;
            // 
            // noFlickerTableLayout2
            // 
            this.noFlickerTableLayout2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.noFlickerTableLayout2.ColumnCount = 3;
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.Controls.Add(this.mddShowAs, 0, 0);
            this.noFlickerTableLayout2.Controls.Add(this.mddExport, 2, 0);
            this.noFlickerTableLayout2.Controls.Add(this.lblHelper, 1, 0);
            this.noFlickerTableLayout2.Location = new System.Drawing.Point(30, 0);
            this.noFlickerTableLayout2.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
            this.noFlickerTableLayout2.RowCount = 1;
            this.noFlickerTableLayout2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout2.Size = new System.Drawing.Size(1042, 40);
            this.noFlickerTableLayout2.TabIndex = 0;
            // 
            // mddShowAs
            // 
            this.mddShowAs.BackColor = System.Drawing.Color.Transparent;
            this.mddShowAs.BorderWhenExpanded = false;
            this.mddShowAs.ButtonFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mddShowAs.ButtonFrame = false;
            this.mddShowAs.ButtonImage = global::ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.mddShowAs.ButtonSelectedColor = System.Drawing.Color.Black;
            this.mddShowAs.ButtonUnselectedColor = System.Drawing.Color.Black;
            this.mddShowAs.ButtonWidth = 198;
            this.mddShowAs.HeaderVisible = true;
            this.mddShowAs.HelpText = "";
            this.mddShowAs.HideIcon = global::ElreTec.Properties.Resources.up_black;
            this.mddShowAs.Highlight = false;
            this.mddShowAs.IconAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.mddShowAs.IsPopup = true;
            this.mddShowAs.Location = new System.Drawing.Point(0, 0);
            this.mddShowAs.Margin = new System.Windows.Forms.Padding(0);
            this.mddShowAs.MaxHeight = 500;
            this.mddShowAs.MenuControl = null;
            this.mddShowAs.MenuPadding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.mddShowAs.MenuPopup = null;
            this.mddShowAs.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mddShowAs.Name = "mddShowAs";
            this.mddShowAs.ShowIcon = global::ElreTec.Properties.Resources.down_black;
            this.mddShowAs.Size = new System.Drawing.Size(200, 35);
            this.mddShowAs.TabIndex = 2;
            this.mddShowAs.Tag = "";
            this.mddShowAs.Title = "Show as";
            this.mddShowAs.Underline = false;
            // 
            // mddExport
            // 
            this.mddExport.BackColor = System.Drawing.Color.Transparent;
            this.mddExport.BorderWhenExpanded = false;
            this.mddExport.ButtonFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mddExport.ButtonFrame = false;
            this.mddExport.ButtonImage = global::ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.mddExport.ButtonSelectedColor = System.Drawing.Color.Black;
            this.mddExport.ButtonUnselectedColor = System.Drawing.Color.Black;
            this.mddExport.ButtonWidth = 140;
            this.mddExport.HeaderVisible = true;
            this.mddExport.HelpText = "";
            this.mddExport.HideIcon = global::ElreTec.Properties.Resources.up_black;
            this.mddExport.Highlight = false;
            this.mddExport.IconAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.mddExport.IsPopup = true;
            this.mddExport.Location = new System.Drawing.Point(869, 0);
            this.mddExport.Margin = new System.Windows.Forms.Padding(0, 0, 30, 0);
            this.mddExport.MaxHeight = 500;
            this.mddExport.MenuControl = null;
            this.mddExport.MenuPadding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.mddExport.MenuPopup = null;
            this.mddExport.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mddExport.Name = "mddExport";
            this.mddExport.ShowIcon = global::ElreTec.Properties.Resources.down_black;
            this.mddExport.Size = new System.Drawing.Size(143, 35);
            this.mddExport.TabIndex = 4;
            this.mddExport.Tag = "";
            this.mddExport.Title = "Export";
            this.mddExport.Underline = false;
            // 
            // lblHelper
            // 
            this.lblHelper.AutoSize = true;
            this.lblHelper.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelper.Location = new System.Drawing.Point(210, 10);
            this.lblHelper.Margin = new System.Windows.Forms.Padding(10, 10, 3, 0);
            this.lblHelper.Name = "lblHelper";
            this.lblHelper.Size = new System.Drawing.Size(15, 16);
            this.lblHelper.TabIndex = 5;
            this.lblHelper.Text = "-";
            // 
            // realTimeData1
            // 
            this.realTimeData1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.realTimeData1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.realTimeData1.BackColor = System.Drawing.Color.White;
            this.realTimeData1.BackgroundImage = global::ElreTec.Properties.Resources._1000x464_graf_back;
            this.realTimeData1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.realTimeData1.CurrentMeasurement = Measurement.leq60min;
            this.realTimeData1.Location = new System.Drawing.Point(30, 40);
            this.realTimeData1.Margin = new System.Windows.Forms.Padding(30, 0, 30, 0);
            this.realTimeData1.MeasEnd = System.TimeSpan.Parse("23:59:59");
            this.realTimeData1.MeasStart = System.TimeSpan.Parse("00:00:00");
            this.realTimeData1.Name = "realTimeData1";
            this.realTimeData1.Size = new System.Drawing.Size(1012, 442);
            this.realTimeData1.TabIndex = 0;
            this.realTimeData1.TypeOfView = RealTimeData.ViewType.Continous;
            // 
            // noFlickerTableLayout3
            // 
            this.noFlickerTableLayout3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.noFlickerTableLayout3.AutoSize = true;
            this.noFlickerTableLayout3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.noFlickerTableLayout3.ColumnCount = 2;
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 655F));
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout3.Controls.Add(this.mddShowInChart, 0, 0);
            this.noFlickerTableLayout3.Controls.Add(this.mddPeaks, 0, 0);
            this.noFlickerTableLayout3.Location = new System.Drawing.Point(30, 497);
            this.noFlickerTableLayout3.Margin = new System.Windows.Forms.Padding(30, 15, 30, 3);
            this.noFlickerTableLayout3.MaximumSize = new System.Drawing.Size(0, 240);
            this.noFlickerTableLayout3.MinimumSize = new System.Drawing.Size(1013, 0);
            this.noFlickerTableLayout3.Name = "noFlickerTableLayout3";
            this.noFlickerTableLayout3.RowCount = 1;
            this.noFlickerTableLayout3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout3.Size = new System.Drawing.Size(1013, 39);
            this.noFlickerTableLayout3.TabIndex = 29;
            // 
            // mddShowInChart
            // 
            this.mddShowInChart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mddShowInChart.BackColor = System.Drawing.Color.Transparent;
            this.mddShowInChart.BorderWhenExpanded = false;
            this.mddShowInChart.ButtonFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mddShowInChart.ButtonFrame = false;
            this.mddShowInChart.ButtonImage = global::ElreTec.Properties.Resources.Fane_pasiv_154x34;
            this.mddShowInChart.ButtonSelectedColor = System.Drawing.Color.Black;
            this.mddShowInChart.ButtonUnselectedColor = System.Drawing.Color.White;
            this.mddShowInChart.ButtonWidth = 220;
            this.mddShowInChart.HeaderVisible = true;
            this.mddShowInChart.HelpText = "";
            this.mddShowInChart.HideIcon = global::ElreTec.Properties.Resources.up_black;
            this.mddShowInChart.Highlight = false;
            this.mddShowInChart.IconAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.mddShowInChart.IsPopup = false;
            this.mddShowInChart.Location = new System.Drawing.Point(400, 3);
            this.mddShowInChart.Margin = new System.Windows.Forms.Padding(0, 3, 2, 3);
            this.mddShowInChart.MaxHeight = 550;
            this.mddShowInChart.MenuControl = null;
            this.mddShowInChart.MenuPadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mddShowInChart.MenuPopup = null;
            this.mddShowInChart.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(74)))), ((int)(((byte)(81)))));
            this.mddShowInChart.Name = "mddShowInChart";
            this.mddShowInChart.ShowIcon = global::ElreTec.Properties.Resources.down_black;
            this.mddShowInChart.Size = new System.Drawing.Size(653, 33);
            this.mddShowInChart.TabIndex = 2;
            this.mddShowInChart.Title = "Show in chart";
            this.mddShowInChart.Underline = true;
            // 
            // mddPeaks
            // 
            this.mddPeaks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mddPeaks.BackColor = System.Drawing.Color.Transparent;
            this.mddPeaks.BorderWhenExpanded = false;
            this.mddPeaks.ButtonFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mddPeaks.ButtonFrame = false;
            this.mddPeaks.ButtonImage = global::ElreTec.Properties.Resources.Fane_pasiv_154x34;
            this.mddPeaks.ButtonSelectedColor = System.Drawing.Color.Black;
            this.mddPeaks.ButtonUnselectedColor = System.Drawing.Color.White;
            this.mddPeaks.ButtonWidth = 220;
            this.mddPeaks.HeaderVisible = true;
            this.mddPeaks.HelpText = "";
            this.mddPeaks.HideIcon = global::ElreTec.Properties.Resources.up_black;
            this.mddPeaks.Highlight = false;
            this.mddPeaks.IconAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.mddPeaks.IsPopup = false;
            this.mddPeaks.Location = new System.Drawing.Point(0, 3);
            this.mddPeaks.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mddPeaks.MaxHeight = 550;
            this.mddPeaks.MenuControl = null;
            this.mddPeaks.MenuPadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mddPeaks.MenuPopup = null;
            this.mddPeaks.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(74)))), ((int)(((byte)(81)))));
            this.mddPeaks.Name = "mddPeaks";
            this.mddPeaks.ShowIcon = global::ElreTec.Properties.Resources.down_black;
            this.mddPeaks.Size = new System.Drawing.Size(400, 33);
            this.mddPeaks.TabIndex = 1;
            this.mddPeaks.Title = "Chart statistics";
            this.mddPeaks.Underline = true;
            // 
            // LibraryChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::ElreTec.Properties.Resources.library_help;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Name = "LibraryChart";
            this.Size = new System.Drawing.Size(1078, 550);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.noFlickerTableLayout2.ResumeLayout(false);
            this.noFlickerTableLayout2.PerformLayout();
            this.noFlickerTableLayout3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
