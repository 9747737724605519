/*
 * Lets a user pick library devices, dates and a daily time window, loads the matching measurements
 * into a chart, and builds a PDF report from the same selection. The selection popups fire
 * handlers that keep a list of SelectedMeasurements records, one for each selected device. LoadAll
 * clears earlier data from the Library and queues one background load per record. Each load reads
 * from the web service when logged in, or from the local database otherwise. A generation counter
 * and a lock let only the latest LoadAll's loads run, one at a time, and the Library's
 * measurements-added event counts finished devices so progress can reach 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ElreTec.Controller.Reporting;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using ElreTec.Model.Reporting;
using ElreTec.DebugTools;

namespace ElreTec.View
{
    public class LibrarySelect : UserControl
    {
        /// <summary>
        /// Every removal and load in this control passes this same request id to the Library.
        /// </summary>
        private const int libraryRequestId = 1;
        internal class ActiveDate
        {
            public string Device { get; set; }
            public DateTime Date { get; set; }
            public Measurement Measurement { get; set; }
            /// <summary>
            /// Created unsignaled, so a waiter blocks until Set is called, and each Set releases
            /// one waiter.
            /// </summary>
            public AutoResetEvent FinishedLoading = new AutoResetEvent(false);
        }
        /// <summary>
        /// Holds one device's selection: the measurement kind, the chosen dates, the daily time
        /// window, and the dates its data source reports as available.
        /// </summary>
        public class SelectedMeasurements
        {
            public SelectedMeasurements()
            {
                Dates = new List<DateTime>();
                // The default window starts at 00:00:01 (hours, minutes, seconds).
                TimeStart = new TimeSpan(0, 0, 1);
                // The default window ends at 23:59:59.999, the last millisecond of the day,
                // because this overload takes days first.
                TimeEnd = new TimeSpan(0, 23, 59, 59, 999);
            }
            public KnownLibraryDevice Device { get; set; }
            public Measurement Measurement { get; set; }
            public List<DateTime> Dates { get; set; }
            /// <summary>
            /// Filled when the device is selected, and merged across all records to feed the date
            /// picker.
            /// </summary>
            public List<DateTime> AvailableDates { get; set; }
            public TimeSpan TimeStart { get; set; }
            public TimeSpan TimeEnd { get; set; }
        }
        private IContainer components;
        private NoFlickerTableLayout noFlickerTableLayout2;
        private Label lblHeader;
        private Panel pnlSep2;
        private MenuDropDown mddDevices;
        private MenuDropDown mddDateStart;
        private MenuDropDown mddSelectTime;
        private LibraryChart libraryChart1;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private Button btnLoad;
        private Button btnReport;
        SelectDevices _selectDevices = new SelectDevices();
        DateSelect _selectStartDate = new DateSelect();
        TimeSelect _selectTime = new TimeSelect();
        List<SelectedMeasurements> _selectedMeasurements = new List<SelectedMeasurements>();
        /// <summary>
        /// Filled when a device is deselected or the chart asks for a reload; LoadAll empties it.
        /// </summary>
        List<KnownLibraryDevice> _unselectedDevices = new List<KnownLibraryDevice>();
        /// <summary>
        /// Dates the user turned off. On the next LoadAll, each one's data is removed for every
        /// selected device, and then the list is emptied.
        /// </summary>
        List<DateTime> _unselectedDates = new List<DateTime>();
        /// <summary>
        /// Starts at leq1min, the same value the designer gives the chart.
        /// </summary>
        Measurement _currentMeasurement = Measurement.leq1min;
        RealTimeData.ViewType _currentView = RealTimeData.ViewType.Continous;
        int _laeqMinutes = 1;
        FileSystemWatcher _fileWatcher = new FileSystemWatcher();
        /// <summary>
        /// LoadAll sets this to the number of records, and each Library measurements-added event
        /// counts it down.
        /// </summary>
        int deviceLoadingCount;
        /// <summary>
        /// The device loads run one at a time, and only those of the latest LoadAll start: a load
        /// of an earlier LoadAll (a slider step before) would else end last and replace the chart.
        /// </summary>
        readonly object _loadLock = new object();
        /// <summary>
        /// Example: LoadAll A sets this to 1 and queues its loads; LoadAll B sets it to 2. Any of
        /// A's loads still waiting on _loadLock then sees 2 ≠ 1 and does nothing.
        /// </summary>
        int _loadGeneration;
        /// <summary>
        /// A device (de)selection replaces _selectedMeasurements instead of changing it, so a load
        /// or handler walking the list meanwhile keeps the list it started with. The lock keeps two
        /// replacements from losing one.
        /// </summary>
        readonly object _selectionLock = new object();

        public LibrarySelect()
        {
            // The popups are attached to their drop-downs here, along with the handlers for
            // device, date, time and chart events.
            InitializeComponent();
            // Need this to prevent crash due to invoking on uncreated hwnd
            var dummy = libraryChart1.Handle;
            mddDevices.MenuPopup = _selectDevices;
            mddDateStart.MenuPopup = _selectStartDate;
            _selectStartDate.OnDateSelected += new DateSelect.DateSelected(_selectStartDate_OnDateSelected);
            _selectTime.OnTimeChanged += new TimeSelect.TimeSelectionChanged(_selectTime_OnTimeChanged);
            mddSelectTime.MenuPopup = _selectTime;
            mddDevices.OnMenuDropDownChange += OnMenuDropDownChange;
            mddDateStart.OnMenuDropDownChange += OnMenuDropDownChange;
            mddSelectTime.OnMenuDropDownChange += OnMenuDropDownChange;
            _selectDevices.OnDeviceSelected += new SelectDevices.DeviceSelected(_selectDevices_OnDeviceSelected);
            _selectDevices.OnDevicesSelected += new SelectDevices.DevicesSelected(_selectDevices_OnDevicesSelected);
            libraryChart1.OnLoadMeasurement += new LibraryChart.LoadMeasurement(libraryChart1_OnLoadMeasurement);
            libraryChart1.CurrentMeasurement = _currentMeasurement;
            // Loads run on pool threads, so their completion is observed through this static
            // Library event rather than through the tasks.
            Library.OnDeviceMeasurementsAdded += Library_OnDeviceMeasurementsAdded;
        }

        /// <summary>
        /// Returns true at the first non-empty measurement collection in any device. An exception
        /// during the scan is logged and treated as no data.
        /// </summary>
        private bool HasMeasurements()
        {
            try
            {
                foreach (var devices in Library.DevicesMeasurements)
                {
                    if (devices != null && devices.Measurements != null)
                    {
                        foreach (var measurements in devices.Measurements)
                        {
                            if (measurements.Count > 0) return true;
                        }
                    }
                }
            }
            catch (Exception ex){ DebugLog.Log(ex.Message); }
            return false;
        }

        void Library_OnDeviceMeasurementsAdded(int requestId, DeviceMeasurements d)
        {
            // The count goes down for every event, whatever its requestId. Example: two records
            // set it to 2; after two events it reaches 0, and progress goes to 100 if any data
            // exists.
            deviceLoadingCount--;
            if (deviceLoadingCount <= 0 && HasMeasurements())
            {
                ProgressIndicator.HandleProgress(100);
            }
        }

        /// <summary>
        /// Replaces the dates of every record with the given list and resets each record to the
        /// current measurement.
        /// </summary>
        private void AddDates(List<DateTime> dates)
        {
            foreach (var s in _selectedMeasurements)
            {
                s.Measurement = _currentMeasurement;
                s.Dates.Clear();
                s.Dates.AddRange(dates);
            }
        }
        private void LoadAll()
        {
            BaseColors.ClearHistory();
            // Counts days across all records, so 3 devices with 5 dates each give 15, which
            // exceeds 14.
            int dayCount = _selectedMeasurements.Sum(x => x.Dates.Count);
            if (dayCount > 14)
            {
                // Only these four measurement kinds ask for confirmation; other kinds load without
                // asking.
                if (_currentMeasurement == Measurement.leq1min || _currentMeasurement == Measurement.slowdBA || _currentMeasurement == Measurement.laeq1s || _currentMeasurement == Measurement.LCpeak)
                {
                    var dlg = new SEdialog();
                    dlg.Title = "Many days selected...";
                    dlg.Message = "Many days selected for the current measuruement. Loading data may take a while. Proceed?";
                    // Cancelling returns before the generation counter moves, so loads already
                    // queued by an earlier call stay valid.
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    dlg.Close();
                }
            }
            // Bumping the counter here invalidates every load from earlier calls that has not yet
            // entered the lock.
            int generation = Interlocked.Increment(ref _loadGeneration);
            ProgressIndicator.DescribeAction("");
            ProgressIndicator.HandleProgress(1);
            // Removes data for every known library device, not only the selected ones.
            foreach (var device in Library.LibraryDevices)
            {
                ProgressIndicator.DescribeAction("Removing " + device.Name);
                Library.RemoveDeviceMeasurements(libraryRequestId, device);
            }

            // Deselected devices need no removal of their own, because the loop above already
            // removed every library device's data.
            _unselectedDevices.Clear();
            foreach (var date in _unselectedDates)
            {
                ProgressIndicator.DescribeAction("Removing date " + date.ToShortDateString());
                foreach (var s in _selectedMeasurements)
                {
                    Library.RemoveDeviceMeasurements(libraryRequestId, s.Device, date);
                }
            }
            _unselectedDates.Clear();
            if (_selectedMeasurements.Count > 0)
            {
                ProgressIndicator.DescribeAction("Loading measurements...");
                ProgressIndicator.HandleProgress(10);
                // Set before any load is queued, so the events from these loads count down from
                // the record count.
                deviceLoadingCount = _selectedMeasurements.Count;
                foreach (var sel in _selectedMeasurements)
                {
                    // Since C# 5, each foreach iteration has its own sel, so each lambda captures
                    // its own record.
                    Action load = () =>
                    {
                        var measurements = new List<Measurement>();
                        // LCpeak and the four peak-count measurements are always requested, in
                        // addition to the selected kind.
                        measurements.Add(Measurement.LCpeak);
                        measurements.Add(Measurement.peaksAbove105);
                        measurements.Add(Measurement.peaksAbove110);
                        measurements.Add(Measurement.peaksAbove115);
                        measurements.Add(Measurement.peaksAbove120);

                        // Skips adding LCpeak a second time when it is itself the selected kind.
                        if (sel.Measurement != Measurement.LCpeak)
                        {
                            measurements.Add(sel.Measurement);
                        }
                        Library.RemoveDeviceMeasurements(libraryRequestId, sel.Device);
                        // Load measurements in a background thread to get a progress bar...
                        if (NoiseWebService.IsLoggedIn())
                        {
                            NoiseWebService.LoadMeasurements(libraryRequestId, sel.Device, sel.Dates, sel.TimeStart, sel.TimeEnd, measurements);
                        }
                        else
                        {
                            MeasurementDatabase.LoadMeasurements(libraryRequestId, sel.Device, sel.Dates, sel.TimeStart, sel.TimeEnd, measurements);
                        }
                    };
                    // Each load is its own pool task. The lock runs them one after another, and
                    // the generation check drops any task from a superseded LoadAll.
                    Task.Run(() =>
                    {
                        lock (_loadLock)
                            if (generation == _loadGeneration)
                                load();
                    });
                }
            }
            else
            {
                // With nothing selected, no load runs, so progress is completed immediately.
                ProgressIndicator.HandleProgress(100);
            }
        }

        void _selectDevices_OnDevicesSelected(List<KnownLibraryDevice> devices)
        {
            // LoadAll runs off the UI thread and loads whatever _selectedMeasurements holds when
            // it reads the list.
            Task.Run(() =>
            {
                LoadAll();
            });
        }
        public bool IsActive 
        { 
            get 
            {
                // Passes straight through to the chart.
                return libraryChart1.IsActive; 
            } 
            set 
            {
                libraryChart1.IsActive = value;
            } 
        }

        void libraryChart1_OnLoadMeasurement(RealTimeData.ViewType typeOfView, int laeqMinutes)
        {
            // The chart can raise this from another thread. Invoke re-runs the handler on the UI
            // thread so the fields and the chart are changed there.
            if (InvokeRequired)
            {
                Invoke(new LibraryChart.LoadMeasurement(libraryChart1_OnLoadMeasurement), typeOfView, laeqMinutes);
                return;
            }
            // The interval in minutes is turned into the measurement kind that every record will
            // use.
            _currentMeasurement = MeasurementFromInterval(laeqMinutes);
            _currentView = typeOfView;
            foreach (var s in _selectedMeasurements)
            {
                s.Measurement = _currentMeasurement;
            }
            _laeqMinutes = laeqMinutes;
            libraryChart1.CurrentMeasurement = _currentMeasurement;
            libraryChart1.ClearChart();
            // Add unselected devices so that they will be removed from the chart...
            _unselectedDevices.AddRange(_selectedMeasurements.Select(x => x.Device));
            // Here LoadAll runs on the UI thread, so its many-days dialog is shown from that
            // thread.
            LoadAll();
        }
        void _selectDevices_OnDeviceSelected(bool selected, KnownLibraryDevice dev)
        {
            // Work runs on a pool thread because the available-dates lookups below block.
            Task.Run(() =>
            {
                if (selected)
                {
                    ProgressIndicator.DescribeAction("Adding device...");
                    ProgressIndicator.HandleProgress(10);
                    // A device that is already selected keeps its record, which is refreshed with
                    // the current measurement, time window and dates.
                    if (_selectedMeasurements.Exists(x => x.Device == dev))
                    {
                        var m = _selectedMeasurements.Find(x => x.Device == dev);
                        if (NoiseWebService.IsLoggedIn())
                        {
                            // .Result blocks this pool thread until the web service task finishes.
                            m.AvailableDates = NoiseWebService.GetAvailableDates(m.Device.MeasPointId).Result;
                        }
                        else
                        {
                            m.AvailableDates = MeasurementDatabase.GetAvailableDates(m.Device.UniqueId);
                        }
                        m.Measurement = _currentMeasurement;
                        m.TimeStart = _selectTime.StartTime;
                        m.TimeEnd = _selectTime.EndTime;
                        // An empty date selection leaves the record's existing dates unchanged.
                        if (_selectStartDate.SelectedDates.Count > 0)
                        {
                            m.Dates.Clear();
                            m.Dates.AddRange(_selectStartDate.SelectedDates);
                        }
                    }
                    else
                    {
                        // laeq1s is replaced by the current measurement a few lines below.
                        var m = new SelectedMeasurements { Device = dev, Measurement = Measurement.laeq1s, Dates = new List<DateTime>() };
                        if (NoiseWebService.IsLoggedIn())
                        {
                            m.AvailableDates = NoiseWebService.GetAvailableDates(m.Device.MeasPointId).Result;
                        }
                        else
                        {
                            m.AvailableDates = MeasurementDatabase.GetAvailableDates(m.Device.UniqueId);
                        }
                        lock (_selectionLock)
                            _selectedMeasurements = new List<SelectedMeasurements>(_selectedMeasurements) { m };
                        m.Measurement = _currentMeasurement;
                        m.TimeStart = _selectTime.StartTime;
                        m.TimeEnd = _selectTime.EndTime;
                        if (_selectStartDate.SelectedDates.Count > 0)
                        {
                            m.Dates.AddRange(_selectStartDate.SelectedDates);
                        }
                        
                    }
                    ProgressIndicator.HandleProgress(100);

                }
                else
                {
                    // Deselecting swaps in a copy of the list without the device's record.
                    if (_selectedMeasurements != null && _selectedMeasurements.Count > 0)
                    {
                        if (_selectedMeasurements.Exists(x => x.Device == dev))
                        {
                            var m = _selectedMeasurements.Find(x => x.Device == dev);
                            lock (_selectionLock)
                                _selectedMeasurements = _selectedMeasurements.Where(x => x != m).ToList();
                        }
                    }
                    // The device is added here whether or not a record was found for it.
                    _unselectedDevices.Add(dev);
                }
                if (_selectedMeasurements.Count > 0)
                {
                    // The highlight is only turned off here; this handler never turns it back on.
                    mddDevices.Highlight = false;
                }
                // update date list
                _selectStartDate.AvailableDates.Clear();
                foreach (var m in _selectedMeasurements)
                {
                    _selectStartDate.AvailableDates.AddRange(m.AvailableDates);
                }
                // Distinct drops dates shared by several devices: A with {1, 2} and B with {2, 3}
                // give {1, 2, 3}.
                _selectStartDate.AvailableDates = _selectStartDate.AvailableDates.Distinct().ToList();
                // Falls back to now when no device reports any dates; otherwise the latest
                // available date is used.
                DateTime end = DateTime.Now;
                if (_selectStartDate.AvailableDates.Count > 0)
                {
                    end = _selectStartDate.AvailableDates.Max();
                }
                _selectStartDate.ResetSelected(end, false);
            }); // End task
        }
        void _selectStartDate_OnDateSelected(DateTime date, bool userSelected)
        {
            // A selected date is added to every record at most once. A deselected date is removed
            // from each record and queued for removal from the Library on the next LoadAll.
            if (userSelected)
            {
                foreach (var m in _selectedMeasurements)
                {
                    m.Measurement = _currentMeasurement;
                    if (!m.Dates.Contains(date))
                    {
                        m.Dates.Add(date);
                    }
                }
            }
            else
            {
                _unselectedDates.Add(date);
                foreach (var m in _selectedMeasurements)
                {
                    m.Dates.Remove(date);
                }
            }
        }

        void _selectTime_OnTimeChanged(TimeSpan start, TimeSpan end)
        {
            // Every record takes the picker's StartTime and EndTime properties, not the parameters
            // passed in.
            foreach (var m in _selectedMeasurements)
            {
                m.Measurement = _currentMeasurement;
                m.TimeStart = _selectTime.StartTime;
                m.TimeEnd = _selectTime.EndTime;
            }
            // The backslash escapes the colon in the TimeSpan custom format, giving a title such
            // as 07:00-19:30.
            mddSelectTime.Title = start.ToString("hh\\:mm") + "-" + end.ToString("hh\\:mm");
        }

        private void OnMenuDropDownChange(object sender, object collapsed)
        {
        }

        private void libraryChart1_Load(object sender, EventArgs e)
        {

        }

        private void LibrarySelect_MouseEnter(object sender, EventArgs e)
        {
            
        }

        private void LibrarySelect_Load(object sender, EventArgs e)
        {

        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Only the first record decides whether anything loads and what range is set, even
            // when other records have dates.
            if (_selectedMeasurements.Count() == 0) return;
            if (_selectedMeasurements.ElementAt(0).Dates.Count() > 0)
            {
                // Sorts in place, so dates 3rd, 1st, 2nd give a start of the 1st and an end of the
                // 3rd.
                _selectedMeasurements.ElementAt(0).Dates.Sort();
                SelectedRange.start = _selectedMeasurements.ElementAt(0).Dates.ElementAt(0);
                SelectedRange.end = _selectedMeasurements.ElementAt(0).Dates.Last();
                SelectedRange.timeStart = _selectedMeasurements.ElementAt(0).TimeStart;
                SelectedRange.timeEnd = _selectedMeasurements.ElementAt(0).TimeEnd;
                SelectedRange.device = _selectedMeasurements.ElementAt(0).Device;
                libraryChart1.ClearChart();
                LoadAll();
                // The report button starts disabled and is enabled only after a load from here.
                btnReport.Enabled = true;
            }
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            try
            {
                var repGen = new ReportGeneratorSimple();
                var pr = new PeriodicReport();
                // Select all devices!
                pr.Devices = (from x in _selectedMeasurements
                              select x.Device).Distinct().ToList();
                // Uses the earliest window start and the latest window end across all records.
                pr.MeasurementsFrom = (from o in _selectedMeasurements
                                       select o.TimeStart).Min();
                pr.MeasurementsTo = (from o in _selectedMeasurements
                                     select o.TimeEnd).Max();

                // Example: dates on the 2nd and 5th with an 08:00–18:00 window give the 2nd 08:00
                // to the 5th 18:00. With no dates, Min throws, and the catch below reports the
                // error.
                pr.StartTime = (from x in _selectedMeasurements from y in x.Dates select y).Min().Date;
                pr.StartTime = pr.StartTime.Add(pr.MeasurementsFrom);
                pr.EndTime = (from x in _selectedMeasurements from y in x.Dates select y).Max().Date;
                pr.EndTime = pr.EndTime.Add(pr.MeasurementsTo);

                pr.Path = CommonProgramDir;
                // Underscores in the format are swapped for colons afterwards, giving a title time
                // such as 14:05:09.
                pr.Title = "Alnotor report " + DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss").Replace('_', ':');
                // Colons and the date's slashes (a culture's separator) are replaced because file
                // names cannot contain them.
                pr.Filename = "Alnotor report " + DateTime.Now.ToString().Replace(':', '-').Replace('/', '-') + ".pdf";
                pr.Id = Guid.NewGuid();
                pr.LowerLimit = 60;
                pr.UpperLimit = 80;
                // The report has one device-summary section covering leq1min and LCpeak.
                ReportSection cs = new ReportSection { Measurements = new List<Measurement> { Measurement.leq1min, Measurement.LCpeak }, Type = SectionType.DeviceSummary };
                pr.Sections.Add(cs);
                repGen.ReportGenerator = pr;
                // The PDF is created only after the user confirms the report settings in the
                // dialog.
                if (repGen.ShowDialog() == DialogResult.OK)
                {
                    var pdf = new PdfCreator();
                    // Generation runs on a pool thread, and its errors are reported through
                    // ProgressIndicator rather than the outer catch.
                    Task.Run(() =>
                    {
                        ProgressIndicator.DescribeAction("Creating report...");
                        ProgressIndicator.HandleProgress(1);
                        try
                        {
                            pdf.GenerateReport(pr, ProgressIndicator.DescribeAction, false, false);
                            ProgressIndicator.HandleProgress(100);
                            // Opens the finished PDF with the application the desktop associates
                            // with it.
                            Controller.Helpers.OpenInDefaultProgram(pr.FullPath);
                        }
                        catch (Exception ex)
                        {
                            ProgressIndicator.HandleError(ex.Message);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                ProgressIndicator.HandleError(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Only the designer container is disposed here.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a header table, then a four-column row holding three drop-downs and the Show
        /// button, a separator, and the chart spanning all columns. The report button sits
        /// top-right outside the table.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(LibrarySelect));
            this.btnReport = new Button();
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.mddDevices = new MenuDropDown();
            this.libraryChart1 = new LibraryChart();
            this.mddDateStart = new MenuDropDown();
            this.pnlSep2 = new Panel();
            this.mddSelectTime = new MenuDropDown();
            this.btnLoad = new Button();
            this.noFlickerTableLayout2 = new NoFlickerTableLayout();
            this.lblHeader = new Label();
            this.noFlickerTableLayout1.SuspendLayout();
            this.noFlickerTableLayout2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnReport
            // 
            this.btnReport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnReport.BackgroundImage = Properties.Resources.report;
            this.btnReport.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnReport.Enabled = false;
            this.btnReport.FlatAppearance.MouseDownBackColor = Color.FromArgb(128, 255, 128);
            this.btnReport.FlatAppearance.MouseOverBackColor = Color.FromArgb(192, 255, 192);
            this.btnReport.FlatStyle = FlatStyle.Flat;
            this.btnReport.Location = new Point(1002, 10);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new Size(45, 54);
            this.btnReport.TabIndex = 25;
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new EventHandler(this.btnReport_Click);
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.noFlickerTableLayout1.ColumnCount = 4;
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 205F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 205F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout1.Controls.Add(this.mddDevices, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.libraryChart1, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.mddDateStart, 1, 0);
            this.noFlickerTableLayout1.Controls.Add(this.pnlSep2, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.mddSelectTime, 2, 0);
            this.noFlickerTableLayout1.Controls.Add(this.btnLoad, 3, 0);
            this.noFlickerTableLayout1.Location = new Point(0, 45);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 4;
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 2F));
            this.noFlickerTableLayout1.Size = new Size(1055, 606);
            this.noFlickerTableLayout1.TabIndex = 24;
            // 
            // mddDevices
            // 
            this.mddDevices.BackColor = Color.Transparent;
            this.mddDevices.BackgroundImageLayout = ImageLayout.Stretch;
            this.mddDevices.BorderWhenExpanded = false;
            this.mddDevices.ButtonFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mddDevices.ButtonFrame = true;
            this.mddDevices.ButtonImage = null;
            this.mddDevices.ButtonSelectedColor = Color.Black;
            this.mddDevices.ButtonUnselectedColor = Color.Black;
            this.mddDevices.ButtonWidth = 165;
            this.mddDevices.HeaderVisible = true;
            this.mddDevices.HelpText = "Select which devices to show here";
            this.mddDevices.HideIcon = Properties.Resources.up_black;
            this.mddDevices.Highlight = true;
            this.mddDevices.IconAlignment = ContentAlignment.MiddleRight;
            this.mddDevices.IsPopup = false;
            this.mddDevices.Location = new Point(30, 3);
            this.mddDevices.Margin = new Padding(30, 3, 3, 3);
            this.mddDevices.MaxHeight = 500;
            this.mddDevices.MenuControl = null;
            this.mddDevices.MenuPadding = new Padding(10, 0, 0, 0);
            this.mddDevices.MenuPopup = null;
            this.mddDevices.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            this.mddDevices.Name = "mddDevices";
            this.mddDevices.ShowIcon = Properties.Resources.down_black;
            this.mddDevices.Size = new Size(167, 37);
            this.mddDevices.TabIndex = 1;
            this.mddDevices.Tag = "libSelect";
            this.mddDevices.Title = "Select device(s)";
            this.mddDevices.Underline = false;
            // 
            // libraryChart1
            // 
            this.libraryChart1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.libraryChart1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.libraryChart1.BackColor = Color.White;
            this.libraryChart1.BackgroundImage = ((Image)(resources.GetObject("libraryChart1.BackgroundImage")));
            this.libraryChart1.BackgroundImageLayout = ImageLayout.Center;
            this.noFlickerTableLayout1.SetColumnSpan(this.libraryChart1, 4);
            this.libraryChart1.CurrentMeasurement = Measurement.leq1min;
            this.libraryChart1.IsActive = false;
            this.libraryChart1.LeqSliderValue = 1;
            this.libraryChart1.Location = new Point(0, 63);
            this.libraryChart1.Margin = new Padding(0);
            this.libraryChart1.Name = "libraryChart1";
            this.libraryChart1.Size = new Size(1077, 541);
            this.libraryChart1.TabIndex = 23;
            // 
            // mddDateStart
            // 
            this.mddDateStart.BackColor = Color.Transparent;
            this.mddDateStart.BorderWhenExpanded = false;
            this.mddDateStart.ButtonFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mddDateStart.ButtonFrame = true;
            this.mddDateStart.ButtonImage = null;
            this.mddDateStart.ButtonSelectedColor = Color.Black;
            this.mddDateStart.ButtonUnselectedColor = Color.Black;
            this.mddDateStart.ButtonWidth = 165;
            this.mddDateStart.HeaderVisible = true;
            this.mddDateStart.HelpText = "Select dates to show here";
            this.mddDateStart.HideIcon = Properties.Resources.up_black;
            this.mddDateStart.Highlight = false;
            this.mddDateStart.IconAlignment = ContentAlignment.MiddleRight;
            this.mddDateStart.IsPopup = false;
            this.mddDateStart.Location = new Point(208, 3);
            this.mddDateStart.MaxHeight = 500;
            this.mddDateStart.MenuControl = null;
            this.mddDateStart.MenuPadding = new Padding(10, 0, 0, 0);
            this.mddDateStart.MenuPopup = null;
            this.mddDateStart.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            this.mddDateStart.Name = "mddDateStart";
            this.mddDateStart.ShowIcon = Properties.Resources.down_black;
            this.mddDateStart.Size = new Size(174, 37);
            this.mddDateStart.TabIndex = 4;
            this.mddDateStart.Tag = "libSelect";
            this.mddDateStart.Title = "Select date";
            this.mddDateStart.Underline = false;
            // 
            // pnlSep2
            // 
            this.pnlSep2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlSep2.BackColor = Color.FromArgb(58, 69, 76);
            this.noFlickerTableLayout1.SetColumnSpan(this.pnlSep2, 4);
            this.pnlSep2.Location = new Point(30, 43);
            this.pnlSep2.Margin = new Padding(30, 0, 30, 0);
            this.pnlSep2.Name = "pnlSep2";
            this.pnlSep2.Size = new Size(1017, 3);
            this.pnlSep2.TabIndex = 22;
            // 
            // mddSelectTime
            // 
            this.mddSelectTime.BackColor = Color.Transparent;
            this.mddSelectTime.BorderWhenExpanded = false;
            this.mddSelectTime.ButtonFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mddSelectTime.ButtonFrame = true;
            this.mddSelectTime.ButtonImage = null;
            this.mddSelectTime.ButtonSelectedColor = Color.Black;
            this.mddSelectTime.ButtonUnselectedColor = Color.Black;
            this.mddSelectTime.ButtonWidth = 165;
            this.mddSelectTime.HeaderVisible = true;
            this.mddSelectTime.HelpText = "Select the time interval of measurements here";
            this.mddSelectTime.HideIcon = Properties.Resources.up_black;
            this.mddSelectTime.Highlight = false;
            this.mddSelectTime.IconAlignment = ContentAlignment.MiddleRight;
            this.mddSelectTime.IsPopup = false;
            this.mddSelectTime.Location = new Point(388, 3);
            this.mddSelectTime.MaxHeight = 500;
            this.mddSelectTime.MenuControl = null;
            this.mddSelectTime.MenuPadding = new Padding(0);
            this.mddSelectTime.MenuPopup = null;
            this.mddSelectTime.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            this.mddSelectTime.Name = "mddSelectTime";
            this.mddSelectTime.ShowIcon = Properties.Resources.down_black;
            this.mddSelectTime.Size = new Size(167, 37);
            this.mddSelectTime.TabIndex = 6;
            this.mddSelectTime.Tag = "libSelect";
            this.mddSelectTime.Title = "Select time";
            this.mddSelectTime.Underline = false;
            // 
            // btnLoad
            // 
            this.btnLoad.FlatStyle = FlatStyle.Flat;
            this.btnLoad.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnLoad.Image = Properties.Resources.right;
            this.btnLoad.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnLoad.Location = new Point(593, 3);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new Size(123, 37);
            this.btnLoad.TabIndex = 25;
            this.btnLoad.Text = "Show...";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new EventHandler(this.btnLoad_Click);
            // 
            // noFlickerTableLayout2
            // 
            this.noFlickerTableLayout2.ColumnCount = 2;
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 71.81208F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 28.18792F));
            this.noFlickerTableLayout2.Controls.Add(this.lblHeader, 0, 0);
            this.noFlickerTableLayout2.Location = new Point(0, 0);
            this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
            this.noFlickerTableLayout2.RowCount = 1;
            this.noFlickerTableLayout2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.noFlickerTableLayout2.Size = new Size(447, 42);
            this.noFlickerTableLayout2.TabIndex = 0;
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = Color.Transparent;
            this.lblHeader.Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblHeader.Location = new Point(25, 0);
            this.lblHeader.Margin = new Padding(25, 0, 0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(295, 42);
            this.lblHeader.TabIndex = 18;
            this.lblHeader.Text = "Library";
            this.lblHeader.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LibrarySelect
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.btnReport);
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Controls.Add(this.noFlickerTableLayout2);
            this.DoubleBuffered = true;
            this.Name = "LibrarySelect";
            this.Size = new Size(1061, 654);
            this.Load += new EventHandler(this.LibrarySelect_Load);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout2.ResumeLayout(false);
            this.noFlickerTableLayout2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
