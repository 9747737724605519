/*
 * Lists preset configurations kept as folders under a local Presets directory, each holding a
 * config.bin, and writes the chosen preset either to a USB-connected meter or to the wireless
 * devices picked in a drop-down. On load it shows the presets already on disk, then a background
 * thread fetches any missing preset folders from a remote server and rebuilds the list on the UI
 * thread. Each radio button carries its parsed PredefinedData in Tag, and checking one makes it
 * the current selection that the configure button writes. Connection events from LevelMeter and
 * WirelessDevices keep the availability flags, the configure button's enabled state and the
 * drop-down's visibility in step. UsbSocket and the WirelessSocket property must be set before
 * configuring, because the write threads use those fields directly.
 */
using ElreTec.Controller;
using ElreTec.Controller.UsbSockets;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;
using ElreTec.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using static ElreTec.Model.WirelessDevices;

namespace ElreTec.View
{
    public partial class QuickPredefined : UserControl
    {
        /// <summary>
        /// Used only by the wireless write path; supplied through the WirelessSocket property.
        /// </summary>
        private WirelessSocket _wirelessSocket;
        /// <summary>
        /// True only while a receiver is connected and reports the f868MHz type; together with
        /// _usbAvailable it decides whether the configure button is enabled.
        /// </summary>
        private bool _wirelessAvailable;
        private bool _usbAvailable;

        /// <summary>
        /// Used only by the USB write path; supplied through UsbSocket.
        /// </summary>
        private Sockets _socket;

        /// <summary>
        /// Preset from the most recently checked radio button; stays null until one is checked, and
        /// the configure button does nothing while it is null.
        /// </summary>
        private PredefinedData _selected;

        /// <summary>
        /// Targets of the wireless write; _selectDevices_OnDeviceSelected keeps at most one entry
        /// per UniqueId.
        /// </summary>
        List<KnownDevice> _selectedDevices = new List<KnownDevice>();
        public List<KnownDevice> SelectedDevices
        {
            get { return _selectedDevices; }
            set { _selectedDevices = value; }
        }

        string _name = "";
        /// <summary>
        /// Setting the name also shows it in lblName, replacing the placeholder text set in the
        /// designer.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                lblName.Text = _name;
            }
        }
        /// <summary>
        /// Popup list behind the drop-down; its selection events are what fill _selectedDevices.
        /// </summary>
        SelectKnownDevices _selectDevices = new SelectKnownDevices();

        public WirelessSocket WirelessSocket
        {
            get { return _wirelessSocket; }
            set { _wirelessSocket = value; }
        }

        public QuickPredefined()
        {
            InitializeComponent();
            // The drop-down starts hidden and is added back only when a wireless receiver connects
            // while no USB meter is attached.
            noFlickerTableLayout1.Controls.Remove(mddSelectDevices);
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
            // Starting state is read directly because the connection events report only later
            // changes.
            _usbAvailable = LevelMeter.IsConnected;
            _wirelessAvailable = WirelessDevices.F868MhzConnected;
            configButton1.Enabled = (_usbAvailable | _wirelessAvailable);
            mddSelectDevices.MenuPopup = _selectDevices;
            // Subscribed before SelectAll so that any selection events SelectAll raises are
            // recorded in _selectedDevices.
            _selectDevices.OnDeviceSelected += _selectDevices_OnDeviceSelected;
            _selectDevices.SelectAll();
        }

        public void ShowDevicesDropDown(bool show)
        {
            if (show)
            {

                // Re-adding puts the drop-down back into row 2 of the single-column table, the
                // same cell the designer used.
                noFlickerTableLayout1.Controls.Add(mddSelectDevices, 0, 2);
            }
            else
            {
                noFlickerTableLayout1.Controls.Remove(mddSelectDevices);
            }
        }

        private void _selectDevices_OnDeviceSelected(bool selected, KnownDevice device)
        {
            // Devices are matched by UniqueId, not by reference: deselecting removes the first
            // entry with that id, selecting an id already in the list is ignored, and deselecting
            // an absent id does nothing.
            if (_selectedDevices.Exists(x => x.UniqueId == device.UniqueId) && !selected)
            {
                KnownDevice found = _selectedDevices.First(z => z.UniqueId == device.UniqueId);
                _selectedDevices.Remove(found);
            }
            else if ((!_selectedDevices.Exists(x => x.UniqueId == device.UniqueId)) && selected)
            {
                _selectedDevices.Add(device);
            }
        }

        /// <summary>
        /// Called when F868MHz receiver connects or disconnects
        /// </summary>
        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessType> type)
        {
            try
            {
                // Connection events may arrive on another thread; Invoke re-runs this handler on
                // the UI thread with the same arguments before any control is touched.
                if (InvokeRequired)
                    this.Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), new object[] { isConnected, type });
                else
                {
                    // A connected receiver counts only if its type list contains f868MHz.
                    _wirelessAvailable = isConnected && type.Contains(WirelessType.f868MHz);
                    configButton1.Enabled = (_usbAvailable | _wirelessAvailable);

                    // The drop-down is shown only when no USB meter is attached, because
                    // WriteSettings prefers USB and would ignore the selected devices.
                    if (!LevelMeter.IsConnected)
                        ShowDevicesDropDown(isConnected);
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (InvokeRequired)
                this.Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), new object[] { isConnected });
            else
            {
                _usbAvailable = isConnected;
                configButton1.Enabled = (_usbAvailable | _wirelessAvailable);
                // A USB connect hides the drop-down; a disconnect does not show it again here,
                // that happens on the next receiver event.
                if (isConnected)
                    ShowDevicesDropDown(false);
            }
        }

        public void UsbSocket(Sockets usbsockets)
        {
            _socket = usbsockets;
        }

        string PresetsPath()
        {
            return Common.CommonProgramDir + @"Presets\";
        }

        /// <summary>
        /// Both paths are made absolute and a separator is appended to the base, so a sibling such
        /// as "Presets2" does not pass the prefix test; requiring a longer path also rejects the
        /// base folder itself. Example: base C:\App\Presets\ with name "..\x" resolves to C:\App\x
        /// and returns false. The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string fullBase = Path.GetFullPath(baseDir);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.Length > fullBase.Length && fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        void LoadPresets()
        {
            try
            {
                if (!Directory.Exists(PresetsPath()))
                    Directory.CreateDirectory(PresetsPath());

                // Blocks on the remote listing with .Result, which is acceptable only because this
                // runs off the UI thread.
                Thread local = new Thread(() =>
                {
                    try
                    {
                        RemoteServer server = new RemoteServer();
                        var result = server.ListFolder("/Presets").Result;

                        foreach (RemoteServer.FileInfo f in result)
                        {

                            if (f.IsFolder)
                            {
                                string path = PresetsPath() + f.Name;
                                // Folder names come from the server, so any name that resolves
                                // outside the Presets folder is skipped.
                                if (!IsInsideFolder(PresetsPath(), path))
                                    continue;
                                // Folders already on disk are never downloaded again, so local
                                // copies are kept as they are.
                                if (!Directory.Exists(path))
                                {
                                    var configData = server.Download(f.Path, "config.bin");
                                    // Download gives no bytes on any failure; no folder is made
                                    // then, so the next load tries again.
                                    if (configData.Length == 0)
                                        continue;
                                    Directory.CreateDirectory(path);
                                    File.WriteAllBytes(path + "//config.bin", configData);

                                }

                            }

                        }
                    }
                    catch
                    {

                    }
                    // Runs after the loop or after any exception, so presets already on disk are
                    // still listed when the server cannot be reached.
                    this.Invoke((MethodInvoker)delegate
                    {
                        AddPresetsToList();
                    });
                });
                // A background thread does not keep the process alive if the application exits
                // during the download.
                local.IsBackground = true;
                local.Start();

            }
            catch (Exception ex)
            {
                DebugLog.Log("QuickPredefs: " + ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds the list with one radio button per subfolder, parsing its config.bin into the
        /// button's Tag; returns true if at least one button was added. A folder whose file cannot
        /// be read or parsed shows a message box and is skipped, and the rest are still added. All
        /// buttons share flowLayoutPanel1, so checking one unchecks the others.
        /// </summary>
        bool AddPresetsToList()
        {
            flowLayoutPanel1.Controls.Clear();
            bool addedchild = false;

            try
            {
                if (!Directory.Exists(PresetsPath()))
                    Directory.CreateDirectory(PresetsPath());

                string[] foundFiles = Directory.GetDirectories(PresetsPath());
                if (foundFiles != null)
                {
                    foreach (string filePath in foundFiles)
                    {
                        try
                        {
                            RadioButton c = new RadioButton();
                            // The folder path is treated like a file name, so a folder called
                            // "Office.v2" is shown as "Office".
                            c.Text = Path.GetFileNameWithoutExtension(filePath);
                            c.AutoSize = false;
                            c.Height = 30;
                            c.Width = 200;
                            c.Font = new Font("Verdana", 10f);
                            c.CheckedChanged += C_CheckedChanged;


                            PredefinedData predef = new PredefinedData();
                            byte[] data = File.ReadAllBytes(filePath + "\\config.bin");
                            predef.InitFromBytes(data);
                            predef.FilePath = filePath;
                            c.Tag = predef;
                            flowLayoutPanel1.Controls.Add(c);
                            // DelayBeforeActivation is divided by 1000 for display, so a value of
                            // 5000 shows as "5 sec."; the level is rounded to a whole number.
                            toolTip1.SetToolTip(c, $"Red ear above {Math.Round(predef.PreLedConfigRed.LowLevel)} dB {predef.PreLedConfigRed.NoiseMeasurement.TypeDescription()} for {predef.PreLedConfigRed.DelayBeforeActivation / 1000.0f} sec.");
                            addedchild = true;
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return addedchild;
        }

        /// <summary>
        /// Handles both the newly checked button and the one being unchecked; only the checked one
        /// updates _selected. Any failure, such as a Tag that is not PredefinedData, clears the
        /// selection.
        /// </summary>
        private void C_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RadioButton rb = sender as RadioButton;
                if (rb.Checked)
                {
                    _selected = (PredefinedData)rb.Tag;
                }
            }
            catch
            {
                _selected = null;
            }
        }

        #region Parsing struct from byte array

        /// <summary>
        /// Parsed content of one preset's config.bin.
        /// </summary>
        public class PredefinedData
        {
            public string FilePath { get; set; }

            int SizeOf<T>()
            {
                return Marshal.SizeOf(typeof(T));
            }

            /// <summary>
            /// Reads the blocks back to back, each offset being the sum of the marshalled sizes
            /// before it: three LedConfig, a LogConfig, one display byte, an AnalogOutput.Config, a
            /// NightConfigTarget-sized night block, then three more LedConfig. The order must match
            /// the file layout. Skip/Take give short arrays when data runs out, but the display
            /// byte is indexed directly, so a file ending before it throws.
            /// </summary>
            public void InitFromBytes(byte[] raw)
            {
                int iStart = 0;
                int iSize = SizeOf<Common.LedConfig>();
                PreLedConfigGreen = LevelMeter.LedConfigInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());

                iStart += iSize;
                iSize = SizeOf<Common.LedConfig>();
                PreLedConfigYellow = LevelMeter.LedConfigInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());

                iStart += iSize;
                iSize = SizeOf<Common.LedConfig>();
                PreLedConfigRed = LevelMeter.LedConfigInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());

                iStart += iSize;
                iSize = SizeOf<Common.LogConfig>();
                PreLogConfig = LevelMeter.LogConfigInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());

                iStart += iSize;
                iSize = sizeof(byte);
                PreDisplayConfig = LevelMeter.DisplayConfigInitFromBytes(raw[iStart]);

                iStart += iSize;
                iSize = SizeOf<ElreTec.Model.AnalogOutput.Config>();
                PreAnalogConfig = ElreTec.Model.AnalogOutput.AnalogInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());

                iStart += iSize;
                iSize = SizeOf<Common.NightConfigTarget>();
                PreNightInterval = LevelMeter.NightConfigInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());

                iStart += iSize;
                iSize = SizeOf<Common.LedConfig>();
                PreLedConfig2Green = LevelMeter.LedConfigInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());

                iStart += iSize;
                iSize = SizeOf<Common.LedConfig>();
                PreLedConfig2Yellow = LevelMeter.LedConfigInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());

                iStart += iSize;
                iSize = SizeOf<Common.LedConfig>();
                PreLedConfig2Red = LevelMeter.LedConfigInitFromBytes(raw.Skip(iStart).Take(iSize).ToArray());
            }

            public Common.LedConfig PreLedConfigGreen { get; set; }
            public Common.LedConfig PreLedConfigYellow { get; set; }
            public Common.LedConfig PreLedConfigRed { get; set; }
            public Common.LogConfig PreLogConfig { get; set; }
            public byte PreDisplayConfig { get; set; }
            public Model.AnalogOutput.Config PreAnalogConfig { get; set; }
            public Common.NightConfig PreNightInterval { get; set; }
            public Common.LedConfig PreLedConfig2Green { get; set; }
            public Common.LedConfig PreLedConfig2Yellow { get; set; }
            public Common.LedConfig PreLedConfig2Red { get; set; }
        }
        #endregion

        private void configButton1_Click(object sender, EventArgs e)
        {
            // Nothing happens until a preset has been checked.
            if (_selected == null)
                return;

            WriteSettings(_selected);
        }

        void WriteSettings(PredefinedData p)
        {
            // A USB meter takes precedence; the wireless path runs only when no meter is attached,
            // and with neither nothing is written.
            if (LevelMeter.IsConnected)
            {

                // Writes the LED sets, the night interval and the log settings, then RefreshModel,
                // all on a worker thread so the UI stays responsive; any exception is reported as
                // one error.
                Thread setConfig = new Thread(() =>
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Writing settings to device..");

                        _socket.SocketMeter.WriteLedConfig(Common.LED.Green, p.PreLedConfigGreen);
                        _socket.SocketMeter.WriteLedConfig(Common.LED.Yellow, p.PreLedConfigYellow);
                        _socket.SocketMeter.WriteLedConfig(Common.LED.Red, p.PreLedConfigRed);
                        ProgressIndicator.HandleProgress(50);
                        _socket.SocketMeter.WriteLedConfig2(Common.LED.Green, p.PreLedConfig2Green);
                        _socket.SocketMeter.WriteLedConfig2(Common.LED.Yellow, p.PreLedConfig2Yellow);
                        _socket.SocketMeter.WriteLedConfig2(Common.LED.Red, p.PreLedConfig2Red);
                        _socket.SocketMeter.WriteNightConfig(p.PreNightInterval.Start, p.PreNightInterval.End, p.PreNightInterval.TopEnabled, p.PreNightInterval.BottomEnabled);
                        _socket.SocketMeter.WriteLogConfig(p.PreLogConfig);

                        _socket.RefreshModel();

                        ProgressIndicator.HandleProgress(100);

                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Error setting configuration on device");
                    }
                });

                setConfig.Start();

            }
            else if (_wirelessAvailable)
            {
                // Writes to each selected device in turn; the description shows progress like "(2
                // of 3)", and the bar restarts at 10 for every device and climbs to 90.
                Thread setConfig = new Thread(() =>
                {

                    bool errorFound = false;
                    int counter = 1;

                    foreach (KnownDevice device in _selectedDevices)
                    {
                        try
                        {
                            // Reset for every device, so whether 100 is reported at the end
                            // depends only on how the last device fared.
                            errorFound = false;
                            ProgressIndicator.DescribeAction("(" + counter.ToString() + " of " + _selectedDevices.Count.ToString() + ") Writing settings to " + device.Name);
                            counter += 1;

                            ProgressIndicator.HandleProgress(10);
                            _wirelessSocket.SetLedConfig((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId, Common.LED.Green, p.PreLedConfigGreen);
                            ProgressIndicator.HandleProgress(20);
                            _wirelessSocket.SetLedConfig((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId, Common.LED.Yellow, p.PreLedConfigYellow);
                            ProgressIndicator.HandleProgress(30);
                            _wirelessSocket.SetLedConfig((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId, Common.LED.Red, p.PreLedConfigRed);
                            ProgressIndicator.HandleProgress(40);
                            _wirelessSocket.SetLedConfig2((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId, Common.LED.Green, p.PreLedConfig2Green);
                            ProgressIndicator.HandleProgress(70);
                            _wirelessSocket.SetLedConfig2((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId, Common.LED.Yellow, p.PreLedConfig2Yellow);
                            ProgressIndicator.HandleProgress(80);
                            _wirelessSocket.SetLedConfig2((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId, Common.LED.Red, p.PreLedConfig2Red);
                            ProgressIndicator.HandleProgress(90);
                            _wirelessSocket.SetNightConfig((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId, p.PreNightInterval);

                            // The stored device model is updated and saved only after every
                            // wireless set for that device has returned without an exception.
                            device.LedConfigGreen = p.PreLedConfigGreen;
                            device.LedConfigYellow = p.PreLedConfigYellow;
                            device.LedConfigRed = p.PreLedConfigRed;
                            device.LedConfigGreenNight = p.PreLedConfig2Green;
                            device.LedConfigYellowNight = p.PreLedConfig2Yellow;
                            device.LedConfigRedNight = p.PreLedConfig2Red;
                            device.NightConfig = p.PreNightInterval;

                            Common.UpdateKnownDevice(device);
                        }
                        catch
                        {

                            ProgressIndicator.HandleError("Error setting configuration on device");
                            errorFound = true;
                        }
                    }

                    if (!errorFound)
                        ProgressIndicator.HandleProgress(100);
                });

                setConfig.Start();

            }
        }

        private void QuickPredefined_Load(object sender, EventArgs e)
        {
            // Presets already on disk appear at once; if there are none, a "Loading..." label is
            // shown until the background refresh clears the panel and rebuilds it.
            if (!AddPresetsToList())
            {
                Label l = new Label();
                l.AutoSize = true;
                l.Text = "Loading...";
                flowLayoutPanel1.Controls.Add(l);
            }

            LoadPresets();
        }
    }
}
