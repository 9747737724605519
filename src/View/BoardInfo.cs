/*
 * Shows the version, name and location of the current device and lets the user write the name and
 * location back to it. The constructor subscribes to static events from UsbDevice, LevelMeter,
 * WirelessDevices and Common. Each handler first re-invokes itself on the UI thread, then updates
 * the text boxes, the cached version parts or the availability flags that enable the buttons.
 * Configure writes over USB when LevelMeter reports a connection, otherwise over radio when an 868
 * MHz receiver and device are available; the work runs on a background thread. That path uses the
 * sockets handed in through meterSocket, fileSocket and the WirelessSocket property.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO;
using ElreTec.Controller.UsbSockets;
using System.Text;
using System.Linq;
using ElreTec.Controller.WirelessProtocol;
using System.Data.SQLite;

namespace ElreTec.View
{
    public class BoardInfo : UserControl
    {
        private MeterSocket _socket;
        private FileSocket _filesocket;
        private UsbDeviceSocket _usbSocket;
        /// <summary>
        /// Cached parts of the version line. _hw holds the mounting variant, and _fwMeter and
        /// _fwUsb hold firmware strings from the LevelMeter and UsbDevice events. They are kept so
        /// that any one event can rebuild the whole text; a USB disconnect clears _fwMeter and
        /// _fwUsb but keeps _hw.
        /// </summary>
        private string _fwMeter = "";
        private string _esp32Meter = "";
        private string _fwUsb = "";
        private string _hw = "";

        /// <summary>
        /// The device that name, location and version refer to. It is replaced by a user selection
        /// and by a LevelMeter firmware event; wireless replies are shown only when their id
        /// matches its WirelessId.
        /// </summary>
        private KnownDevice _selectedDevice;
        private WirelessSocket _wirelessSocket;
        /// <summary>
        /// Bridges the callback-based file write to the blocking configure thread: Complete sets it
        /// on success, and the thread waits up to 5 s for it.
        /// </summary>
        private AutoResetEvent _waitWrite = new AutoResetEvent(false);
        /// <summary>
        /// _wirelessAvailable needs a connected receiver that supports 868 MHz and, when set on
        /// selection, an 868 MHz device as well; configButton1 is enabled if this or _usbAvailable
        /// holds.
        /// </summary>
        private bool _wirelessAvailable;
        private bool _receiverAvailable;
        private bool _usbAvailable;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox txtName;
        private TextBox txtDescription;
        private Panel panel1;
        private Panel panel2;
        private TextBox txtVersion;
        private Button button3;
        private Button button2;
        private Button button1;
        private Label label4;
        private Label label2;
        private Button configButton1;
        private Button configButton2;

        public WirelessSocket WirelessSocket
        {
            get { return _wirelessSocket; }
            set
            {
                _wirelessSocket = value;
            }
        }

        public BoardInfo()
        {
            InitializeComponent();

            _selectedDevice = new KnownDevice();
            // With WirelessId -1, no wireless reply matches this placeholder until a real device
            // is selected.
            _selectedDevice.WirelessId = -1;// signal that its not assigned

            // These are static events and may be raised on non-UI threads, which is why every
            // handler starts with the InvokeRequired check.
            UsbDevice.OnFirmwareVersion += new Common.dFirmwareVersion(UsbDevice_OnFirmwareVersion);
            LevelMeter.OnFirmwareVersion += new Common.dFirmwareVersion(LevelMeter_OnFirmwareVersion);
            LevelMeter.OnNameConfiguration += new LevelMeter.dNameConfiguration(LevelMeter_OnNameConfiguration);
            LevelMeter.OnMountingVariant += new LevelMeter.dMountingVariant(LevelMeter_OnMountingVariant);
            LevelMeter.OnNameOnlyConfiguration += new LevelMeter.dStringCallback(LevelMeter_OnNameOnlyConfiguration);
            LevelMeter.OnLocationOnlyConfiguration += new LevelMeter.dStringCallback(LevelMeter_OnLocationOnlyConfiguration);
            LevelMeter.OnConnectionChange += new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange);
            WirelessDevices.OnUnitNameReceived += new WirelessDevices.UnitNameReceived(WirelessDevices_OnUnitNameReceived);
            WirelessDevices.OnUnitLocationReceived += WirelessDevices_OnUnitLocationReceived;
            WirelessDevices.OnUnitVersionReceived += new WirelessDevices.UnitVersionReceived(WirelessDevices_OnUnitVersionReceived);
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
            Common.OnUserSelectedDevice += Common_OnUserSelectedDevice;
        }

        /// <summary>
        /// Mqtt devices get their version text from the stored FwVersions, but only if there are at
        /// least two entries. An 868 MHz device shows its stored name and location and then queries
        /// the unit by radio. Other types leave all text unchanged, and a null selection clears all
        /// three boxes.
        /// </summary>
        private void Common_OnUserSelectedDevice(KnownDevice newDev)
        {
            if (InvokeRequired)
            {
                Invoke(new Common.KnownDeviceEvent(Common_OnUserSelectedDevice), newDev);
                return;
            }
            _selectedDevice = newDev;
            if (_selectedDevice != null)
            {
                _wirelessAvailable = _receiverAvailable && _selectedDevice.WirelessDeviceType == WirelessDevices.WirelessType.f868MHz;
                configButton1.Enabled = _usbAvailable || _wirelessAvailable;
                if (_selectedDevice.WirelessDeviceType == WirelessDevices.WirelessType.Mqtt && newDev.FwVersions.Count >= 2)
                {
                    // Placeholder {7} puts the variant first. For example, entries 1.2.3 and "X"
                    // 4.5.6 with variant V give "V 1.2.3 - X 4.5.6"; only the second entry's Name
                    // is shown.
                    txtVersion.Text = string.Format("{7} {0}.{1}.{2} - {3} {4}.{5}.{6}", newDev.FwVersions[0].Major, newDev.FwVersions[0].Minor, newDev.FwVersions[0].Build,
                        newDev.FwVersions[1].Name, newDev.FwVersions[1].Major, newDev.FwVersions[1].Minor, newDev.FwVersions[1].Build, newDev.Variant.ToString());

                    txtName.Text = newDev.Name;
                    txtDescription.Text = newDev.MeasPointName;
                }
                else if (_selectedDevice.WirelessDeviceType == WirelessDevices.WirelessType.f868MHz)
                {
                    txtName.Text = newDev.Name;
                    txtDescription.Text = newDev.MeasPointName;
                    RefreshSettings();
                }
            }
            else
            {
                txtVersion.Text = "";
                txtName.Text = "";
                txtDescription.Text = "";
            }
        }

        /// <summary>
        /// This handler sets _wirelessAvailable from the receiver alone, without checking the
        /// selected device's type; the type is only taken into account at the next selection. An
        /// exception here, such as from a null type list, is logged and swallowed.
        /// </summary>
        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessDevices.WirelessType> type)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange),
                        isConnected, type);
                }
                else
                {
                    _receiverAvailable = isConnected && type.Contains(WirelessDevices.WirelessType.f868MHz);
                    _wirelessAvailable = _receiverAvailable;
                    configButton1.Enabled = _usbAvailable || _wirelessAvailable;
                }
            }
            catch
            {
                DebugLog.Log("Exception updating connection change on wireless");
            }
        }

        private void WirelessDevices_OnUnitLocationReceived(int id, string name)
        {
            if (InvokeRequired)
            {
                Invoke(new WirelessDevices.UnitNameReceived(WirelessDevices_OnUnitLocationReceived), id, name);
                return;
            }
            if (_selectedDevice != null && _selectedDevice.WirelessId == id)
            {
                txtDescription.Text = name;
            }
        }

        /// <summary>
        /// Only the F401 firmware version goes into the text, after the selected device's variant;
        /// the L151 version and rssi are not used.
        /// </summary>
        private void WirelessDevices_OnUnitVersionReceived(int id, Common.FwVersion versionF401, Common.SimpleFwVersion versionL151, int rssi)
        {
            if (InvokeRequired)
            {
                Invoke(new WirelessDevices.UnitVersionReceived(WirelessDevices_OnUnitVersionReceived), id, versionF401, versionL151, rssi);
                return;
            }
            if (_selectedDevice != null && _selectedDevice.WirelessId == id)
            {
                txtVersion.Text = _selectedDevice.Variant.ToString() + " " + String.Format("{0}.{1}.{2}", versionF401.Major, versionF401.Minor, versionF401.Build);
            }
        }

        private void WirelessDevices_OnUnitNameReceived(int id, string name)
        {
            if (InvokeRequired)
            {
                Invoke(new WirelessDevices.UnitNameReceived(WirelessDevices_OnUnitNameReceived), id, name);
                return;
            }
            if (_selectedDevice != null && _selectedDevice.WirelessId == id)
            {
                txtName.Text = name;
            }
        }

        /// <summary>
        /// A disconnect clears the shown text and the firmware parts, so stale versions are not
        /// mixed with the next device's. Both buttons stay enabled while either USB or wireless is
        /// available.
        /// </summary>
        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), isConnected);
                return;
            }
            _usbAvailable = isConnected;
            if (!isConnected)
            {
                txtName.Text = "";
                txtVersion.Text = "";
                txtDescription.Text = "";
                _fwMeter = "";
                _fwUsb = "";
            }
            configButton1.Enabled = _usbAvailable || _wirelessAvailable;
            configButton2.Enabled = _usbAvailable || _wirelessAvailable;
        }

        private void LevelMeter_OnLocationOnlyConfiguration(string description)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dStringCallback(LevelMeter_OnLocationOnlyConfiguration), description);
                return;
            }
            txtDescription.Text = description;
        }

        private void LevelMeter_OnNameOnlyConfiguration(string description)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dStringCallback(LevelMeter_OnNameOnlyConfiguration), description);
                return;
            }
            txtName.Text = description;
        }

        /// <summary>
        /// TrimEnd removes the separators left by missing parts. For example, _hw "X", _fwMeter
        /// "1.0" and an empty _fwUsb give "X 1.0 - ", which trims to "X 1.0".
        /// </summary>
        private void LevelMeter_OnMountingVariant(LevelMeter.MountingVariant variant)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dMountingVariant(LevelMeter_OnMountingVariant), variant);
                return;
            }
            _hw = variant.ToString();
            txtVersion.Text = _hw + " " + _fwMeter + " - " + _fwUsb;
            txtVersion.Text = txtVersion.Text.TrimEnd(' ', '-');
        }

        private void LevelMeter_OnNameConfiguration(string Name, string desc)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dNameConfiguration(LevelMeter_OnNameConfiguration), Name, desc);
                return;
            }
            txtName.Text = Name;
            txtDescription.Text = desc;
        }

        public void meterSocket(MeterSocket socket)
        {
            _socket = socket;
        }

        public void usbSocket(UsbDeviceSocket socket)
        {
            _usbSocket = socket;
        }

        public void fileSocket(FileSocket socket)
        {
            _filesocket = socket;
        }

        /// <summary>
        /// For the AlnoTor420 and AlnoTor410 variants the USB firmware is left out of the text. The
        /// id then selects the matching known device, so later writes and wireless filtering use
        /// that device. Any exception is swallowed.
        /// </summary>
        void LevelMeter_OnFirmwareVersion(string version, string id, string longId)
        {
            if (InvokeRequired)
            {
                Invoke(new Common.dFirmwareVersion(LevelMeter_OnFirmwareVersion), version, id, longId);
                return;
            }
            try
            {
                if (LevelMeter.CurrentVariant == LevelMeter.MountingVariant.AlnoTor420 || LevelMeter.CurrentVariant == LevelMeter.MountingVariant.AlnoTor410)
                {
                    _fwMeter = version;
                    txtVersion.Text = _hw + " " + _fwMeter;
                    txtVersion.Text = txtVersion.Text.TrimEnd(' ', '-');
                }
                else
                {
                    _fwMeter = version;
                    txtVersion.Text = _hw + " " + _fwMeter + " - " + _fwUsb;
                    txtVersion.Text = txtVersion.Text.TrimEnd(' ', '-');
                }
                _selectedDevice = Common.DeviceFromUniqueId(id);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Adds the ESP32 version as a fourth part, but only for the AlnoTor420 and AlnoTor410
        /// variants.
        /// </summary>
        void LevelMeter_OnESP32Version(string version, string id, string longId)
        {
            if (InvokeRequired)
            {
                Invoke(new Common.dESP32Version(LevelMeter_OnESP32Version), version, id, longId);
                return;
            }
            try
            {
                if (LevelMeter.CurrentVariant == LevelMeter.MountingVariant.AlnoTor420 || LevelMeter.CurrentVariant == LevelMeter.MountingVariant.AlnoTor410)
                {
                    _esp32Meter = version;
                    txtVersion.Text = _hw + " " + _fwMeter + " - " + _fwUsb + " - " + _esp32Meter;
                    txtVersion.Text = txtVersion.Text.TrimEnd(' ', '-');
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Stores the USB firmware in every case, but for the AlnoTor variants the text is built
        /// without it, the same as in LevelMeter_OnFirmwareVersion.
        /// </summary>
        void UsbDevice_OnFirmwareVersion(string version, string id, string longId)
        {
            if (InvokeRequired)
            {
                Invoke(new Common.dFirmwareVersion(UsbDevice_OnFirmwareVersion), version, id, longId);
                return;
            }
            try
            {
                if (LevelMeter.CurrentVariant == LevelMeter.MountingVariant.AlnoTor420 || LevelMeter.CurrentVariant == LevelMeter.MountingVariant.AlnoTor410)
                {
                    _fwUsb = version;
                    txtVersion.Text = _hw + " " + _fwMeter;
                    txtVersion.Text = txtVersion.Text.TrimEnd(' ', '-');
                }
                else
                {
                    _fwUsb = version;
                    txtVersion.Text = _hw + " " + _fwMeter + " - " + _fwUsb;
                    txtVersion.Text = txtVersion.Text.TrimEnd(' ', '-');
                }
            }
            catch
            {

            }
        }

        private void button1_Click(object sender, EventArgs e)
        {   
            // The name must have 1 to 50 characters and no character that
            // Path.GetInvalidFileNameChars rejects.
            if (txtName.Text.Length == 0 || txtName.Text.Length > 50)
            {
                MessageBox.Show("Name must be between 1 and 50 characters");
                return;
            }
            if (txtName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("Name contains invalid characters");
                return;
            }
            // The values are read on the UI thread, before the worker starts, so the thread never
            // touches the controls.
            var name = txtName.Text;
            var location = txtDescription.Text;

            // With USB connected, the USB path wins. If neither USB nor wireless is available, the
            // click does nothing.
            if (LevelMeter.IsConnected)
            {
                // The device is captured so that a selection change during the write does not
                // redirect the update.
                var dev = _selectedDevice;
                Thread configThread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Writing current time, name and description to device");

                        _socket.SetTime(DateTime.Now);
                        ProgressIndicator.HandleProgress(10);
                        // The name and location are written as two lines in ASCII; Encoding.ASCII
                        // turns any non-ASCII character into '?'.
                        var data = name + "\r\n" + location;
                        System.Threading.Thread.Sleep(100);
                        // The event is reset before the write starts so that a stale signal cannot
                        // satisfy the 5 s wait.
                        _waitWrite.Reset();
                        _filesocket.WriteAsync("1:/name.txt", Encoding.ASCII.GetBytes(data), Progress, Complete);
                        if (!_waitWrite.WaitOne(5000))
                        {
                            ProgressIndicator.HandleError("Failed to write name on device");
                        }
                        else
                        {
                            // The stored device is updated only after the file write is confirmed.
                            // The meter is then asked to reload and resend its name, and the reply
                            // comes back through the LevelMeter name events.
                            dev.Name = name;
                            dev.MeasPointName = location;
                            Common.UpdateKnownDevice(dev);

                            ProgressIndicator.HandleProgress(50);
                            System.Threading.Thread.Sleep(100);
                            _socket.RefreshNameAndLocation();
                            System.Threading.Thread.Sleep(100);
                            _socket.RequestName();

                            ProgressIndicator.HandleProgress(100);
                        }
                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Failed to set time and name on device");
                    }
                }));
                configThread.Start();
            }
            else
            {
                if (_wirelessAvailable)
                {
                    var dev = _selectedDevice;
                    Thread configThread = new Thread(new ThreadStart(() =>
                    {
                        try
                        {
                            ProgressIndicator.DescribeAction("Writing name and description to device");

                            ProgressIndicator.HandleProgress(10);
                            ProgressIndicator.DescribeAction("Writing name to device");
                            // The byte casts truncate the values; for example, a WirelessId of -1
                            // becomes 255.
                            _wirelessSocket.SetName((byte)dev.WirelessChannel, (byte)dev.WirelessNet, (byte)dev.WirelessId, name);
                            // The 2 s pause separates the two radio commands. No reply is awaited,
                            // so the stored device is updated as soon as both commands are sent.
                            Thread.Sleep(2000);
                            ProgressIndicator.DescribeAction("Writing location to device");
                            _wirelessSocket.SetLocation((byte)dev.WirelessChannel, (byte)dev.WirelessNet, (byte)dev.WirelessId, location);
                            ProgressIndicator.HandleProgress(100);
                            dev.Name = name;
                            dev.MeasPointName = location;
                            Common.UpdateKnownDevice(dev);
                        }
                        catch
                        {
                            ProgressIndicator.HandleError("Failed to set name or location on device");
                        }
                    }));
                    configThread.Start();
                }
            }
        }

        /// <summary>
        /// The percentage is truncated, so 42.9 is reported as 42.
        /// </summary>
        void Progress(float percent)
        {
            ProgressIndicator.HandleProgress((int)percent);
        }

        /// <summary>
        /// On failure the event stays unset, so the waiting thread also times out after 5 s and
        /// reports its own error.
        /// </summary>
        void Complete(bool result)
        {
            if (result)
                _waitWrite.Set();
            else
                ProgressIndicator.HandleError("Failed setting name");
        }

        /// <summary>
        /// This runs only when wireless is available. Replies to the version, name and location
        /// requests come back through the WirelessDevices events and are filtered by WirelessId.
        /// </summary>
        public void RefreshSettings()
        {
            if (_wirelessAvailable)
            {
                Thread getNameThread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading settings from device..");
                        ProgressIndicator.HandleProgress(0);
                        var longid = _selectedDevice.LongIdFromString();
                        // The requests need a long id made of exactly three parts; otherwise the
                        // user is told to re-pair the device over USB.
                        if (longid.Length != 3)
                        {
                            ProgressIndicator.HandleError("Missing configuration...");
                            ProgressIndicator.HandleError("The device configuration is incomplete. Please remove the device from the software in Setup -> My Devices, and connect it again with USB cable to reconfigure.");
                            return;
                        }
                        _wirelessSocket.RequestVersion((byte)_selectedDevice.WirelessChannel, (byte)_selectedDevice.WirelessNet, (byte)_selectedDevice.WirelessId);
                        _wirelessSocket.RequestName((byte)_selectedDevice.WirelessChannel, (byte)_selectedDevice.WirelessNet, (byte)_selectedDevice.WirelessId, longid);
                        _wirelessSocket.RequestLocation((byte)_selectedDevice.WirelessChannel, (byte)_selectedDevice.WirelessNet, (byte)_selectedDevice.WirelessId, longid);
                        ProgressIndicator.HandleProgress(100);
                    }
                    catch
                    {
                        ProgressIndicator.HandleProgress(100);
                        if (_selectedDevice != null)
                        {
                            WirelessDevices_OnUnitNameReceived(_selectedDevice.WirelessId, _selectedDevice.Name);
                            WirelessDevices_OnUnitLocationReceived(_selectedDevice.WirelessId, _selectedDevice.MeasPointName);
                        }
                    }
                }));
                getNameThread.Start();
            }
        }

        /// <summary>
        /// Opens the firmware update window without blocking and passes it the file and meter
        /// sockets; the USB socket is not passed.
        /// </summary>
        private void configButton2_Click(object sender, EventArgs e)
        {
            var form = new FirmwareUpdate();
            form.fileSocket(_filesocket);
            form.meterSocket(_socket);
            form.Show();
        }

        /// <summary>
        /// Disposes the designer container and then the base control.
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
        /// Designer layout. button1, button2 and button3 are flat captions for the text boxes, and
        /// the Configure button (configButton1) is the one wired to button1_Click. Both
        /// configuration buttons start disabled until a connection handler enables them.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtName = new TextBox();
            this.txtDescription = new TextBox();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.txtVersion = new TextBox();
            this.button3 = new Button();
            this.button2 = new Button();
            this.button1 = new Button();
            this.label4 = new Label();
            this.label2 = new Label();
            this.configButton1 = new Button();
            this.configButton2 = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = Color.White;
            this.label1.Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.FromArgb(51, 51, 51);
            this.label1.Location = new Point(24, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(445, 65);
            this.label1.TabIndex = 0;
            this.label1.Text = "Device information";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            this.txtName.BackColor = Color.White;
            this.txtName.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtName.ForeColor = Color.Black;
            this.txtName.Location = new Point(147, 174);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(413, 29);
            this.txtName.TabIndex = 8;
            // 
            // txtDescription
            // 
            this.txtDescription.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtDescription.ForeColor = Color.Black;
            this.txtDescription.Location = new Point(147, 223);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new Size(413, 29);
            this.txtDescription.TabIndex = 11;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.FromArgb(58, 69, 76);
            this.panel1.Location = new Point(30, 68);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1009, 3);
            this.panel1.TabIndex = 13;
            // 
            // panel2
            // 
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.BackColor = Color.FromArgb(58, 69, 76);
            this.panel2.Location = new Point(30, 293);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(1009, 3);
            this.panel2.TabIndex = 14;
            // 
            // txtVersion
            // 
            this.txtVersion.BackColor = Color.White;
            this.txtVersion.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtVersion.ForeColor = Color.Black;
            this.txtVersion.Location = new Point(147, 124);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.ReadOnly = true;
            this.txtVersion.Size = new Size(413, 29);
            this.txtVersion.TabIndex = 17;
            // 
            // button3
            // 
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatStyle = FlatStyle.Flat;
            this.button3.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button3.Location = new Point(67, 223);
            this.button3.Margin = new Padding(2);
            this.button3.Name = "button3";
            this.button3.Size = new Size(76, 28);
            this.button3.TabIndex = 35;
            this.button3.Text = "Location:";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button2.Location = new Point(53, 171);
            this.button2.Margin = new Padding(2);
            this.button2.Name = "button2";
            this.button2.Size = new Size(84, 28);
            this.button2.TabIndex = 34;
            this.button2.Text = "Name:";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new Point(58, 123);
            this.button1.Margin = new Padding(2);
            this.button1.Name = "button1";
            this.button1.Size = new Size(84, 28);
            this.button1.TabIndex = 33;
            this.button1.Text = "Version:";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.White;
            this.label4.Font = new Font("Verdana", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(819, 89);
            this.label4.Name = "label4";
            this.label4.Size = new Size(63, 25);
            this.label4.TabIndex = 15;
            this.label4.Text = "Info:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.White;
            this.label2.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(850, 138);
            this.label2.Name = "label2";
            this.label2.Size = new Size(79, 22);
            this.label2.TabIndex = 18;
            this.label2.Text = "Version:";
            // 
            // configButton1
            // 
            this.configButton1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.configButton1.BackgroundImage = ElreTec.Properties.Resources._192x40_configuration_pasiv;
            this.configButton1.BackgroundImageLayout = ImageLayout.Stretch;
            this.configButton1.Enabled = false;
            this.configButton1.FlatAppearance.BorderSize = 0;
            this.configButton1.FlatStyle = FlatStyle.Flat;
            this.configButton1.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.configButton1.ForeColor = Color.White;
            this.configButton1.Location = new Point(800, 334);
            this.configButton1.Margin = new Padding(2);
            this.configButton1.Name = "configButton1";
            this.configButton1.Size = new Size(238, 41);
            this.configButton1.TabIndex = 36;
            this.configButton1.Text = "Configure";
            this.configButton1.UseVisualStyleBackColor = true;
            this.configButton1.Click += new EventHandler(this.button1_Click);
            // 
            // configButton2
            // 
            this.configButton2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.configButton2.BackgroundImage = ElreTec.Properties.Resources._192x40_configuration_pasiv;
            this.configButton2.BackgroundImageLayout = ImageLayout.Stretch;
            this.configButton2.Enabled = false;
            this.configButton2.FlatAppearance.BorderSize = 0;
            this.configButton2.FlatStyle = FlatStyle.Flat;
            this.configButton2.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.configButton2.ForeColor = Color.White;
            this.configButton2.Location = new Point(800, 410);
            this.configButton2.Margin = new Padding(2);
            this.configButton2.Name = "configButton2";
            this.configButton2.Size = new Size(238, 41);
            this.configButton2.TabIndex = 37;
            this.configButton2.Text = "Check for firmware updates...";
            this.configButton2.UseVisualStyleBackColor = true;
            this.configButton2.Click += new EventHandler(this.configButton2_Click);
            // 
            // BoardInfo
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.configButton2);
            this.Controls.Add(this.configButton1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.Name = "BoardInfo";
            this.Size = new Size(1070, 540);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
