/*
 * Edits one PeriodicReport in a borderless Windows Forms dialog. The ReportGenerator setter copies
 * the report into the controls. Each section check box adds or removes its ReportSection in the
 * report's Sections list as soon as it changes. btnOk_Click validates the input, writes the title,
 * schedule, recipients, devices, measurement and limits back into the same object, and closes with
 * DialogResult.OK. The shared state is _periodicReport, the measurement and three limits chosen
 * through NoiseLimitsDialog, and _originTime, the fixed day on which every stored time of day is
 * built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using ElreTec.Model.Reporting;
using ElreTec.Properties;

namespace ElreTec.View
{
    /// <summary>
    /// A caller assigns ReportGenerator after construction and reads it back once the dialog
    /// returns OK. Cancel comes from btnClose or btnDontAdd. Section edits are made on the assigned
    /// object as the boxes change, not only when OK is pressed.
    /// </summary>
    public class ReportGeneratorDialog : Form
    {
        /// <summary>
        /// These are the Win32 non-client left-button-down message and the caption hit-test code.
        /// ReportDialog_MouseDown sends them so the borderless form can be dragged like a title
        /// bar.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,
            int Msg, int wParam, int lParam);

        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// The setter keeps a reference to the given report rather than a copy, so every later edit
        /// in this dialog changes the caller's object. A null value is stored but leaves the
        /// controls as they are.
        /// </summary>
        public PeriodicReport ReportGenerator
        {
            get => _periodicReport;
            set
            {
                _periodicReport = value;
                if (_periodicReport != null)
                {
                    try
                    {
                        txtName.Text = _periodicReport.Title;
                        // Each box is cleared first so that only the sections present in this
                        // report end up ticked. Unticking a box that was ticked fires its handler,
                        // and that handler removes sections of that type.
                        chkHours.Checked = chkDeviceAverage.Checked = chkDay.Checked = chkChart.Checked = chkDailyCharts.Checked = chkLden.Checked = false;
                        // Ticking a box whose section already exists makes its handler return
                        // early, so Sections is not changed while this loop enumerates it.
                        foreach (var section in _periodicReport.Sections)
                        {
                            switch (section.Type)
                            {
                                case SectionType.DeviceSummary:
                                    chkDeviceAverage.Checked = true;
                                    // First() throws on an empty Measurements list, which is
                                    // caught below. If the report has both a DeviceSummary and a
                                    // LineChart section, the one that comes later sets
                                    // _measurement.
                                    _measurement = section.Measurements.First();
                                    break;
                                case SectionType.LineChart:
                                    chkChart.Checked = true;
                                    _measurement = section.Measurements.First();
                                    break;
                                case SectionType.DayColumns:
                                    chkDay.Checked = true;
                                    break;
                                case SectionType.HourColumns:
                                    chkHours.Checked = true;
                                    break;
                                case SectionType.DailyLineChart:
                                    chkDailyCharts.Checked = true;
                                    break;
                                case SectionType.Lden:
                                    chkLden.Checked = true;
                                    break;
                            }
                        }

                        // The two radio buttons share a container, so only one stays checked. When
                        // rdbDay becomes checked, its handler unticks chkDay, and that removes any
                        // DayColumns section.
                        rdbDay.Checked = _periodicReport.GenerateInterval == PeriodicReport.Interval.Day;
                        rdbWeek.Checked = _periodicReport.GenerateInterval == PeriodicReport.Interval.Week;
                        // dtpStart keeps the full stored date. btnOk_Click later reads only its
                        // hour and minute.
                        dtpStart.Value = _periodicReport.GenerateTime;
                        if (_periodicReport.GenerateInterval == PeriodicReport.Interval.Week)
                            cmbDay.SelectedIndex = IndexInDaySelector(_periodicReport.GenerateTime);

                        // Only the time-of-day parts of the stored span are used, placed on
                        // _originTime. A Days component in MeasurementsFrom is dropped.
                        dtpFrom.Value = new DateTime(_originTime.Year, _originTime.Month, _originTime.Day, 
                            _periodicReport.MeasurementsFrom.Hours, _periodicReport.MeasurementsFrom.Minutes,
                            _periodicReport.MeasurementsFrom.Seconds);
                        if (_periodicReport.GenerateInterval == PeriodicReport.Interval.Week)
                            cmbFromDay.SelectedIndex = IndexInDaySelector(_periodicReport.StartTime);

                        dtpTo.Value = new DateTime(_originTime.Year, _originTime.Month, _originTime.Day,
                            _periodicReport.MeasurementsTo.Hours, _periodicReport.MeasurementsTo.Minutes,
                            _periodicReport.MeasurementsTo.Seconds);
                        if (_periodicReport.GenerateInterval == PeriodicReport.Interval.Week)
                            cmbToDay.SelectedIndex = IndexInDaySelector(_periodicReport.EndTime);

                        // A missing list is replaced on the report object itself, so later code
                        // can iterate it without a null check.
                        if (_periodicReport.Emails == null)
                            _periodicReport.Emails = new List<string>();

                        // Each address becomes one row. Rows are appended to whatever the grid
                        // already holds.
                        foreach (var trDevice in _periodicReport.Emails)
                            dataGridView1.Rows.Add(trDevice);

                        if (_periodicReport.Devices == null)
                            _periodicReport.Devices = new List<KnownLibraryDevice>();
                        // For each saved device, the grid row whose UniqueId cell matches gets its
                        // Include cell ticked. A saved device that is no longer listed has no row
                        // and is silently left out.
                        foreach (KnownDevice dev in _periodicReport.Devices)
                        {
                            foreach (DataGridViewRow myDeviceRow in dataGridView2.Rows)
                            {
                                if (myDeviceRow.Cells[2].Value != null)
                                {
                                    string uniqueID = (string) myDeviceRow.Cells[2].Value;
                                    if (uniqueID == dev.UniqueId)
                                    {
                                        myDeviceRow.Cells[0].Value = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Out-of-range limits are replaced with defaults. For example, Lower 20
                        // and Upper 40 become Lower 50 and Upper 60, because the second check
                        // compares against the new lower value.
                        if (_periodicReport.LowerLimit < 30)
                            _periodicReport.LowerLimit = 50;
                        if (_periodicReport.UpperLimit < _periodicReport.LowerLimit)
                            _periodicReport.UpperLimit = _periodicReport.LowerLimit + 10;

                        // The yellow and red limits map to LowerLimit and UpperLimit. Green is
                        // always reset to 0 here and is never written back.
                        _greenLimit = 0;
                        _yellowLimit = _periodicReport.LowerLimit;
                        _redLimit = _periodicReport.UpperLimit;
                        // The grid is repainted so the Include ticks set above show up.
                        dataGridView2.Invalidate();
                    }
                    catch (Exception e)
                    {
                        // Any failure while loading, such as an empty measurement list, stops the
                        // loading at that step. It shows only the message and leaves the controls
                        // partly filled.
                        MessageBox.Show(e.Message, "Could not read report generator data");
                    }
                }
            }
        }

        /// <summary>
        /// This maps DayOfWeek, where Sunday is 0, onto the Monday-first day combo boxes. Monday
        /// (1) gives 0, Saturday (6) gives 5, and Sunday gives -1, which becomes 6.
        /// </summary>
        private int IndexInDaySelector(DateTime date)
        {
            var inx = (int)date.DayOfWeek - 1;
            if (inx<0)
                inx = 6;
            return inx;
        }

        /// <summary>
        /// This is the reference day for all stored schedule times. Only the time of day is
        /// meaningful, plus a day offset for weekly reports.
        /// </summary>
        private DateTime _originTime = new DateTime(2016, 8, 1, 0, 0, 0);
        PeriodicReport _periodicReport = new PeriodicReport();
        /// <summary>
        /// This is the measurement for the DeviceSummary and LineChart sections. It comes from a
        /// loaded report or from NoiseLimitsDialog, and btnOk_Click writes it into those sections.
        /// </summary>
        private Measurement _measurement = Measurement.leq1min;
        /// <summary>
        /// This is the backing list for the device grid. Its rows are bound to these objects.
        /// </summary>
        private List<ReportDevice> _reportDevices = new List<ReportDevice>();

        public ReportGeneratorDialog()
        {
            InitializeComponent();

            // The limit-editing buttons stay disabled until their check boxes are ticked.
            // checkBox1_CheckedChanged and checkBox2_CheckedChanged toggle them.
            btnConfigLden.Enabled = false;
            btnConfigDailyCharts.Enabled = false;

            _reportDevices.Clear();
            // Only devices that the Controller library knows are listed, and wireless receivers
            // are skipped. USB-connected and other devices are listed alike.
            foreach (KnownLibraryDevice knownDevice in Model.Library.LibraryDevices)
            {
                if (!Controller.Library.ExistsInKnownDevices(knownDevice) || knownDevice.Variant == Model.LevelMeter.MountingVariant.WirelessReceiver) continue;

                if (knownDevice.ConnectedOnUsb)
                {
                    var reportDev = new ReportDevice
                    {
                        Include = false,
                        Name = knownDevice.Name,
                        UniqueId = knownDevice.UniqueId
                    };
                    // A UniqueId seen once already is skipped, so each device appears in the grid
                    // at most once.
                    if (_reportDevices.Exists(x => x.UniqueId == reportDev.UniqueId)) continue;
                    _reportDevices.Add(reportDev);
                }
                else
                {
                    var reportDev = new ReportDevice
                    {
                        Include = false,
                        Name = knownDevice.Name,
                        UniqueId = knownDevice.UniqueId
                    };
                    if (_reportDevices.Exists(x => x.UniqueId == reportDev.UniqueId)) continue;
                    _reportDevices.Add(reportDev);
                }
            }
            // Columns are generated from the ReportDevice properties. The setter and btnOk_Click
            // read Cells[0] as Include and Cells[2] as UniqueId, so reordering those properties
            // changes the indices. Bound through a BindingList, since Mono makes the cells of a
            // plain list read-only, so that the Include boxes could not be ticked; Mono's automatic
            // column sizing fails on rebinding a BindingList, so the columns are sized by the
            // calls here and in DataBindingComplete only.
            dataGridView2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dataGridView2.DataSource = new BindingList<ReportDevice>(_reportDevices) { AllowNew = false };
            dataGridView2.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);

            // Checking rdbDay fires its handler, which hides the weekday selectors and disables
            // chkDay. The pickers get default times; only their hour and minute are ever read.
            rdbDay.Checked = true;
            dtpFrom.Value = new DateTime(2016, 1, 1, 8, 0, 0);
            dtpTo.Value = new DateTime(2016, 1, 1, 16, 0, 0);
            dtpStart.Value = new DateTime(2016, 1, 1, 16, 1, 0);
        }

        /// <summary>
        /// Each grid row is one of these objects. Ticking Include writes straight to the instance
        /// in _reportDevices, and btnOk_Click reads it back through DataBoundItem.
        /// </summary>
        public class ReportDevice
        {
            public bool Include { get; set; }
            public string Name { get; set; }
            public string UniqueId { get; set; }
        }

        /// <summary>
        /// The form has no system border, so it draws its own: a 1-pixel gray rectangle just inside
        /// a 2-pixel light gray outer one. Both pens are disposed after drawing.
        /// </summary>
        private void ReportDialog_Paint(object sender, PaintEventArgs e)
        {
            var b = new Pen(Color.Gray, 1);
            e.Graphics.DrawRectangle(b, 1, 1, Width - 4, Height - 4);
            var bhMainBorder = new Pen(Color.LightGray, 2);
            e.Graphics.DrawRectangle(bhMainBorder, 0, 0, Width - 1, Height - 1);
            bhMainBorder.Dispose();
            b.Dispose();
        }

        /// <summary>
        /// Daily reports have no weekday choice and no day-column chart. Unticking chkDay also
        /// removes any DayColumns section through that box's handler.
        /// </summary>
        private void rdbDay_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbDay.Checked)
            {
                cmbDay.Visible = false;
                cmbToDay.Visible = false;
                cmbFromDay.Visible = false;
                chkDay.Enabled = false;
                chkDay.Checked = false;
            }
        }

        /// <summary>
        /// This shows the weekday selectors again and re-enables chkDay, but it does not tick
        /// chkDay.
        /// </summary>
        private void rdbWeek_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbWeek.Checked)
            {
                cmbDay.Visible = true;
                cmbToDay.Visible = true;
                cmbFromDay.Visible = true;
                chkDay.Enabled = true;
            }
        }

        private void rdbWeek_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Releasing mouse capture and sending a caption click hands the drag to the window
        /// manager. This lets the user move the borderless form from any empty area.
        /// </summary>
        private void ReportDialog_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
        /// <summary>
        /// This has the same effect as btnDontAdd. Edits already made to Sections by the check
        /// boxes stay on the report.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// This rebuilds the four sections whose boxes are ticked, removing that type first so each
        /// type appears once. Sections of unticked types are left in place.
        /// </summary>
        private void AddReportSections(PeriodicReport reportToAddTo)
        {
            if (reportToAddTo.Sections == null)
                reportToAddTo.Sections = new List<ReportSection>();

            // The span picks the measurement resolution. For 08:00 to 16:00:01 the span is just
            // over 8 hours, giving leq1min. Over 24 hours gives leq60min, and 1 hour or less keeps
            // laeq1s. An overnight window gives a negative span and also keeps laeq1s.
            TimeSpan diffTime = reportToAddTo.MeasurementsTo - reportToAddTo.MeasurementsFrom;

            if (chkDeviceAverage.Checked)
            {
                reportToAddTo.Sections.RemoveAll(x => x.Type == SectionType.DeviceSummary);
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.laeq1s, Measurement.LCpeak },
                    Type = SectionType.DeviceSummary
                };
                if(diffTime.TotalHours > 24)
                    rep.Measurements = new List<Measurement> { Measurement.leq60min, Measurement.LCpeak };
                else if (diffTime.TotalHours > 1)
                    rep.Measurements = new List<Measurement> { Measurement.leq1min, Measurement.LCpeak };
                reportToAddTo.Sections.Add(rep);
            }
            if (chkChart.Checked)
            {
                reportToAddTo.Sections.RemoveAll(x => x.Type == SectionType.LineChart);
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.laeq1s },
                    Type = SectionType.LineChart
                };
                if (diffTime.TotalHours > 24)
                    rep.Measurements = new List<Measurement> { Measurement.leq60min };
                else if (diffTime.TotalHours > 1)
                    rep.Measurements = new List<Measurement> { Measurement.leq1min };
                reportToAddTo.Sections.Add(rep);
            }
            if (chkHours.Checked)
            {
                reportToAddTo.Sections.RemoveAll(x => x.Type == SectionType.HourColumns);
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.leq60min },
                    Type = SectionType.HourColumns
                };
                reportToAddTo.Sections.Add(rep);
            }
            if (chkDay.Checked)
            {
                reportToAddTo.Sections.RemoveAll(x => x.Type == SectionType.DayColumns);
                ReportSection rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.laeq1s },
                    Type = SectionType.DayColumns
                };
                if (diffTime.TotalHours > 24)
                    rep.Measurements = new List<Measurement> { Measurement.leq60min };
                else if (diffTime.TotalHours > 1)
                    rep.Measurements = new List<Measurement> { Measurement.leq1min };
                reportToAddTo.Sections.Add(rep);
            }
        }

        /// <summary>
        /// The fields are written into _periodicReport in order before validation. An invalid email
        /// returns with the title and schedule already updated and the dialog still open. Any
        /// exception shows its message and also keeps the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                _periodicReport.Title = txtName.Text;
                // The report file name comes from the title, passed through Helpers.LegalFilename,
                // with ".pdf" appended.
                _periodicReport.Filename = Helpers.LegalFilename(_periodicReport.Title) + ".pdf";
                _periodicReport.Path = Model.Common.CommonGeneratedReportsDir;

                if (rdbDay.Checked)
                    _periodicReport.GenerateInterval = PeriodicReport.Interval.Day;
                else if (rdbWeek.Checked)
                    _periodicReport.GenerateInterval = PeriodicReport.Interval.Week;

                // The generation time is the chosen hour and minute on _originTime, with seconds
                // cleared.
                _periodicReport.GenerateTime = new DateTime(_originTime.Year, _originTime.Month, _originTime.Day,
                    dtpStart.Value.Hour, dtpStart.Value.Minute, 0);
                // For weekly reports the chosen weekday is added as a day offset; Wednesday (index
                // 2) lands two days after _originTime. With no day selected, SelectedIndex is -1
                // and the time moves one day earlier. The setter recovers the index from the
                // stored date's day of week.
                if (_periodicReport.GenerateInterval == PeriodicReport.Interval.Week)
                    _periodicReport.GenerateTime = _periodicReport.GenerateTime.AddDays(cmbDay.SelectedIndex);

                _periodicReport.MeasurementsFrom = new TimeSpan(dtpFrom.Value.Hour, dtpFrom.Value.Minute, 0);
                _periodicReport.StartTime = new DateTime(_originTime.Year, _originTime.Month, _originTime.Day).Add(_periodicReport.MeasurementsFrom);
                if (_periodicReport.GenerateInterval == PeriodicReport.Interval.Week)
                    _periodicReport.StartTime = _periodicReport.StartTime.AddDays(cmbFromDay.SelectedIndex);

                // The end carries one extra second, so a picker showing 16:00 is stored as
                // 16:00:01.
                _periodicReport.MeasurementsTo = new TimeSpan(dtpTo.Value.Hour, dtpTo.Value.Minute, 1);
                _periodicReport.EndTime = new DateTime(_originTime.Year, _originTime.Month, _originTime.Day).Add(_periodicReport.MeasurementsTo);
                if (_periodicReport.GenerateInterval == PeriodicReport.Interval.Week)
                    _periodicReport.EndTime = _periodicReport.EndTime.AddDays(cmbToDay.SelectedIndex);

                // The list is rebuilt from the grid. Blank rows, including the grid's new-entry
                // row, are skipped.
                _periodicReport.Emails = new List<string>();
                foreach (DataGridViewRow myEmailRow in dataGridView1.Rows)
                {
                    var emailAddress = (string) myEmailRow.Cells[0].Value;
                    if (!string.IsNullOrEmpty(emailAddress))
                    {
                        // The first address that fails Helpers.IsValidEmail stops the save. The
                        // user must correct it before OK can succeed.
                        if (!Helpers.IsValidEmail(emailAddress))
                        {
                            MessageBox.Show("Email address: " + emailAddress + " does not seem to be valid. Please correct before continuing", "Invalid email");
                            return;
                        }
                        _periodicReport.Emails.Add(emailAddress);
                    }
                }

                // Rows with a null Include cell are skipped. Ticked rows are matched back to the
                // library by UniqueId.
                _periodicReport.Devices = new List<KnownLibraryDevice>();
                foreach (DataGridViewRow myDeviceRow in dataGridView2.Rows)
                {
                    if (myDeviceRow.Cells != null && myDeviceRow.Cells[0].Value != null)
                    {
                        var dev = (ReportDevice)myDeviceRow.DataBoundItem;
                        var include = dev.Include;
                        if (include)
                        {
                            // First throws if no library device has that UniqueId. The outer catch
                            // then shows the error and the dialog stays open.
                            _periodicReport.Devices.Add(Model.Library.LibraryDevices.First(x => x.UniqueId == dev.UniqueId));
                        }
                    }
                }

                // Only DeviceSummary and LineChart sections take the chosen measurement, and only
                // in slot 0. The LCpeak entry of a summary is kept, and other section types are
                // left untouched.
                foreach (ReportSection section in _periodicReport.Sections)
                {
                    switch (section.Type)
                    {
                        case SectionType.DeviceSummary: 
                            section.Measurements[0] = _measurement;
                            break;
                        case SectionType.LineChart:
                            section.Measurements[0] = _measurement;
                            break;
                        case SectionType.DayColumns:
                            break;
                        case SectionType.HourColumns:
                            break;
                        case SectionType.Lden:
                            break;
                    }
                }

                // The limits are rounded to whole numbers using Math.Round's default to-even rule.
                // For example, 54.6 becomes 55, 55.5 becomes 56 and 54.5 becomes 54.
                _periodicReport.LowerLimit = (float) Math.Round(_yellowLimit);
                _periodicReport.UpperLimit = (float) Math.Round(_redLimit);

                // OK is set only after every step above has succeeded.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch(Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        private void btnDontAdd_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Columns are re-sized each time binding completes, since automatic sizing is switched off
        /// in the constructor. The grid is then repainted.
        /// </summary>
        private void dataGridView2_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dataGridView2.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            dataGridView2.Invalidate();
        }

        /// <summary>
        /// This edits the detailed limits of the DailyLineChart section. The button is enabled only
        /// while chkDailyCharts is ticked, and that box's handler makes sure the section exists.
        /// </summary>
        private void btnConfigDailyCharts_Click(object sender, EventArgs e)
        {
            try
            {
                // First throws if the section is missing. That error is only logged, so the button
                // then silently does nothing.
                ReportSection section = _periodicReport.Sections.First(X => X.Type == SectionType.DailyLineChart);
                var frmDailyLimits = new DailyLimitsDialogDetails();
                frmDailyLimits.ShowPenalty(false);
                frmDailyLimits.DailyLimits = section.LimitsDetailed;
                // The section keeps its old limits unless the dialog returns OK.
                if (frmDailyLimits.ShowDialog() == DialogResult.OK)
                    section.LimitsDetailed = frmDailyLimits.DailyLimits;
            }
            catch (Exception err)
            {
                DebugLog.Log(err.Message);
            }

        }

        /// <summary>
        /// This is the same flow as btnConfigDailyCharts_Click but for the Lden section, without
        /// the ShowPenalty call. A missing section is logged and ignored.
        /// </summary>
        private void btnConfigLden_Click(object sender, EventArgs e)
        {
            try
            {
                ReportSection section = _periodicReport.Sections.First(X => X.Type == SectionType.Lden);
                var frmDailyLimits = new DailyLimitsDialogDetails
                {
                    DailyLimits = section.LimitsDetailed
                };
                if (frmDailyLimits.ShowDialog() == DialogResult.OK)
                    section.LimitsDetailed = frmDailyLimits.DailyLimits;
            }
            catch (Exception err)
            {
                DebugLog.Log(err.Message);
            }
        }

        /// <summary>
        /// If the box is ticked and a DeviceSummary section already exists, that section and its
        /// measurements are kept. Otherwise old ones are removed and, when the box is ticked, one
        /// is rebuilt from the current span.
        /// </summary>
        private void chkDeviceAverage_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDeviceAverage.Checked && _periodicReport.Sections.Exists(x => x.Type == SectionType.DeviceSummary)) return;
            _periodicReport.Sections.RemoveAll(x => x.Type == SectionType.DeviceSummary);

            if (chkDeviceAverage.Checked)
            {
                TimeSpan diffTime = _periodicReport.MeasurementsTo - _periodicReport.MeasurementsFrom;
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.leq1min, Measurement.LCpeak },
                    Type = SectionType.DeviceSummary
                };
                // This uses the same thresholds as AddReportSections, but a span of 1 hour or less
                // keeps leq1min here rather than laeq1s.
                if (diffTime.TotalHours > 24)
                    rep.Measurements = new List<Measurement> { Measurement.leq60min, Measurement.LCpeak };
                else if (diffTime.TotalHours > 1)
                    rep.Measurements = new List<Measurement> { Measurement.leq1min, Measurement.LCpeak };

                _periodicReport.Sections.Add(rep);
            }
        }

        /// <summary>
        /// This follows the same keep, remove or rebuild rule for the single LineChart section,
        /// with the same span thresholds.
        /// </summary>
        private void chkChart_CheckedChanged(object sender, EventArgs e)
        {
            if (chkChart.Checked && _periodicReport.Sections.Exists(x => x.Type == SectionType.LineChart)) return;
            _periodicReport.Sections.RemoveAll(x => x.Type == SectionType.LineChart);

            if (chkChart.Checked)
            {
                TimeSpan diffTime = _periodicReport.MeasurementsTo - _periodicReport.MeasurementsFrom;
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.leq1min },
                    Type = SectionType.LineChart
                };
                if (diffTime.TotalHours > 24)
                    rep.Measurements = new List<Measurement> { Measurement.leq60min };
                else if (diffTime.TotalHours > 1)
                    rep.Measurements = new List<Measurement> { Measurement.leq1min };
                _periodicReport.Sections.Add(rep);
            }
        }

        /// <summary>
        /// Hour columns always use leq60min, whatever the measurement span.
        /// </summary>
        private void chkHours_CheckedChanged(object sender, EventArgs e)
        {
            if (chkHours.Checked && _periodicReport.Sections.Exists(x => x.Type == SectionType.HourColumns)) return;
            _periodicReport.Sections.RemoveAll(x => x.Type == SectionType.HourColumns);

            if (chkHours.Checked)
            {
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.leq60min },
                    Type = SectionType.HourColumns
                };
                _periodicReport.Sections.Add(rep);
            }
        }

        private void chkDay_CheckedChanged(object sender, EventArgs e)
        {
            // This uses the same keep, remove or rebuild rule as the other section boxes.
            if (chkDay.Checked && _periodicReport.Sections.Exists(x => x.Type == SectionType.DayColumns)) return;
            _periodicReport.Sections.RemoveAll(x => x.Type == SectionType.DayColumns);

            if (chkDay.Checked)
            {
                TimeSpan diffTime = _periodicReport.MeasurementsTo - _periodicReport.MeasurementsFrom;
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> {Measurement.leq1min},
                    Type = SectionType.DayColumns
                };
                // Unlike the other handlers, a span of exactly 24 hours already selects leq60min
                // here.
                if (diffTime.TotalHours >= 24)
                    rep.Measurements = new List<Measurement> {Measurement.leq60min};
                else if (diffTime.TotalHours > 1)
                    rep.Measurements = new List<Measurement> {Measurement.leq1min};

                _periodicReport.Sections.Add(rep);
            }
        }

        /// <summary>
        /// The config button follows the box state. A new DailyLineChart section gets an empty
        /// DailyLimitsDetailed for btnConfigDailyCharts_Click to edit. An existing section keeps
        /// its limits.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            btnConfigDailyCharts.Enabled = chkDailyCharts.Checked;

            if (chkDailyCharts.Checked && _periodicReport.Sections.Exists(x => x.Type == SectionType.DailyLineChart)) return;
            _periodicReport.Sections.RemoveAll(x => x.Type == SectionType.DailyLineChart);

            if (chkDailyCharts.Checked)
            {
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.leq1min },
                    Type = SectionType.DailyLineChart,
                    LimitsDetailed = new DailyLimitsDetailed()
                };
                _periodicReport.Sections.Add(rep);
            }
        }
        /// <summary>
        /// This mirrors checkBox1_CheckedChanged for the Lden section and its config button.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            btnConfigLden.Enabled = chkLden.Checked;

            if (chkLden.Checked && _periodicReport.Sections.Exists(x => x.Type == SectionType.Lden)) return;
            _periodicReport.Sections.RemoveAll(x => x.Type == SectionType.Lden);

            if (chkLden.Checked)
            {
                var rep = new ReportSection
                {
                    Measurements = new List<Measurement> { Measurement.leq1min },
                    Type = SectionType.Lden,
                    LimitsDetailed = new DailyLimitsDetailed()
                };
                _periodicReport.Sections.Add(rep);
            }
        }
        /// <summary>
        /// The chosen image is loaded onto the report straight away, before OK. The text box shows
        /// only the file name.
        /// </summary>
        private void btnBrowseImage_Click(object sender, EventArgs e)
        {
            var openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "jpg files (*.jpg)|*.jpg|All files (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // A file that cannot be loaded goes to ProgressIndicator.HandleError. The
                    // previous image and text are kept.
                    _periodicReport.CompanyImage = Image.FromFile(openFileDialog1.FileName);
                    txtImagePath.Text = System.IO.Path.GetFileName(openFileDialog1.FileName);
                }
                catch (Exception err)
                {
                    ProgressIndicator.HandleError(err.Message);
                }
            }
        }

        /// <summary>
        /// These hold the limits from NoiseLimitsDialog. btnOk_Click stores yellow as LowerLimit
        /// and red as UpperLimit, and green is not saved.
        /// </summary>
        private float _greenLimit;
        private float _yellowLimit;
        private float _redLimit;

        /// <summary>
        /// This opens NoiseLimitsDialog preloaded with the current limits and measurement. All four
        /// values are taken back only on OK, and they reach the report only when btnOk_Click runs.
        /// </summary>
        private void btnDevNoiseLimits_Click(object sender, EventArgs e)
        {
            var circleDialog = new NoiseLimitsDialog();
            circleDialog.SetBackgroundImage(null);
            circleDialog.ShowGreenButon(false);
            circleDialog.SetLimits(_greenLimit, _yellowLimit, _redLimit);
            circleDialog.SetMeasurement(_measurement);
            if (circleDialog.ShowDialog() == DialogResult.OK)
            {
                _greenLimit = circleDialog.GetValue(LED.Green);
                _yellowLimit = circleDialog.GetValue(LED.Yellow);
                _redLimit = circleDialog.GetValue(LED.Red);
                _measurement = circleDialog.GetMeasurement();
            }
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private Label label6;
        private Button btnClose;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private Button btnOk;
        private Label label2;
        private Label lblRow3;
        private Panel panel2;
        private Label lblRow4;
        private Label label4;
        private Label label3;
        private Label lblRow5;
        private Button btnDontAdd;
        private TextBox txtName;
        private TableLayoutPanel tableLayoutPanel1;
        private RadioButton rdbDay;
        private RadioButton rdbWeek;
        private NoFlickerTableLayout noFlickerTableLayout2;
        private DateTimePicker dtpStart;
        private ComboBox cmbDay;
        private NoFlickerTableLayout noFlickerTableLayout4;
        private DateTimePicker dtpTo;
        private ComboBox cmbToDay;
        private NoFlickerTableLayout noFlickerTableLayout3;
        private DateTimePicker dtpFrom;
        private ComboBox cmbFromDay;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn EmailAddress;
        private Label label5;
        private DataGridView dataGridView2;
        private Label label8;
        private NoFlickerTableLayout noFlickerTableLayout5;
        private CheckBox chkDeviceAverage;
        private CheckBox chkChart;
        private CheckBox chkHours;
        private CheckBox chkDay;
        private CheckBox chkDailyCharts;
        private CheckBox chkLden;
        private Button btnConfigDailyCharts;
        private Button btnConfigLden;
        private Label label1;
        private NoFlickerTableLayout noFlickerTableLayout6;
        private TextBox txtImagePath;
        private Button btnBrowseImage;
        private Button btnDevNoiseLimits;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column auto-size mode set here for dataGridView2 is replaced by the constructor
        /// afterwards. chkDailyCharts and chkLden are wired to checkBox1_CheckedChanged and
        /// checkBox2_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportGeneratorDialog));
            this.label6 = new Label();
            this.btnClose = new Button();
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.noFlickerTableLayout6 = new NoFlickerTableLayout();
            this.txtImagePath = new TextBox();
            this.btnBrowseImage = new Button();
            this.label1 = new Label();
            this.label8 = new Label();
            this.label5 = new Label();
            this.label2 = new Label();
            this.txtName = new TextBox();
            this.label3 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.rdbDay = new RadioButton();
            this.rdbWeek = new RadioButton();
            this.noFlickerTableLayout2 = new NoFlickerTableLayout();
            this.dtpStart = new DateTimePicker();
            this.label4 = new Label();
            this.cmbDay = new ComboBox();
            this.lblRow3 = new Label();
            this.noFlickerTableLayout3 = new NoFlickerTableLayout();
            this.dtpFrom = new DateTimePicker();
            this.cmbFromDay = new ComboBox();
            this.lblRow4 = new Label();
            this.noFlickerTableLayout4 = new NoFlickerTableLayout();
            this.dtpTo = new DateTimePicker();
            this.cmbToDay = new ComboBox();
            this.lblRow5 = new Label();
            this.dataGridView1 = new DataGridView();
            this.EmailAddress = new DataGridViewTextBoxColumn();
            this.btnDontAdd = new Button();
            this.panel2 = new Panel();
            this.dataGridView2 = new DataGridView();
            this.btnOk = new Button();
            this.noFlickerTableLayout5 = new NoFlickerTableLayout();
            this.btnDevNoiseLimits = new Button();
            this.btnConfigLden = new Button();
            this.btnConfigDailyCharts = new Button();
            this.chkDailyCharts = new CheckBox();
            this.chkDeviceAverage = new CheckBox();
            this.chkChart = new CheckBox();
            this.chkHours = new CheckBox();
            this.chkDay = new CheckBox();
            this.chkLden = new CheckBox();
            this.noFlickerTableLayout1.SuspendLayout();
            this.noFlickerTableLayout6.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.noFlickerTableLayout2.SuspendLayout();
            this.noFlickerTableLayout3.SuspendLayout();
            this.noFlickerTableLayout4.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.noFlickerTableLayout5.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Transparent;
            this.label6.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new Point(10, 4);
            this.label6.Name = "label6";
            this.label6.Size = new Size(118, 18);
            this.label6.TabIndex = 16;
            this.label6.Text = "Generate report";
            // 
            // btnClose
            // 
            this.btnClose.BackColor = Color.Transparent;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = Color.FromArgb(224, 224, 224);
            this.btnClose.FlatAppearance.MouseOverBackColor = Color.Silver;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Image = Resources.close_black;
            this.btnClose.Location = new Point(762, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(20, 20);
            this.btnClose.TabIndex = 17;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.BackColor = Color.Transparent;
            this.noFlickerTableLayout1.ColumnCount = 2;
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40.54054F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 59.45946F));
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout6, 1, 1);
            this.noFlickerTableLayout1.Controls.Add(this.label1, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.label8, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.label5, 0, 8);
            this.noFlickerTableLayout1.Controls.Add(this.label2, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.txtName, 1, 0);
            this.noFlickerTableLayout1.Controls.Add(this.label3, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.tableLayoutPanel1, 1, 3);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout2, 1, 4);
            this.noFlickerTableLayout1.Controls.Add(this.lblRow3, 0, 5);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout3, 1, 5);
            this.noFlickerTableLayout1.Controls.Add(this.lblRow4, 0, 6);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout4, 1, 6);
            this.noFlickerTableLayout1.Controls.Add(this.lblRow5, 0, 7);
            this.noFlickerTableLayout1.Controls.Add(this.dataGridView1, 1, 7);
            this.noFlickerTableLayout1.Controls.Add(this.btnDontAdd, 0, 11);
            this.noFlickerTableLayout1.Controls.Add(this.panel2, 0, 10);
            this.noFlickerTableLayout1.Controls.Add(this.dataGridView2, 1, 8);
            this.noFlickerTableLayout1.Controls.Add(this.btnOk, 1, 11);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout5, 1, 2);
            this.noFlickerTableLayout1.Location = new Point(295, 33);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 12;
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 159F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 9F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 16F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 58F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.noFlickerTableLayout1.Size = new Size(481, 720);
            this.noFlickerTableLayout1.TabIndex = 25;
            // 
            // noFlickerTableLayout6
            // 
            this.noFlickerTableLayout6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.noFlickerTableLayout6.AutoSize = true;
            this.noFlickerTableLayout6.ColumnCount = 2;
            this.noFlickerTableLayout6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout6.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout6.Controls.Add(this.txtImagePath, 0, 0);
            this.noFlickerTableLayout6.Controls.Add(this.btnBrowseImage, 1, 0);
            this.noFlickerTableLayout6.Location = new Point(195, 29);
            this.noFlickerTableLayout6.Margin = new Padding(0);
            this.noFlickerTableLayout6.Name = "noFlickerTableLayout6";
            this.noFlickerTableLayout6.RowCount = 1;
            this.noFlickerTableLayout6.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout6.Size = new Size(286, 29);
            this.noFlickerTableLayout6.TabIndex = 46;
            // 
            // txtImagePath
            // 
            this.txtImagePath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtImagePath.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtImagePath.Location = new Point(3, 3);
            this.txtImagePath.Name = "txtImagePath";
            this.txtImagePath.Size = new Size(237, 23);
            this.txtImagePath.TabIndex = 28;
            // 
            // btnBrowseImage
            // 
            this.btnBrowseImage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowseImage.Location = new Point(246, 3);
            this.btnBrowseImage.Name = "btnBrowseImage";
            this.btnBrowseImage.Size = new Size(37, 23);
            this.btnBrowseImage.TabIndex = 0;
            this.btnBrowseImage.Text = "...";
            this.btnBrowseImage.UseVisualStyleBackColor = true;
            this.btnBrowseImage.Click += new EventHandler(this.btnBrowseImage_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(3, 29);
            this.label1.Margin = new Padding(3, 0, 3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new Size(175, 18);
            this.label1.TabIndex = 26;
            this.label1.Text = "Footer image (optional):";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = Color.Transparent;
            this.label8.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new Point(3, 62);
            this.label8.Margin = new Padding(3, 4, 3, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(112, 18);
            this.label8.TabIndex = 40;
            this.label8.Text = "Show in report:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(3, 490);
            this.label5.Margin = new Padding(3, 4, 3, 10);
            this.label5.Name = "label5";
            this.label5.Size = new Size(188, 54);
            this.label5.TabIndex = 28;
            this.label5.Text = "Devices in report:      (check \"Include\" to include in report)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(3, 0);
            this.label2.Margin = new Padding(3, 0, 3, 10);
            this.label2.Name = "label2";
            this.label2.Size = new Size(102, 18);
            this.label2.TabIndex = 18;
            this.label2.Text = "Report name:";
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtName.Location = new Point(198, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(280, 23);
            this.txtName.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(3, 250);
            this.label3.Margin = new Padding(3, 4, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(94, 18);
            this.label3.TabIndex = 19;
            this.label3.Text = "Send report:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 123F));
            this.tableLayoutPanel1.Controls.Add(this.rdbDay, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rdbWeek, 1, 0);
            this.tableLayoutPanel1.Location = new Point(198, 249);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(280, 29);
            this.tableLayoutPanel1.TabIndex = 33;
            // 
            // rdbDay
            // 
            this.rdbDay.AutoSize = true;
            this.rdbDay.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rdbDay.Location = new Point(3, 3);
            this.rdbDay.Name = "rdbDay";
            this.rdbDay.Size = new Size(94, 22);
            this.rdbDay.TabIndex = 2;
            this.rdbDay.TabStop = true;
            this.rdbDay.Text = "Every day";
            this.rdbDay.UseVisualStyleBackColor = true;
            this.rdbDay.CheckedChanged += new EventHandler(this.rdbDay_CheckedChanged);
            // 
            // rdbWeek
            // 
            this.rdbWeek.AutoSize = true;
            this.rdbWeek.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rdbWeek.Location = new Point(160, 3);
            this.rdbWeek.Name = "rdbWeek";
            this.rdbWeek.Size = new Size(106, 22);
            this.rdbWeek.TabIndex = 3;
            this.rdbWeek.TabStop = true;
            this.rdbWeek.Text = "Every week";
            this.rdbWeek.UseVisualStyleBackColor = true;
            this.rdbWeek.CheckedChanged += new EventHandler(this.rdbWeek_CheckedChanged);
            this.rdbWeek.MouseDown += new MouseEventHandler(this.rdbWeek_MouseDown);
            // 
            // noFlickerTableLayout2
            // 
            this.noFlickerTableLayout2.ColumnCount = 3;
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout2.Controls.Add(this.dtpStart, 2, 0);
            this.noFlickerTableLayout2.Controls.Add(this.label4, 0, 0);
            this.noFlickerTableLayout2.Controls.Add(this.cmbDay, 1, 0);
            this.noFlickerTableLayout2.Location = new Point(198, 284);
            this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
            this.noFlickerTableLayout2.Padding = new Padding(0, 0, 0, 10);
            this.noFlickerTableLayout2.RowCount = 1;
            this.noFlickerTableLayout2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout2.Size = new Size(280, 35);
            this.noFlickerTableLayout2.TabIndex = 34;
            // 
            // dtpStart
            // 
            this.dtpStart.CustomFormat = "HH:mm";
            this.dtpStart.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpStart.Format = DateTimePickerFormat.Custom;
            this.dtpStart.Location = new Point(160, 3);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.ShowUpDown = true;
            this.dtpStart.Size = new Size(102, 22);
            this.dtpStart.TabIndex = 5;
            this.dtpStart.Value = new DateTime(2016, 5, 10, 0, 0, 0, 0);
            // 
            // label4
            // 
            this.label4.BackColor = Color.Transparent;
            this.label4.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(3, 4);
            this.label4.Margin = new Padding(3, 4, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(21, 20);
            this.label4.TabIndex = 20;
            this.label4.Text = "at";
            // 
            // cmbDay
            // 
            this.cmbDay.FormattingEnabled = true;
            this.cmbDay.Items.AddRange(new object[] {
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday",
            "Sunday"});
            this.cmbDay.Location = new Point(33, 3);
            this.cmbDay.Name = "cmbDay";
            this.cmbDay.Size = new Size(121, 21);
            this.cmbDay.TabIndex = 4;
            // 
            // lblRow3
            // 
            this.lblRow3.AutoSize = true;
            this.lblRow3.BackColor = Color.Transparent;
            this.lblRow3.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblRow3.Location = new Point(3, 326);
            this.lblRow3.Margin = new Padding(3, 4, 3, 10);
            this.lblRow3.Name = "lblRow3";
            this.lblRow3.Size = new Size(150, 18);
            this.lblRow3.TabIndex = 21;
            this.lblRow3.Text = "Measurements from:";
            // 
            // noFlickerTableLayout3
            // 
            this.noFlickerTableLayout3.ColumnCount = 3;
            this.noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout3.Controls.Add(this.dtpFrom, 2, 0);
            this.noFlickerTableLayout3.Controls.Add(this.cmbFromDay, 1, 0);
            this.noFlickerTableLayout3.Location = new Point(198, 325);
            this.noFlickerTableLayout3.Name = "noFlickerTableLayout3";
            this.noFlickerTableLayout3.RowCount = 1;
            this.noFlickerTableLayout3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout3.Size = new Size(280, 32);
            this.noFlickerTableLayout3.TabIndex = 35;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "HH:mm";
            this.dtpFrom.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpFrom.Format = DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new Point(160, 3);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.ShowUpDown = true;
            this.dtpFrom.Size = new Size(102, 22);
            this.dtpFrom.TabIndex = 7;
            this.dtpFrom.Value = new DateTime(2016, 5, 10, 0, 0, 0, 0);
            // 
            // cmbFromDay
            // 
            this.cmbFromDay.FormattingEnabled = true;
            this.cmbFromDay.Items.AddRange(new object[] {
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday",
            "Sunday"});
            this.cmbFromDay.Location = new Point(33, 3);
            this.cmbFromDay.Name = "cmbFromDay";
            this.cmbFromDay.Size = new Size(121, 21);
            this.cmbFromDay.TabIndex = 6;
            // 
            // lblRow4
            // 
            this.lblRow4.AutoSize = true;
            this.lblRow4.BackColor = Color.Transparent;
            this.lblRow4.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblRow4.Location = new Point(3, 364);
            this.lblRow4.Margin = new Padding(3, 4, 3, 10);
            this.lblRow4.Name = "lblRow4";
            this.lblRow4.Size = new Size(25, 18);
            this.lblRow4.TabIndex = 22;
            this.lblRow4.Text = "to:";
            // 
            // noFlickerTableLayout4
            // 
            this.noFlickerTableLayout4.AutoSize = true;
            this.noFlickerTableLayout4.ColumnCount = 3;
            this.noFlickerTableLayout4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.noFlickerTableLayout4.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout4.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout4.Controls.Add(this.dtpTo, 2, 0);
            this.noFlickerTableLayout4.Controls.Add(this.cmbToDay, 1, 0);
            this.noFlickerTableLayout4.Location = new Point(198, 363);
            this.noFlickerTableLayout4.Name = "noFlickerTableLayout4";
            this.noFlickerTableLayout4.Padding = new Padding(0, 0, 0, 10);
            this.noFlickerTableLayout4.RowCount = 1;
            this.noFlickerTableLayout4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout4.Size = new Size(265, 38);
            this.noFlickerTableLayout4.TabIndex = 36;
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "HH:mm";
            this.dtpTo.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpTo.Format = DateTimePickerFormat.Custom;
            this.dtpTo.Location = new Point(160, 3);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.ShowUpDown = true;
            this.dtpTo.Size = new Size(102, 22);
            this.dtpTo.TabIndex = 9;
            this.dtpTo.Value = new DateTime(2016, 5, 10, 0, 0, 0, 0);
            // 
            // cmbToDay
            // 
            this.cmbToDay.FormattingEnabled = true;
            this.cmbToDay.Items.AddRange(new object[] {
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday",
            "Sunday"});
            this.cmbToDay.Location = new Point(33, 3);
            this.cmbToDay.Name = "cmbToDay";
            this.cmbToDay.Size = new Size(121, 21);
            this.cmbToDay.TabIndex = 8;
            // 
            // lblRow5
            // 
            this.lblRow5.AutoSize = true;
            this.lblRow5.BackColor = Color.Transparent;
            this.lblRow5.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblRow5.Location = new Point(3, 408);
            this.lblRow5.Margin = new Padding(3, 4, 3, 10);
            this.lblRow5.Name = "lblRow5";
            this.lblRow5.Size = new Size(111, 18);
            this.lblRow5.TabIndex = 23;
            this.lblRow5.Text = "Send report to:";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.EmailAddress});
            this.dataGridView1.Location = new Point(198, 407);
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.DefaultCellStyle.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dataGridView1.Size = new Size(280, 76);
            this.dataGridView1.TabIndex = 10;
            // 
            // EmailAddress
            // 
            this.EmailAddress.HeaderText = "Email address";
            this.EmailAddress.Name = "EmailAddress";
            // 
            // btnDontAdd
            // 
            this.btnDontAdd.BackColor = Color.Transparent;
            this.btnDontAdd.BackgroundImage = Resources._158x22_software_update;
            this.btnDontAdd.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnDontAdd.FlatStyle = FlatStyle.Flat;
            this.btnDontAdd.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnDontAdd.ForeColor = Color.White;
            this.btnDontAdd.Location = new Point(3, 673);
            this.btnDontAdd.Name = "btnDontAdd";
            this.btnDontAdd.Size = new Size(111, 39);
            this.btnDontAdd.TabIndex = 11;
            this.btnDontAdd.Text = "Cancel";
            this.btnDontAdd.UseVisualStyleBackColor = false;
            this.btnDontAdd.Click += new EventHandler(this.btnDontAdd_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.Black;
            this.noFlickerTableLayout1.SetColumnSpan(this.panel2, 2);
            this.panel2.Location = new Point(3, 657);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(475, 1);
            this.panel2.TabIndex = 17;
            // 
            // dataGridView2
            // 
            this.dataGridView2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dataGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Location = new Point(198, 489);
            this.dataGridView2.Name = "dataGridView2";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.dataGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView2.RowHeadersVisible = false;
            this.dataGridView2.RowTemplate.DefaultCellStyle.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dataGridView2.Size = new Size(280, 152);
            this.dataGridView2.TabIndex = 37;
            this.dataGridView2.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dataGridView2_DataBindingComplete);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.BackgroundImage = Resources.SHOW_140x36;
            this.btnOk.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ForeColor = Color.White;
            this.btnOk.Location = new Point(319, 673);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(159, 39);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // noFlickerTableLayout5
            // 
            this.noFlickerTableLayout5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.noFlickerTableLayout5.ColumnCount = 2;
            this.noFlickerTableLayout5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48F));
            this.noFlickerTableLayout5.Controls.Add(this.btnDevNoiseLimits, 1, 0);
            this.noFlickerTableLayout5.Controls.Add(this.btnConfigLden, 1, 5);
            this.noFlickerTableLayout5.Controls.Add(this.btnConfigDailyCharts, 1, 4);
            this.noFlickerTableLayout5.Controls.Add(this.chkDailyCharts, 0, 4);
            this.noFlickerTableLayout5.Controls.Add(this.chkDeviceAverage, 0, 0);
            this.noFlickerTableLayout5.Controls.Add(this.chkChart, 0, 1);
            this.noFlickerTableLayout5.Controls.Add(this.chkHours, 0, 2);
            this.noFlickerTableLayout5.Controls.Add(this.chkDay, 0, 3);
            this.noFlickerTableLayout5.Controls.Add(this.chkLden, 0, 5);
            this.noFlickerTableLayout5.Location = new Point(195, 58);
            this.noFlickerTableLayout5.Margin = new Padding(0);
            this.noFlickerTableLayout5.Name = "noFlickerTableLayout5";
            this.noFlickerTableLayout5.Padding = new Padding(0, 10, 0, 10);
            this.noFlickerTableLayout5.RowCount = 6;
            this.noFlickerTableLayout5.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout5.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout5.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout5.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout5.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout5.RowStyles.Add(new RowStyle());
            this.noFlickerTableLayout5.Size = new Size(286, 188);
            this.noFlickerTableLayout5.TabIndex = 39;
            // 
            // btnDevNoiseLimits
            // 
            this.btnDevNoiseLimits.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDevNoiseLimits.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnDevNoiseLimits.Location = new Point(246, 25);
            this.btnDevNoiseLimits.Margin = new Padding(3, 15, 3, 3);
            this.btnDevNoiseLimits.Name = "btnDevNoiseLimits";
            this.noFlickerTableLayout5.SetRowSpan(this.btnDevNoiseLimits, 2);
            this.btnDevNoiseLimits.Size = new Size(37, 23);
            this.btnDevNoiseLimits.TabIndex = 31;
            this.btnDevNoiseLimits.Text = "...";
            this.btnDevNoiseLimits.UseVisualStyleBackColor = true;
            this.btnDevNoiseLimits.Click += new EventHandler(this.btnDevNoiseLimits_Click);
            // 
            // btnConfigLden
            // 
            this.btnConfigLden.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnConfigLden.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnConfigLden.Location = new Point(246, 154);
            this.btnConfigLden.Name = "btnConfigLden";
            this.btnConfigLden.Size = new Size(37, 23);
            this.btnConfigLden.TabIndex = 28;
            this.btnConfigLden.Text = "...";
            this.btnConfigLden.UseVisualStyleBackColor = true;
            this.btnConfigLden.Click += new EventHandler(this.btnConfigLden_Click);
            // 
            // btnConfigDailyCharts
            // 
            this.btnConfigDailyCharts.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnConfigDailyCharts.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnConfigDailyCharts.Location = new Point(246, 125);
            this.btnConfigDailyCharts.Name = "btnConfigDailyCharts";
            this.btnConfigDailyCharts.Size = new Size(37, 23);
            this.btnConfigDailyCharts.TabIndex = 30;
            this.btnConfigDailyCharts.Text = "...";
            this.btnConfigDailyCharts.UseVisualStyleBackColor = true;
            this.btnConfigDailyCharts.Click += new EventHandler(this.btnConfigDailyCharts_Click);
            // 
            // chkDailyCharts
            // 
            this.chkDailyCharts.AutoSize = true;
            this.chkDailyCharts.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkDailyCharts.Location = new Point(3, 125);
            this.chkDailyCharts.Name = "chkDailyCharts";
            this.chkDailyCharts.Size = new Size(108, 22);
            this.chkDailyCharts.TabIndex = 28;
            this.chkDailyCharts.Text = "Daily charts";
            this.chkDailyCharts.UseVisualStyleBackColor = true;
            this.chkDailyCharts.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            // 
            // chkDeviceAverage
            // 
            this.chkDeviceAverage.AutoSize = true;
            this.chkDeviceAverage.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkDeviceAverage.Location = new Point(3, 13);
            this.chkDeviceAverage.Name = "chkDeviceAverage";
            this.chkDeviceAverage.Size = new Size(165, 22);
            this.chkDeviceAverage.TabIndex = 0;
            this.chkDeviceAverage.Text = "Devices summaries";
            this.chkDeviceAverage.UseVisualStyleBackColor = true;
            this.chkDeviceAverage.CheckedChanged += new EventHandler(this.chkDeviceAverage_CheckedChanged);
            // 
            // chkChart
            // 
            this.chkChart.AutoSize = true;
            this.chkChart.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkChart.Location = new Point(3, 41);
            this.chkChart.Name = "chkChart";
            this.chkChart.Size = new Size(95, 22);
            this.chkChart.TabIndex = 1;
            this.chkChart.Text = "Line chart";
            this.chkChart.UseVisualStyleBackColor = true;
            this.chkChart.CheckedChanged += new EventHandler(this.chkChart_CheckedChanged);
            // 
            // chkHours
            // 
            this.chkHours.AutoSize = true;
            this.chkHours.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkHours.Location = new Point(3, 69);
            this.chkHours.Name = "chkHours";
            this.chkHours.Size = new Size(159, 22);
            this.chkHours.TabIndex = 2;
            this.chkHours.Text = "Hours column chart";
            this.chkHours.UseVisualStyleBackColor = true;
            this.chkHours.CheckedChanged += new EventHandler(this.chkHours_CheckedChanged);
            // 
            // chkDay
            // 
            this.chkDay.AutoSize = true;
            this.chkDay.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkDay.Location = new Point(3, 97);
            this.chkDay.Name = "chkDay";
            this.chkDay.Size = new Size(215, 22);
            this.chkDay.TabIndex = 3;
            this.chkDay.Text = "Days average column chart";
            this.chkDay.UseVisualStyleBackColor = true;
            this.chkDay.CheckedChanged += new EventHandler(this.chkDay_CheckedChanged);
            // 
            // chkLden
            // 
            this.chkLden.AutoSize = true;
            this.chkLden.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkLden.Location = new Point(3, 154);
            this.chkLden.Name = "chkLden";
            this.chkLden.Size = new Size(128, 22);
            this.chkLden.TabIndex = 29;
            this.chkLden.Text = "Lden of period";
            this.chkLden.UseVisualStyleBackColor = true;
            this.chkLden.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
            // 
            // ReportGeneratorDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Resources._808x800_devices;
            this.ClientSize = new Size(809, 758);
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label6);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ReportGeneratorDialog";
            this.Text = "ReportDialog";
            this.Paint += new PaintEventHandler(this.ReportDialog_Paint);
            this.MouseDown += new MouseEventHandler(this.ReportDialog_MouseDown);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.noFlickerTableLayout6.ResumeLayout(false);
            this.noFlickerTableLayout6.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.noFlickerTableLayout2.ResumeLayout(false);
            this.noFlickerTableLayout3.ResumeLayout(false);
            this.noFlickerTableLayout4.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.dataGridView2)).EndInit();
            this.noFlickerTableLayout5.ResumeLayout(false);
            this.noFlickerTableLayout5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
