/*
 * Shows live sound-level readings from several wireless devices in one chart, with a statistics
 * dropdown and a slider that picks which measurement is charted. Two event sources feed it:
 * high-resolution records carrying one value per second, and single wireless readings. Both
 * handlers move onto the UI thread, then add values to the _peaks statistics according to the
 * current _measurement. The slider handler sets _measurement, rewrites the help label, resets
 * _peaks and retargets the chart. The device selector adds devices to realtimeMultiple1 or removes
 * them, and the chart can be lent out of its table cell and put back with its size restored.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View;

public class LiveMultiple : UserControl
{
    private SelectKnownDevices _selectDevices = new SelectKnownDevices();

    private Peaks _peaks = new Peaks();

    /// <summary>
    /// Set when a device is clicked in the chart; the shown code writes it but never reads it.
    /// </summary>
    private KnownDevice _selectedDevice;

    private LaeqSlider _laeqSlider = new LaeqSlider();

    /// <summary>
    /// Measurement currently shown. It decides which array of a high-res record and which field of
    /// a wireless reading feed the min/max statistics.
    /// </summary>
    private Measurement _measurement = Measurement.laeq1s;

    private string _helpTextColumns = "";

    private IContainer components;

    private Label lblHeader;

    /// <summary>
    /// Size of the chart cell's control when GetActiveRealTimeView lends it out, restored by
    /// ReturnActiveRealTimeView.
    /// </summary>
    private Size _activeSize;

    private NoFlickerTableLayout noFlickerTableLayout1;

    private MenuDropDown mddDevices;

    private Panel pnlSep2;

    private NoFlickerTableLayout noFlickerTableLayout2;

    private MenuDropDown mddPeaks;

    private MenuDropDown mddShowInChart;

    public RealtimeMultiple realtimeMultiple1;

    private ToolTip toolTip1;

    private Label lblHelp;

    public LiveMultiple()
    {
        InitializeComponent();
        _laeqSlider.SetHighResIntervals();
        // Reading Handle forces the chart's window handle to be created now; the value itself is
        // not used.
        IntPtr handle = realtimeMultiple1.Handle;

        mddDevices.MenuPopup = _selectDevices;
        // Subscribed before SelectAll so that any selection events it raises reach the chart.
        _selectDevices.OnDeviceSelected +=  _selectDevices_OnDeviceSelected;
        _selectDevices.SelectAll();

        mddPeaks.MenuControl = _peaks;
        mddShowInChart.MenuControl = _laeqSlider;
        WirelessDevices.OnMeasurementReceived +=  WirelessDevices_OnMeasurementReceived;
        Common.OnNewHighResRecord +=  Common_OnNewHighResRecord;
        _laeqSlider.OnLaeqValueChange +=  _laeqSlider_OnLaeqValueChange;
        // Runs after the slider handler is subscribed, so the start state goes through
        // _laeqSlider_OnLaeqValueChange with 0: laeq1s, "LAeq in seconds resolution", and reset
        // peaks.
        _laeqSlider.SetValue(0, sendEvent: true);
        _laeqSlider.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

        realtimeMultiple1.OnDeviceSelected +=  realtimeMultiple1_OnDeviceSelected;
        realtimeMultiple1.SetMeasurement(Measurement.laeq1s);

        // Both menus only trigger a chart repaint.
        mddPeaks.OnMenuDropDownChange += mdd_OnMenuDropDownChange;
        mddShowInChart.OnMenuClick += mdd_OnMenuDropDownChange;

        mddPeaks.OpenMenu();
        mddShowInChart.OpenMenu();

        mddPeaks.OpenMenu();
        mddShowInChart.OpenMenu();
    }

    private void Common_OnNewHighResRecord(int id, HighResRecordV2 record)
    {
        // Invoke re-runs this handler on the UI thread and blocks the raising thread until it
        // finishes.
        if (InvokeRequired)
        {
            Invoke(new Common.NewHighRes(Common_OnNewHighResRecord), id, record);
        }
        else
        {
            // Records from ids not in the known-device list are dropped.
            if (!Common.IsDeviceKnown(id.ToString())) return;
            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

            DateTime t = record.StartTime;

            // The series name is the measuring point name, or the device name when that is the
            // empty string.
            string name;
            if (dev.MeasPointName != "")
                name = dev.MeasPointName;
            else
                name = dev.Name;

            // Each element is one second, counted from StartTime. For example, a StartTime of
            // 10:00:00 with three values gives 10:00:00, 10:00:01 and 10:00:02. A second whose
            // date is not today resets the peaks and adds nothing, so a record from yesterday only
            // clears them.
            foreach (float r in record.LCpeakMax)
            {
                if (t.Date != DateTime.Now.Date)
                {
                    _peaks.ResetPeaks();
                }
                else
                {
                    _peaks.AddLcPeakMeasurement(name, t.Ticks, r);
                }

                t = t.AddSeconds(1);
            }

            // Rewound so that the min/max pass uses the same per-second timestamps as the peak
            // pass.
            t = record.StartTime;
            // Only these seven measurements take min/max values from high-res records. Any other
            // choice, such as leq1min, adds nothing here. Timestamps are passed as Ticks here,
            // while the wireless handler passes OADate.
            switch (_measurement)
            {
                case Measurement.laeq1s:
                    foreach (float i3 in record.LAeq1s)
                    {
                        _peaks.AddMinMaxMeasurement(name, t.Ticks, i3);
                        t = t.AddSeconds(1.0);
                    }
                    break;
                case Measurement.LCpeak:
                    foreach (float i3 in record.LCpeakMax)
                    {
                        _peaks.AddMinMaxMeasurement(name, t.Ticks, i3);
                        t = t.AddSeconds(1.0);
                    }
                    break;
                case Measurement.slowdBA:
                    foreach (float i3 in record.LAS)
                    {
                        _peaks.AddMinMaxMeasurement(name, t.Ticks, i3);
                        t = t.AddSeconds(1.0);
                    }
                    break;
                case Measurement.fastdBA:
                    foreach (float i3 in record.LAFmax)
                    {
                        _peaks.AddMinMaxMeasurement(name, t.Ticks, i3);
                        t = t.AddSeconds(1.0);
                    }
                    break;
                case Measurement.slowdBC:
                    foreach (float i3 in record.LCS)
                    {
                        _peaks.AddMinMaxMeasurement(name, t.Ticks, i3);
                        t = t.AddSeconds(1.0);
                    }
                    break;
                case Measurement.fastdBC:
                    foreach (float i3 in record.LCFmax)
                    {
                        _peaks.AddMinMaxMeasurement(name, t.Ticks, i3);
                        t = t.AddSeconds(1.0);
                    }
                    break;
                case Measurement.lceq1s:
                    foreach (float i3 in record.LCeq1s)
                    {
                        _peaks.AddMinMaxMeasurement(name, t.Ticks, i3);
                        t = t.AddSeconds(1.0);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Shared by both menus; the item arguments are ignored and the chart is simply redrawn.
    /// </summary>
    private void mdd_OnMenuDropDownChange(object item, object itemData)
    {
        realtimeMultiple1.Invalidate();
    }

    /// <summary>
    /// A device clicked in the chart clears GoBackToFloorPlan, is remembered, and Gui is asked to
    /// show that device's menu.
    /// </summary>
    private void realtimeMultiple1_OnDeviceSelected(KnownDevice dev)
    {
        Common.GoBackToFloorPlan = false;
        _selectedDevice = dev;
        Gui.RequestDeviceMenu(dev);
    }

    /// <summary>
    /// The slider value is an encoded choice. From 1 to 99999 it is an LAeq average in minutes.
    /// Above 100000 it is an LCeq average in minutes plus 100000. 100000 means LCeq per second, 0
    /// means LAeq per second, and -1 to -6 select the special measurements.
    /// </summary>
    private void _laeqSlider_OnLaeqValueChange(int valueMinutes)
    {
        if (valueMinutes > 0 && valueMinutes < 100000)
        {
            // Hours use integer division, so 180 gives "last 3 hours" and 90 gives "last 1 hours".
            _measurement = Common.MeasurementFromInterval(valueMinutes);
            if (valueMinutes == 1)
            {
                _helpTextColumns = "Last minute average (LAeq,1min)";
            }
            else if (valueMinutes < 60)
            {
                _helpTextColumns = "Average of the last " + valueMinutes + " minutes (LAeq," + valueMinutes + "mins)";
            }
            else if (valueMinutes == 60)
            {
                _helpTextColumns = "Average of the last hour (LAeq,1hour)";
            }
            else
            {
                _helpTextColumns = "Average of the last " + valueMinutes / 60 + " hours (LAeq," + valueMinutes / 60 + "hours)";
            }
        }

        // Values from 1 to 99999 were handled above and match no branch of this chain, so nothing
        // is overwritten.
        if (valueMinutes > 100000)
        {
            _measurement = Common.MeasurementFromInterval(valueMinutes);
            if (valueMinutes == 100001)
            {
                _helpTextColumns = "Last minute average (LCeq,1min)";
            }
            else if (valueMinutes < 100060)
            {
                _helpTextColumns = "Average of the last " + (valueMinutes - 100000) + " minutes (LCeq," + (valueMinutes - 100000) + "mins)";
            }
            else if (valueMinutes == 100060)
            {
                _helpTextColumns = "Average of the last hour (LCeq,1hour)";
            }
            else
            {
                _helpTextColumns = "Average of the last " + (valueMinutes - 100000) / 60 + " hours (LCeq," + (valueMinutes - 100000) / 60 + "hours)";
            }
        }
        else if (valueMinutes == 100000)
        {
            _measurement = Measurement.lceq1s;
            _helpTextColumns = "LCeq in seconds resolution";
        }
        else if (valueMinutes == 0)
        {
            _measurement = Measurement.laeq1s;
            _helpTextColumns = "LAeq in seconds resolution";
        }
        else if (valueMinutes == -1)
        {
            _measurement = Measurement.leqall;
            _helpTextColumns = "Average of all measurements received (LAeq,total)";
        }
        else if (valueMinutes == -2)
        {
            _measurement = Measurement.LCpeak;
            _helpTextColumns = "Highest peak (LCpeak,max)";
        }
        else if (valueMinutes == -3)
        {
            _measurement = Measurement.fastdBA;
            _helpTextColumns = "A-weighted Fast measurement";
        }
        else if (valueMinutes == -4)
        {
            _measurement = Measurement.slowdBA;
            _helpTextColumns = "A-weighted Slow measurement";
        }
        else if (valueMinutes == -5)
        {
            _measurement = Measurement.fastdBC;
            _helpTextColumns = "C-weighted Fast measurement";
        }
        else if (valueMinutes == -6)
        {
            _measurement = Measurement.slowdBC;
            _helpTextColumns = "C-weighted Slow measurement";
        }

        // Runs for every value. Unmatched values such as -7 keep the previous measurement and text
        // but still reset the peaks.
        lblHelp.Text = _helpTextColumns;

        // The new measurement is set on _peaks before the reset, so statistics restart for the new
        // quantity; the chart is switched last.
        _peaks.SetActiveMeasurement(_measurement);
        _peaks.ResetPeaks();

        realtimeMultiple1.SetMeasurement(_measurement);
    }

    private void WirelessDevices_OnMeasurementReceived(int id, MeasurementFromWirelessV2 meas, int rssi)
    {
        if (InvokeRequired)
        {
            Invoke(new WirelessDevices.MeasurementReceived(WirelessDevices_OnMeasurementReceived), id, meas, rssi);
        }
        else
        {
            try
            {
                // Readings timestamped before 2012 are ignored.
                if (meas.MeasurementTime.Year < 2012) return;

                string name;
                // Unlike the high-res handler, this one has no IsDeviceKnown check. Any exception
                // in this block is logged and the reading is discarded.
                if (Common.DeviceFromUniqueId(id.ToString()).MeasPointName != "")
                    name = Common.DeviceFromUniqueId(id.ToString()).MeasPointName;
                else
                    name = Common.DeviceFromUniqueId(id.ToString()).Name;

                // Peak counters are built from every reading, whatever measurement is shown: the
                // maximum LCpeak plus the counts above 105, 110, 115 and 120.
                PeakCounters pc = new PeakCounters();

                pc.Max = meas.LCpeak;
                pc.Above105 = meas.LCpeakAbove105;
                pc.Above110 = meas.LCpeakAbove110;
                pc.Above115 = meas.LCpeakAbove115;
                pc.Above120 = meas.LCpeakAbove120;
                pc.Date = meas.MeasurementTime;
                pc.DeviceName = name;
                pc.Device = Common.DeviceFromUniqueId(id.ToString());

                _peaks.AddPeakCount(pc);

                // Here the series key is MeasPointName itself, not the fallback name computed
                // above. Time is passed as an OLE Automation date, and alwaysAdd is set.
                switch (_measurement)
                {
                    case Measurement.laeq1s:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LAeq1sMax, alwaysAdd: true);
                        break;
                    case Measurement.lceq1s:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LCeq1sMax, alwaysAdd: true);
                        break;
                    case Measurement.LCpeak:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LCpeak, alwaysAdd: true);
                        break;
                    case Measurement.fastdBA:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LAFmax, alwaysAdd: true);
                        break;
                    case Measurement.slowdBA:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LASmax, alwaysAdd: true);
                        break;
                    case Measurement.leq1min:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LAeq1min, alwaysAdd: true);
                        break;
                    case Measurement.leq10min:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LAeq10min, alwaysAdd: true);
                        break;
                    case Measurement.leq15min:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LAeq15min, alwaysAdd: true);
                        break;
                    case Measurement.leq60min:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LAeq60min, alwaysAdd: true);
                        break;
                    case Measurement.lceq1min:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LCeq1min, alwaysAdd: true);
                        break;
                    case Measurement.lceq10min:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LCeq10min, alwaysAdd: true);
                        break;
                    case Measurement.lceq15min:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LCeq15min, alwaysAdd: true);
                        break;
                    case Measurement.lceq60min:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LCeq60min, alwaysAdd: true);
                        break;
                    case Measurement.fastdBC:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LCFmax, alwaysAdd: true);
                        break;
                    case Measurement.slowdBC:
                        _peaks.AddMinMaxMeasurement(Common.DeviceFromUniqueId(id.ToString()).MeasPointName, meas.MeasurementTime.ToOADate(), meas.LCSmax, alwaysAdd: true);
                        break;
                    // These measurements add no min/max value from single readings.
                    case Measurement.leq30min:
                        break;
                    case Measurement.leq8h:
                        break;
                    case Measurement.leq24h:
                        break;
                    case Measurement.leqall:
                        break;
                    case Measurement.peaksAbove105:
                        break;
                    case Measurement.peaksAbove110:
                        break;
                    case Measurement.peaksAbove115:
                        break;
                    case Measurement.peaksAbove120:
                        break;
                }
            }
            catch (Exception Ex)
            {
                DebugLog.Log("WirelessDevices_OnMeasurementReceived: " + Ex.Message);
            }
        }
    }

    /// <summary>
    /// Ticking or unticking a device in the selector adds it to the chart or removes it.
    /// </summary>
    private void _selectDevices_OnDeviceSelected(bool selected, KnownDevice device)
    {
        if (selected)
        {
            realtimeMultiple1.AddDeviceToChart(device);
        }
        else
        {
            realtimeMultiple1.RemoveDevice(device);
        }
    }

    private void LiveMultiple_Resize(object sender, EventArgs e)
    {
        // The 30 pixels match the chart's 30-pixel left margin; for example, a table 1042 wide
        // gives a chart 1012 wide.
        realtimeMultiple1.Width = noFlickerTableLayout1.Width - 30;
    }

    /// <summary>
    /// Column 0, row 3 is the chart row, which takes the remaining 100% of the table height.
    /// Whatever sits there is replaced, and the new control spans both columns.
    /// </summary>
    private void ActivateView(UserControl ctrl)
    {
        Control controlFromPosition = noFlickerTableLayout1.GetControlFromPosition(0, 3);
        if (controlFromPosition != null)
        {
            noFlickerTableLayout1.Controls.Remove(controlFromPosition);
        }

        noFlickerTableLayout1.Controls.Add(ctrl, 0, 3);
        noFlickerTableLayout1.SetColumnSpan(ctrl, 2);
    }

    /// <summary>
    /// Requires a control in cell (0,3). Its size is stored so that ReturnActiveRealTimeView can
    /// restore it after the control has been shown elsewhere.
    /// </summary>
    public Control GetActiveRealTimeView()
    {
        _activeSize = noFlickerTableLayout1.GetControlFromPosition(0, 3).Size;
        return noFlickerTableLayout1.GetControlFromPosition(0, 3);
    }

    /// <summary>
    /// ctrl must be a UserControl, or the cast throws.
    /// </summary>
    public void ReturnActiveRealTimeView(Control ctrl)
    {
        ctrl.Size = _activeSize;
        ActivateView((UserControl)ctrl);
    }

    private void btnMaximize_Click(object sender, EventArgs e)
    {
        Gui.RequestMaximizeToggle();
    }

    public void SaveColumnOrder()
    {
        realtimeMultiple1.SaveColumnOrder();
    }

    /// <summary>
    /// components holds the tooltip; the base class disposes the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds two tables. The upper one holds the header. The lower one has rows for the device
    /// selector, the help label (50 px), the separator (20 px), the chart (100%) and the two menus.
    /// Layout is suspended while it is built and performed once at the end.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveMultiple));
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.noFlickerTableLayout1 = new ElreTec.View.NoFlickerTableLayout();
        this.mddDevices = new ElreTec.View.MenuDropDown();
        this.pnlSep2 = new System.Windows.Forms.Panel();
        this.realtimeMultiple1 = new ElreTec.View.RealtimeMultiple();
        this.mddShowInChart = new ElreTec.View.MenuDropDown();
        this.mddPeaks = new ElreTec.View.MenuDropDown();
        this.lblHelp = new System.Windows.Forms.Label();
        this.noFlickerTableLayout2 = new ElreTec.View.NoFlickerTableLayout();
        this.lblHeader = new System.Windows.Forms.Label();
        this.noFlickerTableLayout1.SuspendLayout();
        this.noFlickerTableLayout2.SuspendLayout();
        this.SuspendLayout();

        this.noFlickerTableLayout1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.noFlickerTableLayout1.ColumnCount = 2;
        this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 450F));
        this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.noFlickerTableLayout1.Controls.Add(this.mddDevices, 0, 0);
        this.noFlickerTableLayout1.Controls.Add(this.pnlSep2, 0, 2);
        this.noFlickerTableLayout1.Controls.Add(this.realtimeMultiple1, 0, 3);
        this.noFlickerTableLayout1.Controls.Add(this.mddShowInChart, 1, 4);
        this.noFlickerTableLayout1.Controls.Add(this.mddPeaks, 0, 4);
        this.noFlickerTableLayout1.Controls.Add(this.lblHelp, 0, 1);
        this.noFlickerTableLayout1.Location = new System.Drawing.Point(3, 45);
        this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
        this.noFlickerTableLayout1.RowCount = 5;
        this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
        this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.noFlickerTableLayout1.Size = new System.Drawing.Size(1042, 606);
        this.noFlickerTableLayout1.TabIndex = 26;

        this.mddDevices.BackColor = System.Drawing.Color.Transparent;
        this.mddDevices.BorderWhenExpanded = false;
        this.mddDevices.ButtonFont = new System.Drawing.Font("Arial", 12F);
        this.mddDevices.ButtonFrame = true;
        this.mddDevices.ButtonImage = null;
        this.mddDevices.ButtonSelectedColor = System.Drawing.Color.Black;
        this.mddDevices.ButtonUnselectedColor = System.Drawing.Color.Black;
        this.mddDevices.ButtonWidth = 185;
        this.mddDevices.HeaderVisible = true;
        this.mddDevices.HelpText = "";
        this.mddDevices.HideIcon = global::ElreTec.Properties.Resources.up_black;
        this.mddDevices.Highlight = false;
        this.mddDevices.IconAlignment = System.Drawing.ContentAlignment.MiddleRight;
        this.mddDevices.IsPopup = false;
        this.mddDevices.Location = new System.Drawing.Point(30, 3);
        this.mddDevices.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
        this.mddDevices.MaxHeight = 500;
        this.mddDevices.MenuControl = null;
        this.mddDevices.MenuPadding = new System.Windows.Forms.Padding(10, 0, 0, 0);
        this.mddDevices.MenuPopup = null;
        this.mddDevices.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
        this.mddDevices.Name = "mddDevices";
        this.mddDevices.ShowIcon = global::ElreTec.Properties.Resources.down_black;
        this.mddDevices.Size = new System.Drawing.Size(229, 37);
        this.mddDevices.TabIndex = 1;
        this.mddDevices.Tag = "libSelect";
        this.mddDevices.Title = "Select device(s)";
        this.mddDevices.Underline = false;

        this.pnlSep2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
        this.pnlSep2.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
        this.noFlickerTableLayout1.SetColumnSpan(this.pnlSep2, 2);
        this.pnlSep2.Location = new System.Drawing.Point(30, 93);
        this.pnlSep2.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
        this.pnlSep2.Name = "pnlSep2";
        this.pnlSep2.Size = new System.Drawing.Size(1012, 3);
        this.pnlSep2.TabIndex = 22;

        this.realtimeMultiple1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left;
        this.realtimeMultiple1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.realtimeMultiple1.BackgroundImage = (System.Drawing.Image)resources.GetObject("realtimeMultiple1.BackgroundImage");
        this.realtimeMultiple1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.noFlickerTableLayout1.SetColumnSpan(this.realtimeMultiple1, 2);
        this.realtimeMultiple1.Location = new System.Drawing.Point(30, 116);
        this.realtimeMultiple1.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
        this.realtimeMultiple1.Name = "realtimeMultiple1";
        this.realtimeMultiple1.Size = new System.Drawing.Size(1000, 448);
        this.realtimeMultiple1.TabIndex = 26;

        this.mddShowInChart.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
        this.mddShowInChart.BackColor = System.Drawing.Color.Transparent;
        this.mddShowInChart.BorderWhenExpanded = false;
        this.mddShowInChart.ButtonFont = new System.Drawing.Font("Arial", 12F);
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
        this.mddShowInChart.Location = new System.Drawing.Point(450, 570);
        this.mddShowInChart.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
        this.mddShowInChart.MaxHeight = 500;
        this.mddShowInChart.MenuControl = null;
        this.mddShowInChart.MenuPadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.mddShowInChart.MenuPopup = null;
        this.mddShowInChart.MouseOverBackColor = System.Drawing.Color.FromArgb(63, 74, 81);
        this.mddShowInChart.Name = "mddShowInChart";
        this.mddShowInChart.ShowIcon = global::ElreTec.Properties.Resources.down_black;
        this.mddShowInChart.Size = new System.Drawing.Size(592, 33);
        this.mddShowInChart.TabIndex = 25;
        this.mddShowInChart.Title = "Show in chart";
        this.mddShowInChart.Underline = true;

        this.mddPeaks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
        this.mddPeaks.BackColor = System.Drawing.Color.Transparent;
        this.mddPeaks.BorderWhenExpanded = false;
        this.mddPeaks.ButtonFont = new System.Drawing.Font("Arial", 12F);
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
        this.mddPeaks.Location = new System.Drawing.Point(30, 570);
        this.mddPeaks.Margin = new System.Windows.Forms.Padding(30, 3, 0, 3);
        this.mddPeaks.MaxHeight = 500;
        this.mddPeaks.MenuControl = null;
        this.mddPeaks.MenuPadding = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.mddPeaks.MenuPopup = null;
        this.mddPeaks.MouseOverBackColor = System.Drawing.Color.FromArgb(63, 74, 81);
        this.mddPeaks.Name = "mddPeaks";
        this.mddPeaks.ShowIcon = global::ElreTec.Properties.Resources.down_black;
        this.mddPeaks.Size = new System.Drawing.Size(420, 33);
        this.mddPeaks.TabIndex = 24;
        this.mddPeaks.Title = "Chart statistics";
        this.mddPeaks.Underline = true;

        this.lblHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.lblHelp.AutoSize = true;
        this.noFlickerTableLayout1.SetColumnSpan(this.lblHelp, 2);
        this.lblHelp.Font = new System.Drawing.Font("Arial", 12F);
        this.lblHelp.Location = new System.Drawing.Point(30, 70);
        this.lblHelp.Margin = new System.Windows.Forms.Padding(30, 0, 3, 5);
        this.lblHelp.Name = "lblHelp";
        this.lblHelp.Size = new System.Drawing.Size(13, 18);
        this.lblHelp.TabIndex = 28;
        this.lblHelp.Text = "-";

        this.noFlickerTableLayout2.ColumnCount = 2;
        this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 64.42953F));
        this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35.57047F));
        this.noFlickerTableLayout2.Controls.Add(this.lblHeader, 0, 0);
        this.noFlickerTableLayout2.Location = new System.Drawing.Point(3, 3);
        this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
        this.noFlickerTableLayout2.RowCount = 1;
        this.noFlickerTableLayout2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.noFlickerTableLayout2.Size = new System.Drawing.Size(1042, 37);
        this.noFlickerTableLayout2.TabIndex = 25;

        this.lblHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.lblHeader.BackColor = System.Drawing.Color.Transparent;
        this.lblHeader.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.lblHeader.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
        this.lblHeader.Location = new System.Drawing.Point(25, 0);
        this.lblHeader.Margin = new System.Windows.Forms.Padding(25, 0, 0, 0);
        this.lblHeader.Name = "lblHeader";
        this.lblHeader.Size = new System.Drawing.Size(646, 37);
        this.lblHeader.TabIndex = 18;
        this.lblHeader.Text = "Live wireless";
        this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.noFlickerTableLayout1);
        this.Controls.Add(this.noFlickerTableLayout2);
        this.Name = "LiveMultiple";
        this.Size = new System.Drawing.Size(1061, 654);
        this.Resize += new System.EventHandler(this.LiveMultiple_Resize);
        this.noFlickerTableLayout1.ResumeLayout(false);
        this.noFlickerTableLayout1.PerformLayout();
        this.noFlickerTableLayout2.ResumeLayout(false);
        this.ResumeLayout(true);
    }
}
