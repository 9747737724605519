/*
 * Runs a borderless, always-on-top popup in which newly reported devices are named, given alarm
 * settings and a connection path, then written to the device and registered. Static events from
 * LevelMeter, UsbDevice and WirelessDevices fill _devices and the DeviceList control, re-entering
 * on the UI thread through Invoke. _currUsbId ties a USB meter's later name, location and variant
 * reports to the entry its firmware report created. Clicking a list entry makes it _selected and
 * fills the fields; OK copies the fields back through FillInDeviceData and branches to USB file
 * writes, 868 MHz radio commands or MQTT registration, each on a worker thread that uses the
 * sockets handed in by the public setters.
 */
using ElreTec.Controller.UsbSockets;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ElreTec.View
{
    public partial class ConfigurationPopup : Form
    {
        /// <summary>
        /// Win32 message for a mouse press in the non-client area; the MouseDown handler sends it
        /// with HT_CAPTION so Windows drags the borderless form as if its title bar had been
        /// grabbed.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        /// <summary>
        /// Not part of the designer layout: SetContentsByVariant swaps it into row 6 of the main
        /// table in place of wirelessConfig1 for cloud connections, and its Config supplies the
        /// site id, broker details and connect.bin contents.
        /// </summary>
        private ConnectivityConfig _connectConfig = new ConnectivityConfig();
        /// <summary>
        /// In this class it is only cleared, by ResetWirelessConfig; it is not placed on the form
        /// here.
        /// </summary>
        private ModbusConfig _modbusConfig = new ModbusConfig();

        /// <summary>
        /// These stay null until meterSocket, fileSocket, usbSocket and wirelessSocket hand them
        /// in; the configure, request and read paths call them directly, so the matching setter has
        /// to run first.
        /// </summary>
        MeterSocket _socket;
        FileSocket _filesocket;
        UsbDeviceSocket _usbSocket;
        WirelessSocket _wlSocket;
        /// <summary>
        /// Starts as an empty KnownDevice rather than null, so handlers that touch _selected before
        /// any click work on this placeholder.
        /// </summary>
        KnownDevice _selected = new KnownDevice();
        /// <summary>
        /// Firmware and hardware strings that UsbDevice_OnFirmwareVersion joins into lblType.
        /// </summary>
        string _fwMeter = "";
        string _fwUsb = "";
        string _hw = "";
        /// <summary>
        /// UniqueId of the meter whose firmware report came in last over USB; LevelMeter's name,
        /// location and variant handlers find their _devices entry by it, and a disconnect clears
        /// it to empty.
        /// </summary>
        string _currUsbId = "";

        /// <summary>
        /// Set by Complete when a file write succeeds. ConfigureDeviceOverUSB resets it before each
        /// WriteAsync and waits up to 5000 ms, so a failed or late write shows only as a timeout
        /// there.
        /// </summary>
        AutoResetEvent _waitWrite = new AutoResetEvent(false);

        /// <summary>
        /// Devices queued in this popup's list for configuration; entries are matched by UniqueId,
        /// and the configure paths hide the form once this list is empty.
        /// </summary>
        private List<KnownDevice> _devices = new List<KnownDevice>();

        /// <summary>
        /// Signature of ReadComplete, used to re-invoke it on the UI thread.
        /// </summary>
        private delegate void OnReadComplete(bool isSuccess, byte[] data);

        /// <summary>
        /// SendMessage and ReleaseCapture from user32 let the MouseDown handler hand a drag over to
        /// the window manager.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,
                         int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();


        /// <summary>
        /// All handlers here are attached to static events, so they fire whether or not the popup
        /// is shown, and those events keep a reference to this form.
        /// </summary>
        public ConfigurationPopup()
        {
            // Must come first: the subscriptions below use designer controls such as
            // connectionType1 and deviceList1.
            this.InitializeComponent();
            this.connectionType1.OnConnectTypeChange += ConnectionType1_OnConnectTypeChange;
            UsbDevice.OnFirmwareVersion += UsbDevice_OnFirmwareVersion;
            LevelMeter.OnFirmwareVersion += LevelMeter_OnFirmwareVersion;
            LevelMeter.OnNameConfiguration += LevelMeter_OnNameConfiguration;
            LevelMeter.OnMountingVariant += LevelMeter_OnMountingVariant;
            LevelMeter.OnNameOnlyConfiguration += LevelMeter_OnNameOnlyConfiguration;
            LevelMeter.OnLocationOnlyConfiguration += LevelMeter_OnLocationOnlyConfiguration;
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            WirelessDevices.OnUnitLocationReceived += WirelessDevices_OnUnitLocationReceived;
            WirelessDevices.OnLedConfigReceived += WirelessDevices_OnUnitLedConfigReceived;
            this.deviceList1.OnDeviceClicked += deviceList1_OnDeviceClicked;

            // Zero margin and anchoring on all sides make _connectConfig fill its cell like
            // wirelessConfig1 once SetContentsByVariant puts it in the two-column row 6.
            this._connectConfig.Margin = new Padding(0, 0, 0, 0);
            this._connectConfig.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            // Prefills the alarm fields and radio address from the last known device.
            LoadDefaultsAndDevice();
        }

        /// <summary>
        /// Reacts to the user choosing cloud, dongle or PC: re-lays the form for the selected
        /// variant and records the matching wireless type on _selected. When raised on another
        /// thread it re-enters itself through Invoke and returns.
        /// </summary>
        private void ConnectionType1_OnConnectTypeChange(ConnectionType.ConnectType type)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ConnectionType.ConnectTypeChange(ConnectionType1_OnConnectTypeChange), new object[] { type });
                return;
            }

            // AlnoTor300 is used only when nothing is selected.
            LevelMeter.MountingVariant variant = LevelMeter.MountingVariant.AlnoTor300;
            if (_selected != null)
            {
                variant = _selected.Variant;
            }

            switch (type)
            {
                // Cloud maps to Mqtt; the site id control is refreshed after SetContentsByVariant
                // has put _connectConfig into the table.
                case ConnectionType.ConnectType.Cloud:
                    this.SetContentsByVariant(variant, true, WirelessDevices.WirelessType.Mqtt);
                    if (_selected != null)
                    {
                        _selected.WirelessDeviceType = WirelessDevices.WirelessType.Mqtt;
                    }
                    this._connectConfig.RefreshSiteIdControl();
                    break;
                // Dongle maps to the 868 MHz radio type, for which SetContentsByVariant shows
                // wirelessConfig1.
                case ConnectionType.ConnectType.Dongle:
                    this.SetContentsByVariant(variant, true, WirelessDevices.WirelessType.f868MHz);
                    if (_selected != null)
                    {
                        _selected.WirelessDeviceType = WirelessDevices.WirelessType.f868MHz;
                    }
                    break;
                // PC passes wireless=false and type None, which hides both connection panels.
                case ConnectionType.ConnectType.PC:
                    this.SetContentsByVariant(variant, false, WirelessDevices.WirelessType.None);
                    if (_selected != null)
                    {
                        _selected.WirelessDeviceType = WirelessDevices.WirelessType.None;
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores LED settings that a radio unit reports after deviceList1_OnDeviceClicked asks for
        /// them. The id argument is not compared, so a reply is applied to whichever device is
        /// selected when it arrives; only Yellow and Red are kept, and only model data is touched,
        /// so no Invoke is needed.
        /// </summary>
        private void WirelessDevices_OnUnitLedConfigReceived(int id, Common.LED led, Common.LedConfig ledconfig)
        {
            try
            {
                if (led == Common.LED.Yellow)
                {
                    this._selected.LedConfigYellow = ledconfig;
                }
                else if (led == Common.LED.Red)
                {
                    this._selected.LedConfigRed = ledconfig;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Puts a location reported by a radio unit into _selected and the location box; as with
        /// the LED handler the id is not compared, so a late reply lands on the current selection.
        /// </summary>
        private void WirelessDevices_OnUnitLocationReceived(int id, string name)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new WirelessDevices.UnitNameReceived(WirelessDevices_OnUnitLocationReceived), new object[] { id, name });
                return;
            }

            try
            {
                this._selected.MeasPointName = name;
                this.txtLocation.Text = name;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads a clicked device into the form. For an 868 MHz unit with an empty location that is
        /// not the receiver, a background thread first asks it for its location and both LED
        /// settings; the answers come back through the two WirelessDevices handlers above.
        /// </summary>
        void deviceList1_OnDeviceClicked(KnownDevice selected)
        {
            Thread t = new Thread(() =>
            {
                try
                {
                    if (selected.MeasPointName == "" && selected.Variant != LevelMeter.MountingVariant.WirelessReceiver && selected.WirelessDeviceType == WirelessDevices.WirelessType.f868MHz)
                    {
                        // The same advertising channel, net and id are passed to these requests, to
                        // Identify and to the first SetWirelessConfig.
                        this._wlSocket.RequestLocation(WirelessSocket.AdvertiseChannel, WirelessSocket.AdvertiseNet, WirelessSocket.AdvertiseId, selected.LongIdFromString());
                        this._wlSocket.RequestLedConfig(WirelessSocket.AdvertiseChannel, WirelessSocket.AdvertiseNet, WirelessSocket.AdvertiseId, Common.LED.Yellow, selected.LongIdFromString());
                        this._wlSocket.RequestLedConfig(WirelessSocket.AdvertiseChannel, WirelessSocket.AdvertiseNet, WirelessSocket.AdvertiseId, Common.LED.Red, selected.LongIdFromString());
                    }
                }
                catch
                {
                }
            });
            // The thread runs alongside the UI updates below, so a radio reply can overwrite the
            // location box after it has been filled from the device.
            t.Start();
            // A device whose variant is not known yet (a USB meter's, reported before it was
            // listed) takes the variant of the previous selection unless that is Unknown.
            LevelMeter.MountingVariant variant = _selected.Variant;
            this._selected = selected;
            if (variant != LevelMeter.MountingVariant.Unknown && selected.Variant == LevelMeter.MountingVariant.Unknown)
            {
                selected.Variant = variant;
            }

            // Only the first alarm address is shown; a device with none leaves the box with
            // whatever text it already had.
            if (selected.AlarmEmail != null && selected.AlarmEmail.Count > 0)
            {
                txtAlarmEmail.Text = selected.AlarmEmail[0];
            }
            txtLocation.Text = selected.MeasPointName;
            txtName.Text = selected.Name;
            lblUniqueId.Text = selected.UniqueId;
            lblType.Text = selected.Variant.ToString();
            // A channel or net of zero or less keeps the current spinner value, so such a device
            // shows the previous device's radio settings.
            if (selected.WirelessChannel > 0)
            {
                this.wirelessConfig1.Channel.Value = selected.WirelessChannel;
            }
            if (selected.WirelessNet > 0)
            {
                this.wirelessConfig1.Net.Value = selected.WirelessNet;
            }
            // A stored id that is unset or already used by a known or online device is replaced by
            // the lowest free one; e.g. with ids 1 and 2 in use, a device stored as 2 gets 3 and
            // keeps it.
            if (selected.WirelessId > 0 && IdAvailable(selected.WirelessId))
            {
                this.wirelessConfig1.Addr.Value = selected.WirelessId;
            }
            else
            {
                selected.WirelessId = NextAvailableId();
                this.wirelessConfig1.Addr.Value = selected.WirelessId;
            }

            // The wireless panels are shown only for devices not attached over USB.
            SetContentsByVariant(selected.Variant, !selected.ConnectedOnUsb, _selected.WirelessDeviceType);

            // A USB meter gets PC preselected; an 868 MHz device is locked to Dongle by disabling
            // the selector, and any other case leaves the selector enabled with its current
            // choice.
            connectionType1.Enabled = true;
            if (_selected.ConnectedOnUsb)
            {
                 connectionType1.SelectType(ConnectionType.ConnectType.PC);
            }
            else if(_selected.WirelessDeviceType == WirelessDevices.WirelessType.f868MHz)
            {
                connectionType1.Enabled = false;
                connectionType1.SelectType(ConnectionType.ConnectType.Dongle);
            }
        }

        /// <summary>
        /// An id is free when no known device uses it and it is not among the online radio ids.
        /// </summary>
        private bool IdAvailable(int id)
        {
            return (!Common.KnownDevices.Exists(x => x.WirelessId == id) && !WirelessDevices.OnlineDevices.Contains(id));
        }

        /// <summary>
        /// Returns the lowest id from 1 to 30 that passes the same test as IdAvailable; if all 30
        /// are in use it returns 1.
        /// </summary>
        private int NextAvailableId()
        {
            int nextId = 1;
            for (int id = 1; id <= 30; id++)
            {
                if (!Common.KnownDevices.Exists(x => x.WirelessId == id) && !WirelessDevices.OnlineDevices.Contains(id))
                {
                    nextId = id;
                    break;
                }
            }
            return nextId;
        }

        /// <summary>
        /// Queues a newly found device. A wireless device other than the receiver takes the channel
        /// and net of the current receiver's known record and the next free id, and the selector is
        /// locked to Dongle. A UniqueId already in _devices is not added again; any exception is
        /// only logged, and the device is then not listed.
        /// </summary>
        public void AddDevice(LevelMeter.MountingVariant variant, string name, string id, bool isWireLess, int netId, WirelessDevices.WirelessType wirelessType)
        {
            try
            {
                connectionType1.Enabled = true;
                KnownDevice dev = new KnownDevice();
                dev.Variant = variant;
                dev.UniqueId = id;
                dev.Name = name;
                dev.ConnectedOnUsb = !isWireLess;
                dev.WirelessDeviceType = wirelessType;
                if (variant != LevelMeter.MountingVariant.WirelessReceiver && isWireLess)
                {
                    if (WirelessDevices.Receiver != null)
                    {
                        var receiver = Common.DeviceFromUniqueId(WirelessDevices.Receiver.SerialNumber);
                        dev.WirelessChannel = receiver.WirelessChannel;
                        dev.WirelessNet = receiver.WirelessNet;
                        dev.WirelessId = NextAvailableId();
                        connectionType1.Enabled = false;
                        connectionType1.SelectType(ConnectionType.ConnectType.Dongle);
                    }
                }
                if (!_devices.Exists(x => x.UniqueId == id))
                {
                    _devices.Add(dev);
                    this.deviceList1.AddDevice(dev);
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }



        /// <summary>
        /// Seeds the alarm fields from the most recently added known device. A threshold outside
        /// the spinner's 30 to 130, or a delay above the delay spinner's default maximum of 100
        /// seconds, throws on assignment and is only logged, leaving the later fields unset.
        /// </summary>
        private void LoadDefaultsAndDevice()
        {
            try
            {
                if (Common.KnownDevices != null && Common.KnownDevices.Count > 0)
                {
                    KnownDevice dev = Common.KnownDevices.Last();
                    // AlarmDelay is in milliseconds and is raised to at least 1000 so the seconds
                    // spinner, whose minimum is 1, gets a legal value: 500 becomes 1000 and shows
                    // 1, while 7000 shows 7. The raised value is written back into the stored
                    // device.
                    if (dev.AlarmDelay < 1000)
                        dev.AlarmDelay = 1000;
                    this.numAlarmValue.Value = (decimal)dev.AlarmThreshold;
                    this.numAlarmDelay.Value = (decimal)dev.AlarmDelay / 1000;
                    if (dev.AlarmEmail.Count > 0)
                    {
                        this.txtAlarmEmail.Text = dev.AlarmEmail[0];
                    }
                    // The address spinner gets the lowest id from 1 to 30 not used by a known
                    // device; unlike NextAvailableId, online devices are not checked, and if all
                    // are used the spinner keeps its value.
                    for (int id = 1; id <= 30; id++)
                    {
                        if (!Common.KnownDevices.Exists(x => x.WirelessId == id))
                        {
                            this.wirelessConfig1.Addr.Value = id;
                            break;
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
        /// Removes the device from _devices and from the DeviceList control; nothing happens if no
        /// queued entry has that UniqueId.
        /// </summary>
        private void RemoveDeviceFromList(KnownDevice dev)
        {
            if (this._devices.Exists(x => x.UniqueId == dev.UniqueId))
            {
                this._devices.Remove(dev);
                this.deviceList1.RemoveDevice(dev.UniqueId);
            }
        }

        /// <summary>
        /// Centers the popup over Program.MainForm and shows it without blocking, e.g. a main form
        /// at Left 100 and 1200 wide puts this 808-wide form at 100 + 392 / 2 = 296. A logged-in
        /// web service switches the selector to Cloud. If already visible, nothing changes.
        /// </summary>
        public void ShowCentered()
        {
            if (!this.Visible)
            {
                Form f = Program.MainForm;

                this.Left = f.Left + (f.Width - this.Width) / 2;
                this.Top = f.Top + (f.Height - this.Height) / 2;
                this.BringToFront();
                this.Show();
                if (Common.NoiseWebService.IsLoggedIn())
                {
                    this.connectionType1.SelectType(ConnectionType.ConnectType.Cloud);
                }
            }
        }

        /// <summary>
        /// Centers like ShowCentered, but ShowDialog blocks until a button hides the form, so the
        /// lines after it run only then.
        /// </summary>
        public void ShowBlocking()
        {
            if (!this.Visible)
            {
                Form f = Program.MainForm;

                this.Left = f.Left + (f.Width - this.Width) / 2;
                this.Top = f.Top + (f.Height - this.Height) / 2;
                this.BringToFront();
                this.ShowDialog();
                // Windows enables the other windows again when a dialog ends by Hide, as this
                // one's buttons end it; Mono leaves them disabled, and destroys this window's
                // handle, which the radio answers' Invoke needs: it is made again here.
                foreach (Form form in Application.OpenForms)
                    form.Enabled = true;
                var handle = this.Handle;
                if (Common.NoiseWebService.IsLoggedIn())
                {
                    this.connectionType1.SelectType(ConnectionType.ConnectType.Cloud);
                }
            }
        }

        /// <summary>
        /// When the USB meter disconnects, its entry found by _currUsbId leaves _devices and the
        /// list, the id is cleared and the popup hides; a connect does nothing here.
        /// </summary>
        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), new object[] { isConnected });
                return;
            }
            if (!isConnected)
            {
                if (this._devices.Exists(x => x.UniqueId == this._currUsbId))
                {
                    KnownDevice dev = this._devices.First(x => x.UniqueId == this._currUsbId);
                    this._devices.Remove(dev);
                }
                this.deviceList1.RemoveDevice(this._currUsbId);
                this._currUsbId = "";
                this.Hide();
            }
        }

        /// <summary>
        /// Each LevelMeter text handler updates the _devices entry of _currUsbId and passes it to
        /// deviceList1.AddDevice again. First throws when no entry matches, e.g. after a
        /// disconnect, and the empty catch drops the report.
        /// </summary>
        private void LevelMeter_OnLocationOnlyConfiguration(string description)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dStringCallback(LevelMeter_OnLocationOnlyConfiguration), new object[] { description });
                return;
            }

            try
            {
                KnownDevice dev = this._devices.First(x => x.UniqueId == this._currUsbId);
                dev.MeasPointName = description;
                this.deviceList1.AddDevice(dev);
            }
            catch
            {
            }
        }

        private void LevelMeter_OnNameOnlyConfiguration(string description)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dStringCallback(LevelMeter_OnNameOnlyConfiguration), new object[] { description });
                return;
            }

            try
            {
                KnownDevice dev = this._devices.First(x => x.UniqueId == this._currUsbId);
                dev.Name = description;
                this.deviceList1.AddDevice(dev);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The variant is set on _selected before the lookup, so it applies to the current
        /// selection even when no queued USB entry matches.
        /// </summary>
        private void LevelMeter_OnMountingVariant(LevelMeter.MountingVariant variant)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dMountingVariant(LevelMeter_OnMountingVariant), new object[] { variant });
                return;
            }

            this._selected.Variant = variant;
            try
            {
                KnownDevice dev = this._devices.First(x => x.UniqueId == this._currUsbId);
                dev.Variant = variant;
                this.deviceList1.AddDevice(dev);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Name and description arrive together and set Name and MeasPointName on the current USB
        /// entry.
        /// </summary>
        private void LevelMeter_OnNameConfiguration(string Name, string desc)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dNameConfiguration(LevelMeter_OnNameConfiguration), new object[] { Name, desc });
                return;
            }

            try
            {
                KnownDevice dev = this._devices.First(x => x.UniqueId == this._currUsbId);
                dev.Name = Name;
                dev.MeasPointName = desc;
                this.deviceList1.AddDevice(dev);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Socket setters; each stores the instance used later, e.g. fileSocket must be called
        /// before ReadWirelessConfig or the USB configure path.
        /// </summary>
        public void meterSocket(MeterSocket socket)
        {
            this._socket = socket;
        }

        public void usbSocket(UsbDeviceSocket socket)
        {
            this._usbSocket = socket;
        }

        public void fileSocket(FileSocket socket)
        {
            this._filesocket = socket;
        }

        public void wirelessSocket(WirelessSocket socket)
        {
            this._wlSocket = socket;
        }

        /// <summary>
        /// A meter's firmware report is what first lists a USB meter: a bare KnownDevice holding
        /// only its ids becomes the current USB device and is queued unless that UniqueId already
        /// is. The version string is not used here.
        /// </summary>
        private void LevelMeter_OnFirmwareVersion(string version, string id, string longId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.dFirmwareVersion(LevelMeter_OnFirmwareVersion), new object[] { version, id, longId });
                return;
            }

            try
            {
                KnownDevice dev = new KnownDevice();
                dev.UniqueId = id;
                dev.LongId = longId;
                this._currUsbId = id;
                if (!this._devices.Exists(x => x.UniqueId == id))
                {
                    this._devices.Add(dev);
                }
                this.deviceList1.AddDevice(dev);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Builds lblType as hardware, meter firmware, " - ", USB firmware, then trims trailing
        /// spaces and dashes: "A", "2" and "" give "A 2 - ", shown as "A 2".
        /// </summary>
        private void UsbDevice_OnFirmwareVersion(string version, string id, string longId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.dFirmwareVersion(UsbDevice_OnFirmwareVersion), new object[] { version, id, longId });
                return;
            }

            try
            {
                this._fwUsb = version;
                this.lblType.Text = this._hw + " " + this._fwMeter + " - " + this._fwUsb;
                this.lblType.Text = this.lblType.Text.TrimEnd(new char[] { ' ', '-' });
            }
            catch
            {
            }

        }
                
        /// <summary>
        /// The close button saves too: a receiver is stored and dropped from the list; for other
        /// devices the fields go into _selected, it becomes the USB device if a meter is connected,
        /// and an attached 868 MHz receiver is put back on its own net and polled. Failures are
        /// swallowed and the form always hides.
        /// </summary>
        private async void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (_selected.Variant == LevelMeter.MountingVariant.WirelessReceiver)
                {
                    _selected.Name = this.txtName.Text;
                    _selected.WirelessChannel = (int)this.wirelessConfig1.Channel.Value;
                    _selected.WirelessNet = (int)this.wirelessConfig1.Net.Value;
                    _selected.WirelessId = (int)this.wirelessConfig1.Addr.Value;
                    Common.AddKnownDevice(_selected);
                    this._devices.Remove(_selected);
                    this.deviceList1.RemoveDevice(_selected.UniqueId);
                }
                else
                {
                    this.FillInDeviceData();
                    if (LevelMeter.IsConnected)
                    {
                        LevelMeter.UsbDevice = _selected;
                    }
                    if (WirelessDevices.F868MhzConnected)
                    {
                        // In this async void handler the await resumes on the UI thread through
                        // the WinForms synchronization context, so polling starts and Hide runs
                        // there.
                        await this._wlSocket.SetupOwnNet((byte)WirelessDevices.CurrentReceiver.WirelessChannel, (byte)WirelessDevices.CurrentReceiver.WirelessNet, (byte)WirelessDevices.CurrentReceiver.WirelessId);
                        this._wlSocket.StartGettingMeasurements();
                    }
                }
            }
            catch
            {
            }
            this.Hide();
        }

        /// <summary>
        /// Copies the form fields into _selected. A non-empty address that fails IsValidEmail shows
        /// a dialog and returns before any other field is copied; an empty box skips the e-mail
        /// step.
        /// </summary>
        private void FillInDeviceData()
        {
            if (this.txtAlarmEmail.Text != "")
            {
                if (!Controller.Helpers.IsValidEmail(this.txtAlarmEmail.Text))
                {
                    SEdialog dlg = new SEdialog();
                    dlg.Title = "Invalid email";
                    dlg.Message = "The email '" + this.txtAlarmEmail.Text + "' is not valid. Please correct.";
                    dlg.ShowDialog();
                    return;
                }
                else
                {
                    this._selected.AlarmEmail.Add(this.txtAlarmEmail.Text);
                }
            }

            this._selected.Name = this.txtName.Text;
            this._selected.MeasPointName = this.txtLocation.Text;
            this._selected.AlarmMeasurement = Common.Measurement.laeq1s;
            // The delay is stored in milliseconds, e.g. 5 seconds become 5000;
            // LoadDefaultsAndDevice divides it back by 1000.
            this._selected.AlarmDelay = (float)this.numAlarmDelay.Value * 1000;
            this._selected.AlarmThreshold = (float)this.numAlarmValue.Value;
            this._selected.ShowEmailSendOnChart = true;
            this._selected.WirelessChannel = (int)this.wirelessConfig1.Channel.Value;
            this._selected.WirelessNet = (int)this.wirelessConfig1.Net.Value;
            // For 868 MHz the radio address comes from the spinner; otherwise the numeric UniqueId
            // is used, and a non-numeric one gives 0 because TryParse writes 0 when it fails.
            if(_selected.WirelessDeviceType == WirelessDevices.WirelessType.f868MHz)
            {
                this._selected.WirelessId = (int)this.wirelessConfig1.Addr.Value;
            }
            else
            {
                int sid;
                int.TryParse(_selected.UniqueId, out sid);
                this._selected.WirelessId = sid;
            }
        }

        /// <summary>
        /// A receiver is only stored and dropped from the list. Any other device gets its fields
        /// copied, a database entry and tables when its compacted id is numeric, and then goes to
        /// the USB, MQTT or radio path.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (_selected.Variant == LevelMeter.MountingVariant.WirelessReceiver)
            {
                _selected.Name = this.txtName.Text;
                _selected.WirelessChannel = (int)this.wirelessConfig1.Channel.Value;
                _selected.WirelessNet = (int)this.wirelessConfig1.Net.Value;
                _selected.WirelessId = (int)this.wirelessConfig1.Addr.Value;
                Common.AddKnownDevice(_selected);
                this._devices.Remove(_selected);
                this.deviceList1.RemoveDevice(_selected.UniqueId);
                this.Hide();
                return;
            }
            this.FillInDeviceData();
            int id;
            if (int.TryParse(Common.CompactId(_selected.UniqueId), out id))
            {
                Common.MeasurementDatabase.AddDevice(_selected.Name, id);
                Common.MeasurementDatabase.CreateTables(id);
            }

            // ConnectedOnUsb is checked first, so a meter attached over USB is configured over USB
            // even when cloud or dongle is chosen; the chosen type then decides which connection
            // file that path writes.
            if (_selected.ConnectedOnUsb)
            {
                LevelMeter.UsbDevice = _selected;
                this.ConfigureDeviceOverUSB();
            }
            else if(_selected.WirelessDeviceType == WirelessDevices.WirelessType.Mqtt)
            {
                int sid;
                int.TryParse(_selected.UniqueId, out sid);
                _selected.WirelessId = sid;
                ConfigureMqttDevice();
            }
            else
            {
                this.ConfigureDeviceOverWireless();
            }
        }

        /// <summary>
        /// Takes the site id from the login when logged in, else from the _connectConfig control;
        /// that read goes through Invoke, which blocks the calling thread until the UI thread has
        /// run it.
        /// </summary>
        private string GetSiteId()
        {
            string siteId = "";
            if(Common.NoiseWebService.IsLoggedIn())
            {
                siteId = Model.NoiseWebService.Login.SiteId;
            }
            else
            {
                Common.ConnectivityConfig config = new Common.ConnectivityConfig();
                this.Invoke(new MethodInvoker(() => 
                {
                    config = this._connectConfig.Config; 
                    siteId = config.SiteId;
                }));
            }
            return siteId;
        }

        /// <summary>
        /// Reads the control's config on the UI thread and wraps it in the byte-level target that
        /// is written to connect.bin.
        /// </summary>
        private Common.ConnectivityConfigTarget GetConnectivityConfig()
        {
            var config = new Common.ConnectivityConfig();
            this.Invoke(new MethodInvoker(() =>
            {
                config = this._connectConfig.Config;
            }));
            return new Common.ConnectivityConfigTarget(config);
        }

        /// <summary>
        /// Publishes the control's URL, user, password and port as Common.Broker, reading them on
        /// the UI thread.
        /// </summary>
        private void SaveBrokerConfiguration()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                var config = this._connectConfig.Config;
                Common.BrokerDetails broker = new Common.BrokerDetails
                {
                    Url = config.Url,
                    User = config.User,
                    Pass = config.Pass,
                    Port = config.Port
                };
                Common.Broker = broker;
            }));
        }

        /// <summary>
        /// The name must be 1 to 50 characters with none that are invalid in file names; a failed
        /// check shows a message and nothing is written.
        /// </summary>
        private void ConfigureDeviceOverUSB()
        {
            if (this.txtName.Text.Length == 0 || this.txtName.Text.Length > 50)
            {
                MessageBox.Show("Name must be between 1 and 50 characters");
                return;
            }

            if (this.txtName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("Name contains invalid characters");
                return;
            }

            // name.txt holds the name, CRLF, then the location; ASCII encoding turns any non-ASCII
            // character into '?'.
            string nameConfig = this.txtName.Text + "\r\n" + this.txtLocation.Text;

            // Worker sequence: set the device clock, write name.txt, write the connection file for
            // the chosen type, register the device in the cloud or locally, then ask the meter to
            // report again; progress goes 10, 30, 50, 100.
            Thread t = new Thread(() =>
            {
                try
                {
                    ProgressIndicator.DescribeAction("Writing current time, name and description to device");
                    this._socket.SetTime(DateTime.Now);
                    ProgressIndicator.HandleProgress(10);
                    Thread.Sleep(100);
                    // Reset before WriteAsync so a Set left over from an earlier write cannot
                    // satisfy this wait.
                    this._waitWrite.Reset();
                    this._filesocket.WriteAsync("1:/name.txt", Encoding.ASCII.GetBytes(nameConfig), new FileSocket.Progress(this.Progress), new FileSocket.Complete(this.Complete));
                    // A timeout reports an error and skips the connection-file writes, but
                    // registration below still runs.
                    if (!this._waitWrite.WaitOne(5000))
                    {
                        ProgressIndicator.HandleError("Failed to write name on device");
                    }
                    else
                    {
                        ProgressIndicator.HandleProgress(30);

                        switch (this.connectionType1.GetSelectedType())
                        {
                            case ConnectionType.ConnectType.Cloud:
                                this._selected.WirelessDeviceType = WirelessDevices.WirelessType.Mqtt;
                                this._selected.ConnectedOnUsb = false;
                                this._waitWrite.Reset();
                                Common.ConnectivityConfigTarget data = this.GetConnectivityConfig();
                                // If the configured URL, with trailing NULs removed, equals the
                                // cloud host, URL, port, user and password are replaced with the
                                // MqttCloudHostWs ones; PadRight with NULs keeps each byte field
                                // at least its previous length.
                                if (Encoding.ASCII.GetString(data.Url).TrimEnd('\0') == Common.MqttCloudHost.Url)
                                {
                                    data.Url = Encoding.ASCII.GetBytes(Common.MqttCloudHostWs.Url.PadRight(data.Url.Length, '\0'));
                                    data.Port = Common.MqttCloudHostWs.Port;
                                    data.User = Encoding.ASCII.GetBytes(Common.MqttCloudHostWs.User.PadRight(data.User.Length, '\0'));
                                    data.Pass = Encoding.ASCII.GetBytes(Common.MqttCloudHostWs.Pass.PadRight(data.Pass.Length, '\0'));
                                }
                                this._filesocket.WriteAsync("1:/connect.bin", data.GetBytes(), new FileSocket.Progress(this.Progress), new FileSocket.Complete(this.Complete));
                                if (!this._waitWrite.WaitOne(5000))
                                {
                                    ProgressIndicator.HandleError("Failed to write connection info on device");
                                }
                                this.SaveBrokerConfiguration();
                                break;
                            case ConnectionType.ConnectType.Dongle:
                                this._selected.WirelessDeviceType = WirelessDevices.WirelessType.f868MHz;
                                this._selected.ConnectedOnUsb = false;
                                // Channel, net and id come from _selected as filled by
                                // FillInDeviceData and are cast to bytes, so values above 255
                                // wrap.
                                var cfg = new WirelessDevices.Wireless868Config((byte)this._selected.WirelessChannel, (byte)this._selected.WirelessNet,
                                   (byte)this._selected.WirelessId, 99);
                                this._waitWrite.Reset();
                                this._filesocket.WriteAsync("1:/wconf.bin", cfg.GetBytes(), new FileSocket.Progress(this.Progress), new FileSocket.Complete(this.Complete));
                                if (!this._waitWrite.WaitOne(5000))
                                {
                                    ProgressIndicator.HandleError("Failed to write wireless info on device");
                                }
                                break;
                            case ConnectionType.ConnectType.PC:
                                this._selected.WirelessDeviceType = WirelessDevices.WirelessType.None;
                                break;
                        }

                        ProgressIndicator.HandleProgress(50);
                    }

                    // When logged in the device is created in the cloud and the library and known
                    // devices are reloaded; on failure the device is marked as USB again and the
                    // thread stops before the meter refresh and list removal.
                    if (Common.NoiseWebService.IsLoggedIn())
                    {
                        ProgressIndicator.DescribeAction("Creating device in cloud...");
                        if(Common.NoiseWebService.CreateDevice(this.GetSiteId(), this._selected.UniqueId, this.txtLocation.Text))
                        {
                            ProgressIndicator.DescribeAction("Refreshing device list from cloud...");
                            Library.LoadLibraryDevices();
                            Common.LoadKnownDevices();
                            Library.DeviceAdded();
                        }
                        else
                        {
                            ProgressIndicator.HandleError("Error adding device to cloud");
                            _selected.ConnectedOnUsb = true;
                            return;
                        }
                    }
                    else
                    {
                        // Offline, the device is stored only among the local known devices.
                        Common.AddKnownDevice(this._selected);
                    }
                    
                    // 100 ms pauses space the three requests sent to the meter.
                    Thread.Sleep(100);
                    this._socket.RefreshNameAndLocation();
                    Thread.Sleep(100);
                    this._socket.RequestName();
                    Thread.Sleep(100);
                    this._socket.RequestLocation();

                    ProgressIndicator.HandleProgress(100);
                    // List changes run on the UI thread; the popup hides once no devices remain
                    // queued.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.RemoveDeviceFromList(this._selected);
                        if (this._devices.Count == 0)
                        {
                            this.Hide();
                        }
                    }));
                }
                catch (Exception ex)
                {
                    ProgressIndicator.HandleError("Failed to set time and name on device");
                    DebugLog.Log(ex.Message);
                }
            });
            t.Start();
        }

        /// <summary>
        /// Moves an advertising radio unit onto the receiver's net: the unit is sent its new
        /// channel, net and id on the advertising address, the receiver joins that net, then name,
        /// location and, if an alarm address is set, alarm settings go to the unit's new address.
        /// Fixed sleeps space the radio commands; OK stays disabled until the thread ends.
        /// </summary>
        private void ConfigureDeviceOverWireless()
        {
            if (this.txtName.Text.Length == 0 || this.txtName.Text.Length > 50)
            {
                MessageBox.Show("Name must be between 1 and 50 characters");
                return;
            }

            if (this.txtName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("Name contains invalid characters");
                return;
            }

            this.btnOk.Enabled = false;
            // An async lambda as a thread start runs only until its first await; the rest
            // continues on a thread-pool thread, which is why controls are still reached through
            // Invoke.
            Thread t = new Thread(async () =>
            {
                bool isOk = false;
                try
                {
                    ProgressIndicator.DescribeAction("Writing setup to device");
                    await this._wlSocket.ListenForNewDevices();
                    Thread.Sleep(500);
                    // A failed config send is ignored, and setup carries on as if the unit had
                    // received it.
                    try
                    {
                        this._wlSocket.SetWirelessConfig(WirelessSocket.AdvertiseChannel, WirelessSocket.AdvertiseNet, WirelessSocket.AdvertiseId,
                            Common.SimpleFwVersion.IdFromString(this._selected.UniqueId),
                            (byte)this._selected.WirelessChannel,
                            (byte)this._selected.WirelessNet,
                            (byte)this._selected.WirelessId,
                            99, 1);
                    }
                    catch
                    { }
                    ProgressIndicator.DescribeAction("Setting up net on device");
                    // The same 99 is passed here as in the USB path's Wireless868Config; after it
                    // a 6000 ms pause comes before the unit is addressed on the new net.
                    await this._wlSocket.SetupOwnNet((byte)this._selected.WirelessChannel, (byte)this._selected.WirelessNet, 99);
                    Thread.Sleep(6000);
                    ProgressIndicator.DescribeAction("Writing name to device");
                    this._wlSocket.SetName((byte)this._selected.WirelessChannel, (byte)this._selected.WirelessNet, (byte)this._selected.WirelessId, this._selected.Name);
                    Thread.Sleep(1000);
                    ProgressIndicator.DescribeAction("Writing location to device");
                    this._wlSocket.SetLocation((byte)this._selected.WirelessChannel, (byte)this._selected.WirelessNet, (byte)this._selected.WirelessId, this._selected.MeasPointName);
                    Thread.Sleep(1000);
                    // The alarm delay is sent in milliseconds as an int, e.g. 5000 for 5 seconds.
                    if (this._selected.AlarmEmail != null && this._selected.AlarmEmail.Count > 0)
                    {
                        ProgressIndicator.DescribeAction("Writing email alarm configuration to device");
                        this._wlSocket.SetEmailAlarmConfig((byte)this._selected.WirelessChannel, (byte)this._selected.WirelessNet, (byte)this._selected.WirelessId,
                            this._selected.AlarmMeasurement, this._selected.AlarmThreshold, (int)(this._selected.AlarmDelay));
                        Thread.Sleep(2000);
                    }
                    ProgressIndicator.HandleProgress(100);
                    Common.AddKnownDevice(this._selected);
                    isOk = true;
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.RemoveDeviceFromList(this._selected);
                        if (this._devices.Count == 0)
                        {
                            this.Hide();
                        }
                        this.btnOk.Enabled = true;
                    }));
                    // Invoke has returned by now, so the removal above is visible here; when no
                    // devices remain, measurement polling starts.
                    if (this._devices.Count == 0)
                    {
                        ProgressIndicator.DescribeAction("Starting measurements collection");
                        if (this._wlSocket.StartGettingMeasurements())
                        {
                            ProgressIndicator.HandleProgress(100);
                        }
                    }
                }
                catch
                {
                    // Exceptions thrown after an await also land here, since this catch belongs to
                    // the same async method.
                    ProgressIndicator.HandleError("Failed to add device to net...");
                    isOk = false;
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.btnOk.Enabled = true;
                    }));
                }
                // On failure a second SetWirelessConfig goes to the unit's intended new address
                // and assigns channel, net and id 0; errors from it are ignored.
                if (!isOk)
                {
                    try
                    {
                        this._wlSocket.SetWirelessConfig((byte)this._selected.WirelessChannel, (byte)this._selected.WirelessNet,
                            (byte)this._selected.WirelessId, 
                            Common.SimpleFwVersion.IdFromString(this._selected.UniqueId), 0, 0, 0, 99, 1);
                    }
                    catch
                    { }
                }
            });
            t.Start();
        }

        /// <summary>
        /// No device I/O: after a 500 ms pause the device is stored as known and dropped from the
        /// list, and the popup hides when the list is empty.
        /// </summary>
        private void ConfigureMqttDevice()
        {
            if (this.txtName.Text.Length == 0 || this.txtName.Text.Length > 50)
            {
                MessageBox.Show("Name must be between 1 and 50 characters");
                return;
            }

            if (this.txtName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("Name contains invalid characters");
                return;
            }

            this.btnOk.Enabled = false;
            Thread t = new Thread(() =>
            {
                try
                {
                    ProgressIndicator.DescribeAction("Writing setup to device");
                    Thread.Sleep(500);
                    Common.AddKnownDevice(this._selected);
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.RemoveDeviceFromList(this._selected);
                        if (this._devices.Count == 0)
                        {
                            this.Hide();
                        }
                        this.btnOk.Enabled = true;
                    }));
                    ProgressIndicator.HandleProgress(100);
                }
                catch
                { }
            });
            t.Start();
        }

        /// <summary>
        /// The float percent from file writes is truncated toward zero, e.g. 42.9 shows 42.
        /// </summary>
        private void Progress(float percent)
        {
            ProgressIndicator.HandleProgress((int)percent);
        }

        /// <summary>
        /// Only success signals _waitWrite; a failure shows an error and leaves the waiting thread
        /// to time out after 5000 ms.
        /// </summary>
        private void Complete(bool result)
        {
            if (result)
            {
                this._waitWrite.Set();
            }
            else
            {
                ProgressIndicator.HandleError("Failed setting name");
            }
        }

        /// <summary>
        /// Draws the border the form lacks: a gray rectangle inset by one pixel and a 2-pixel
        /// light-gray one at the edge; the pens are disposed after drawing.
        /// </summary>
        private void ConfigurationPopup_Paint(object sender, PaintEventArgs e)
        {
            Pen p = new Pen(Color.Gray, 1);
            e.Graphics.DrawRectangle(p, 1, 1, this.Width - 4, this.Height - 4);
            Pen p2 = new Pen(Color.LightGray, 2);
            e.Graphics.DrawRectangle(p2, 0, 0, this.Width - 1, this.Height - 1);
            p2.Dispose();
            p.Dispose();
        }

        /// <summary>
        /// Releasing mouse capture and sending a caption hit lets a left-button drag on the form
        /// background move the window.
        /// </summary>
        private void ConfigurationPopup_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void label10_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Lays out the form for a device. Meter variants show the location, alarm and e-mail rows
        /// and pick the connection panel by type; the receiver hides those rows and shows
        /// wirelessConfig1 with its address disabled at 99 and the "Dont add more" button. Variants
        /// not listed leave the layout unchanged.
        /// </summary>
        private void SetContentsByVariant(LevelMeter.MountingVariant variant, bool wireless, WirelessDevices.WirelessType type)
        {
            DebugLog.Log("setting variant to " + variant.ToString() + " type " + type.ToString());
            switch (variant)
            {
                case LevelMeter.MountingVariant.AlnoTor300:
                case LevelMeter.MountingVariant.Fenlario:
                case LevelMeter.MountingVariant.AlnoTor320:
                case LevelMeter.MountingVariant.AlnoTor310:
                case LevelMeter.MountingVariant.AlnoTor420:
                case LevelMeter.MountingVariant.AlnoTor410:
                    this.txtLocation.Visible = true;
                    this.tblRow4Col0.Visible = true;
                    this.tblRow4Col1.Visible = true;
                    this.txtAlarmEmail.Visible = true;
                    this.lblRow3.Visible = true;
                    this.lblRow5.Visible = true;
                    if (type == WirelessDevices.WirelessType.f868MHz)
                    {
                        // Row 6 is given to the radio panel; its visibility follows the wireless
                        // flag, so a USB-attached device keeps it hidden.
                        this.noFlickerTableLayout1.Controls.Remove(this._connectConfig);
                        this.noFlickerTableLayout1.Controls.Add(this.wirelessConfig1);
                        this.wirelessConfig1.Visible = wireless;
                        this.wirelessConfig1.Addr.Enabled = true;
                        this.btnDontAdd.Visible = false;
                    }
                    else if (type == WirelessDevices.WirelessType.None)
                    {
                        // Type None hides both panels but leaves whichever one is in the table in
                        // place.
                        this.wirelessConfig1.Visible = false;
                        this._connectConfig.Visible = false;
                        this.btnDontAdd.Visible = false;
                    }
                    else
                    {
                        // Other types, such as Mqtt from the cloud choice, put _connectConfig in
                        // row 6 spanning both columns; it is shown regardless of the wireless
                        // flag.
                        this._connectConfig.Visible = true;
                        this.noFlickerTableLayout1.Controls.Remove(this.wirelessConfig1);
                        this.noFlickerTableLayout1.Controls.Add(this._connectConfig, 0, 6);
                        this.noFlickerTableLayout1.SetColumnSpan(this._connectConfig, 2);
                        this.btnDontAdd.Visible = false;
                    }
                    break;
                case LevelMeter.MountingVariant.WirelessReceiver:
                    this.txtLocation.Visible = false;
                    this.tblRow4Col0.Visible = false;
                    this.tblRow4Col1.Visible = false;
                    this.txtAlarmEmail.Visible = false;
                    this.lblRow3.Visible = false;
                    this.lblRow5.Visible = false;
                    this.noFlickerTableLayout1.Controls.Remove(this._connectConfig);
                    this.noFlickerTableLayout1.Controls.Add(this.wirelessConfig1, 0, 6);
                    this.wirelessConfig1.Visible = true;
                    this.wirelessConfig1.Addr.Maximum = 99;
                    this.wirelessConfig1.Addr.Enabled = false;
                    this.wirelessConfig1.Addr.Value = 99;
                    this.btnDontAdd.Visible = true;
                    break;
            }

        }

        /// <summary>
        /// Sends Identify to the selected unit on the advertising address, keyed by its long id;
        /// errors are ignored.
        /// </summary>
        private void btnIdentify_Click(object sender, EventArgs e)
        {
            try
            {
                if(_selected != null)
                {
                    _wlSocket.Identify(WirelessSocket.AdvertiseChannel, WirelessSocket.AdvertiseNet, WirelessSocket.AdvertiseId, _selected.LongIdFromString());
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Ends adding: if a receiver is current it is set back to its own net and measurement
        /// polling starts; the form hides either way.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            if(WirelessDevices.CurrentReceiver != null)
            {
                await this._wlSocket.SetupOwnNet((byte)WirelessDevices.CurrentReceiver.WirelessChannel, (byte)WirelessDevices.CurrentReceiver.WirelessNet, (byte)WirelessDevices.CurrentReceiver.WirelessId);
                this._wlSocket.StartGettingMeasurements();
            }
            this.Hide();
        }

        /// <summary>
        /// Writes the bytes of the current connectivity config to test.bin in the working
        /// directory.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            Common.ConnectivityConfigTarget data = new Common.ConnectivityConfigTarget(this._connectConfig.Config);
            File.WriteAllBytes("test.bin", data.GetBytes());
        }

        /// <summary>
        /// Empties the fields of both connectivity controls.
        /// </summary>
        public void ResetWirelessConfig()
        {
            this._connectConfig.ClearFields();
            this._modbusConfig.ClearFields();
        }

        /// <summary>
        /// Only with a meter connected, reads connect.bin from the device on a worker thread; the
        /// result comes back through ReadComplete.
        /// </summary>
        public void ReadWirelessConfig()
        {
            if (LevelMeter.IsConnected)
            {
                Thread t = new Thread(() =>
                {
                    try
                    {
                        this._filesocket.ReaderAsync("1:/connect.bin", null, new FileSocket.ReadComplete(this.ReadComplete));
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log(ex.Message);
                    }
                });
                t.Start();
            }
        }

        /// <summary>
        /// Parses the bytes read from connect.bin into _connectConfig on the UI thread. An
        /// unsuccessful read leaves the control unchanged with no message, and parse errors are
        /// only logged.
        /// </summary>
        private void ReadComplete(bool isSuccess, byte[] data)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new OnReadComplete(ReadComplete), new object[] { isSuccess, data });
                return;
            }

            try
            {
                if (isSuccess)
                {
                    Common.ConnectivityConfigTarget target = new Common.ConnectivityConfigTarget(data);
                    this._connectConfig.Config = new Common.ConnectivityConfig(target);
                    ProgressIndicator.HandleProgress(100);
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }
    }
}
