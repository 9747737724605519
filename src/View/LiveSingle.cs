/*
 * Shows a live chart and peak statistics for one selected measuring device. When a device is
 * selected, a background thread asks the web service or the local database for today's data,
 * tagged with a request id. The results come back through the library event, which filters them by
 * request id and device and rebuilds the chart in AddToChart. Live samples from wireless
 * measurements and high-res records are then appended under _chartLock, and a slider change
 * reloads the history for the new measurement type. Email alarms are kept in _alarms and drawn on
 * the chart for the current device.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using ElreTec.Controller;
using ElreTec.DebugTools;

namespace ElreTec.View
{
    public partial class LiveSingle : UserControl
    {
        /// <summary>
        /// Holds every email alarm raised while this control exists, for any device. AddToChart
        /// trims the list to today's entries.
        /// </summary>
        List<Alarms> _alarms = new List<Alarms>();
        /// <summary>
        /// Tags the history loads started here, so the library event handler can ignore results
        /// that other requests produced.
        /// </summary>
        const int _libraryRequestId = 2;
        /// <summary>
        /// The currently shown device, replaced on selection or update. Its WirelessId is set to -1
        /// in the constructor, and the live handlers compare incoming ids against it.
        /// </summary>
        KnownDevice _device = new KnownDevice();
        /// <summary>
        /// Chooses which value is taken from live data and which series is loaded. Selection resets
        /// it to leq1min and the slider changes it.
        /// </summary>
        Measurement _measurement = Measurement.leq1min;
        LaeqSlider _laeqSlider = new LaeqSlider();
        ChartStatistics _chartStatistics = new ChartStatistics();
        Peaks _peaks = new Peaks();
        DateTime _lastDate = DateTime.Now;
        NoiseCalculator _noiseCalculator = new NoiseCalculator();

        /// <summary>
        /// Mirrors the chart's zoom-all flag as last reported by OnViewChanged.
        /// </summary>
        bool _zoomAll = true;
        /// <summary>
        /// The single history loader thread. LoadHistoricalData stops a running one before starting
        /// a new one.
        /// </summary>
        private Thread _loadingHistory;
        /// <summary>
        /// Serializes appends to the chart and peaks between the two live-data handlers.
        /// </summary>
        private object _chartLock = new object();
        /// <summary>
        /// Remembers the layout cell the chart was removed from, so btnChart_Click can put it back
        /// in the same place.
        /// </summary>
        private TableLayoutPanelCellPosition _chartCell;

        /// <summary>
        /// Subscribes to the static model events and opens both drop-down menus. The slider is
        /// given its high-res intervals before it becomes the menu's content.
        /// </summary>
        public LiveSingle()
        {
            InitializeComponent();
            // Reading Handle forces the chart's window handle to be created now. The Invoke calls
            // made on realTimeData1 from other threads need that handle to exist.
            var h = realTimeData1.Handle;

            _laeqSlider.SetHighResIntervals();
            mddShowInChart.MenuControl = _laeqSlider;
            mddPeaks.MenuControl = _peaks;

            realTimeData1.OnViewChanged += RealTimeData1_OnViewChanged;
            realTimeData1.ClearAllSeries();
            _laeqSlider.OnLaeqValueChange += _laeqSlider_OnLaeqValueChange;
            _device.WirelessId = -1;
            WirelessDevices.OnMeasurementReceived += WirelessDevices_OnMeasurementReceived;
            Common.OnNewHighResRecord += Common_OnNewHighResRecord;
            Common.OnKnownDeviceUpdated += Common_OnKnownDeviceUpdated;
            Common.OnUserSelectedDevice += Common_OnUserSelectedDevice;
            Common.OnEmailSent += Common_OnEmailSent;
            _laeqSlider.SetValue(0, true);
            mddShowInChart.OpenMenu();
            mddPeaks.OpenMenu();
            Model.Library.OnDeviceMeasurementsAdded += Library_OnDeviceMeasurementsAdded;
        }

        /// <summary>
        /// Gates both live data and library results. It is set to true only when the user selects a
        /// device.
        /// </summary>
        public bool IsActive { get; set; }

        private void Library_OnDeviceMeasurementsAdded(int requestId, DeviceMeasurements d)
        {
            // Not waited for: the library holds its lock while it raises the event.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Model.Library.DeviceMeasurementsChanged(Library_OnDeviceMeasurementsAdded), requestId, d);
                return;
            }

            // Results only count once a device has been selected and only when they carry request
            // id 2, the id LoadHistoricalDataBlocking passes. Data loaded by other requests for
            // the same device is skipped.
            if (!IsActive || requestId != _libraryRequestId)
            {
                return;
            }

            if (d.Id != _device.UniqueId)
            {
                return;
            }

            // A null measurement list means the device's data was removed. Its series is cleared,
            // and the chart tab strip is hidden once no series is left.
            if (d.Measurements != null)
            {
                DebugLog.Log("adding " + d.Name + " " + d.Measurements.Count.ToString());
                AddToChart(d);
            }
            else
            {
                DebugLog.Log("removing " + d.Name);
                realTimeData1.ClearSeriesWithName(d.Name);
                if (realTimeData1.GetSeriesCount() == 0)
                {
                    DebugLog.Log("hiding " + d.Name);
                    noFlickerTableLayout1.Visible = false;
                }
            }
        }


        /// <summary>
        /// Replaces every series with a single series for the current _measurement. It also feeds
        /// the peaks panel and redraws the email alarm markers for this device.
        /// </summary>
        public void AddToChart(DeviceMeasurements d)
        {
            var meas = d.MeasurementsFromType(_measurement);

            realTimeData1.ClearAllSeries();
            realTimeData1.BindMeasurementsToChart(d.MeasPointName, _measurement, meas.Xvalues, meas.Yvalues);
            _peaks.AddDeviceMeasurements(d);
            noFlickerTableLayout1.Visible = true;
            realTimeData1.ZoomAll();

            #region EmailAlarms
            // All markers are cleared before redrawing, so any alarm drawn earlier for a different
            // device disappears.
            realTimeData1.ClearAlarms();

            // Drops alarms from earlier days for good. For example, an alarm sent yesterday at
            // 23:50 is removed from _alarms the first time the chart is rebuilt today.
            _alarms = _alarms.Where(x => x.Time.Date == DateTime.Now.Date).ToList();

            if (_alarms.Exists(x=>x.Device.UniqueId == d.Id))
            {
                var filtered = _alarms.Where(x => x.Device.UniqueId == d.Id).ToList();
                foreach(var a in filtered)
                {
                    realTimeData1.AddEmailAlarmTextbox(a.Time.Ticks, a.Value, "Alarm email sent");
                }
            }
            #endregion EmailAlarms
        }

        /// <summary>
        /// Uses a synchronous Invoke on the chart, so a worker thread can disable the whole control
        /// and only continues after it has been disabled.
        /// </summary>
        public void PrepareForMeasurements()
        {
            realTimeData1.Invoke((MethodInvoker)delegate { this.Enabled = false; });
        }


        public void FinalizeMeasurements()
        {
            realTimeData1.Invoke((MethodInvoker)delegate { this.Enabled = true; });
        }


        /// <summary>
        /// Keeps the peaks panel's time window in step with the chart's visible X range. X values
        /// are DateTime ticks, the same unit AddEmailAlarmTextbox is given.
        /// </summary>
        void RealTimeData1_OnViewChanged(double startX, double endX, bool zoomall)
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new RealTimeData.ViewChanged(RealTimeData1_OnViewChanged), startX, endX, zoomall);
                return;
            }
           
            try
            {
                // NaN is checked before the cast to long. A range that converts to year 2012 or
                // earlier is ignored, so startX = 0 (year 1) leaves Start and End unchanged.
                // Negative ticks throw, and the exception is caught and logged.
                if (!Double.IsNaN(startX) && !Double.IsNaN(endX))
                {
                    DateTime s = new DateTime((long)startX);
                    DateTime e = new DateTime((long)endX);
                    if (s.Year > 2012 && e.Year > 2012)
                    {
                        _peaks.Start = s;
                        _peaks.End = e;
                    }
                }
                // The zoom-all flag and the refresh still run when the range was rejected.
                _peaks.SelectAll = zoomall;
                _zoomAll = zoomall;
                _peaks.RefreshContent();
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);
            }
        }

        /// <summary>
        /// Records alarms for every device, so selecting another device later shows its alarms
        /// through AddToChart. A marker is drawn at once only when the alarm is for the shown
        /// device.
        /// </summary>
        private void Common_OnEmailSent(DateTime dt, KnownDevice dev, float value)
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new Common.dEmailSent(Common_OnEmailSent), dt, dev, value);
                return;
            }
            _alarms.Add(new Alarms() { Time = dt, Device = dev, Value = value });
            if (dev.UniqueId == _device.UniqueId)
            {                
                realTimeData1.AddEmailAlarmTextbox(dt.Ticks, value, "Alarm email sent");
            }
        }

        /// <summary>
        /// A non-null update replaces _device and refreshes the label and the yellow and red
        /// background limits. A null update changes nothing.
        /// </summary>
        private void Common_OnKnownDeviceUpdated(KnownDevice newDev)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceUpdated), newDev);
                return;
            }
            if (newDev != null)
            {   
                _device = newDev;
                lblUnit.Text = _device.MeasPointName + "( Device Id: " + _device.UniqueId + " )";
                realTimeData1.AddBackgroundLimits(_device.LedConfigYellow.LowLevel, _device.LedConfigRed.LowLevel);
            }
        }

        /// <summary>
        /// Called directly, without marshalling to the UI thread. It sets IsActive, uses low-res
        /// slider intervals for soundPROnRF devices and high-res intervals otherwise, and resets
        /// the measurement to leq1min before loading today's history.
        /// </summary>
        private void Common_OnUserSelectedDevice(KnownDevice newDev)
        {   
            if (newDev != null)
            {
                IsActive = true;
                _device = newDev;
                lblUnit.Text = _device.MeasPointName + "( Device Id: " + _device.UniqueId + " )";

                if (newDev.WirelessDeviceType == WirelessDevices.WirelessType.soundPROnRF)
                {
                    _laeqSlider.SetLowResIntervals();
                }
                else
                {
                    _laeqSlider.SetHighResIntervals();
                }
                _peaks.SetActiveMeasurement(Measurement.leq1min);
                _measurement = Measurement.leq1min;
                realTimeData1.DeviceSelected(_device);

                LoadHistoricalData(Measurement.leq1min);
            }
        }

        /// <summary>
        /// Maps the slider's minutes to a Measurement, switches the peaks panel to it and reloads
        /// today's data for that type.
        /// </summary>
        void _laeqSlider_OnLaeqValueChange(int valueMinutes)
        {
            _measurement = Common.MeasurementFromInterval(valueMinutes);
            _peaks.SetActiveMeasurement(_measurement);
            _peaks.ResetPeaks();
            LoadHistoricalData(_measurement);
        }


        /// <summary>
        /// Adds a high-res record for the shown device. Its LCpeakMax samples are one second apart
        /// from StartTime and go to the peaks panel only when they fall on today's date. Otherwise
        /// each sample resets the peaks.
        /// </summary>
        void Common_OnNewHighResRecord(int id, HighResRecordV2 record)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.NewHighRes(Common_OnNewHighResRecord), id, record);
                return;
            }

            if (_device.WirelessId == id)
            {
                if (IsActive)
                {
                    var name = Common.DeviceFromUniqueId(id.ToString()).MeasPointName;
                    var time = record.StartTime;
                    foreach (var v in record.LCpeakMax)
                    {
                        if (time.Date != DateTime.Now.Date)
                        {
                            _peaks.ResetPeaks();
                        }
                        else
                        {
                            _peaks.AddLcPeakMeasurement(name, time.Ticks, v, true, true, false);
                        }
                        time = time.AddSeconds(1);
                    }

                    // Time restarts at StartTime because the LCpeakMax loop above moved it
                    // forward.
                    time = record.StartTime;

                    List<float> values = new List<float>();                    
                    // Only the seven high-res types are handled here. Other types, such as
                    // leq1min, leave values empty and add nothing to the chart.
                    switch (_measurement)
                    {
                        case Measurement.fastdBA: values = record.LAFmax; break;
                        case Measurement.slowdBA: values = record.LAS; break;
                        case Measurement.LCpeak: values = record.LCpeakMax; break;
                        case Measurement.laeq1s: values = record.LAeq1s; break;
                        case Measurement.fastdBC: values = record.LCFmax; break;
                        case Measurement.slowdBC: values = record.LCS; break;
                        case Measurement.lceq1s: values = record.LCeq1s; break;
                    }
                    lock (_chartLock)
                    {
                        for (int i = 0; i < values.Count; i++)
                        {
                            realTimeData1.AddMeasurementToSingleDevice(_device.MeasPointName, _measurement, time, values[i]);
                            _peaks.AddMinMaxMeasurement(name, time.Ticks, values[i], true, true, false);

                            // Chart samples are spaced by IntervalSecs. For example, StartTime
                            // 10:00:00 with IntervalSecs 2 and three values gives 10:00:00,
                            // 10:00:02 and 10:00:04.
                            time = time.AddSeconds(record.IntervalSecs);
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Adds one live wireless sample for the shown device. The field matching _measurement is
        /// chosen, and any type not listed leaves value at 0.
        /// </summary>
        void WirelessDevices_OnMeasurementReceived(int id, ElreTec.Model.Common.MeasurementFromWirelessV2 meas, int rssi)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new WirelessDevices.MeasurementReceived(WirelessDevices_OnMeasurementReceived), id, meas, rssi);
                return;
            }


            if (_device.WirelessId == id)
            {
                if (IsActive)
                {
                    try
                    {
                        var name = Common.DeviceFromUniqueId(id.ToString()).MeasPointName;
                        float value = 0;
                        
                        switch (_measurement)
                        {
                            case Measurement.fastdBA: value = meas.LAFmax; break;
                            case Measurement.slowdBA: value = meas.LASmax; break;
                            case Measurement.LCpeak: value = meas.LCpeak; break;
                            case Measurement.laeq1s: value = meas.LAeq1sMax; break;
                            case Measurement.leq1min: value = meas.LAeq1min; break;
                            case Measurement.leq10min: value = meas.LAeq10min; break;
                            case Measurement.leq15min: value = meas.LAeq15min; break;
                            case Measurement.leq60min: value = meas.LAeq60min; break;
                            case Measurement.lceq1s: value = meas.LCeq1sMax; break;
                            case Measurement.lceq1min: value = meas.LCeq1min; break;
                            case Measurement.lceq10min: value = meas.LCeq10min; break;
                            case Measurement.lceq15min: value = meas.LCeq15min; break;
                            case Measurement.lceq60min: value = meas.LCeq60min; break;
                            case Measurement.fastdBC: value = meas.LCFmax; break;
                            case Measurement.slowdBC: value = meas.LCSmax; break;
                        }

                        lock (_chartLock)
                        {   
                            // With MQTT connected, laeq1s samples are skipped here and LAeq1s
                            // values come only from Common_OnNewHighResRecord. Peak counters are
                            // skipped in that case too.
                            if (!ElreTec.Model.WirelessDevices.MqttConnected || _measurement != Measurement.laeq1s)
                            {
                                realTimeData1.AddMeasurementToSingleDevice(_device.MeasPointName, _measurement, meas.MeasurementTime, value);
                                _peaks.AddPeakCount(new PeakCounters
                                {
                                    Max = meas.LCpeak,
                                    Above105 = meas.LCpeakAbove105,
                                    Above110 = meas.LCpeakAbove110,
                                    Above115 = meas.LCpeakAbove115,
                                    Above120 = meas.LCpeakAbove120,
                                    Date = meas.MeasurementTime,
                                    DeviceName = Common.DeviceFromUniqueId(id.ToString()).MeasPointName,
                                    Device = Common.DeviceFromUniqueId(id.ToString())
                                });
                            }

                        }
                        // Updated even when the sample was skipped above.
                        _lastDate = meas.MeasurementTime;
                    }
                    catch (Exception e)
                    {
                        DebugLog.Log(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Posts the action to the UI thread without waiting for it to run.
        /// </summary>
        private void InvokeUI(Action a)
        {
            this.BeginInvoke(new MethodInvoker(a));
        }
      
        /// <summary>
        /// Keeps at most one loader running. A loader still alive is aborted and waited on for up
        /// to 1000 ms before a new thread starts for the requested type.
        /// </summary>
        private void LoadHistoricalData(Measurement type)
        {
            if( _loadingHistory != null && _loadingHistory.IsAlive )
            {
                _loadingHistory.Abort();
                _loadingHistory.Join(1000);
            }
            _peaks.ResetPeaks();
            _loadingHistory = new Thread(delegate () { this.LoadHistoricalDataBlocking(type); });
            _loadingHistory.Start();            
        }

        /// <summary>
        /// Runs on the loader thread. Progress is reported at 1 and then at 100. A device with no
        /// name returns early, before any load starts.
        /// </summary>
        private void LoadHistoricalDataBlocking(Measurement type)
        {
            try
            {

                ProgressIndicator.DescribeAction("Loading measurements...");
                ProgressIndicator.HandleProgress(1);

                if (_device.Name == null || _device.Name == "")
                {
                    return;
                }
                // The measuring point name falls back to the device name, and the library device
                // then takes that name.
                if( _device.MeasPointName == null || _device.MeasPointName == "" )
                {
                    _device.MeasPointName = _device.Name;
                }
                else
                {
                    _device.MeasPointName = _device.MeasPointName;
                }

                // Clears the device's stored measurements before requesting new ones.
                Model.Library.RemoveDeviceMeasurements(_device.UniqueId);

                // First throws when the library has no device with this UniqueId. That exception
                // is caught below, logged and reported through the progress indicator.
                var libDevice = Model.Library.LibraryDevices.First(x => x.UniqueId == _device.UniqueId);

                libDevice.MeasPointName = _device.MeasPointName;
                libDevice.MeasPointName = _device.MeasPointName;

                // The web service is used when logged in and the local database otherwise. Both
                // query today from 00:00:00 to 23:59:59 for the chosen type plus LCpeak. Results
                // arrive later through the library event with request id 2.
                if (NoiseWebService.IsLoggedIn())
                {
                    NoiseWebService.LoadMeasurements(_libraryRequestId,
                                                         libDevice,
                                                         new List<DateTime>() { DateTime.Now.Date },
                                                         new TimeSpan(0, 0, 0),
                                                         new TimeSpan(23, 59, 59),
                                                         new List<Measurement> { type, Measurement.LCpeak });
                }
                else
                {

                    MeasurementDatabase.LoadMeasurements(_libraryRequestId,
                                                        libDevice, // The device that measured the data
                                                        new List<DateTime>() { DateTime.Now }, // Date to search for
                                                        new TimeSpan(0, 0, 0), // Time from
                                                        new TimeSpan(23, 59, 59), // Time to
                                                        new List<Measurement> { type, Measurement.LCpeak });
                }

                ProgressIndicator.HandleProgress(100);
            }
            catch (Exception ex)
            {
                DebugLog.Log("LoadHistoricalData exception: " +  ex.Message);
                ProgressIndicator.HandleError(ex.Message);
            }
        }

        /// <summary>
        /// Keeps the chart 60 px narrower than the control. For example, a width of 1085 gives a
        /// chart 1025 px wide.
        /// </summary>
        private void LiveSingle_SizeChanged(object sender, EventArgs e)
        {
            realTimeData1.Width = this.Width - 60;
        }

        private void btnChart_Click(object sender, EventArgs e)
        {
            pnlSep2.Visible = true;
            btnChart.Image = Properties.Resources.fane_aktiv_154x34;
            btnChart.ForeColor = Color.Black;
            if (!tableLayoutPanel1.Controls.Contains(realTimeData1))
            {
                // The chart is only missing after btnSummary_Click removed it, so _chartCell then
                // holds the cell it was taken from.
                tableLayoutPanel1.Controls.Add(realTimeData1, _chartCell.Column, _chartCell.Row);
            }
        }

        private void btnSummary_Click(object sender, EventArgs e)
        {
            pnlSep2.Visible = false;
            btnChart.Image = Properties.Resources.Fane_pasiv_154x34;
            btnChart.ForeColor = Color.White;
            if (tableLayoutPanel1.Controls.Contains(realTimeData1))
            {
                // The cell is saved before removal, because after removal the chart's position can
                // no longer be read from the panel.
                _chartCell = tableLayoutPanel1.GetPositionFromControl(realTimeData1);
                tableLayoutPanel1.Controls.Remove(realTimeData1);
            }            
        }

        /// <summary>
        /// One sent alarm email: the device it concerns, when it was sent and the value reported.
        /// </summary>
        class Alarms
        {
            public KnownDevice Device { get; set; }
            public DateTime Time { get; set; }
            public float Value { get; set; }
        }
    }
}
