/*
 * Draws a live bar chart with one draggable level column and one alarm column per wireless sound
 * level device, plus a y axis from 0 to 130 in steps of 10. Device and cache events from
 * WirelessDevices and Common arrive on any thread and are marshalled to the UI thread with Invoke.
 * The measurement is then turned into a single value for the column's selected measurement type
 * and passed through SetValue. SetValue throttles each device to one update per 500 ms. Column
 * order is kept in _columnIndices, shared with Common.ColumnIndices, and every layout pass
 * (ArrangeColumns) first re-sorts _columns and _alarmColumns by it. Users drag level columns
 * sideways to reorder them and double-click either column to raise OnDeviceSelected.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using static ElreTec.Model.Common;
using ElreTec.Controller;
using static ElreTec.Model.LevelMeter;
using ElreTec.Properties;

namespace ElreTec.View
{
    public partial class RealtimeMultiple : UserControl
    {
        /// <summary>
        /// One received wireless measurement tagged with its device id and signal strength; entries
        /// are kept in _measurementHistory so short LEQ windows can be recomputed and a column can
        /// be redrawn when its measurement type changes.
        /// </summary>
        private class MeasurementHistory
        {
            public int Id { get; set; }
            public MeasurementFromWirelessV2 Measurements { get; set; }
            public int RSSI { get; set; }
        }

        /// <summary>
        /// Per-device LEQ accumulator, fed one 1-minute value for each received measurement, that
        /// supplies the leqall value since this control began receiving data.
        /// </summary>
        private class RunningLeq
        {
            public int Id { get; set; }
            public LEQ Leq { get; set; }
            public int RSSI { get; set; }
        }

        /// <summary>
        /// Saved column order as index/UniqueId pairs; OrderColumns walks it to sort the columns,
        /// and SaveColumnOrder replaces it after a drag.
        /// </summary>
        private List<ElreTec.Model.Common.ColumnIndex> _columnIndices = new List<ColumnIndex>();

        /// <summary>
        /// Keep a list of the columns so we can rearrange them
        /// This cannot be obtained from the control list because
        /// these are mixed with axis labels
        /// </summary>
        private List<StackedColumn> _columns = new List<StackedColumn>();
        /// <summary>
        /// Alarm columns kept parallel to _columns: CreateColumn and RemoveColumn add and remove
        /// both kinds together, and OrderColumns sorts both by the same ids, so index i in either
        /// list refers to the same device.
        /// </summary>
        private List<AlarmColumn> _alarmColumns = new List<AlarmColumn>();
        /// <summary>
        /// Y axis labels created once by AddYaxisLabels and only repositioned afterwards by
        /// ArrangeColumns.
        /// </summary>
        private List<Label> _yvalues = new List<Label>();

        /// <summary>
        /// _min, _max and _interval define the y axis scale; with 0, 130 and 10 there are 13 grid
        /// steps over the panel height.
        /// </summary>
        private int _min = 0;
        private int _max = 130;
        private int _interval = 10;

        /// <summary>
        /// A single popup shared by every column, moved and refilled on each hover.
        /// </summary>
        private Callout _callout = new Callout();
        
        /// <summary>
        /// Devices currently on the chart, unique by UniqueId; guarded by _deviceLock in
        /// AddDeviceToChart and RemoveDevice.
        /// </summary>
        private readonly List<KnownDevice> _devicesToShow = new List<KnownDevice>();

        /// <summary>
        /// Measurement type given to newly created columns; SetMeasurement changes it and also
        /// applies it to existing columns.
        /// </summary>
        Common.Measurement _measurement = Common.Measurement.laeq1s;

        /// <summary>
        /// General lock for access to the devices to show
        /// in the multiple list
        /// </summary>
        private object _deviceLock = new object();

        /// <summary>
        /// Contains all measurements, can be used for calculating LEq etc
        /// </summary>
        private List<MeasurementHistory> _measurementHistory = new List<MeasurementHistory>();
        /// <summary>
        /// One RunningLeq per device id, created on that device's first measurement and never
        /// removed.
        /// </summary>
        private List<RunningLeq> _runningLeq = new List<RunningLeq>();

        public delegate void DeviceSelected(KnownDevice dev);
        /// <summary>
        /// Raised with the column's device when a level or alarm column is double-clicked.
        /// </summary>
        public event DeviceSelected OnDeviceSelected;

        public RealtimeMultiple()
        {
            InitializeComponent();
            // Subscribes to live and cached measurement and high-resolution record events, device
            // updates and alarm email notifications; each handler marshals itself onto the UI
            // thread before touching controls.
            WirelessDevices.OnMeasurementReceived += WirelessDevices_OnMeasurementReceived;
            Common.OnNewHighResRecord += Common_OnNewHighResRecord;
            Common.OnKnownDeviceUpdated += Common_OnKnownDeviceUpdated;
            Common.OnEmailSent += Common_OnEmailSent;
            Common.OnCachedHighResRecord += Common_OnCachedHighResRecord;
            WirelessDevices.OnCachedMeasurementReceived += WirelessDevices_OnCachedMeasurementReceived;

            // The saved order must be loaded before ArrangeColumns, because ArrangeColumns calls
            // OrderColumns, which sorts by _columnIndices.
            LoadColumnOrder();
            ArrangeColumns();
            // Labels are positioned from pnlChart's bounds, so they are created after
            // InitializeComponent has laid out the panel.
            AddYaxisLabels();
            Gui.OnRequestMaximizeToggle += Gui_OnRequestMaximizeToggle;

        }

        /// <summary>
        /// Time each device id last passed the SetValue throttle.
        /// </summary>
        private Dictionary<int,DateTime> _lastUpdate = new Dictionary<int, DateTime>();

        private void WirelessDevices_OnCachedMeasurementReceived(int id, MeasurementFromWirelessV2 meas, int rssi)
        {
            if (this.InvokeRequired)
            {
                // Re-enters this same handler on the UI thread with the same arguments, so the
                // else branch only ever runs on the thread that owns the controls.
                this.Invoke(new WirelessDevices.MeasurementReceived(WirelessDevices_OnCachedMeasurementReceived), id, meas, rssi);
            }
            else
            {
                // Cached data only marks the device's column as receiving cache; no value is drawn
                // from it. Ids with no column are ignored.
                if (_columns.Exists(x => x.Device.UniqueId == id.ToString()))
                {
                    StackedColumn s = _columns.First(x => x.Device.UniqueId == id.ToString());

                    s.SetGettingCache();

                }
            }
        }

        private void Common_OnCachedHighResRecord(int id, HighResRecordV2 record)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.NewHighRes(Common_OnCachedHighResRecord), id, record);
            }
            else
            {
                // As with cached measurements, a cached high-resolution record only flags the
                // column and does not change its value.
                if (_columns.Exists(x => x.Device.UniqueId == id.ToString()))
                {
                    StackedColumn s = _columns.First(x => x.Device.UniqueId == id.ToString());

                    s.SetGettingCache();

                }

            }
        }

        private void Common_OnEmailSent(DateTime dt, KnownDevice dev, float value)
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new Common.dEmailSent(Common_OnEmailSent), dt, dev, value);
            }
            else
            {
                try
                {
                    // Shows the emailed alarm level on the device's alarm column; UniqueId must
                    // parse as an int, and a parse or lookup failure is logged rather than thrown.
                    SetAlarmValue(int.Parse(dev.UniqueId), dt, value);
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }
            }
        }

        private void Common_OnNewHighResRecord(int id, HighResRecordV2 record)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new Common.NewHighRes(Common_OnNewHighResRecord), id, record);
                }
                else
                {
                    if (_columns.Exists(x => x.Device.UniqueId == id.ToString()))
                    {
                        StackedColumn s = _columns.First(x => x.Device.UniqueId == id.ToString());

                        // Each high-resolution record holds arrays of values, and the column shows
                        // the largest one for its type; for example, LAeq1s samples of 61.2, 64.8
                        // and 63.0 give 64.8. Types not listed here are ignored, and rssi is
                        // passed as 0.
                        switch (s.MeasurementType)
                        {
                            case Common.Measurement.laeq1s:
                                SetValue(id, record.StartTime, record.LAeq1s.Max(), 0);
                                break;
                            case Common.Measurement.LCpeak:
                                SetValue(id, record.StartTime, record.LCpeakMax.Max(), 0);
                                break;
                            case Common.Measurement.slowdBA:
                                SetValue(id, record.StartTime, record.LAS.Max(), 0);
                                break;
                            case Common.Measurement.fastdBA:
                                SetValue(id, record.StartTime, record.LAFmax.Max(), 0);
                                break;
                            case Common.Measurement.slowdBC:
                                SetValue(id, record.StartTime, record.LCS.Max(), 0);
                                break;
                            case Common.Measurement.fastdBC:
                                SetValue(id, record.StartTime, record.LCFmax.Max(), 0);
                                break;
                            case Common.Measurement.lceq1s:
                                SetValue(id, record.StartTime, record.LCeq1s.Max(), 0);
                                break;
                        }
                    }
                }
                
            }
            catch(Exception ex)
            {
                DebugLog.Log("Common_OnNewHighResRecord: " + ex.Message);
            }
        }

        /// <summary>
        /// The maximize button only requests a toggle through Gui; the icon and tooltip change
        /// here, when Gui reports the new state.
        /// </summary>
        private void Gui_OnRequestMaximizeToggle(bool maximized)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Gui.dRequestMaximize(Gui_OnRequestMaximizeToggle), maximized);
            }
            else
            {
                if(maximized)
                {
                    btnMaximize.BackgroundImage = Resources.minimize;
                    toolTip1.SetToolTip(btnMaximize, "Click to return to normal view");
                }
                else
                {
                    btnMaximize.BackgroundImage = Resources.maximize;
                    toolTip1.SetToolTip(btnMaximize, "Click to fill screen with the measurements view");

                }
            }
        }

        public void Common_OnKnownDeviceUpdated(KnownDevice newDev)
        {
                // Forwards the updated device to UpdateDevice, which swaps it into the columns
                // only if the device is already on the chart.
                UpdateDevice(newDev);
            DebugLog.Log("Added name:" + newDev.Name + " UniqueId:" + newDev.UniqueId);
        }

        /// <summary>
        /// Changes the type for every existing column and redraws each one from its device's latest
        /// stored measurement, so the new value appears without waiting for the next packet.
        /// </summary>
        internal void SetMeasurement(Common.Measurement m)
        {
            _measurement = m;
            foreach(StackedColumn s in _columns)
            {
                s.MeasurementType = m;
                UpdateColumn(s);
            }

        }

        private void s_MouseLeave(object sender, EventArgs e)
        {
            _callout.Hide();
        }

        /// <summary>
        /// Handle a mouse click on stacked column so we can (if needed)
        /// pop up a message saying what the value currently is etc
        /// </summary>
        private void s_OnMousePointerStationary(StackedColumn sender, float valueDB, int y, bool waitingForData)
        {
            // Positions the callout at the column's right edge at the pointer's height, shifted up
            // by the callout's height, converting panel-relative coordinates to screen
            // coordinates.
            int left = this.pnlChart.Left + sender.Left + sender.Width;
            int top = this.pnlChart.Top + sender.Top + y - _callout.Height;
            Point p = this.PointToScreen(new Point(left, top));
            // Default text with the alarm threshold; the branches below may replace it.
            string msg = string.Format("{0:0.0} dB {1}\r\nAlarm email above {2} dB", sender.CurrentValue, sender.MeasurementType.TypeDescription(), sender.Device.AlarmThreshold);
            // While a column waits for data, the text shows the last measurement time if there
            // ever was one (LastMeasurementTime above DateTime.MinValue), otherwise an awaiting
            // message, and no signal icon.
            if (waitingForData)
            {
                _callout.SetImage(null);

                if (sender.LastMeasurementTime > DateTime.MinValue)
                {
                    msg = "Last measurement\r\nfrom:\r\n" + sender.LastMeasurementTime.ToShortDateString() + "\r\n" + sender.LastMeasurementTime.ToShortTimeString();
                }
                else
                {
                    msg = "Awaiting data\r\nfrom device...";
                }

            }
            else
            {
                // The threshold text stays only when the device has a non-empty first alarm
                // address and ShowEmailSendOnChart is set. An empty list or empty first entry
                // gives "No alarm email", and a null list or a cleared flag shows the value alone.
                if (sender.Device.AlarmEmail != null && sender.Device.ShowEmailSendOnChart)
                {
                    if (sender.Device.AlarmEmail.Count == 0 || (sender.Device.AlarmEmail.Count > 0 && sender.Device.AlarmEmail[0] == ""))
                    {
                        msg = string.Format("{0:0.0} dB {1}\r\nNo alarm email", sender.CurrentValue, sender.MeasurementType.TypeDescription());
                    }
                }
                else
                {
                    msg = string.Format("{0:0.0} dB {1}", sender.CurrentValue, sender.MeasurementType.TypeDescription());
                }

                switch (sender.Device.WirelessDeviceType)
                {
                    case WirelessDevices.WirelessType.LevelMeter:

                        // RSSI in dBm is mapped to a bar icon from strongest to weakest; for
                        // example, -65 fails > -50 but passes > -70 and shows signal3. At -100 or
                        // below no branch sets an image.
                        if (sender.RSSI > -30)
                        {
                            _callout.SetImage(Resources.signal5);
                        }
                        else if (sender.RSSI > -50)
                        {
                            _callout.SetImage(Resources.signal4);
                        }
                        else if (sender.RSSI > -70)
                        {
                            _callout.SetImage(Resources.signal3);
                        }
                        else if (sender.RSSI > -80)
                        {
                            _callout.SetImage(Resources.signal2);
                        }
                        else if (sender.RSSI > -90)
                        {
                            _callout.SetImage(Resources.signal1);
                        }
                        else if (sender.RSSI > -100)
                        {
                            _callout.SetImage(Resources.signal0);
                        }
                        break;
                    default:
                        _callout.SetImage(null);
                        break;
                }
            }

            _callout.BringToFront();
            _callout.Show();
            // The location is set after Show, and the size is fixed at 200x150 before the text is
            // filled in.
            _callout.Location = p;
            _callout.Size = new Size(200, 150);
            _callout.SetText(msg);
        }

        /// <summary>
        /// Hover handler for alarm columns: same callout placement, but the text always includes
        /// the alarm threshold and the image is not changed.
        /// </summary>
        private void a_OnMousePointerStationary(StackedColumn sender, float valueDB, int y, bool waitingForData)
        {
            int left = this.pnlChart.Left + sender.Left + sender.Width;
            int top = this.pnlChart.Top + sender.Top + y - _callout.Height;
            Point p = this.PointToScreen(new Point(left, top));
            string msg = string.Format("{0:0.0} dB {1}\r\nAlarm email above {2} dB", sender.CurrentValue, sender.MeasurementType.TypeDescription(), sender.Device.AlarmThreshold);

            _callout.BringToFront();
            _callout.Show();
            _callout.Location = p;
            _callout.Size = new Size(200, 150);
            _callout.SetText(msg);
        }

        private void AddYaxisLabels()
        {
            int left = this.pnlChart.Left;
            int top = this.pnlChart.Top;
            int height = this.pnlChart.Height;
            // Pixel height of one axis step; with the designer's panel height of 380 this is 380 /
            // (130 / 10) ≈ 29.2, so labels 130, 120 and so on run down to 0 at the panel bottom.
            float barheight = (float)height / ((float)(_max - _min) / (float)_interval);
            int val = _max;
            for (float y = top; y <= top + height; y += barheight)
            {
                Label l = new Label();
                l.Text = val.ToString();
                // Labels belong to the user control, not the panel, so left - 30 places them in
                // the margin left of the chart (x = 20 with the designer's panel at 50). The -5
                // roughly centres the text on the grid line.
                l.Location = new Point(left - 30, (int)y - 5);
                l.BackColor = Color.Transparent;
                this.Controls.Add(l);
                val -= _interval;
                _yvalues.Add(l);
            }
        }

        /// <summary>
        /// Perform the column rearranging
        /// </summary>
        /// <param name="column"></param>
        private void MoveColumn(StackedColumn column)
        {
            try
            {
                // The ObservableCollection is used only for its Move method, which removes the
                // item at sourceindex and inserts it at targetindex, shifting the columns in
                // between.
                ObservableCollection<StackedColumn> list = new ObservableCollection<StackedColumn>(_columns);
                // Target is the other column whose left edge is nearest the dragged column's
                // current left edge. With order A, B, C and A dropped near B, B is at index 1, so
                // the new order is B, A, C. First throws with a single column, and that exception
                // is logged.
                StackedColumn temp = _columns.OrderBy(x => Math.Abs(x.Location.X - column.Location.X)).Where(x => x != column).First();

                int targetindex = _columns.IndexOf(temp);
                int sourceindex = _columns.IndexOf(column);
                list.Move(sourceindex, targetindex);

                _columns = list.ToList();
                // Saving must come before ArrangeColumns, because ArrangeColumns re-sorts by
                // _columnIndices and would otherwise restore the old order.
                SaveColumnOrder();
                ArrangeColumns();
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Reorder the list of columns in the _columns collection
        /// </summary>
        private void OrderColumns()
        {
            List<StackedColumn> columns = new List<StackedColumn>();
            List<AlarmColumn> alarmColumns = new List<AlarmColumn>();
            _columnIndices.OrderBy(x => x.Index);

            // Builds new lists in saved-index order, looking each UniqueId up in both column
            // lists; ids with no column are skipped.
            foreach (ColumnIndex index in _columnIndices)
            {
                try
                {
                    if (_columns != null && _columns.Count > 0)
                    {
                        if (_columns.Exists(x => x.Device.UniqueId == index.UniqueId))
                        {
                            StackedColumn temp = _columns.First(x => x.Device.UniqueId == index.UniqueId);
                            columns.Add(temp);
                        }
                    }
                    if (_alarmColumns != null && _alarmColumns.Count > 0)
                    {
                        if (_alarmColumns.Exists(x => x.Device.UniqueId == index.UniqueId))
                        {
                            AlarmColumn temp = _alarmColumns.First(x => x.Device.UniqueId == index.UniqueId);
                            alarmColumns.Add(temp);
                        }
                    }


                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }
            }

            // Columns with no saved index, such as devices added since the last save, keep their
            // current relative order after the sorted ones.
            List<StackedColumn> Remainder = _columns.Except(columns).ToList();
            List<AlarmColumn> AlarmRemainder = _alarmColumns.Except(alarmColumns).ToList();

            // The lists are refilled in place rather than replaced.
            _columns.Clear();
            _columns.AddRange(columns);
            _columns.AddRange(Remainder);

            _alarmColumns.Clear();
            _alarmColumns.AddRange(alarmColumns);
            _alarmColumns.AddRange(AlarmRemainder);
        }

        /// <summary>
        /// Make sure the columns fill the whole chart area
        /// </summary>
        private void ArrangeColumns()
        {
            OrderColumns();
            int x = 0; // left of first column
            // Splits the panel into Count + 1 equal slots using integer division. For a 720 px
            // panel with 3 columns, the slot is 180 and each column is 144 wide with its centre on
            // 180, 360 and 540, the same x values pnlChart_Paint draws grid lines at; 720 - 72
            // (half of 144) gives left edges 108, 288 and 468.
            float barwidth = pnlChart.Width / (_columns.Count + 1);
            int actualbarwidth = (int)(barwidth * 0.8f);
            for (int i = 0; i < _columns.Count; i++)
            {
                _columns[i].Width = actualbarwidth;
                x = (int)(barwidth + (barwidth * i) - (_columns[i].Width / 2));
                _columns[i].MaxHeight = pnlChart.Height;
                // Columns sit on the panel bottom (Top = panel height minus column height) and
                // grow upward.
                _columns[i].Location = new Point(x, pnlChart.Height - _columns[i].Height);
                _columns[i].MaxHeight = pnlChart.Height;

            }

            // The alarm columns get exactly the same x positions, so each one overlaps its
            // device's level column.
            for (int i = 0; i < _columns.Count; i++)
            {
                _alarmColumns[i].Width = actualbarwidth;
                x = (int)(barwidth + (barwidth * i) - (_alarmColumns[i].Width / 2));
                _alarmColumns[i].MaxHeight = pnlChart.Height;
                _alarmColumns[i].Location = new Point(x, pnlChart.Height - _alarmColumns[i].Height);
                _alarmColumns[i].MaxHeight = pnlChart.Height;

            }

            int left = this.pnlChart.Left;
            int top = this.pnlChart.Top;
            int height = this.pnlChart.Height;
            float barheight = (float)height / ((float)(_max - _min) / (float)_interval);
            int val = _max;
            float labelTop = top;
            // Re-spaces the existing labels for the panel's current height from the top down; no
            // labels are added or removed here.
            for (int y = 0; y < _yvalues.Count; y++)
            {
                _yvalues[y].Location = new Point(left - 30, (int)labelTop - 5);
                labelTop += barheight;
            }
        }

        /// <summary>
        /// get the latest 1 min measurements from time - minutes and calculate 
        /// average to use as the average over a nen minute duration
        /// </summary>
        /// <param name="id">device id</param>
        /// <param name="minutes">minutes before end time</param>
        /// <returns></returns>
        private float CalculateLEQ(int id, int minutes)
        {
            // 21 is returned when the device has no stored measurements (Max on an empty list
            // throws) or any other step fails.
            float val = 21;
            try
            {
                // Uses only this device's entries from the shared history, whose size is capped
                // across all devices, so the reachable window shrinks as more devices report.
                var d1 = _measurementHistory.Where(x => x.Id == id).ToList();
                // end
                DateTime end = d1.Max(x => x.Measurements.MeasurementTime);
                // The window is (end - minutes, end], measured from the newest stored measurement
                // rather than the clock. With an end of 12:10 and 3 minutes, entries after 12:07
                // up to and including 12:10 are averaged.
                DateTime start = end.AddMinutes(-minutes);
                List<MeasurementHistory> data = d1.Where(x => x.Measurements.MeasurementTime > start && x.Measurements.MeasurementTime <= end).ToList();
                LEQ leq = new LEQ();
                foreach (MeasurementHistory m in data)
                {
                    // Each entry contributes its 1-minute LAeq to a fresh LEQ, and the mean is
                    // then taken over the window.
                    leq.NewLAEQ(m.Measurements.LAeq1min, false);
                }
                leq.CalculateMean();
                val = (float)leq.Mean;

            }
            catch
            {

            }
            return val;
        }

        private void WirelessDevices_OnMeasurementReceived(int id, MeasurementFromWirelessV2 meas, int rssi)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new WirelessDevices.MeasurementReceived(WirelessDevices_OnMeasurementReceived), id, meas, rssi);
                }
                else
                {
                    // The lock serialises access to the history and running LEQ lists with
                    // UpdateColumn, which reads them.
                    lock (_deviceLock)
                    {
                        //limit
                        if (_measurementHistory.Count > 1440)
                        {
                            // Drops the oldest entry of any device before adding. Once past 1440
                            // entries, each add first removes one, so the list holds at most 1441
                            // measurements.
                            _measurementHistory.RemoveAt(0);
                        }

                        // add measurement to the history list
                        _measurementHistory.Add(new MeasurementHistory()
                        {
                            Id = id,
                            Measurements = meas,
                            RSSI = rssi

                        });

                        // leqAll is the device's running mean over every 1-minute value received
                        // since this control began, not limited by the history cap.
                        double leqAll = 0;
                        if (_runningLeq.Exists(x => x.Id == id))
                        {
                            RunningLeq rl = _runningLeq.First(x => x.Id == id);
                            rl.Leq.NewLAEQ(meas.LAeq1min, true);
                            leqAll = rl.Leq.Mean;

                        }
                        else
                        {
                            RunningLeq rl = new RunningLeq();
                            rl.Id = id;
                            rl.Leq = new LEQ();
                            rl.Leq.NewLAEQ(meas.LAeq1min, true);
                            _runningLeq.Add(rl);
                            leqAll = rl.Leq.Mean;

                        }

                        // The history and running LEQ above are updated even for devices with no
                        // column; only the drawing is skipped.
                        if (_columns.Exists(x => x.Device.UniqueId == id.ToString()))
                        {
                            StackedColumn s = _columns.First(x => x.Device.UniqueId == id.ToString());

                            switch (s.MeasurementType)
                            {
                                case Common.Measurement.leqall:

                                    SetValue(id, meas.MeasurementTime, (float)leqAll, rssi);

                                    break;
                                case Common.Measurement.laeq1s:

                                    // Instant and max level types are drawn only for LevelMeter
                                    // devices; the Leq types below are drawn for any device type.
                                    if (s.Device.WirelessDeviceType == WirelessDevices.WirelessType.LevelMeter)
                                    {
                                        SetValue(id, meas.MeasurementTime, meas.LAeq1sMax, rssi);
                                    }

                                    break;
                                case Common.Measurement.LCpeak:

                                    if (s.Device.WirelessDeviceType == WirelessDevices.WirelessType.LevelMeter)
                                    {
                                        SetValue(id, meas.MeasurementTime, meas.LCpeak, rssi);
                                    }

                                    break;
                                case Common.Measurement.leq15min:
                                    SetValue(id, meas.MeasurementTime, meas.LAeq15min, rssi);
                                    break;
                                case Common.Measurement.leq60min:
                                    SetValue(id, meas.MeasurementTime, meas.LAeq60min, rssi);
                                    break;
                                case Common.Measurement.leq1min:
                                    SetValue(id, meas.MeasurementTime, meas.LAeq1min, rssi);
                                    break;
                                case Common.Measurement.leq2min:
                                case Common.Measurement.leq3min:
                                case Common.Measurement.leq4min:
                                case Common.Measurement.leq5min:
                                case Common.Measurement.leq6min:
                                case Common.Measurement.leq7min:
                                case Common.Measurement.leq8min:
                                case Common.Measurement.leq9min:
                                    // The window length is the enum's integer value minus 6, so
                                    // this relies on leq2min through leq9min sitting consecutively
                                    // in Common.Measurement; the average is recomputed from stored
                                    // history by CalculateLEQ.
                                    int mins = (int)s.MeasurementType - 7 + 1;
                                    SetValue(id, meas.MeasurementTime, (float)CalculateLEQ(id, mins), rssi);
                                    break;
                                case Common.Measurement.leq10min:
                                    SetValue(id, meas.MeasurementTime, meas.LAeq10min, rssi);
                                    break;
                                case Common.Measurement.lceq1min:
                                    SetValue(id, meas.MeasurementTime, meas.LCeq1min, rssi);
                                    break;
                                case Common.Measurement.lceq10min:
                                    SetValue(id, meas.MeasurementTime, meas.LCeq10min, rssi);
                                    break;
                                case Common.Measurement.lceq15min:
                                    SetValue(id, meas.MeasurementTime, meas.LCeq15min, rssi);
                                    break;
                                case Common.Measurement.lceq60min:
                                    SetValue(id, meas.MeasurementTime, meas.LCeq60min, rssi);
                                    break;
                                case Common.Measurement.slowdBA:
                                    if (s.Device.WirelessDeviceType == WirelessDevices.WirelessType.LevelMeter)
                                    {
                                        SetValue(id, meas.MeasurementTime, meas.LASmax, rssi);
                                    }
                                    break;
                                case Common.Measurement.fastdBA:
                                    if (s.Device.WirelessDeviceType == WirelessDevices.WirelessType.LevelMeter)
                                    {
                                        SetValue(id, meas.MeasurementTime, meas.LAFmax, rssi);
                                    }
                                    break;
                                case Common.Measurement.slowdBC:
                                    if (s.Device.WirelessDeviceType == WirelessDevices.WirelessType.LevelMeter)
                                    {
                                        SetValue(id, meas.MeasurementTime, meas.LCSmax, rssi);
                                    }
                                    break;
                                case Common.Measurement.fastdBC:
                                    if (s.Device.WirelessDeviceType == WirelessDevices.WirelessType.LevelMeter)
                                    {
                                        SetValue(id, meas.MeasurementTime, meas.LCFmax, rssi);
                                    }
                                    break;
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
        /// Redraws a column from its device's newest stored measurement for the column's current
        /// type. If the device has no history, Last throws and the catch leaves the column
        /// unchanged. The update passes through SetValue, so it can be dropped if that device was
        /// updated less than 500 ms earlier.
        /// </summary>
        private void UpdateColumn(StackedColumn s)
        {
            try
            {
                lock (_deviceLock)
                {

                    int id = int.Parse(s.Device.UniqueId);

                    var l = _measurementHistory.Last(x => x.Id == id);
                    var meas = l.Measurements;
                    int rssi = l.RSSI;
                    switch (s.MeasurementType)
                    {
                        // Reads the running mean without adding a value, so a type switch does not
                        // count the last measurement twice; a device with no running LEQ shows 0.
                        case Common.Measurement.leqall:

                            double leqAll = 0;
                            if (_runningLeq.Exists(x => x.Id == id))
                            {
                                RunningLeq rl = _runningLeq.First(x => x.Id == id);
                                leqAll = rl.Leq.Mean;

                            }
                            SetValue(id, meas.MeasurementTime, (float)leqAll, rssi);

                            break;
                        case Common.Measurement.laeq1s:
                            SetValue(id, meas.MeasurementTime, meas.LAeq1sMax, rssi);
                            break;
                        case Common.Measurement.LCpeak:
                            SetValue(id, meas.MeasurementTime, meas.LCpeak, rssi);
                            break;
                        case Common.Measurement.leq15min:
                            SetValue(id, meas.MeasurementTime, meas.LAeq15min, rssi);
                            break;
                        case Common.Measurement.leq60min:
                            SetValue(id, meas.MeasurementTime, meas.LAeq60min, rssi);
                            break;
                        case Common.Measurement.leq1min:
                            SetValue(id, meas.MeasurementTime, meas.LAeq1min, rssi);
                            break;
                        case Common.Measurement.leq2min:
                        case Common.Measurement.leq3min:
                        case Common.Measurement.leq4min:
                        case Common.Measurement.leq5min:
                        case Common.Measurement.leq6min:
                        case Common.Measurement.leq7min:
                        case Common.Measurement.leq8min:
                        case Common.Measurement.leq9min:
                        // Unlike the live handler, leq10min here is recomputed through
                        // CalculateLEQ instead of reading the device's own 10-minute value.
                        case Common.Measurement.leq10min:
                            int mins = (int)s.MeasurementType - 7 + 1;
                            SetValue(id, meas.MeasurementTime, (float)CalculateLEQ(id, mins), rssi);
                            break;
                        case Common.Measurement.slowdBA:
                            SetValue(id, meas.MeasurementTime, meas.LASmax, rssi);
                            break;
                        case Common.Measurement.fastdBA:
                            SetValue(id, meas.MeasurementTime, meas.LAFmax, rssi);
                            break;
                        case Common.Measurement.slowdBC:
                            SetValue(id, meas.MeasurementTime, meas.LCSmax, rssi);
                            break;
                        case Common.Measurement.fastdBC:
                            SetValue(id, meas.MeasurementTime, meas.LCFmax, rssi);
                            break;
                    }
                }
            }
            catch
            {
                    
            }
        }

        /// <summary>
        /// Points both of the device's columns at the new KnownDevice object so later hovers and
        /// alarm thresholds use its current settings. Devices not on the chart are ignored.
        /// </summary>
        private void UpdateDevice(KnownDevice dev)
        {
            if (_devicesToShow.Exists(x => x.UniqueId == dev.UniqueId))
            {
                KnownDevice d1 = _devicesToShow.First(x => x.UniqueId == dev.UniqueId);
                d1 = dev;
                StackedColumn s = _columns.First(x => x.Device.UniqueId == dev.UniqueId);
                s.Device = dev;
                StackedColumn a = _alarmColumns.First(x => x.Device.UniqueId == dev.UniqueId);
                a.Device = dev;
            }
        }

        delegate void KnownDeviceChange(KnownDevice dev);

        public void AddDeviceToChart(KnownDevice device)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new KnownDeviceChange(AddDeviceToChart), device);
            }
            else
            {
                lock (_deviceLock)
                {
                    // Duplicates by UniqueId and wireless receivers are not charted. A new device
                    // gets both columns and then a full re-layout, so existing columns narrow to
                    // make room.
                    if (!_devicesToShow.Exists(x => x.UniqueId == device.UniqueId) && device.Variant != MountingVariant.WirelessReceiver)
                    {
                        _devicesToShow.Add(device);
                        CreateColumn(device);
                        ArrangeColumns();
                    }
                }
            }
        }

        public void RemoveDevice(KnownDevice device)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new KnownDeviceChange(RemoveDevice), device);
            }
            else
            {
                lock (_deviceLock)
                {
                    // Unknown devices are ignored; otherwise both columns are removed and the
                    // remaining ones are spread out again.
                    if (_devicesToShow.Exists(x => x.UniqueId == device.UniqueId))
                    {
                        KnownDevice d1 = _devicesToShow.First(x => x.UniqueId == device.UniqueId);
                        _devicesToShow.Remove(d1);
                        RemoveColumn(device);
                        ArrangeColumns();
                    }
                }
            }
        }

        /// <summary>
        /// Create the columns needed for the chart
        /// </summary>
        public void CreateColumn(KnownDevice device)
        {
            StackedColumn sc = new StackedColumn();
            // The starting size is a placeholder; ArrangeColumns sets the real width and position,
            // and SetValue sets the top from the value.
            sc.Size = new Size(20,this.Height);
            sc.MaxHeight = pnlChart.Height;
            sc.Margin = new Padding(10, 0, 10, 0);
            sc.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            sc.OnMousePointerStationary += s_OnMousePointerStationary;
            sc.MouseMove += s_MouseMove;
            sc.MouseLeave += s_MouseLeave;
            sc.Device = device;
            sc.MouseDoubleClick += s_MouseClick;
            // Only level columns get MouseDown and MouseUp, so only they can be dragged; alarm
            // columns share MouseMove but are never the active control.
            sc.MouseDown += S_MouseDown;
            sc.MouseUp += S_MouseUp;
            sc.MeasurementType = _measurement;

            AlarmColumn sa = new AlarmColumn();
            sa.Size = new Size(20, this.Height);
            sa.MaxHeight = pnlChart.Height;
            sa.Margin = new Padding(10, 0, 10, 0);
            sa.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            sa.OnMousePointerStationary += a_OnMousePointerStationary;
            sa.MouseMove += s_MouseMove;
            sa.MouseLeave += s_MouseLeave;
            sa.Device = device;
            sa.MouseDoubleClick += a_MouseClick;
            
            sa.MeasurementType = _measurement;
            // The alarm column starts at 0 until an alarm email event or double-click sets it.
            sa.SetValue(DateTime.Now, 0,0);
            pnlChart.Controls.Add(sc);
            pnlChart.Controls.Add(sa);
            _columns.Add(sc);
            _alarmColumns.Add(sa);
        }

        private void s_MouseMove(object sender, MouseEventArgs e)
        {
            if (_activeControl == null)
            {
                return;
            }
            if (sender as Control != _activeControl)
            {
                return;
            }
            Point control_location = _activeControl.Location;
            // e.Location is relative to the column, which moves with the drag, so shifting by the
            // difference from the grab point keeps that point under the cursor. Movement is
            // horizontal only.
            control_location.Offset(e.Location.X - _previousMouseLocation.X, 0);
            _activeControl.Location = control_location;
        }

        private bool DidMoveEnough(Point startPos, Point endPos)
        {
            float barwidth = pnlChart.Width / (_columns.Count + 1);
            int diff = Math.Abs( endPos.X - startPos.X);
            // A drop counts as a reorder only when the column's left edge has moved more than half
            // a slot; with 180 px slots, a 100 px move reorders and an 80 px move snaps back.
            return diff > barwidth / 2;
        }

        private void S_MouseUp(object sender, MouseEventArgs e)
        {
            if (_activeControl == null)
            {
                return;
            }

            // to re-arrange it should have moved to a different column
            bool didMoveEnough = DidMoveEnough(_previousControlLocation, _activeControl.Location);

            if (didMoveEnough)
            {
                // reorder devices    
                MoveColumn((StackedColumn)_activeControl);
            }
            else
            {
                // Too small a move puts the column back in its slot by re-running the layout.
                ArrangeColumns();
            }
            _activeControl = null;
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private Control _activeControl = null;
        private Point _previousMouseLocation;
        private Point _previousControlLocation;

        private void S_MouseDown(object sender, MouseEventArgs e)
        {
            _activeControl = sender as Control;
            // Remembers where the column started and where inside it the mouse grabbed; MouseMove
            // and MouseUp depend on both.
            _previousControlLocation = _activeControl.Location;
            _previousMouseLocation = e.Location;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void a_MouseClick(object sender, MouseEventArgs e)
        {
            AlarmColumn s = sender as AlarmColumn;
            if (OnDeviceSelected != null)
            {
                OnDeviceSelected(s.Device);
            }

            // Double-clicking an alarm column selects the device and also resets its alarm bar to
            // 0.
            SetAlarmValue(int.Parse(s.Device.UniqueId), DateTime.Now, 0);
        }

        private void s_MouseClick(object sender, MouseEventArgs e)
        {
            StackedColumn s = sender as StackedColumn;
            if (OnDeviceSelected != null)
            {
                OnDeviceSelected(s.Device);
            }

        }

        /// <summary>
        /// Save the indices so restarts keep order of columns
        /// </summary>
        public void SaveColumnOrder()
        {
            try
            {
                List<ColumnIndex> indices = new List<ColumnIndex>();

                for (int i = 0; i < _columns.Count; i++)
                {
                    // Index is simply the position in _columns at save time, so indices are always
                    // 0..Count-1.
                    indices.Add(new ColumnIndex() { Index = i, UniqueId = _columns[i].Device.UniqueId });

                }
                _columnIndices = indices;

                // The same list is given to Common.ColumnIndices, which LoadColumnOrder reads
                // back.
                ElreTec.Model.Common.ColumnIndices = indices;

            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Load the saved column order again
        /// </summary>
        void LoadColumnOrder()
        {
            _columnIndices = ElreTec.Model.Common.ColumnIndices;
        }

        private void RemoveColumn(KnownDevice device)
        {
            try
            {
                // Removes the device's entries from both tracking lists first, then takes the
                // matching controls off the panel.
                _columns.RemoveAll(x => x.Device.UniqueId == device.UniqueId);
                _alarmColumns.RemoveAll(x => x.Device.UniqueId == device.UniqueId);

                for (int i = 0; i < pnlChart.Controls.Count; i++)
                {
                    if (pnlChart.Controls[i] is StackedColumn)
                    {
                        StackedColumn s = (StackedColumn)pnlChart.Controls[i];
                        if (s.Device.UniqueId == device.UniqueId)
                        {
                            pnlChart.Controls.Remove(s);

                        }

                    }
                    if (pnlChart.Controls[i] is AlarmColumn)
                    {
                        AlarmColumn s = (AlarmColumn)pnlChart.Controls[i];
                        if (s.Device.UniqueId == device.UniqueId)
                        {
                            pnlChart.Controls.Remove(s);
                        }

                    }
                }
                // Repaint is needed because the grid's vertical lines depend on the column count.
                pnlChart.Invalidate();
            }
            catch
            {

            }

        }

        public void pnlChart_Paint(object sender, PaintEventArgs e)
        {
            int x = 0;
            // Draws one vertical line per column at slot boundaries 1..Count, which match the
            // column centres set in ArrangeColumns.
            float barwidth = pnlChart.Width / (_columns.Count + 1);
            Pen p1 = new Pen(Color.LightGray);
            for (int i = 1; i <= _columns.Count; i++)
            {
                x = (int)(barwidth * i);
                e.Graphics.DrawLine(p1, x, 0, x, pnlChart.Height);
            }

            // Reuses barwidth as the pixel height of one y axis step, so the horizontal lines line
            // up with the y axis labels.
            barwidth = (float)pnlChart.Height / ((float)(_max - _min) / (float)_interval);
            for (float y = 0; y <= pnlChart.Height; y += barwidth)
            {
                e.Graphics.DrawLine(p1, 0, y, pnlChart.Width, y);
            }
            p1.Dispose();
            p1 = new Pen(Color.DarkGray, 2);
            // Darker 2 px lines along the left and bottom edges form the chart axes.
            e.Graphics.DrawLine(p1, 1, 1, 1, pnlChart.Height);
            e.Graphics.DrawLine(p1, 1, pnlChart.Height - 1, pnlChart.Width, pnlChart.Height - 1);
            p1.Dispose();
        }

        private void pnlChart_Resize(object sender, EventArgs e)
        {
            // Columns are anchored Top|Left, so they would not follow a panel resize on their own;
            // the layout and grid are recomputed.
            ArrangeColumns();
            pnlChart.Invalidate();
        }

        public void SetValue(int id, DateTime tm, float value, int rssi)
        {
            try
            {
                // Throttle per device id. A device's first call passes and stamps the time; later
                // calls within 500 ms are dropped, not queued. With calls at 0, 300 and 600 ms,
                // the 0 and 600 ms values are drawn.
                if(!_lastUpdate.ContainsKey(id))
                {
                    _lastUpdate.Add(id, DateTime.Now);
                }
                else
                {
                    if((DateTime.Now - _lastUpdate[id]).TotalMilliseconds < 500)
                    {
                        return;
                    }

                    _lastUpdate.Remove(id);
                    _lastUpdate.Add(id, DateTime.Now);
                }

                // First throws for an id with no column; that exception is logged, but the
                // throttle time has already been stamped.
                StackedColumn s = _columns.First(x => x.Device.UniqueId == id.ToString());
                s.SetValue(tm, value, rssi);
                s.MaxHeight = pnlChart.Height;
                // Keeps the column bottom-aligned after SetValue may have changed its height.
                s.Top = pnlChart.Height - s.Height;
                pnlChart.Invalidate();
            }
            catch(Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Unlike SetValue, alarm updates are not throttled, and lookup or parse failures are
        /// silently ignored.
        /// </summary>
        public void SetAlarmValue(int id, DateTime tm, float value)
        {
            try
            {
                AlarmColumn s = _alarmColumns.First(x => x.Device.UniqueId == id.ToString());

                s.SetValue(tm, value, 0);
                s.MaxHeight = pnlChart.Height;
                s.Top = pnlChart.Height - s.Height;
                pnlChart.Invalidate();

            }
            catch
            {

            }
        }

        private void btnMaximize_Click(object sender, EventArgs e)
        {
            Gui.RequestMaximizeToggle();
        }
    }
}
