/*
 * Edits the night-time settings of a sound level meter's three LEDs and sends them over USB or an
 * 868 MHz wireless receiver. The constructor fills the green, yellow and red LedConfig fields with
 * defaults and subscribes to static LevelMeter and WirelessDevices events. Read-back configs
 * arrive through those events, are marshalled onto the UI thread and copied into the fields and
 * controls. RefreshSettings starts those reads on a background thread, and btnConfigure_Click
 * copies the controls into the fields and writes them on one, using USB first when it is
 * connected. GetNightInterval and GetRawConfig2 encode the current control state as bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Model;
using static ElreTec.Model.Common;
using Timer = System.Windows.Forms.Timer;

namespace ElreTec.View
{
    public class NightSettings : UserControl
    {
        /// <summary>
        /// USB link used by RefreshSettings and btnConfigure_Click whenever LevelMeter.IsConnected
        /// is true; it is assigned only through meterSocket, so that call must come before any USB
        /// read or write.
        /// </summary>
        private Controller.UsbSockets.MeterSocket _socket;
        /// <summary>
        /// Working copies, one per LED colour. The constructor sets their members without creating
        /// an instance, the event handlers replace them with read-back configs, and
        /// btnConfigure_Click and GetRawConfig2 overwrite them from the controls.
        /// </summary>
        private LedConfig _greenNight;
        private LedConfig _yellowNight;
        private LedConfig _redNight;
        /// <summary>
        /// Target devices. Element 0 decides which wireless replies are accepted and which device
        /// RefreshSettings reads. The firmware-version handler replaces the whole contents with the
        /// USB device. It stays null until the property is set.
        /// </summary>
        private List<KnownDevice> _selectedDevices = null;

        public List<KnownDevice> SelectedDevices
        {
            get { return _selectedDevices; }
            set { _selectedDevices = value; }
        }

        private Controller.WirelessProtocol.WirelessSocket _wirelessSocket;
        public Controller.WirelessProtocol.WirelessSocket WirelessSocket
        {
            get { return _wirelessSocket; }
            set { _wirelessSocket = value; }
        }

        /// <summary>
        /// Set by the wireless and USB connection handlers. configButton1 is enabled while either
        /// flag is true.
        /// </summary>
        private bool _wirelessAvailable = false;
        private bool _usbAvailable = false;

        /// <summary>
        /// Raised by btnFactorySetting_Click with Sidemenu.MenuItems.FileSaveConfig.
        /// </summary>
        public event Sidemenu.MenuClicked OnMenuClicked;

        /// <summary>
        /// InitializeComponent must run first, because the defaults below fill cmbMeasurement,
        /// which it creates. Defaults: green from 0, yellow from 75 and red from 80, each with
        /// HighLevel 120, LAeq 1 s and 500 ms delays. Only red flashes.
        /// </summary>
        public NightSettings()
        {
            InitializeComponent();

            _greenNight.Flashing = 0;
            _greenNight.LowLevel = 0;
            _greenNight.HighLevel = 120;
            _greenNight.NoiseMeasurement = Measurement.laeq1s;
            _greenNight.uiDelayAfterActivation = 500;
            _greenNight.DelayBeforeActivation = 500;
            _yellowNight.Flashing = 0;
            _yellowNight.LowLevel = 75;
            _yellowNight.HighLevel = 120;
            _yellowNight.NoiseMeasurement = Measurement.laeq1s;
            _yellowNight.uiDelayAfterActivation = 500;
            _yellowNight.DelayBeforeActivation = 500;
            _redNight.Flashing = 1;
            _redNight.LowLevel = 80;
            _redNight.HighLevel = 120;
            _redNight.NoiseMeasurement = Measurement.laeq1s;
            _redNight.uiDelayAfterActivation = 500;
            _redNight.DelayBeforeActivation = 500;

            LevelMeter.OnLedConfiguration2 += LevelMeter_OnLedConfiguration2;
            LevelMeter.OnNightConfiguration += LevelMeter_OnNightConfiguration;
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            LevelMeter.OnFirmwareVersion += LevelMeter_OnFirmwareVersion;

            // The item order matters. SelectedIndex 2 picks laeq1s to match the defaults above,
            // and the read-back handler finds its entry by comparing these description strings.
            cmbMeasurement.Items.Add(Measurement.fastdBA.TypeDescription());
            cmbMeasurement.Items.Add(Measurement.slowdBA.TypeDescription());
            cmbMeasurement.Items.Add(Measurement.laeq1s.TypeDescription());
            cmbMeasurement.Items.Add(Measurement.LCpeak.TypeDescription());
            cmbMeasurement.SelectedIndex = 2;

            WirelessDevices.OnLedConfig2Received += WirelessDevices_LedConfig2Received;
            WirelessDevices.OnNightConfigReceived += WirelessDevices_OnNightConfigReceived;
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
        }

        /// <summary>
        /// Replaces the selection with the known device matching LevelMeter.Id; the version
        /// arguments are only forwarded when re-invoking on the UI thread. Any exception is
        /// swallowed, including the one from Clear when _selectedDevices is still null.
        /// </summary>
        private void LevelMeter_OnFirmwareVersion(string version, string id, string longId)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Model.Common.dFirmwareVersion(LevelMeter_OnFirmwareVersion), new object[] { version, id, longId });
                return;
            }
            try
            {
                KnownDevice kd = ElreTec.Model.Common.DeviceFromUniqueId(LevelMeter.Id);
                _selectedDevices.Clear();
                _selectedDevices.Add(kd);
            }
            catch { }
        }

        /// <summary>
        /// Accepts a reply only when it comes from the first selected device. It then reuses the
        /// USB handler, passing TopEnabled as the checkbox state; BottomEnabled reaches a parameter
        /// that handler does not read.
        /// </summary>
        private void WirelessDevices_OnNightConfigReceived(int id, NightConfig config)
        {
            if (_selectedDevices != null && _selectedDevices.Count > 0 && id == _selectedDevices[0].WirelessId)
            {
                LevelMeter_OnNightConfiguration(config.Start, config.End, config.TopEnabled, config.BottomEnabled);
            }
        }

        /// <summary>
        /// Wireless counts as available only if the receiver is connected and reports the f868MHz
        /// type. A connected receiver without that type disables wireless just like a disconnect.
        /// </summary>
        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessDevices.WirelessType> type)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    Invoke(new Model.WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), new object[] { isConnected, type });
                    return;
                }

                _wirelessAvailable = isConnected && type.Contains(WirelessDevices.WirelessType.f868MHz);
                configButton1.Enabled = _usbAvailable || _wirelessAvailable;

            }
            catch (Exception ex) { DebugTools.DebugLog.Log(ex.Message); }
        }

        /// <summary>
        /// The same first-device filter as the night-config handler, feeding the shared LED handler
        /// so both transports update the fields the same way.
        /// </summary>
        private void WirelessDevices_LedConfig2Received(int id, LED led, LedConfig ledconfig)
        {
            if (_selectedDevices != null && _selectedDevices.Count > 0 && id == _selectedDevices[0].WirelessId)
            {
                LevelMeter_OnLedConfiguration2(led, ledconfig);
            }
        }

        public void meterSocket(Controller.UsbSockets.MeterSocket socket)
        {
            this._socket = socket;
        }

        /// <summary>
        /// Runs on the UI thread because it changes configButton1.Enabled.
        /// </summary>
        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (this.InvokeRequired)
            {
                Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), new object[] { isConnected });
                return;
            }

            _usbAvailable = isConnected;
            configButton1.Enabled = _usbAvailable || _wirelessAvailable;
        }

        /// <summary>
        /// Green and yellow replies are only stored. The controls refresh when the red reply
        /// arrives, so the slider shows all three thresholds only if red comes last, which the
        /// green, yellow, red request order in RefreshSettings provides. Measurement, delays and
        /// flashing are shown from red only. Example: uiDelayAfterActivation 1500 becomes 1.5 in
        /// numDelayAfter, and Flashing 1 gives index 0 ("Flashing") while 0 gives index 1 ("Lit").
        /// If no measurement description matches, the current selection stays.
        /// </summary>
        private void LevelMeter_OnLedConfiguration2(LED led, LedConfig ledConfig)
        {
            if (this.InvokeRequired)
            {
                Invoke(new LevelMeter.dLedConfiguration(LevelMeter_OnLedConfiguration2), new object[] { led, ledConfig });
                return;
            }

            switch (led)
            {

                case LED.Green:
                    {
                        _greenNight = ledConfig;
                        break;
                    }
                case LED.Yellow:
                    {
                        _yellowNight = ledConfig;
                        break;
                    }
                case LED.Red:
                    {
                        _redNight = ledConfig;
                        limitSlider1.SetLimits(_greenNight.LowLevel, _yellowNight.LowLevel, _redNight.LowLevel);
                        numDelayAfter.Value = (decimal)(_redNight.uiDelayAfterActivation / 1000f);
                        numDelayBefore.Value = (decimal)(_redNight.DelayBeforeActivation / 1000f);

                        for (int i = 0; i < cmbMeasurement.Items.Count; i++)
                        {
                            if ((string)cmbMeasurement.Items[i] == _redNight.NoiseMeasurement.TypeDescription())
                            {
                                cmbMeasurement.SelectedIndex = i;
                                break;
                            }
                        }

                        cmbFlashing.SelectedIndex = 1 - _redNight.Flashing;

                        break;

                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Only enabled1 is used; enabled2 does not affect the form. If a picker rejects a value,
        /// for example a date earlier than its minimum, the catch shows 08:00 to 23:00. Because the
        /// pickers use the HH:mm format, only the time of day is visible.
        /// </summary>
        private void LevelMeter_OnNightConfiguration(DateTime dtstart, DateTime dtEnd, bool enabled1, bool enabled2)
        {
            if (this.InvokeRequired)
            {
                Invoke(new LevelMeter.dNightConfiguration(LevelMeter_OnNightConfiguration), new object[] { dtstart, dtEnd, enabled1, enabled2 });
                return;
            }

            try
            {
                dtpStart.Value = dtstart;
                dtpEnd.Value = dtEnd;
                if (enabled1)
                    chkNight.Checked = true;
                else
                    chkNight.Checked = false;

                // Called directly so that the pickers and slider match chkNight even if assigning
                // Checked raised no event.
                chkNight_CheckedChanged(this, null);
            }

            catch
            {
                dtpStart.Value = new DateTime(2012, 1, 1, 8, 0, 0);
                dtpEnd.Value = new DateTime(2012, 1, 1, 23, 0, 0);
            }
        }

        /// <summary>
        /// Turns the time pickers and threshold slider on or off with the night checkbox. The
        /// measurement, flashing and delay controls stay usable either way.
        /// </summary>
        private void chkNight_CheckedChanged(object sender, EventArgs e)
        {
            if (chkNight.Checked == true)
            {
                dtpEnd.Enabled = true;
                dtpStart.Enabled = true;
                limitSlider1.Enabled = true;
            }
            else
            {
                dtpEnd.Enabled = false;
                dtpStart.Enabled = false;
                limitSlider1.Enabled = false;
            }
        }

        /// <summary>
        /// All control values are read here on the UI thread, before the worker starts, so the
        /// thread touches only fields and locals. The measurement goes to all three LEDs, while
        /// flashing and delays go to red only. Example: 1.5 s in numDelayBefore becomes
        /// DelayBeforeActivation 1500. HighLevel is left as it is. One checkbox sets both
        /// TopEnabled and BottomEnabled.
        /// </summary>
        private void btnConfigure_Click(object sender, EventArgs e)
        {

            _greenNight.LowLevel = limitSlider1.GetValue(LED.Green);
            _yellowNight.LowLevel = limitSlider1.GetValue(LED.Yellow);
            _redNight.LowLevel = limitSlider1.GetValue(LED.Red);

            _greenNight.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
            _yellowNight.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
            _redNight.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();

            if (cmbFlashing.SelectedIndex == 0)
            {
                _redNight.Flashing = 1;
            }
            else
            {
                _redNight.Flashing = 0;
            }
            _redNight.DelayBeforeActivation = (uint)(1000 * numDelayBefore.Value);
            _redNight.uiDelayAfterActivation = (uint)(1000 * numDelayAfter.Value);

            DateTime dtStart = dtpStart.Value;
            DateTime dtEnd = dtpEnd.Value;
            bool bNightConfig = chkNight.Checked;
            NightConfig nightConfig = new NightConfig() { BottomEnabled = bNightConfig, TopEnabled = bNightConfig, Start = dtStart, End = dtEnd };

            // USB takes precedence, and wireless is used only when no meter is connected by cable.
            // With neither available the click does nothing.
            if (LevelMeter.IsConnected)
            {
                System.Threading.Thread myThread = new System.Threading.Thread(() =>
                {
                    try
                    {
                        Model.ProgressIndicator.DescribeAction("Writing settings to device..");
                        _socket.WriteLedConfig2(LED.Green, _greenNight);
                        _socket.WriteLedConfig2(LED.Yellow, _yellowNight);
                        _socket.WriteLedConfig2(LED.Red, _redNight);
                        Model.ProgressIndicator.HandleProgress(50);
                        _socket.WriteNightConfig(dtStart, dtEnd, bNightConfig, bNightConfig);
                        // The stored KnownDevice copy is updated only when exactly one device is
                        // selected, after both USB writes have finished without an exception.
                        if (_selectedDevices != null && _selectedDevices.Count == 1)
                        {
                            KnownDevice kd = _selectedDevices[0];
                            kd.LedConfigGreenNight = _greenNight;
                            kd.LedConfigYellowNight = _yellowNight;
                            kd.LedConfigRedNight = _redNight;
                            kd.NightConfig = nightConfig;
                            Common.UpdateKnownDevice(kd);
                        }
                        Model.ProgressIndicator.HandleProgress(100);
                    }
                    catch
                    {
                        Model.ProgressIndicator.HandleError("Error setting light configuration");
                    }
                });
                myThread.Start();
            }
            else if (_wirelessAvailable && _selectedDevices != null)
            {
                System.Threading.Thread myThread = new System.Threading.Thread(() =>
                {
                    bool shown = false;
                    foreach (KnownDevice kd in _selectedDevices)
                    {
                        try
                        {
                            shown = false;
                            Model.ProgressIndicator.DescribeAction("Writing settings to " + kd.Name + " (id: " + kd.WirelessId.ToString() + ")");
                            Model.ProgressIndicator.HandleProgress(10);
                            _wirelessSocket.SetLedConfig2((byte)kd.WirelessChannel, (byte)kd.WirelessNet, (byte)kd.WirelessId, LED.Green, _greenNight);
                            Model.ProgressIndicator.HandleProgress(20);
                            _wirelessSocket.SetLedConfig2((byte)kd.WirelessChannel, (byte)kd.WirelessNet, (byte)kd.WirelessId, LED.Yellow, _yellowNight);
                            Model.ProgressIndicator.HandleProgress(35);
                            _wirelessSocket.SetLedConfig2((byte)kd.WirelessChannel, (byte)kd.WirelessNet, (byte)kd.WirelessId, LED.Red, _redNight);
                            Model.ProgressIndicator.HandleProgress(50);
                            _wirelessSocket.SetNightConfig((byte)kd.WirelessChannel, (byte)kd.WirelessNet, (byte)kd.WirelessId, nightConfig);
                            Model.ProgressIndicator.HandleProgress(100);
                        }
                        catch
                        {
                            Model.ProgressIndicator.HandleError("Error setting light configuration");
                            Thread.Sleep(1000);
                            shown = true;
                        }
                    }

                    if (!shown)
                        Model.ProgressIndicator.HandleProgress(100);

                });
                myThread.Start();
            }

        }

        /// <summary>
        /// Only sends requests. The values come back through the LevelMeter or WirelessDevices
        /// event handlers above, which fill the fields and controls. The three LED requests are
        /// sent in the order green, yellow, red so that the red reply refreshes the form last.
        /// </summary>
        public void RefreshSettings()
        {
            if (Model.LevelMeter.IsConnected)
            {
                System.Threading.Thread myThread = new System.Threading.Thread(() =>
                {

                    try
                    {
                        Model.ProgressIndicator.DescribeAction("Reading settings from device..");
                        Model.ProgressIndicator.HandleProgress(0);
                        _socket.RequestLedConfig2(LED.Green);
                        _socket.RequestLedConfig2(LED.Yellow);
                        _socket.RequestLedConfig2(LED.Red);
                        _socket.RequestNightConfig();
                        Model.ProgressIndicator.HandleProgress(100);
                    }
                    catch
                    {
                        Model.ProgressIndicator.HandleError("Error reading light configuration");
                    }
                });
                myThread.Start();
            }
            else if (_wirelessAvailable)
            {
                System.Threading.Thread myThread = new System.Threading.Thread(() =>
                {

                    try
                    {
                        Model.ProgressIndicator.DescribeAction("Reading settings from device..");
                        Model.ProgressIndicator.HandleProgress(0);

                        // The wireless requests need this id to have exactly three parts. With any
                        // other count, two errors are reported and nothing is requested.
                        uint[] longid = _selectedDevices[0].LongIdFromString();

                        if (longid.Length != 3)
                        {
                            Model.ProgressIndicator.HandleError("Missing configuration...");
                            ElreTec.Model.ProgressIndicator.HandleError("The device configuration is incomplete. Please remove the device from the software in Setup -> My Devices, and connect it again with USB cable to reconfigure.");
                            return;
                        }
                        _wirelessSocket.RequestLedConfig2((byte)_selectedDevices[0].WirelessChannel, (byte)_selectedDevices[0].WirelessNet, (byte)_selectedDevices[0].WirelessId, LED.Green, longid);
                        _wirelessSocket.RequestLedConfig2((byte)_selectedDevices[0].WirelessChannel, (byte)_selectedDevices[0].WirelessNet, (byte)_selectedDevices[0].WirelessId, LED.Yellow, longid);
                        _wirelessSocket.RequestLedConfig2((byte)_selectedDevices[0].WirelessChannel, (byte)_selectedDevices[0].WirelessNet, (byte)_selectedDevices[0].WirelessId, LED.Red, longid);
                        _wirelessSocket.RequestNightConfig((byte)_selectedDevices[0].WirelessChannel, (byte)_selectedDevices[0].WirelessNet, (byte)_selectedDevices[0].WirelessId, longid);

                        Model.ProgressIndicator.HandleProgress(100);

                    }
                    catch
                    {
                        // Fallback: replays the configs stored on the first known device through
                        // the normal handlers, in the order green, yellow, red, so the form shows
                        // the last saved values. The handlers Invoke onto the UI thread, so
                        // calling them from this worker is allowed. With no selection, nothing is
                        // replayed.
                        Model.ProgressIndicator.HandleProgress(100);

                        if (_selectedDevices != null && _selectedDevices.Count > 0)
                        {
                            WirelessDevices_LedConfig2Received(_selectedDevices[0].WirelessId, LED.Green, _selectedDevices[0].LedConfigGreenNight);
                            WirelessDevices_LedConfig2Received(_selectedDevices[0].WirelessId, LED.Yellow, _selectedDevices[0].LedConfigYellowNight);
                            WirelessDevices_LedConfig2Received(_selectedDevices[0].WirelessId, LED.Red, _selectedDevices[0].LedConfigRedNight);
                            WirelessDevices_OnNightConfigReceived(_selectedDevices[0].WirelessId, _selectedDevices[0].NightConfig);
                        }
                    }

                });
                myThread.Start();
            }

        }

        /// <summary>
        /// Six bytes: start hour, minute and second, then end hour, minute and second. Bit 7 of the
        /// start hour marks night mode as enabled, which leaves room because hours are at most 23.
        /// Example: enabled, 22:30 to 06:00 gives 0x96, 30, 0, 6, 0, 0.
        /// </summary>
        public byte[] GetNightInterval()
        {
            byte[] result = new byte[6];

            if (chkNight.Checked == true)
            {
                result[0] = (byte)(dtpStart.Value.Hour | 0x80);
            }
            else
            {
                result[0] = (byte)dtpStart.Value.Hour;
            }
            result[1] = (byte)dtpStart.Value.Minute;
            result[2] = (byte)dtpStart.Value.Second;

            result[3] = (byte)dtpEnd.Value.Hour;
            result[4] = (byte)dtpEnd.Value.Minute;
            result[5] = (byte)dtpEnd.Value.Second;
            return result;
        }

        /// <summary>
        /// Builds the same LED configs as btnConfigure_Click, but sets HighLevel to 130 for all
        /// three, and leaves the result in the fields. The serialized green, yellow and red configs
        /// are concatenated in that order, so the total length is the sum of the three parts.
        /// </summary>
        public byte[] GetRawConfig2()
        {
            _greenNight.LowLevel = limitSlider1.GetValue(LED.Green);
            _yellowNight.LowLevel = limitSlider1.GetValue(LED.Yellow);
            _redNight.LowLevel = limitSlider1.GetValue(LED.Red);
            _greenNight.HighLevel = 130f;
            _yellowNight.HighLevel = 130f;
            _redNight.HighLevel = 130f;

            _greenNight.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
            _yellowNight.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
            _redNight.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();

            if (cmbFlashing.SelectedIndex == 0)
            {
                _redNight.Flashing = 1;
            }
            else
            {
                _redNight.Flashing = 0;
            }
            _redNight.DelayBeforeActivation = (uint)(1000 * numDelayBefore.Value);
            _redNight.uiDelayAfterActivation = (uint)(1000 * numDelayAfter.Value);

            DateTime dtStart = dtpStart.Value;
            DateTime dtEnd = dtpEnd.Value;
            bool bNightConfig = chkNight.Checked;

            var resultGreen = Helpers.SerializeMessage(_greenNight);
            var resultYellow = Helpers.SerializeMessage(_yellowNight);
            var resultRed = Helpers.SerializeMessage(_redNight);

            byte[] result = new byte[resultGreen.Length + resultYellow.Length + resultRed.Length];

            Array.Copy(resultGreen, result, resultGreen.Length);
            Array.Copy(resultYellow, 0, result, resultGreen.Length, resultYellow.Length);
            Array.Copy(resultRed, 0, result, resultGreen.Length + resultYellow.Length, resultRed.Length);

            return result;
        }

        /// <summary>
        /// Asks the owner to open the configuration file save action; does nothing without a
        /// subscriber.
        /// </summary>
        private void btnFactorySetting_Click(object sender, EventArgs e)
        {
            if (OnMenuClicked != null)
                OnMenuClicked(Sidemenu.MenuItems.FileSaveConfig, null);
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base class release
        /// the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Child controls created and placed by InitializeComponent. Their values are read and
        /// written by the handlers above.
        /// </summary>
        NoFlickerTableLayout noFlickerTableLayout1;
        System.ComponentModel.IContainer components;
        NoFlickerTableLayout noFlickerTableLayout2;
        Panel panel1;
        Panel panel2;
        LimitSlider limitSlider1;
        PictureBox pictureBox3;
        PictureBox pictureBox2;
        PictureBox pictureBox1;
        NoFlickerTableLayout noFlickerTableLayout3;
        SEcheckBox chkNight;
        Label label5;
        Label label2;
        Label label3;
        PictureBox pictureBox4;
        Label label1;
        Label label7;
        Label label6;
        Label label4;
        ComboBox cmbFlashing;
        NumericUpDown numDelayAfter;
        ComboBox cmbMeasurement;
        NumericUpDown numDelayBefore;
        DateTimePicker dtpEnd;
        DateTimePicker dtpStart;
        ConfigButton configButton1;

        /// <summary>
        /// Builds the layout. An outer table holds a top bar with the night checkbox and start and
        /// end pickers, the three LED images, the threshold slider, the flashing, delay and
        /// measurement row, and the Configure button. Both delay spinners start at 1 and step by
        /// 0.5. configButton1 starts disabled until a connection handler enables it. cmbMeasurement
        /// is left empty here because the constructor fills it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NightSettings));
            noFlickerTableLayout1 = new ElreTec.View.NoFlickerTableLayout();
            panel2 = new System.Windows.Forms.Panel();
            limitSlider1 = new ElreTec.View.LimitSlider();
            noFlickerTableLayout2 = new NoFlickerTableLayout();
            label4 = new System.Windows.Forms.Label();
            cmbFlashing = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            numDelayAfter = new System.Windows.Forms.NumericUpDown();
            label6 = new System.Windows.Forms.Label();
            cmbMeasurement = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            numDelayBefore = new System.Windows.Forms.NumericUpDown();
            panel1 = new System.Windows.Forms.Panel();
            configButton1 = new ElreTec.View.ConfigButton();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            noFlickerTableLayout3 = new ElreTec.View.NoFlickerTableLayout();
            label3 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            chkNight = new ElreTec.View.SEcheckBox();
            dtpEnd = new System.Windows.Forms.DateTimePicker();
            label2 = new System.Windows.Forms.Label();
            dtpStart = new System.Windows.Forms.DateTimePicker();
            noFlickerTableLayout1.SuspendLayout();
            noFlickerTableLayout2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numDelayAfter).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numDelayBefore).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            noFlickerTableLayout3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).BeginInit();
            SuspendLayout();
            // 
            // noFlickerTableLayout1
            // 
            noFlickerTableLayout1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            noFlickerTableLayout1.ColumnCount = 5;
            noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.25253F));
            noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12.12121F));
            noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.25253F));
            noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12.12121F));
            noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.25253F));
            noFlickerTableLayout1.Controls.Add(panel2, 0, 0);
            noFlickerTableLayout1.Controls.Add(limitSlider1, 0, 3);
            noFlickerTableLayout1.Controls.Add(panel1, 0, 5);
            noFlickerTableLayout1.Controls.Add(configButton1, 4, 6);
            noFlickerTableLayout1.Controls.Add(pictureBox3, 4, 2);
            noFlickerTableLayout1.Controls.Add(pictureBox2, 2, 2);
            noFlickerTableLayout1.Controls.Add(pictureBox1, 0, 2);
            noFlickerTableLayout1.Controls.Add(noFlickerTableLayout3, 0, 1);
            noFlickerTableLayout1.Controls.Add(noFlickerTableLayout2, 2, 4);
            noFlickerTableLayout1.Location = new System.Drawing.Point(30, 3);
            noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            noFlickerTableLayout1.RowCount = 7;
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 62F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 71F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 69F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            noFlickerTableLayout1.Size = new System.Drawing.Size(1008, 504);
            noFlickerTableLayout1.TabIndex = 1;
            // 
            // panel2
            // 
            panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel2.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
            noFlickerTableLayout1.SetColumnSpan(panel2, 5);
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Margin = new System.Windows.Forms.Padding(0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1008, 3);
            panel2.TabIndex = 27;
            // 
            // limitSlider1
            // 
            limitSlider1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            limitSlider1.BackgroundImage = (System.Drawing.Image)resources.GetObject("limitSlider1.BackgroundImage");
            limitSlider1.BackgroundImageLayout = ImageLayout.Stretch;
            noFlickerTableLayout1.SetColumnSpan(limitSlider1, 5);
            limitSlider1.Location = new System.Drawing.Point(3, 120);
            limitSlider1.Name = "limitSlider1";
            limitSlider1.Size = new System.Drawing.Size(1002, 56);
            limitSlider1.TabIndex = 28;
            // 
            // noFlickerTableLayout2
            // 
            noFlickerTableLayout2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            noFlickerTableLayout2.ColumnCount = 5;
            noFlickerTableLayout1.SetColumnSpan(noFlickerTableLayout2, 3);
            noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.60241F));
            noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.428572F));
            noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18.28572F));
            noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20.48193F));
            noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.90361F));
            noFlickerTableLayout2.Controls.Add(label4, 0, 0);
            noFlickerTableLayout2.Controls.Add(cmbFlashing, 0, 1);
            noFlickerTableLayout2.Controls.Add(label5, 1, 1);
            noFlickerTableLayout2.Controls.Add(numDelayAfter, 2, 1);
            noFlickerTableLayout2.Controls.Add(label6, 3, 1);
            noFlickerTableLayout2.Controls.Add(cmbMeasurement, 4, 0);
            noFlickerTableLayout2.Controls.Add(label7, 3, 0);
            noFlickerTableLayout2.Controls.Add(numDelayBefore, 2, 0);
            noFlickerTableLayout2.Location = new System.Drawing.Point(536, 182);
            noFlickerTableLayout2.Name = "noFlickerTableLayout2";
            noFlickerTableLayout2.RowCount = 2;
            noFlickerTableLayout2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            noFlickerTableLayout2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            noFlickerTableLayout2.Size = new System.Drawing.Size(469, 65);
            noFlickerTableLayout2.TabIndex = 29;
            // 
            // label4
            // 
            label4.AutoSize = true;
            noFlickerTableLayout2.SetColumnSpan(label4, 2);
            label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new System.Drawing.Point(3, 5);
            label4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(108, 18);
            label4.TabIndex = 0;
            label4.Text = "Reaction time:";
            // 
            // cmbFlashing
            // 
            cmbFlashing.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmbFlashing.FormattingEnabled = true;
            cmbFlashing.Items.AddRange(new object[] { "Flashing", "Lit" });
            cmbFlashing.Location = new System.Drawing.Point(3, 35);
            cmbFlashing.Name = "cmbFlashing";
            cmbFlashing.Size = new System.Drawing.Size(108, 26);
            cmbFlashing.TabIndex = 4;
            cmbFlashing.Text = "Flashing";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(123, 37);
            label5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(26, 18);
            label5.TabIndex = 5;
            label5.Text = "for";
            // 
            // numDelayAfter
            // 
            numDelayAfter.DecimalPlaces = 1;
            numDelayAfter.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            numDelayAfter.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            numDelayAfter.Location = new System.Drawing.Point(167, 35);
            numDelayAfter.Name = "numDelayAfter";
            numDelayAfter.Size = new System.Drawing.Size(62, 26);
            numDelayAfter.TabIndex = 6;
            numDelayAfter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numDelayAfter.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new System.Drawing.Point(253, 37);
            label6.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(67, 18);
            label6.TabIndex = 7;
            label6.Text = "seconds";
            // 
            // cmbMeasurement
            // 
            cmbMeasurement.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmbMeasurement.FormattingEnabled = true;
            cmbMeasurement.Location = new System.Drawing.Point(349, 3);
            cmbMeasurement.Name = "cmbMeasurement";
            cmbMeasurement.Size = new System.Drawing.Size(113, 26);
            cmbMeasurement.TabIndex = 3;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new System.Drawing.Point(253, 5);
            label7.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(67, 18);
            label7.TabIndex = 8;
            label7.Text = "seconds";
            // 
            // numDelayBefore
            // 
            numDelayBefore.DecimalPlaces = 1;
            numDelayBefore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            numDelayBefore.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            numDelayBefore.Location = new System.Drawing.Point(167, 3);
            numDelayBefore.Name = "numDelayBefore";
            numDelayBefore.Size = new System.Drawing.Size(62, 26);
            numDelayBefore.TabIndex = 1;
            numDelayBefore.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numDelayBefore.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // panel1
            // 
            panel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel1.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
            noFlickerTableLayout1.SetColumnSpan(panel1, 5);
            panel1.Location = new System.Drawing.Point(0, 271);
            panel1.Margin = new System.Windows.Forms.Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1008, 3);
            panel1.TabIndex = 30;
            // 
            // configButton1
            // 
            configButton1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            configButton1.ButtonImage = resources.GetObject("configButton1.ButtonImage") as Image;
            configButton1.Enabled = false;
            configButton1.ForeColor = Color.PaleGreen;
            configButton1.Location = new System.Drawing.Point(816, 294);
            configButton1.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            configButton1.Name = "configButton1";
            configButton1.Size = new System.Drawing.Size(192, 40);
            configButton1.TabIndex = 31;
            configButton1.Title = "Configure";
            configButton1.Click += btnConfigure_Click;
            // 
            // pictureBox3
            // 
            pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pictureBox3.Image = Properties.Resources.night_red;
            pictureBox3.Location = new System.Drawing.Point(752, 92);
            pictureBox3.Margin = new System.Windows.Forms.Padding(0);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(256, 25);
            pictureBox3.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox3.TabIndex = 23;
            pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pictureBox2.Image = Properties.Resources.night_yellow;
            pictureBox2.Location = new System.Drawing.Point(376, 92);
            pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(254, 25);
            pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox2.TabIndex = 22;
            pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pictureBox1.Image = Properties.Resources.night_green;
            pictureBox1.Location = new System.Drawing.Point(0, 92);
            pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(254, 25);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 21;
            pictureBox1.TabStop = false;
            // 
            // noFlickerTableLayout3
            // 
            noFlickerTableLayout3.ColumnCount = 7;
            noFlickerTableLayout1.SetColumnSpan(noFlickerTableLayout3, 3);
            noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
            noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 94F));
            noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 33F));
            noFlickerTableLayout3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 219F));
            noFlickerTableLayout3.Controls.Add(label3, 3, 0);
            noFlickerTableLayout3.Controls.Add(label1, 1, 0);
            noFlickerTableLayout3.Controls.Add(pictureBox4, 0, 0);
            noFlickerTableLayout3.Controls.Add(chkNight, 2, 0);
            noFlickerTableLayout3.Controls.Add(dtpEnd, 6, 0);
            noFlickerTableLayout3.Controls.Add(label2, 5, 0);
            noFlickerTableLayout3.Controls.Add(dtpStart, 4, 0);
            noFlickerTableLayout3.Location = new System.Drawing.Point(3, 32);
            noFlickerTableLayout3.Name = "noFlickerTableLayout3";
            noFlickerTableLayout3.RowCount = 1;
            noFlickerTableLayout3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            noFlickerTableLayout3.Size = new System.Drawing.Size(624, 44);
            noFlickerTableLayout3.TabIndex = 32;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            label3.AutoSize = true;
            label3.BackColor = Color.Transparent;
            label3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.ForeColor = Color.Black;
            label3.Location = new System.Drawing.Point(223, 3);
            label3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(39, 41);
            label3.TabIndex = 38;
            label3.Text = "from";
            label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(53, 12);
            label1.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(44, 18);
            label1.TabIndex = 33;
            label1.Text = "Night";
            // 
            // pictureBox4
            // 
            pictureBox4.BackColor = Color.Transparent;
            pictureBox4.Image = Properties.Resources.night;
            pictureBox4.Location = new System.Drawing.Point(3, 3);
            pictureBox4.Name = "pictureBox4";
            pictureBox4.Size = new System.Drawing.Size(44, 38);
            pictureBox4.TabIndex = 0;
            pictureBox4.TabStop = false;
            // 
            // chkNight
            // 
            chkNight.BackgroundImage = resources.GetObject("chkNight.BackgroundImage") as Image;
            chkNight.BackgroundImageLayout = ImageLayout.Stretch;
            chkNight.Checked = false;
            chkNight.Location = new System.Drawing.Point(173, 10);
            chkNight.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            chkNight.Name = "chkNight";
            chkNight.Size = new System.Drawing.Size(27, 27);
            chkNight.TabIndex = 34;
            chkNight.CheckedChanged += chkNight_CheckedChanged;
            // 
            // dtpEnd
            // 
            dtpEnd.CustomFormat = "HH:mm";
            dtpEnd.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dtpEnd.Format = DateTimePickerFormat.Custom;
            dtpEnd.Location = new System.Drawing.Point(408, 8);
            dtpEnd.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            dtpEnd.Name = "dtpEnd";
            dtpEnd.ShowUpDown = true;
            dtpEnd.Size = new System.Drawing.Size(91, 26);
            dtpEnd.TabIndex = 36;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            label2.AutoSize = true;
            label2.BackColor = Color.Transparent;
            label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.ForeColor = Color.Black;
            label2.Location = new System.Drawing.Point(375, 3);
            label2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(21, 41);
            label2.TabIndex = 37;
            label2.Text = "to";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dtpStart
            // 
            dtpStart.CustomFormat = "HH:mm";
            dtpStart.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dtpStart.Format = DateTimePickerFormat.Custom;
            dtpStart.Location = new System.Drawing.Point(281, 8);
            dtpStart.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            dtpStart.Name = "dtpStart";
            dtpStart.ShowUpDown = true;
            dtpStart.Size = new System.Drawing.Size(88, 26);
            dtpStart.TabIndex = 35;

            // 
            // NightSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(noFlickerTableLayout1);
            Name = "NightSettings";
            Size = new System.Drawing.Size(1069, 510);
            noFlickerTableLayout1.ResumeLayout(false);
            noFlickerTableLayout2.ResumeLayout(false);
            noFlickerTableLayout2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numDelayAfter).EndInit();
            ((System.ComponentModel.ISupportInitialize)numDelayBefore).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            noFlickerTableLayout3.ResumeLayout(false);
            noFlickerTableLayout3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox4).EndInit();
            ResumeLayout(false);

        }
    }
}
