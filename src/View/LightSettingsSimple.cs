/*
 * A WinForms control for editing the settings of a green, a yellow and a red LED on a level meter,
 * and for moving them to and from the device over USB or a wireless receiver. The constructor
 * fills in defaults and subscribes to static LevelMeter and WirelessDevices events. Configs that
 * arrive are stored per LED, and the controls are refreshed only when the red one comes in, using
 * the green and yellow already stored. RefreshSettings and btnConfigure_Click run their device
 * traffic on background threads: USB is used whenever LevelMeter.IsConnected, otherwise wireless
 * if it is available. meterSocket or WirelessSocket has to be set first for that path, and
 * SelectedDevices for wireless.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using ElreTec.Controller;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.Model;
using static ElreTec.Model.Common;
using ElreTec.Controller.UsbSockets;
using System.Drawing;
using ElreTec.DebugTools;

namespace ElreTec.View
{
    public class LightSettingsSimple : UserControl
    {
        /// <summary>
        /// USB socket set through meterSocket and used for every USB read and write; while it is
        /// still null, the worker thread's catch reports the call as an error.
        /// </summary>
        private MeterSocket _socket;

        /// <summary>
        /// Working copies of the three LED settings: filled with defaults in the constructor,
        /// replaced by configs received from a device, and overwritten from the controls just
        /// before a write.
        /// </summary>
        private LedConfig _green;
        private LedConfig _yellow;
        private LedConfig _red;

        /// <summary>
        /// Target devices. Reads and reply matching use only index 0, while a wireless write goes
        /// to every entry. Nothing here creates the list, so it stays null until the setter or
        /// another caller supplies one.
        /// </summary>
        private List<KnownDevice> _selectedDevices;
        public List<KnownDevice> SelectedDevices
        {
            get { return _selectedDevices; }
            set { _selectedDevices = value; }
        }
        /// <summary>
        /// Set by the USB connection handler. It is OR-ed with _wirelessAvailable to enable the
        /// Configure button, so either link alone enables it.
        /// </summary>
        private bool _usbAvailable;

        private WirelessSocket _wirelessSocket;
        public WirelessSocket WirelessSocket
        {
            get { return _wirelessSocket; }
            set { _wirelessSocket = value; }
        }
        /// <summary>
        /// True only when the receiver is connected and reports the f868MHz type.
        /// </summary>
        private bool _wirelessAvailable;
        public event Sidemenu.MenuClicked OnMenuClicked;

        /// <summary>
        /// Defaults used before any device reply: green from 0, yellow from 75, red from 80, all up
        /// to 120 with laeq1s. Delays are in milliseconds, so 500 shows as 0.5 seconds.
        /// </summary>
        public LightSettingsSimple()
        {
            InitializeComponent();

            _green.Flashing = 0;
            _green.LowLevel = 0;
            _green.HighLevel = 120;
            _green.NoiseMeasurement = Measurement.laeq1s;
            _green.uiDelayAfterActivation = 500;
            _green.DelayBeforeActivation = 500;

            _yellow.Flashing = 0;
            _yellow.LowLevel = 75;
            _yellow.HighLevel = 120;
            _yellow.NoiseMeasurement = Measurement.laeq1s;
            _yellow.uiDelayAfterActivation = 500;
            _yellow.DelayBeforeActivation = 500;

            // Only red carries the flashing flag. A value of 1 maps to cmbFlashing index 0
            // ("Flashing").
            _red.Flashing = 1;
            _red.LowLevel = 80;
            _red.HighLevel = 120;
            _red.NoiseMeasurement = Measurement.laeq1s;
            _red.uiDelayAfterActivation = 500;
            _red.DelayBeforeActivation = 500;

            LevelMeter.OnLedConfiguration += LevelMeter_OnLedConfiguration;
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            LevelMeter.OnFirmwareVersion += LevelMeter_OnFirmwareVersion;

            // Item order matters: laeq1s lands at index 2, which matches the default selection
            // below and the description lookup in LevelMeter_OnLedConfiguration.
            cmbMeasurement.Items.Add(Measurement.fastdBA.TypeDescription());
            cmbMeasurement.Items.Add(Measurement.slowdBA.TypeDescription());
            cmbMeasurement.Items.Add(Measurement.laeq1s.TypeDescription());
            cmbMeasurement.Items.Add(Measurement.LCpeak.TypeDescription());

            cmbMeasurement.SelectedIndex = 2;

            WirelessDevices.OnLedConfigReceived += WirelessDevices_LedConfigReceived;
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
        }


        /// <summary>
        /// Marshals itself to the UI thread, then replaces the selection with the single known
        /// device for LevelMeter.Id. If that throws, or the list is null so Clear fails, the catch
        /// leaves the selection unchanged.
        /// </summary>
        private void LevelMeter_OnFirmwareVersion(string version, string id, string longId)
        {
            if (InvokeRequired)
            {
                Invoke(new Common.dFirmwareVersion(LevelMeter_OnFirmwareVersion), new object[] { version, id, longId });
                return;
            }
            try
            {
                KnownDevice d = Common.DeviceFromUniqueId(LevelMeter.Id);
                _selectedDevices.Clear();
                _selectedDevices.Add(d);
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// The Invoke sits inside the try, so a failure while marshaling is logged as well, not
        /// only failures in the update itself.
        /// </summary>
        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessDevices.WirelessType> type)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), new object[] { isConnected, type });
                    return;
                }

                _wirelessAvailable = isConnected && type.Contains(WirelessDevices.WirelessType.f868MHz);
                configButton1.Enabled = _usbAvailable | _wirelessAvailable;
            }
            catch(Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Accepts a wireless reply only when its id matches the first selected device. This method
        /// does not marshal, so it relies on LevelMeter_OnLedConfiguration to reach the UI thread.
        /// </summary>
        private void WirelessDevices_LedConfigReceived(int id, LED led, LedConfig ledconfig)
        {
            if (_selectedDevices != null && _selectedDevices.Count > 0 && id == _selectedDevices[0].WirelessId)
            {
                LevelMeter_OnLedConfiguration(led, ledconfig);
            }
        }

        /// <summary>
        /// Must be called before the USB path of RefreshSettings or btnConfigure_Click runs;
        /// otherwise those threads hit a null socket and report an error.
        /// </summary>
        public void meterSocket(MeterSocket socket)
        {
            _socket = socket;
        }

        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), new object[] { isConnected });
                return;
            }

            _usbAvailable = isConnected;
            configButton1.Enabled = _usbAvailable | _wirelessAvailable;
        }

        /// <summary>
        /// Shared sink for USB and wireless replies. Green and yellow are only stored, and red
        /// stores and then redraws all controls. That is why the request order green, yellow, red
        /// matters: if red arrived first, the slider would show stale green and yellow levels.
        /// </summary>
        private void LevelMeter_OnLedConfiguration(LED led, LedConfig ledConfig)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dLedConfiguration(LevelMeter_OnLedConfiguration), new object[] { led, ledConfig });
                return;
            }

            switch (led)
            {
                case LED.Green:
                    _green = ledConfig;
                    break;
                case LED.Yellow:
                    _yellow = ledConfig;
                    break;
                case LED.Red:
                    _red = ledConfig;

                    limitSlider1.SetLimits(_green.LowLevel, _yellow.LowLevel, _red.LowLevel);

                    // Milliseconds are turned into seconds, so 1500 becomes 1.5. NumericUpDown
                    // throws when Value is outside its Minimum and Maximum, so a delay that is too
                    // large fails here.
                    numDelayAfter.Value = (decimal)((float)_red.uiDelayAfterActivation / 1000f);
                    numDelayBefore.Value = (decimal)((float)_red.DelayBeforeActivation / 1000f);

                    // Chooses the item whose text equals the description of the red measurement.
                    // If none matches, the previous selection stays.
                    for (int i = 0; i < cmbMeasurement.Items.Count; i++)
                    {
                        if ((string)cmbMeasurement.Items[i] == ExtensionMethods.TypeDescription(_red.NoiseMeasurement))
                        {
                            cmbMeasurement.SelectedIndex = i;
                            break;
                        }
                    }
                    // Flashing 1 gives index 0 ("Flashing") and 0 gives index 1 ("Lit"). Any other
                    // value produces an index that SelectedIndex rejects.
                    cmbFlashing.SelectedIndex = 1 - _red.Flashing;
                    break;
            }
        }

        /// <summary>
        /// Only sends requests and does not wait for them; the values come back through the
        /// configuration events above. When neither link is up, it does nothing.
        /// </summary>
        public void RefreshSettings()
        {
            if (LevelMeter.IsConnected)
            {
                Thread t = new Thread(delegate ()
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading settings from device..");
                        ProgressIndicator.HandleProgress(0);
                        _socket.RequestLedConfig(LED.Green);
                        _socket.RequestLedConfig(LED.Yellow);
                        _socket.RequestLedConfig(LED.Red);
                        ProgressIndicator.HandleProgress(100);
                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Error reading light configuration");
                    }
                });
                t.Start();
            }
            else if (_wirelessAvailable)
            {
                Thread t = new Thread(delegate ()
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading settings from device..");
                        ProgressIndicator.HandleProgress(0);

                        // The wireless request needs the device's long id split into three parts.
                        // If there is any other count, two error messages are shown and nothing is
                        // sent.
                        var longId = _selectedDevices[0].LongIdFromString();
                        if (longId.Length != 3)
                        {
                            ProgressIndicator.HandleError("Missing configuration...");
                            ProgressIndicator.HandleError("The device configuration is incomplete. Please remove the device from the software in Setup -> My Devices, and connect it again with USB cable to reconfigure.");
                            return;
                        }

                        // Channel, net and id are cast to byte, so values above 255 keep only
                        // their low 8 bits.
                        _wirelessSocket.RequestLedConfig((byte)_selectedDevices[0].WirelessChannel, (byte)_selectedDevices[0].WirelessNet, (byte)_selectedDevices[0].WirelessId, LED.Green, longId);
         
                        _wirelessSocket.RequestLedConfig((byte)_selectedDevices[0].WirelessChannel, (byte)_selectedDevices[0].WirelessNet, (byte)_selectedDevices[0].WirelessId, LED.Yellow, longId);

                        _wirelessSocket.RequestLedConfig((byte)_selectedDevices[0].WirelessChannel, (byte)_selectedDevices[0].WirelessNet, (byte)_selectedDevices[0].WirelessId, LED.Red, longId);
                        ProgressIndicator.HandleProgress(100);
                    }
                    catch
                    {
                        ProgressIndicator.HandleProgress(100);
                        // After a failed wireless read, the configs last stored on the first
                        // KnownDevice are fed through the normal reply path, so the controls still
                        // show those values.
                        if (_selectedDevices != null && _selectedDevices.Count > 0)
                        {
                            WirelessDevices_LedConfigReceived(_selectedDevices[0].WirelessId, LED.Green, _selectedDevices[0].LedConfigGreen);
                            WirelessDevices_LedConfigReceived(_selectedDevices[0].WirelessId, LED.Yellow, _selectedDevices[0].LedConfigYellow);
                            WirelessDevices_LedConfigReceived(_selectedDevices[0].WirelessId, LED.Red, _selectedDevices[0].LedConfigRed);
                        }
                    }
                });
                t.Start();
            }
        }

        /// <summary>
        /// Rounds the slider values to whole numbers. It applies the same measurement to all three
        /// LEDs, but flashing and both delays go to red only. Seconds become milliseconds, so 0.5
        /// gives 500, and the cast to uint drops any fraction.
        /// </summary>
        private void btnConfigure_Click(object sender, EventArgs e)
        {
            _green.LowLevel = (float)Math.Round(limitSlider1.GetValue(LED.Green));
            _yellow.LowLevel = (float)Math.Round(limitSlider1.GetValue(LED.Yellow));
            _red.LowLevel = (float)Math.Round(limitSlider1.GetValue(LED.Red));
            _green.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
            _yellow.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
            _red.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();

            if (cmbFlashing.SelectedIndex == 0)
            {
                _red.Flashing = 1;
            }
            else
            {
                _red.Flashing = 0;
            }

            _red.DelayBeforeActivation = (uint)(new decimal(1000) * numDelayBefore.Value);
            _red.uiDelayAfterActivation = (uint)(new decimal(1000) * numDelayAfter.Value);
            // USB takes precedence over wireless. The configs are written in the order green,
            // yellow, red, then yellow and red are read back. Because the red reply redraws the
            // controls, the view reloads from the device.
            if (LevelMeter.IsConnected)
            {
                Thread t = new Thread(delegate ()
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Writing settings to device..");
                        _socket.WriteLedConfig(LED.Green, _green);
                        ProgressIndicator.HandleProgress(50);
                        _socket.WriteLedConfig(LED.Yellow, _yellow);
                        _socket.WriteLedConfig(LED.Red, _red);
                        _socket.RequestLedConfig(LED.Yellow);
                        _socket.RequestLedConfig(LED.Red);

                        // The written values are saved to the stored device only when exactly one
                        // device is selected; with none, or several, only the meter is updated.
                        if (SelectedDevices != null && SelectedDevices.Count == 1)
                        {
                            KnownDevice d = SelectedDevices[0];
                            d.LedConfigGreen = _green;
                            d.LedConfigYellow = _yellow;
                            d.LedConfigRed = _red;
                            Common.UpdateKnownDevice(d);
                        }
                        ProgressIndicator.HandleProgress(100);
                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Error setting light configuration");
                    }
                });
                t.Start();
            }
            else if (_wirelessAvailable && _selectedDevices != null)
            {
                // Writes the same three configs to each selected device in turn and saves them on
                // each device that succeeds.
                Thread t = new Thread(delegate ()
                {
                    bool error = false;
                    foreach (KnownDevice d in _selectedDevices)
                    {
                        try
                        {
                            // The flag is reset for every device, so the final 100% reflects only
                            // whether the last device succeeded.
                            error = false;
                            ProgressIndicator.DescribeAction("Writing settings to " + d.Name + " (id: " + d.WirelessId + ")");
                            ProgressIndicator.HandleProgress(10);
                            _wirelessSocket.SetLedConfig((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, LED.Green, _green);
                            ProgressIndicator.HandleProgress(40);
                            _wirelessSocket.SetLedConfig((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, LED.Yellow, _yellow);
                            ProgressIndicator.HandleProgress(70);
                            _wirelessSocket.SetLedConfig((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, LED.Red, _red);

                            d.LedConfigGreen = _green;
                            d.LedConfigYellow = _yellow;
                            d.LedConfigRed = _red;
                            Common.UpdateKnownDevice(d);
                        }
                        catch
                        {
                            ProgressIndicator.HandleError("Error setting light configuration on " + d.Name);
                            // Pauses one second after a failed device before moving on to the next
                            // one.
                            Thread.Sleep(1000);
                            error = true;
                        }
                    }
                    if (!error)
                        ProgressIndicator.HandleProgress(100);

                });
                t.Start();
            }
        }

        /// <summary>
        /// Builds the same configs as btnConfigure_Click, but without rounding and with HighLevel
        /// forced to 130, and stores them in the fields too. It returns the serialized green,
        /// yellow and red configs joined in that order; with n bytes each, yellow starts at n and
        /// red at 2n.
        /// </summary>
        public byte[] GetRawConfig()
        {
            _green.LowLevel = limitSlider1.GetValue(LED.Green);
            _yellow.LowLevel = limitSlider1.GetValue(LED.Yellow);
            _red.LowLevel = limitSlider1.GetValue(LED.Red);
            _green.HighLevel = 130;
            _yellow.HighLevel = 130;
            _red.HighLevel = 130;
            _green.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
            _yellow.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
            _red.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();

            if (cmbFlashing.SelectedIndex == 0)
            {
                _red.Flashing = 1;
            }
            else
            {
                _red.Flashing = 0;
            }

            _red.DelayBeforeActivation = (uint)((new decimal(1000)) * numDelayBefore.Value);
            _red.uiDelayAfterActivation = (uint)((new decimal(1000)) * numDelayAfter.Value);
            var greenData = Helpers.SerializeMessage<LedConfig>(_green);
            var yellowData = Helpers.SerializeMessage<LedConfig>(_yellow);
            var redData = Helpers.SerializeMessage<LedConfig>(_red);
            var retVal = new byte[greenData.Length + yellowData.Length + redData.Length];
            Array.Copy(greenData, retVal, greenData.Length);
            Array.Copy(yellowData, 0, retVal, greenData.Length, yellowData.Length);
            Array.Copy(redData, 0, retVal, greenData.Length + yellowData.Length, redData.Length);
            return retVal;
        }

        private void LightSettingsSimple_LocationChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Raises OnMenuClicked with FileSaveConfig and a null second argument, and only when a
        /// handler is attached.
        /// </summary>
        private void btnFactorySetting_Click(object sender, EventArgs e)
        {
            if (OnMenuClicked != null) OnMenuClicked(Sidemenu.MenuItems.FileSaveConfig, null);
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the controls out in a five-column, seven-row table. The Configure button starts
        /// disabled until a connection handler enables it. Both delay boxes show one decimal place,
        /// step by 0.5 and start at 1 second.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LightSettingsSimple));
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.panel2 = new Panel();
            this.limitSlider1 = new LimitSlider();
            this.noFlickerTableLayout2 = new NoFlickerTableLayout();
            this.label4 = new Label();
            this.cmbFlashing = new ComboBox();
            this.label5 = new Label();
            this.numDelayAfter = new NumericUpDown();
            this.label6 = new Label();
            this.cmbMeasurement = new ComboBox();
            this.label7 = new Label();
            this.numDelayBefore = new NumericUpDown();
            this.panel1 = new Panel();
            this.configButton1 = new ConfigButton();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pictureBox3 = new PictureBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.noFlickerTableLayout1.SuspendLayout();
            this.noFlickerTableLayout2.SuspendLayout();
            ((ISupportInitialize)(this.numDelayAfter)).BeginInit();
            ((ISupportInitialize)(this.numDelayBefore)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.noFlickerTableLayout1.ColumnCount = 5;
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.25253F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12.12121F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.25253F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12.12121F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.25253F));
            this.noFlickerTableLayout1.Controls.Add(this.panel2, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.limitSlider1, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.panel1, 0, 5);
            this.noFlickerTableLayout1.Controls.Add(this.configButton1, 4, 6);
            this.noFlickerTableLayout1.Controls.Add(this.pictureBox1, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.pictureBox2, 2, 1);
            this.noFlickerTableLayout1.Controls.Add(this.pictureBox3, 4, 1);
            this.noFlickerTableLayout1.Controls.Add(this.label1, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.label2, 2, 2);
            this.noFlickerTableLayout1.Controls.Add(this.label3, 4, 2);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout2, 2, 4);
            this.noFlickerTableLayout1.Location = new Point(30, 3);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 7;
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 62F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 61F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 69F));
            this.noFlickerTableLayout1.Size = new Size(1008, 504);
            this.noFlickerTableLayout1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panel2.BackColor = Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.noFlickerTableLayout1.SetColumnSpan(this.panel2, 5);
            this.panel2.Location = new Point(0, 0);
            this.panel2.Margin = new Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(1008, 3);
            this.panel2.TabIndex = 27;
            // 
            // limitSlider1
            // 
            this.limitSlider1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.limitSlider1.BackgroundImage = ((Image)(resources.GetObject("limitSlider1.BackgroundImage")));
            this.limitSlider1.BackgroundImageLayout = ImageLayout.Stretch;
            this.noFlickerTableLayout1.SetColumnSpan(this.limitSlider1, 5);
            this.limitSlider1.Location = new Point(3, 281);
            this.limitSlider1.Name = "limitSlider1";
            this.limitSlider1.Size = new Size(1002, 56);
            this.limitSlider1.TabIndex = 28;
            // 
            // noFlickerTableLayout2
            // 
            this.noFlickerTableLayout2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)));
            this.noFlickerTableLayout2.ColumnCount = 5;
            this.noFlickerTableLayout1.SetColumnSpan(this.noFlickerTableLayout2, 3);
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.60241F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.428572F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18.28572F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20.48193F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.90361F));
            this.noFlickerTableLayout2.Controls.Add(this.label4, 0, 0);
            this.noFlickerTableLayout2.Controls.Add(this.cmbFlashing, 0, 1);
            this.noFlickerTableLayout2.Controls.Add(this.label5, 1, 1);
            this.noFlickerTableLayout2.Controls.Add(this.numDelayAfter, 2, 1);
            this.noFlickerTableLayout2.Controls.Add(this.label6, 3, 1);
            this.noFlickerTableLayout2.Controls.Add(this.cmbMeasurement, 4, 0);
            this.noFlickerTableLayout2.Controls.Add(this.label7, 3, 0);
            this.noFlickerTableLayout2.Controls.Add(this.numDelayBefore, 2, 0);
            this.noFlickerTableLayout2.Location = new Point(558, 343);
            this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
            this.noFlickerTableLayout2.RowCount = 2;
            this.noFlickerTableLayout2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.noFlickerTableLayout2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.noFlickerTableLayout2.Size = new Size(447, 55);
            this.noFlickerTableLayout2.TabIndex = 29;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.noFlickerTableLayout2.SetColumnSpan(this.label4, 2);
            this.label4.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(3, 5);
            this.label4.Margin = new Padding(3, 5, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(108, 18);
            this.label4.TabIndex = 0;
            this.label4.Text = "Reaction time:";
            // 
            // cmbFlashing
            // 
            this.cmbFlashing.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbFlashing.FormattingEnabled = true;
            this.cmbFlashing.Items.AddRange(new object[] {
            "Flashing",
            "Lit"});
            this.cmbFlashing.Location = new Point(3, 30);
            this.cmbFlashing.Name = "cmbFlashing";
            this.cmbFlashing.Size = new Size(108, 26);
            this.cmbFlashing.TabIndex = 4;
            this.cmbFlashing.Text = "Flashing";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(117, 32);
            this.label5.Margin = new Padding(3, 5, 3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(26, 18);
            this.label5.TabIndex = 5;
            this.label5.Text = "for";
            // 
            // numDelayAfter
            // 
            this.numDelayAfter.DecimalPlaces = 1;
            this.numDelayAfter.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numDelayAfter.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numDelayAfter.Location = new Point(159, 30);
            this.numDelayAfter.Name = "numDelayAfter";
            this.numDelayAfter.Size = new Size(75, 26);
            this.numDelayAfter.TabIndex = 6;
            this.numDelayAfter.TextAlign = HorizontalAlignment.Center;
            this.numDelayAfter.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new Point(240, 32);
            this.label6.Margin = new Padding(3, 5, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(67, 18);
            this.label6.TabIndex = 7;
            this.label6.Text = "seconds";
            // 
            // cmbMeasurement
            // 
            this.cmbMeasurement.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbMeasurement.FormattingEnabled = true;
            this.cmbMeasurement.Location = new Point(331, 3);
            this.cmbMeasurement.Name = "cmbMeasurement";
            this.cmbMeasurement.Size = new Size(113, 26);
            this.cmbMeasurement.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new Point(240, 5);
            this.label7.Margin = new Padding(3, 5, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(67, 18);
            this.label7.TabIndex = 8;
            this.label7.Text = "seconds";
            // 
            // numDelayBefore
            // 
            this.numDelayBefore.DecimalPlaces = 1;
            this.numDelayBefore.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numDelayBefore.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numDelayBefore.Location = new Point(159, 3);
            this.numDelayBefore.Name = "numDelayBefore";
            this.numDelayBefore.Size = new Size(75, 26);
            this.numDelayBefore.TabIndex = 1;
            this.numDelayBefore.TextAlign = HorizontalAlignment.Center;
            this.numDelayBefore.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panel1.BackColor = Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.noFlickerTableLayout1.SetColumnSpan(this.panel1, 5);
            this.panel1.Location = new Point(0, 432);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1008, 3);
            this.panel1.TabIndex = 30;
            // 
            // configButton1
            // 
            this.configButton1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.configButton1.ButtonImage = ((Image)(resources.GetObject("configButton1.ButtonImage")));
            this.configButton1.Enabled = false;
            this.configButton1.ForeColor = Color.PaleGreen;
            this.configButton1.Location = new Point(816, 455);
            this.configButton1.Margin = new Padding(0, 20, 0, 0);
            this.configButton1.Name = "configButton1";
            this.configButton1.Size = new Size(192, 40);
            this.configButton1.TabIndex = 31;
            this.configButton1.Title = "Configure";
            this.configButton1.Click += new EventHandler(this.btnConfigure_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.pictureBox1.Image = Properties.Resources._308x270_green_light_SE;
            this.pictureBox1.Location = new Point(0, 29);
            this.pictureBox1.Margin = new Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(254, 211);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.pictureBox2.Image = Properties.Resources._308x270_yellow_light_SE;
            this.pictureBox2.Location = new Point(376, 29);
            this.pictureBox2.Margin = new Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(254, 211);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 22;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.pictureBox3.Image = Properties.Resources._308x270_red_light_SE;
            this.pictureBox3.Location = new Point(752, 29);
            this.pictureBox3.Margin = new Padding(0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(256, 211);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 23;
            this.pictureBox3.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(5, 240);
            this.label1.Margin = new Padding(5, 0, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(246, 25);
            this.label1.TabIndex = 24;
            this.label1.Text = "Green Ear";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(379, 240);
            this.label2.Name = "label2";
            this.label2.Size = new Size(248, 25);
            this.label2.TabIndex = 25;
            this.label2.Text = "Yellow Ear";
            this.label2.TextAlign = ContentAlignment.TopCenter;
            // 
            // label3
            // 
            this.label3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(755, 240);
            this.label3.Name = "label3";
            this.label3.Size = new Size(250, 25);
            this.label3.TabIndex = 26;
            this.label3.Text = "Red Ear";
            this.label3.TextAlign = ContentAlignment.TopCenter;
            // 
            // LightSettingsSimple
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Name = "LightSettingsSimple";
            this.Size = new Size(1069, 510);
            this.LocationChanged += new EventHandler(this.LightSettingsSimple_LocationChanged);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.noFlickerTableLayout2.ResumeLayout(false);
            this.noFlickerTableLayout2.PerformLayout();
            ((ISupportInitialize)(this.numDelayAfter)).EndInit();
            ((ISupportInitialize)(this.numDelayBefore)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
        }

        private NoFlickerTableLayout noFlickerTableLayout1;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private Label label1;
        private Label label2;
        private Label label3;
        private Panel panel2;
        /// <summary>
        /// Holds the three lower thresholds, which are read per LED with GetValue and set together
        /// with SetLimits.
        /// </summary>
        private LimitSlider limitSlider1;
        private NoFlickerTableLayout noFlickerTableLayout2;
        private Label label4;
        /// <summary>
        /// Item order "Flashing", "Lit" is relied on by the index-to-flag mapping in both
        /// directions.
        /// </summary>
        private ComboBox cmbFlashing;
        private Label label5;
        private NumericUpDown numDelayAfter;
        private Label label6;
        /// <summary>
        /// Items are added in the constructor, not in the designer, and compared by their
        /// description text.
        /// </summary>
        private ComboBox cmbMeasurement;
        private Label label7;
        private NumericUpDown numDelayBefore;
        private Panel panel1;
        private ConfigButton configButton1;
    }
}
