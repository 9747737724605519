/*
 * Runs the main borderless window, which ties the USB level meter, the wireless receiver and the
 * MQTT cloud link to pages shown one at a time in the right-hand panel. The constructor wires each
 * page to the shared USB sockets and the wireless socket and subscribes to static meter, wireless
 * and progress events. It then shows a splash, creates the window handle (which opens the USB
 * connection) and starts the wireless search. Hardware events come in on other threads and are
 * marshalled to the GUI thread before they touch controls; a meter or receiver that is not yet
 * known opens the configuration popup. Side menu clicks pick a page through ShowControl, while
 * one-shot actions run and then restore the earlier menu.
 */
using static ElreTec.Model.Common;
using ElreTec.Controller;
using ElreTec.Controller.UsbProtocol;
using ElreTec.Controller.UsbSockets;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Library;
using static ElreTec.Model.LevelMeter;
using ElreTec.Properties;
using ElreTec.View;
using static ElreTec.View.Sidemenu;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using uPLibrary.Networking.M2Mqtt;

namespace ElreTec
{
    public partial class Form1 : Form
    {
        public const int WM_NCLBUTTONDOWN = 0xA1; //Mouse down on form
        public const int HT_CAPTION = 0x2;        //On title bar
        /// <summary>
        /// Used with ReleaseCapture by Form1_MouseDown: a left press is handed to Windows as a
        /// press on the caption, so the system drags the frameless window.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,
                         int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Raised by RefreshSettings on its worker thread, so handlers must marshal to the GUI
        /// thread themselves, as Form1_OnSettingsReadCompleted does.
        /// </summary>
        public delegate void SettingsReadCompleted(bool ok);
        public event SettingsReadCompleted OnSettingsReadCompleted;

        /// <summary>
        /// Rewrites the program log without any line that carries one of the read or write markers
        /// for password, URL, user or pass, so those values stay out of the log after each start.
        /// Kept lines go to a temporary file, which then replaces the log.
        /// </summary>
        private void RemoveSensitiveInformationFromLogFile()
        {
            Files files = new Files();
            var tempName = Path.GetTempFileName();
            var debugfile = files.GetProgramLogFile();
            using (var reader = new StreamReader(debugfile))
            {
                using (var writer = new StreamWriter(tempName))
                {
                    string line;
                    // Each line is checked against all eight markers; a line is kept only if it
                    // contains none of them. For example, "Wrote Url x" is dropped and "Wrote Name
                    // x" is kept.
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (!line.Contains("Read Password") &&
                            !line.Contains("Read Url") &&
                            !line.Contains("Read User") &&
                            !line.Contains("Read Pass") &&
                            !line.Contains("Wrote Password") &&
                            !line.Contains("Wrote Url") &&
                            !line.Contains("Wrote User") &&
                            !line.Contains("Wrote Pass"))
                        {
                            writer.WriteLine(line);
                        }
                    }
                }
            }
            // The original is deleted before the move because File.Move does not overwrite an
            // existing target.
            File.Delete(debugfile);
            File.Move(tempName, debugfile);
        }


        int GetIdFromTopic(string topic)
        {
            int id = -1;
            var data = topic.Split('/');
            if (data.Length > 2)
                int.TryParse(data[2], out id);
            return id;

        }

        void ImportAllDevices()
        {
            Thread t = new Thread(() =>
            {
                Thread.Sleep(15000);
                int cur = 0;
                int cnt = LibraryDevices.Count;
                MeasurementsLoader loader = new MeasurementsLoader();

                foreach (KnownLibraryDevice device in LibraryDevices)
                {
                    cur++;
                    MeasurementDatabase.AddDevice(device.Name, int.Parse(CompactId(device.UniqueId)));

                    List<DateTime> dates = loader.GetAvailableDates(device);
                    foreach (DateTime date in dates)
                    {
                        ProgressIndicator.DescribeAction(string.Format("Convert data from {0} - {1}", device.Name, date.ToShortDateString()));
                        ProgressIndicator.HandleProgress(cur * 100 / cnt);
                        List<Measurement> lst = new List<Measurement>()
                        {
                            Measurement.fastdBA,
                            Measurement.laeq1s,
                            Measurement.slowdBA,
                            Measurement.LCpeak,
                            Measurement.leq1min,
                            Measurement.leq15min,
                            Measurement.leq60min,
                            Measurement.peaksAbove105,
                            Measurement.peaksAbove110,
                            Measurement.peaksAbove115,
                            Measurement.peaksAbove120
                        };

                        List<DeviceMeasurements> measurements = loader.Load(new List<KnownLibraryDevice>() { device }, date, date, new TimeSpan(0, 0, 0), new TimeSpan(23, 59, 59), lst, evaluateLimits: true);
                        MeasurementDatabase.AddSlowMeasurements(measurements);
                    }
                }
            });
            t.Start();
        }

        #region Private members

        /// <summary>
        /// Built from _usbProtocol in the constructor; its meter, file, USB-device, analog and test
        /// sockets are handed to the pages so that all of them talk through one USB connection.
        /// </summary>
        private Sockets _sockets;
        /// <summary>
        /// Updated by LevelMeter_OnMountingVariant and read when LightSettings is chosen, which
        /// shows the Fenlario page only for that variant.
        /// </summary>
        private MountingVariant _mountingVariant = MountingVariant.Unknown;
        private USBProtocol _usbProtocol = new USBProtocol(0x0C17, 0x0901);

        private AlarmMonitor _alarmMonitor = null;
        private Controller.Reporting.ReportMonitor _reportMonitor = null;
        private DeviceMonitor _deviceMonitor = null;



        /// <summary>
        /// The one wireless socket shared by the side menu, the pages and the configuration popup;
        /// the constructor starts its device search, and its arrival and removal events drive the
        /// receiver handling below.
        /// </summary>
        private WirelessSocket _wlSocket = new WirelessSocket();
        private QuickPredefined _quickPredefined = new QuickPredefined();
        /// <summary>
        /// Replaced by a fresh popup, with the same sockets, whenever it has been disposed;
        /// configurationLock serialises that check-and-replace between the receiver and advert
        /// handlers.
        /// </summary>
        private ConfigurationPopup _cfgPopup = new ConfigurationPopup();

        private BoardInfo _boardInfo = new BoardInfo();
        private DeviceInformation _deviceInfo = new DeviceInformation();
        private Logging _logSettings = new Logging();
        private Tester _tester = new Tester();
        private View.AnalogOutput _analogOutput = new View.AnalogOutput();
        private Microphone _microphone = new Microphone();
        private LiveMeasurement _liveMeasurement = new LiveMeasurement(true);
        private LiveMultiple _liveMultiple = new LiveMultiple();
        private LiveSingle _liveSingle = new LiveSingle();
        private LightSettingsFenlario _lightSettingsFenlario = new LightSettingsFenlario();
        private DefineWireless _defineWireless = new DefineWireless();
        private DefineSettings _defineSettings = new DefineSettings();
        private DefineReport _defineReport = new DefineReport();
        private About _about = new About();
        private LibrarySelect _lib = new LibrarySelect();
        private FullScreen _fullScreen;
        private BusyPopup _busyPopup = new BusyPopup();
        private FenlarioQuickSetup _fenlarioQuickSetup = new FenlarioQuickSetup();
        private FenlarioQuickSetupGuide _fenlarioQuickGuide = new FenlarioQuickSetupGuide();
        private UserManual _userManual = new UserManual();
        private MyDevices _myDevices = new MyDevices();
        private FloorPlan _floorPlan = new FloorPlan();
        private DefineEmailConfiguration _emailConfig = new DefineEmailConfiguration();
        private Controller.Mqtt.Se3Mqtt _mqtt = new Controller.Mqtt.Se3Mqtt();
        private OfflinePopup _offPop = new OfflinePopup();
        /// <summary>
        /// The page now shown; _usbProtocol_evUsbStatus reads it to reload device pages after a USB
        /// reconnect.
        /// </summary>
        private ElreTec.View.Sidemenu.MenuItems _currentMenu = ElreTec.View.Sidemenu.MenuItems.Dummy;
        /// <summary>
        /// The page shown before the last click, restored by RevertToLastMenu after actions that
        /// show no page of their own.
        /// </summary>
        private ElreTec.View.Sidemenu.MenuItems _oldMenu = ElreTec.View.Sidemenu.MenuItems.Dummy;

        private MqttBroker _broker = new MqttBroker();
        /// <summary>
        /// Holds the factory reset worker; DoFactoryConfig refuses a second reset while it is
        /// alive.
        /// </summary>
        private Thread threadFormat = null;
        /// <summary>
        /// While this thread is alive, further adverts are added to the open popup instead of
        /// starting another one.
        /// </summary>
        private Thread threadConfigPopup = null;
        private object configurationLock = new object();

        #endregion Private members

        #region Construction and form load/unload

        /// <summary>
        /// The order of steps matters: the designer controls must exist before the side menu is
        /// shown and before the pages are wired to sockets, and every event handler is attached
        /// before the wireless search starts.
        /// </summary>
        public Form1()
        {
            DebugLog.Log("********************************* Starting ElreTec *********************************");

            InitializeComponent();
            sidemenu1.Visible = true;
            // Runs right after the start banner has been logged, so the banner stays and earlier
            // password, URL and user lines are removed.
            RemoveSensitiveInformationFromLogFile();

            // Creates the page handles before any hardware event can arrive on a background
            // thread.
            CreateOnGuiThread();


            FixFilePermissions();


            // Reads the stored settings from disk, dropping in-memory values that were never
            // saved.
            Settings.Default.Reload();

            _usbProtocol.evUsbStatus += new USBProtocol.UsbStatus(_usbProtocol_evUsbStatus);
            // Double buffering with all painting done in WM_PAINT keeps the full-window redraws
            // from flickering.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            header1.OnMoveEvent += new Header.MoveEvent(header1_OnMoveEvent);
            header1.OnButtonEvent += new Header.ButtonEvent(header1_OnButtonEvent);

            // One Sockets object over the USB protocol; all the page wiring below shares its
            // sockets.
            _sockets = new Sockets(_usbProtocol);

            _tester.Socket(_sockets.SocketTest);
            _tester.FileSocket(_sockets.SocketFile);
            _analogOutput.Socket(_sockets.SocketAnalog);
            _microphone.SetSocket(_sockets.SocketMeter);
            _boardInfo.meterSocket(_sockets.SocketMeter);
            _boardInfo.fileSocket(_sockets.SocketFile);
            _boardInfo.usbSocket(_sockets.SocketUsbDevice);
            _boardInfo.WirelessSocket = _wlSocket;

            _cfgPopup.meterSocket(_sockets.SocketMeter);
            _cfgPopup.fileSocket(_sockets.SocketFile);
            _cfgPopup.usbSocket(_sockets.SocketUsbDevice);
            _cfgPopup.wirelessSocket(_wlSocket);

            header1.meterSocket(_sockets.SocketMeter);
            header1.fileSocket(_sockets.SocketFile);
            _logSettings.Socket(_sockets.SocketMeter);
            _lightSettingsFenlario.meterSocket(_sockets.SocketMeter);
            _liveMeasurement.MeterSocket(_sockets.SocketMeter);
            _fenlarioQuickSetup.meterSocket(_sockets.SocketMeter);
            _quickPredefined.UsbSocket(_sockets);


            _defineSettings.metersocket(_sockets.SocketMeter);
            _defineSettings.FileSocket = _sockets.SocketFile;

            // These static LevelMeter events fire on other threads; each handler re-invokes itself
            // on the GUI thread.
            LevelMeter.OnMountingVariant += new LevelMeter.dMountingVariant(LevelMeter_OnMountingVariant);
            LevelMeter.OnConnectionChange += new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange);

            sidemenu1.OnMenuClicked += new Sidemenu.MenuClicked(sidemenu1_OnMenuClicked);
            // Lets the settings page switch pages through the same handler as the side menu.
            _defineSettings.OnMenuClicked += new Sidemenu.MenuClicked(sidemenu1_OnMenuClicked);
            _defineWireless.WirelessSocket = _wlSocket;
            _defineSettings.WirelessSocket = _wlSocket;
            _quickPredefined.WirelessSocket = _wlSocket;
            _analogOutput.WirelessSocket = _wlSocket;
            sidemenu1.WirelessSocket = _wlSocket;
            sidemenu1.CloudProvider = _mqtt;
            // The local MQTT broker runs for the life of the window and is stopped in
            // Form1_FormClosing.
            _broker.Start();
            _wlSocket.OnDeviceArrived += new AmberProtocol.DeviceChange(_wlSocket_OnDeviceArrived);
            _wlSocket.OnDeviceRemoved += new AmberProtocol.DeviceRemoved(_wlSocket_OnDeviceRemoved);
            WirelessDevices.OnAdvertisedDeviceReceived += new WirelessDevices.AdvertisedDeviceReceived(WirelessDevices_OnAdvertisedDeviceReceived);

            Gui.OnRequestMaximizeToggle += new Gui.dRequestMaximize(Gui_OnRequestMaximize);

            Common.LoadKnownDevices();
            // Old databases get the columns that later versions added.
            MeasurementDatabase.UpdateDatabase();


            // Both settings pages start with every known device except the wireless receiver; a
            // DefineSettings or QuickPredefined click that carries a list replaces this selection.
            _defineSettings.SelectedDevices = Common.KnownDevices.Where(x => x.Variant != MountingVariant.WirelessReceiver).ToList();
            _quickPredefined.SelectedDevices = Common.KnownDevices.Where(x => x.Variant != MountingVariant.WirelessReceiver).ToList();

            // Started only after the arrival, removal and advert handlers are attached, so no
            // event arrives unhandled. The window's handle is made first: without it the handlers'
            // InvokeRequired is false, and a receiver present at start would be handled (and its
            // registration popup shown) on the search thread.
            Splash();
            CreateHandle();
            _wlSocket.StartFindDevices();

            LevelMeter.OnUsbHostState += new LevelMeter.dUsbHostState(LevelMeter_OnUsbHostState);
            // The command line at the bottom shows what runs, its end and its errors.
            ProgressIndicator.OnDescriptionCallback += CommandProgress_OnErrorCallback;
            ProgressIndicator.OnProgressCallback += CommandProgress_OnProgressCallback;
            ProgressIndicator.OnErrorCallback += CommandProgress_OnErrorCallback;

            //Models and database handling objects
            OnSettingsReadCompleted += new SettingsReadCompleted(Form1_OnSettingsReadCompleted);

            // The alarm, device and report monitors are created last, after the known devices and
            // the database are loaded.
            _alarmMonitor = new AlarmMonitor();
            _deviceMonitor = new DeviceMonitor();
            _reportMonitor = new Controller.Reporting.ReportMonitor();
            _reportMonitor.StartMonitor();
            // File permissions are adjusted again when the window closes, in addition to the
            // adjustment made at start.
            FormClosed += (sender, e) =>
            {

                FixFilePermissions();
            };
        }

        /// <summary>
        /// Gives everyone access to the program's data directory and grants access to each of its
        /// known files: alarms, broker, cloud, columns, floor plan and its image, known devices,
        /// periodic reports, log and email.
        /// </summary>
        void FixFilePermissions()
        {
            DebugLog.Log("Adjusting file permissions");
            FileHelper fHelper = new FileHelper();
            Files files = new Files();

            FileHelper.RsDirPermissions permissions = new FileHelper.RsDirPermissions();
            permissions.SetEveryoneAccess(files.FileDir());
            fHelper.GrantAccess(files.GetAlarmFile());
            fHelper.GrantAccess(files.GetBrokerFile());
            fHelper.GrantAccess(files.GetCloudFile());
            fHelper.GrantAccess(files.GetColumnsFile());
            fHelper.GrantAccess(files.GetFloorPlanFile());
            fHelper.GrantAccess(files.GetFloorPlanImgFile());
            fHelper.GrantAccess(files.GetKnownDevicesFile());
            fHelper.GrantAccess(files.GetPeriodicReportsFile());
            fHelper.GrantAccess(files.GetProgramLogFile());
            fHelper.GrantAccess(files.GetEmailFile());

        }

        /// <summary>
        /// Reading Handle forces each page's window to be created now, on the thread running the
        /// constructor, so the pages belong to the GUI thread even when they are first touched from
        /// background events.
        /// </summary>
        void CreateOnGuiThread()
        {
            _ = _liveMeasurement.Handle;
            _ = _quickPredefined.Handle;
            _ = _cfgPopup.Handle;
            _ = _boardInfo.Handle;
            _ = _logSettings.Handle;
            _ = _analogOutput.Handle;
            _ = _microphone.Handle;
            _ = _liveMeasurement.Handle;
            _ = _liveMultiple.Handle;
            _ = _liveSingle.Handle;
            _ = _lightSettingsFenlario.Handle;
            _ = _defineWireless.Handle;
            _ = _defineSettings.Handle;
            _ = _defineReport.Handle;
            _ = _about.Handle;
            _ = _lib.Handle;
            _ = _busyPopup.Handle;
            _ = _fenlarioQuickSetup.Handle;
            _ = _fenlarioQuickGuide.Handle;
            _ = _userManual.Handle;
            _ = _emailConfig.Handle;
            _ = _tester.Handle;
        }

        /// <summary>
        /// Toggles full-screen display of the live chart on the GUI thread; maximize blocks in
        /// ShowDialog until the full-screen window closes.
        /// </summary>
        private void Gui_OnRequestMaximize(bool maximize)
        {
            if (InvokeRequired)
            {
                Invoke(new Gui.dRequestMaximize(Gui_OnRequestMaximize), new object[] { maximize });
                return;
            }

            if (maximize) MaximizeChartBlocking();
            else MinimizeChart();
        }
        /// <summary>
        /// Each advert from a wireless device is put into the configuration popup. With no popup
        /// thread alive, a background thread is started that, on the GUI thread, recreates the
        /// popup if needed, adds the device and shows the popup centred; while that thread is still
        /// alive, later adverts are only added to the current popup.
        /// </summary>
        private void WirelessDevices_OnAdvertisedDeviceReceived(WirelessDevices.AdvertisedDevice device)
        {
            if (threadConfigPopup == null || !threadConfigPopup.IsAlive)
            {
                threadConfigPopup = new Thread(() =>
                   {
                       this.Invoke((MethodInvoker)delegate
                       {


                           // Adverts whose firmware unique id is empty are dropped on this path.
                           if ((device.FwVersion.UniqueId()) != "")
                           {
                               lock (configurationLock)
                               {
                                   if (_cfgPopup == null || _cfgPopup.IsDisposed)
                                   {
                                       _cfgPopup = new ConfigurationPopup();
                                       _cfgPopup.meterSocket(_sockets.SocketMeter);
                                       _cfgPopup.fileSocket(_sockets.SocketFile);
                                       _cfgPopup.usbSocket(_sockets.SocketUsbDevice);
                                       _cfgPopup.wirelessSocket(_wlSocket);
                                   }
                                   // An EarWl device is listed under its firmware unique id; any
                                   // other type is listed under its network id as text.
                                   if (device.Type == WirelessDevices.WirelessType.EarWl)
                                       _cfgPopup.AddDevice(device.Variant, device.Name, device.FwVersion.UniqueId(), isWireLess: true, netId: device.NetId, wirelessType: device.Type);
                                   else
                                       _cfgPopup.AddDevice(device.Variant, device.Name, device.NetId.ToString(), isWireLess: true, netId: device.NetId, wirelessType: device.Type);
                                   _cfgPopup.ShowCentered();
                               }
                           }
                       });

                   });
                threadConfigPopup.IsBackground = true;
                threadConfigPopup.Start();
            }
            else
            {
                // Invoke waits until the device has been added on the GUI thread. This branch does
                // not show the popup, check for an empty id or recreate a disposed popup.
                this.Invoke((MethodInvoker)delegate
                {
                    if (device.Type == WirelessDevices.WirelessType.EarWl)
                        _cfgPopup.AddDevice(device.Variant, device.Name, device.FwVersion.UniqueId(), isWireLess: true, netId: device.NetId, wirelessType: device.Type);
                    else
                        _cfgPopup.AddDevice(device.Variant, device.Name, device.NetId.ToString(), isWireLess: true, netId: device.NetId, wirelessType: device.Type);

                });
            }
        }

        /// <summary>
        /// Losing the receiver stops measurement polling, drops the cloud link and clears the 868
        /// MHz flag.
        /// </summary>
        private void _wlSocket_OnDeviceRemoved()
        {
            _wlSocket.StopGettingMeasurements();
            _mqtt.Disconnect();
            WirelessDevices.F868MhzConnected = false;
        }


        /// <summary>
        /// Handles a receiver plugged in: marshals to the GUI thread, records the receiver, then
        /// either registers an unknown receiver through the popup or reconnects a known one. As an
        /// async void handler on the GUI thread, its code after each await resumes on the GUI
        /// thread.
        /// </summary>
        private async void _wlSocket_OnDeviceArrived(AmberProtocol.AmberDevice device)
        {
            if (InvokeRequired)
            {
                Invoke(new AmberProtocol.DeviceChange(_wlSocket_OnDeviceArrived), new object[] { device });
                return;
            }

            WirelessDevices.Receiver = device;
            WirelessDevices.F868MhzConnected = true;

            // The first branch is for a receiver with a serial number that is not yet known; a
            // known receiver, or one with an empty serial, goes to the else branch.
            if (device.SerialNumber != "" && !Common.IsDeviceKnown(device.SerialNumber))
            {
                lock (configurationLock)
                {               
                // The popup is recreated with the same four sockets as in the constructor if it
                // was closed before.
                if (_cfgPopup == null || _cfgPopup.IsDisposed)
                {
                    _cfgPopup = new ConfigurationPopup();
                    _cfgPopup.meterSocket(_sockets.SocketMeter);
                    _cfgPopup.fileSocket(_sockets.SocketFile);
                    _cfgPopup.usbSocket(_sockets.SocketUsbDevice);
                    _cfgPopup.wirelessSocket(_wlSocket);
                }

                _cfgPopup.AddDevice(MountingVariant.WirelessReceiver, "AlnoTor Receiver", device.SerialNumber, isWireLess: true, netId: 99, wirelessType: WirelessDevices.WirelessType.f868MHz);

                    // ShowBlocking is called inside the lock, so the advert handler cannot replace
                    // or recreate the popup while the receiver is being registered.
                    _cfgPopup.ShowBlocking();
                }
                await _wlSocket.OpenDevice(device.SerialNumber);

                // Only the lookup, net setup and listening are guarded here; an exception in them
                // is logged and the method ends without measurements.
                try
                {
                    var selectedDevice = Common.DeviceFromUniqueId(device.SerialNumber);

                    // With at least one known device that is neither on USB nor a receiver, the
                    // receiver's stored channel, net and id build its own net and polling starts;
                    // otherwise it only listens for new devices.
                    if (Common.KnownDevices.Exists(x => !x.ConnectedOnUsb && x.Variant != MountingVariant.WirelessReceiver))
                    {
                        // The stored channel, net and id are narrowed to bytes, so only the low 8
                        // bits of each value are sent.
                        await _wlSocket.SetupOwnNet((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId);
                        _wlSocket.StartGettingMeasurements();
                    }
                    else
                    {
                        await _wlSocket.ListenForNewDevices();
                    }
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }
            }
            else
            {
                // A known receiver closes the offline popup if it is showing.
                if (_offPop.Visible)
                    _offPop.Close();

                await _wlSocket.OpenDevice(device.SerialNumber);
                var selectedDevice = Common.DeviceFromUniqueId(device.SerialNumber);

                if (Common.KnownDevices.Exists(x => !x.ConnectedOnUsb && x.Variant != MountingVariant.WirelessReceiver))
                {
                    await _wlSocket.SetupOwnNet((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId);
                    _wlSocket.StartGettingMeasurements();

                    // Only this known-receiver path with a wireless device connects the cloud
                    // link, using the site id and the stored broker settings.
                    BrokerDetails broker = Common.Broker;
                    _mqtt.Connect(Common.SiteId, broker.Url, broker.User, broker.Pass, broker.Port);
                }
                else
                {
                    await _wlSocket.ListenForNewDevices();
                }
            }
        }

        /// <summary>
        /// Runs on RefreshSettings' worker thread, so the popup is shown through Invoke on the GUI
        /// thread.
        /// </summary>
        private void Form1_OnSettingsReadCompleted(bool ok)
        {
            // A USB meter that is not known yet is registered in the configuration popup, which
            // its firmware, name and variant events have filled by now.
            if (ok && !Common.IsDeviceKnown(LevelMeter.Id))
                Invoke((MethodInvoker)delegate { _cfgPopup.ShowCentered(); });
        }

        #endregion Construction and form load/unload


        /// <summary>
        /// Reads the meter's settings on a new thread when a meter is connected. The 1.5 s pause
        /// lets the connection settle; it is checked again afterwards, and the completion event
        /// reports true after RefreshModelWorker or false if the meter went away. With no meter
        /// connected, nothing happens and no event is raised.
        /// </summary>
        public void RefreshSettings()
        {
            if (LevelMeter.IsConnected)
            {
                var thread = new Thread(() =>
                {
                    try
                    {
                        Thread.Sleep(1500);
                        if (LevelMeter.IsConnected)
                        {
                            _sockets.RefreshModelWorker();
                            if (OnSettingsReadCompleted != null)
                                OnSettingsReadCompleted(true);
                        }
                        else
                        {
                            if (OnSettingsReadCompleted != null)
                                OnSettingsReadCompleted(false);
                        }
                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Error reading name from device");
                    }
                });

                thread.Start();
            }
        }

        /// <summary>
        /// Only a connect has an effect here: the cloud link is dropped, the offline popup is
        /// closed and the meter's settings are read.
        /// </summary>
        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), new object[] { isConnected });
                return;
            }

            if (isConnected)
            {
                _mqtt.Disconnect();
                if (_offPop.Visible)
                    _offPop.Close();
                RefreshSettings();
            }
        }


        /// <summary>
        /// Turns the meter's USB flash drive states into command line messages and progress, on the
        /// GUI thread.
        /// </summary>
        private void LevelMeter_OnUsbHostState(UsbStates state, int percent)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dUsbHostState(LevelMeter_OnUsbHostState), new object[] { state, percent });
                return;
            }

            switch (state)
            {
                case UsbStates.LogCopy:
                    ProgressIndicator.DescribeAction("Copying log to USB flash drive...");
                    break;
                case UsbStates.ConfigCopy:
                    ProgressIndicator.DescribeAction("Copying config to device...");
                    break;
                case UsbStates.Fw1Copy:
                    ProgressIndicator.DescribeAction("Copying firmware to device...");
                    break;
                case UsbStates.Fw2Copy:
                    ProgressIndicator.DescribeAction("Copying firmware to device...");
                    break;
                case UsbStates.CopyProgress:
                    ProgressIndicator.HandleProgress(percent);
                    break;
                case UsbStates.CopyDone:
                    ProgressIndicator.HandleProgress(100);
                    break;
                case UsbStates.Error:
                    ProgressIndicator.HandleError("Error using USB flash drive");
                    break;
                // On Insert the drive check is described first; a percent above 0 replaces that
                // text with "USB operations" and reports the percent, so Insert with 40 shows "USB
                // operations" at 40 %.
                case UsbStates.Insert:
                    ProgressIndicator.DescribeAction("Checking USB flash drive...");
                    if (percent > 0)
                    {
                        ProgressIndicator.DescribeAction("USB operations");
                        ProgressIndicator.HandleProgress(percent);
                    }
                    break;
            }

            _lastState = state;
        }

        #region Private methods

        /// <summary>
        /// Sizes the main window to the splash and centres both on the primary working area; for
        /// example, a 1920 wide area and a 600 wide splash give Left = (1920 - 600) / 2 = 660. The
        /// window's real size and the Live page follow when the splash closes.
        /// </summary>
        private void Splash()
        {
            Splash splash = new Splash();
            Width = splash.Width;
            Height = splash.Height;
            Left = (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2;
            Top = (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;
            TopMost = false;
            splash.Show();
            splash.BringToFront();

            splash.Left = (Screen.PrimaryScreen.WorkingArea.Width - splash.Width) / 2;
            splash.Top = (Screen.PrimaryScreen.WorkingArea.Height - splash.Height) / 2;
            splash.TopMost = true;
            splash.FormClosed += (sender, e) => MaximizeAfterSplash();
        }

        private delegate void dMaximizeAfterSplash();

        /// <summary>
        /// Restores the window after the splash: the saved size and location come back, the minimum
        /// size is set, and the Live page is opened. It re-enters itself on the GUI thread when the
        /// splash's FormClosed comes from another thread.
        /// </summary>
        private void MaximizeAfterSplash()
        {

            if (this.InvokeRequired)
            {
                this.Invoke((dMaximizeAfterSplash)(() => MaximizeAfterSplash()));
                return;
            }

            // A failure while reading or applying the stored size or location is ignored, so the
            // window keeps the splash size.
            try
            {
                Settings.Default.Reload();
                var tmp = Settings.Default.LastWindowSize; ;

                Size = Settings.Default.LastWindowSize;
                var loc = Settings.Default.LastLocation;
                this.Location = Settings.Default.LastLocation;
                // Matches the designer's client size of 1366 by 748, so the window cannot be made
                // smaller than the layout it was built for.
                this.MinimumSize = new Size(1366, 748);
            }
            catch { }

            sidemenu1_OnMenuClicked(MenuItems.FileLive, null);
            _busyPopup.Show();
            _busyPopup.Hide();
        }

        /// <summary>
        /// Records the meter's mounting variant on the GUI thread and passes it to the side menu
        /// and to the settings page's skin.
        /// </summary>
        private void LevelMeter_OnMountingVariant(MountingVariant variant)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dMountingVariant(LevelMeter_OnMountingVariant), new object[] { variant });
                return;
            }

            sidemenu1.SetMountingVariant(variant);
            _mountingVariant = variant;
            _defineSettings.PreferredSkin(variant, false);

            // For AlnoTor410 and AlnoTor420 the ASCII text "OK" with CR LF is written to the file
            // "1:/test_passed" on the meter; Progress and Complete report the write.
            if (variant == MountingVariant.AlnoTor410 ||
                variant == MountingVariant.AlnoTor420)
            {
                string test = "OK\r\n";
                _defineSettings.FileSocket.WriteAsync("1:/test_passed", System.Text.Encoding.ASCII.GetBytes(test), Progress, Complete);
            }
        }

        /// <summary>
        /// Progress from the file write arrives as a float; casting to int truncates it, so 42.9 is
        /// reported as 42.
        /// </summary>
        void Progress(float percent)
        {
            ProgressIndicator.HandleProgress((int)percent);
        }

        void Complete(bool result)
        {
            if (result)
            {
                DebugLog.Log("Test Passed File OK");
            }
            else
            {
                DebugLog.Log("Test Passed File Not OK");
            }
        }

        /// <summary>
        /// Puts a page into the right-hand cell of the layout. A null control re-shows the current
        /// page, which is how SizeChanged re-fits it; with no current page it returns. Each call
        /// removes panel1 from the layout, removes the current page from it, and adds a new docked
        /// panel in cell (1,1).
        /// </summary>
        private void ShowControl(UserControl control, bool maxSize)
        {
            try
            {
                if (control == null)
                    control = _currentControl;
                if (control == null)
                    return;

                noFlickerTableLayout1.Controls.Remove(panel1);
                if (_currentControl != null)
                    panel1.Controls.Remove(_currentControl);

                panel1 = new System.Windows.Forms.Panel();
                panel1.Dock = System.Windows.Forms.DockStyle.Fill;
                panel1.AutoScroll = false;

                noFlickerTableLayout1.Controls.Add(panel1, 1, 1);

                // The page takes the new panel's size at this point and is placed at its top left.
                control.Width = panel1.Width;
                control.Height = panel1.Height;
                control.Top = 0;
                control.Left = 0;

                panel1.Controls.Add(control);
                _currentControl = control;
                panel1.Update();
            }
            catch (Exception ex)
            {
                // A failure while swapping panels is logged; the layout may then have no panel in
                // the right-hand cell.
                DebugLog.Log("ShowControl: " + ex.Message);
            }
        }

        /// <summary>
        /// Used after actions that show no page of their own: _currentMenu goes back at once, and
        /// the side menu is moved back to the old entry after 500 ms on a background thread.
        /// </summary>
        private void RevertToLastMenu()
        {
            _currentMenu = _oldMenu;
            Thread t = new Thread(() =>
            {
                Thread.Sleep(500);
                sidemenu1.JumpTo(_oldMenu);
            });
            t.Start();
        }


        private UsbStates _lastState = UsbStates.Unknown;
        private UserControl _currentControl = null;

        /// <summary>
        /// Clears the active flags of the library and single-device pages, so only the page chosen
        /// by the current click is marked active.
        /// </summary>
        void ResetActive()
        {
            _lib.IsActive = false;
            _liveSingle.IsActive = false;
        }


        /// <summary>
        /// Central page switch for the side menu and the settings page. It runs on the GUI thread,
        /// moves the current menu into _oldMenu, and either shows a page or runs a one-shot action
        /// followed by RevertToLastMenu.
        /// </summary>
        private void sidemenu1_OnMenuClicked(MenuItems menu, object data)
        {
            if (InvokeRequired)
            {
                Invoke(new Sidemenu.MenuClicked(sidemenu1_OnMenuClicked), new object[] { menu, data });
                return;
            }
            _oldMenu = _currentMenu;
            _currentMenu = menu;
            ResetActive();

            switch (menu)
            {
                // The Live page depends on the connection: a USB meter shows _liveMeasurement;
                // otherwise a user device shows _liveSingle, any wireless device shows
                // _liveMultiple, and with none of them _liveMeasurement is shown.
                case MenuItems.FileLive:
                    if (LevelMeter.IsConnected)
                    {
                        ShowControl(_liveMeasurement, true);
                    }
                    else
                    {
                        if (Common.UserDevice != null)
                        {
                            _liveSingle.IsActive = true;
                            ShowControl(_liveSingle, true);
                        }
                        else
                        {
                            if (WirelessDevices.AnyWirelessConnected)
                            {
                                ShowControl(_liveMultiple, true);
                            }
                            else
                            {
                                ShowControl(_liveMeasurement, true);
                            }
                        }
                    }
                    break;
                case MenuItems.FileOpenLib:
                    _lib.IsActive = true;
                    ShowControl(_lib, true);

                    _lib.Focus();


                    break;
                case MenuItems.FileImport:
                    ImportFromUsb();
                    RevertToLastMenu();
                    break;
                case MenuItems.FileSaveConfig:
                    SaveConfiguration();
                    RevertToLastMenu();
                    break;
                case MenuItems.FileCloseSoftware:
                    Close();
                    break;
                case MenuItems.FileAbout:
                    if (_about != null && !_about.IsDisposed)
                    {
                        _about.WirelessSocket = _wlSocket;
                        _about.ShowCentered();
                    }
                    else
                    {
                        _about = new About();
                        _about.WirelessSocket = _wlSocket;
                        _about.ShowCentered();
                    }
                    RevertToLastMenu();
                    break;

                case MenuItems.DeviceInfo:
                    ShowControl(_boardInfo, false);
                    _boardInfo.RefreshSettings();
                    break;
                case MenuItems.DeviceLog:
                    _logSettings.RefreshSettings();
                    ShowControl(_logSettings, false);
                    break;
                case MenuItems.LightSettings:
                    {
                        // For any variant other than Fenlario no page is shown, but _currentMenu
                        // still becomes LightSettings.
                        if (_mountingVariant == MountingVariant.Fenlario)
                            ShowControl(_lightSettingsFenlario, false);
                    }
                    break;
                case MenuItems.AdvancedAnalog:
                    _analogOutput.RefreshSettings();
                    ShowControl(_analogOutput, false);
                    break;
                case MenuItems.AdvancedMicophone:
                    _microphone.RefreshSettings();
                    ShowControl(_microphone, false);
                    break;
                case MenuItems.UserManual:
                    // Here data must carry the manual address as a string; the page is not shown.
                    _userManual.SetUrl((string)data);
                    RevertToLastMenu();
                    break;
                case MenuItems.FactoryConfig:
                    DoFactoryConfig();
                    RevertToLastMenu();
                    break;
                case MenuItems.FenlarioQuickSetup:
                    // Here data must carry a QuickSetupType; unboxing a null data value throws a
                    // NullReferenceException.
                    _fenlarioQuickSetup.SetType((FenlarioQuickSetup.QuickSetupType)data);
                    _fenlarioQuickSetup.RefreshSettings();
                    ShowControl(_fenlarioQuickSetup, false);
                    break;
                case MenuItems.FenlarioQuickGuide:
                    ShowControl(_fenlarioQuickGuide, false);
                    break;
                case MenuItems.DefineSettings:
                    // A list in data replaces the selected devices; with more than one device a
                    // device drop-down and a group title are shown. Without data, the previous
                    // selection stays, which at first is every known device except the receiver.
                    if (data != null)
                    {

                        _defineSettings.SelectedDevices = (List<KnownDevice>)data;
                        if (_defineSettings.SelectedDevices != null && _defineSettings.SelectedDevices.Count > 1)
                        {
                            _defineSettings.ShowDevicesDropDown(true);
                            _defineSettings.DeviceName = string.Format("Change configuration of selected wireless devices");
                        }
                        else
                        {
                            _defineSettings.ShowDevicesDropDown(false);
                        }
                    }
                    else
                    {
                        _defineSettings.ShowDevicesDropDown(false);
                    }

                    _defineSettings.RefreshSettings();
                    ShowControl(_defineSettings, false);
                    break;
                case MenuItems.QuickPredefined:
                    // The same as DefineSettings, but each case sets its own device text; with no
                    // data the page asks for a device to be attached.
                    if (data != null)
                    {
                        _quickPredefined.SelectedDevices = (List<KnownDevice>)data;
                        if (_quickPredefined.SelectedDevices != null && _quickPredefined.SelectedDevices.Count > 1)
                        {
                            _quickPredefined.ShowDevicesDropDown(true);
                            _quickPredefined.DeviceName = string.Format("Change configuration of all wireless devices");
                        }
                        else
                        {
                            _quickPredefined.DeviceName = "Select one of the pre-defined settings";
                            _quickPredefined.ShowDevicesDropDown(false);
                        }
                    }
                    else
                    {
                        _quickPredefined.DeviceName = "(Please attach a device to change settings)";
                        _quickPredefined.ShowDevicesDropDown(false);
                    }
                    ShowControl(_quickPredefined, false);
                    break;
                case MenuItems.ShowInFolder:
                    ShowInFolder();
                    RevertToLastMenu();
                    break;
                case MenuItems.SelectDestinationFolder:
                    SelectFolder();
                    RevertToLastMenu();
                    break;
                case MenuItems.WirelessConfig:
                    ShowControl(_defineWireless, false);
                    break;
                case MenuItems.Reporting:
                    ShowControl(_defineReport, false);
                    break;
                case MenuItems.MyDevices:
                    ShowControl(_myDevices, false);
                    break;
                case MenuItems.FloorPlan:
                    ShowControl(_floorPlan, false);
                    break;
                case MenuItems.ImportLegacy:
                    {
                        ImportDialog dlg = new ImportDialog();
                        dlg.Show();
                        RevertToLastMenu();
                        break;
                    }
                case MenuItems.Email:
                    _emailConfig.LoadSettings();
                    ShowControl(_emailConfig, false);
                    break;
                case MenuItems.ProdTester:
                    ShowControl(_tester, false);
                    break;
            }
        }

        /// <summary>
        /// Lets the user pick the data folder. The settings are reloaded first so that only the new
        /// DataDir is saved, and the choice is kept both in Common.DataDir and in the stored
        /// settings. Cancel changes nothing.
        /// </summary>
        private void SelectFolder()
        {
            Settings.Default.Reload();

            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();

            folderBrowserDialog1.SelectedPath = Common.DataDir;
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Common.DataDir = folderBrowserDialog1.SelectedPath;
                Settings.Default.DataDir = folderBrowserDialog1.SelectedPath;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Opens the data folder with the default program; a failure is shown in a message box.
        /// </summary>
        private void ShowInFolder()
        {
            try
            {
                var folderPath = Common.DataDir;
                Helpers.OpenInDefaultProgram(folderPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Failed to launch explorer... ");
            }
        }

        /// <summary>
        /// Formats the meter's file system after confirmation and waits for it to come back. A
        /// reset that is still running is refused with "Device is busy". The worker waits one
        /// second, formats, waits again and removes the meter from the known devices, then polls 50
        /// times at 5 s intervals, up to 250 s, for a reconnect.
        /// </summary>
        private void DoFactoryConfig()
        {
            if (threadFormat != null && threadFormat.IsAlive)
            {
                ProgressIndicator.HandleError("Device is busy");
                return;
            }

            if (MessageBox.Show("Reset to factory defaults? All data on AlnoTor are deleted!", "Factory Defaults", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {

                var description = "Resetting to factory defaults. Device will reboot when done";
                ProgressIndicator.DescribeAction(description);
                ProgressIndicator.HandleProgress(0);

                // The popup's wireless configuration is reset before the format starts, if the
                // popup still exists.
                if (_cfgPopup != null && !_cfgPopup.IsDisposed)
                    _cfgPopup.ResetWirelessConfig();

                threadFormat = new Thread(() =>
                {
                    Thread.Sleep(1000);
                    _sockets.SocketFile.Format();

                    //Remove device from selection
                    Thread.Sleep(1000);
                    Common.RemoveKnownDevice(LevelMeter.Id);
                    for (int i = 0; i < 50; i++)
                    {
                        // The bar shows only the poll count (0 to 49); it jumps to 100 when the
                        // meter reconnects.
                        ProgressIndicator.HandleProgress(i);
                        Thread.Sleep(5000);
                        if (LevelMeter.IsConnected)
                        {
                            ProgressIndicator.HandleProgress(100);
                            break;
                        }
                    }
                    // The error is shown only if the meter is still gone and no other action has
                    // replaced the reset text on the progress indicator in the meantime.
                    if (!LevelMeter.IsConnected && ProgressIndicator.CurrentAction == description)
                    {
                        ProgressIndicator.HandleError("Failed to reset device to factory defaults");
                    }
                });
                threadFormat.Start();
            }
        }

        /// <summary>
        /// Imports .ear and .csv log files into the data folder, starting the dialog on the first
        /// removable drive if there is one. It returns true only after both copy steps succeed; a
        /// cancel returns false, and an error is shown in a message box and returns false.
        /// </summary>
        private bool ImportFromUsb()
        {
            bool result = false;

            var drives = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable);
            string initialDirectory = Common.DataDir;
            if (drives.Count() > 0)
            {
                initialDirectory = drives.ElementAt(0).RootDirectory.FullName;
            }

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = initialDirectory;
            dlg.Filter = "AlnoTor log files (*.ear;*.csv) | *.ear;*.csv;";
            dlg.Multiselect = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var path = dlg.FileName;

                    List<string> earDestinations = new List<string>();
                    List<string> csvDestinations = new List<string>();
                    List<string> earSources = new List<string>();
                    List<string> csvSources = new List<string>();

                    var selectedFiles = dlg.FileNames.ToList();
                    // Sorting descending and then reversing leaves the names in ascending order,
                    // so "b.csv", "a.ear" become "a.ear", "b.csv".
                    selectedFiles = selectedFiles.OrderByDescending(x => x).ToList();
                    selectedFiles.Reverse();
                    foreach (var path2 in selectedFiles)
                    {
                        // A .csv file already inside the data folder goes to a Compact subfolder
                        // next to it; with DataDir "C:\Data", "C:\Data\x\a.csv" goes to
                        // "C:\Data\x\Compact\a.csv". The test is on the extension text, so both
                        // checks use Contains, not equality.
                        if (Path.GetExtension(path2).ToLower().Contains("csv") && Path.GetDirectoryName(path2).StartsWith(Common.DataDir))
                        {
                            //File in compact list already has path
                            var fileName = Path.GetFileNameWithoutExtension(path2);
                            csvDestinations.Add(Path.GetDirectoryName(path2) + "\\Compact\\" + Path.GetFileName(path2));
                            csvSources.Add(path2);
                        }
                        else if (Path.GetExtension(path2).ToLower().Contains("ear"))
                        {
                            //internal
                            var name = Path.GetFileName(path2);
                            // An .ear file from anywhere goes under an Internal subdirectory of
                            // the data folder and gets a .csv extension.
                            earDestinations.Add(Common.DataDir + Helpers.GetFileAndSubDir(name, "Internal") + ".csv");
                            earSources.Add(path2);
                        }
                        else if (Path.GetExtension(path2).ToLower().Contains("csv"))
                        {
                            //external
                            var name = Path.GetFileNameWithoutExtension(path2);
                            // A .csv file from outside the data folder goes under a USB
                            // subdirectory of the data folder.
                            csvDestinations.Add(Common.DataDir + Helpers.GetFileAndSubDir(name, "USB") + ".csv");
                            csvSources.Add(path2);
                        }
                    }

                    // Each copier gets its own files, paired by position with their destinations.
                    if (earDestinations.Count > 0)
                    {
                        DataFileBin file = new DataFileBin();
                        file.CopyWithLEQ(earSources, earDestinations);

                    }

                    if (csvDestinations.Count > 0)
                    {
                        DataFileCsv fileCsv = new DataFileCsv();
                        fileCsv.CopyWithLEQ(csvSources, csvDestinations);
                    }
                    dlg.Dispose();

                    result = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Failed to import file into library");
                }
            }
            else
            {
                dlg.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Handles the header's own buttons: Maximize toggles the window state, Minimize and Close
        /// act on the window, and the other buttons have no effect here.
        /// </summary>
        private void header1_OnButtonEvent(Header.ButtonClick e)
        {
            switch (e)
            {
                default:
                    break;
                case Header.ButtonClick.Maximize:
                    {
                        if (WindowState != FormWindowState.Maximized)
                        {
                            WindowState = FormWindowState.Maximized;
                        }
                        else
                        {
                            WindowState = FormWindowState.Normal;
                        }
                    }
                    break;
                case Header.ButtonClick.Minimize:
                    WindowState = FormWindowState.Minimized;
                    break;
                case Header.ButtonClick.Overview:
                    break;
                case Header.ButtonClick.LightSettings:
                    break;
                case Header.ButtonClick.Advanced:
                    break;
                case Header.ButtonClick.Help:
                    break;
                case Header.ButtonClick.Close:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Saves the current LED, log, display, analog, night interval and second LED settings to
        /// config.bin in the chosen folder, replacing an existing file. BinaryWriter.Write of a
        /// byte array adds no length prefix, so the blocks lie back to back and their order and
        /// sizes make up the file's layout.
        /// </summary>
        private void SaveConfiguration()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    byte[] dataDescription = new byte[200];

                    byte[] ledRaw = _defineSettings.GetLedConfigRaw();
                    byte[] logRaw = _logSettings.GetRawConfig();
                    byte[] disRaw = _defineSettings.GetDisplayConfigRaw();
                    byte[] analogRaw = _analogOutput.GetRawConfig();
                    byte[] nightRaw = _defineSettings.GetNightIntervalRawConfig();
                    byte[] ledRaw2 = _defineSettings.GetLedConfigRaw2();

                    BinaryWriter wr = new BinaryWriter(File.Open(dlg.SelectedPath + @"\config.bin", FileMode.Create));
                    wr.Write(ledRaw);
                    wr.Write(logRaw);
                    wr.Write(disRaw);
                    wr.Write(analogRaw);
                    wr.Write(nightRaw);
                    wr.Write(ledRaw2);
                    wr.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Failed to save all settings...");
                }
            }
        }

        #endregion Private methods

        #region Events handling
        /// <summary>
        /// The version of the running assembly, as "major.minor.build.revision".
        /// </summary>
        public string AssemblyVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// The header covers the top of the window, so its mouse presses are passed to
        /// Form1_MouseDown to drag the window or toggle maximize.
        /// </summary>
        private void header1_OnMoveEvent(MouseEventArgs e)
        {
            Form1_MouseDown(this, e);
        }

        private void ProgressIndicator_OnProgressCallback(int percent)
        {
            if (InvokeRequired)
            {
                Invoke(new ProgressIndicator.ProgressCallback(ProgressIndicator_OnProgressCallback), new object[] { percent });
            }
            else
            {
                if (percent < 0) percent = 0;
                if (percent > 100) percent = 100;
            }
        }

        /// <summary>
        /// Updates the command line: 0 clears it, 100 shows "OK", and other percentages leave the
        /// text as it is.
        /// </summary>
        private void CommandProgress_OnProgressCallback(int percent)
        {
            if (InvokeRequired)
            {
                // Not waited for: a library load reports its end while the library holds its lock.
                BeginInvoke(new ProgressIndicator.ProgressCallback(CommandProgress_OnProgressCallback), new object[] { percent });
                return;
            }

            if (percent == 0)
            {
                lblCmdDesc.Text = "";
                return;
            }

            if (percent == 100)
            {
                lblCmdDesc.Text = "OK";
            }
        }

        /// <summary>
        /// Both descriptions and errors go to the same bottom label; the last message wins.
        /// </summary>
        private void CommandProgress_OnErrorCallback(string desc)
        {
            if (InvokeRequired)
            {
                Invoke(new ProgressIndicator.StringCallback(CommandProgress_OnErrorCallback), new object[] { desc });
                return;
            }

            lblCmdDesc.Text = desc;
        }

        /// <summary>
        /// Handles the USB connect state on the GUI thread. On connect, a new thread sets the
        /// meter's state and, if a page that shows device data is open, opens it again so it
        /// reloads from the new meter; the menu handler marshals back to the GUI thread itself. On
        /// disconnect, the state is set directly.
        /// </summary>
        private void _usbProtocol_evUsbStatus(bool isConnected)
        {
            if (InvokeRequired)
            {
                Invoke(new USBProtocol.UsbStatus(_usbProtocol_evUsbStatus), new object[] { isConnected });
                return;
            }
            if (isConnected)
            {
                Thread t = new Thread(() =>
                {
                    LevelMeter.SetConnectionState(isConnected);
                    if (_currentMenu == MenuItems.AdvancedAnalog ||
                        _currentMenu == MenuItems.AdvancedMicophone ||
                        _currentMenu == MenuItems.DeviceInfo ||
                        _currentMenu == MenuItems.DeviceLog ||
                        _currentMenu == MenuItems.DisplaySettings ||
                        _currentMenu == MenuItems.LEQ15Settings ||
                        _currentMenu == MenuItems.LightSettings)
                    {
                        sidemenu1_OnMenuClicked(_currentMenu, null);
                    }
                });
                t.Start();
            }
            else
            {
                LevelMeter.SetConnectionState(isConnected);
            }
        }

        /// <summary>
        /// Stores the name block read from the meter, or clears it on failure and shows the error.
        /// </summary>
        private void NameReadComplete(bool isSuccess, byte[] data)
        {
            if (isSuccess)
            {
                LevelMeter.SetNameConfiguration(data);
                ProgressIndicator.HandleProgress(100);
            }
            else
            {
                LevelMeter.SetNameConfiguration(null);
                ProgressIndicator.HandleError("Error reading name from device");
            }
        }

        #endregion Events handling
        #region Message handling

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        /// <summary>
        /// Every message is given to the USB protocol first, so device notifications are seen even
        /// when the hit test below handles the message. A message that HandleResize answers does
        /// not reach base.WndProc, so its result is not overwritten.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            _usbProtocol.MessageParser(m);

            if (!HandleResize(ref m))
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Registers the new window handle with the USB protocol and opens the connection. The
        /// constructor's CreateHandle call makes this run during construction, before the wireless
        /// search starts.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _usbProtocol.RegisterHandle(Handle);

            _usbProtocol.OpenUsbConnection();

        }
        #endregion Message handling

        private void userButton3_MouseClick(object sender, MouseEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A left press releases the mouse capture and sends a caption press to the window itself,
        /// so Windows starts the move of the frameless window. A double click also toggles
        /// maximize.
        /// </summary>
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }

            if (e.Clicks == 2)
            {
                bntMaximize_MouseClick(sender, e);
            }
        }

        /// <summary>
        /// Before maximizing, MaximizedBounds is set to the working area of the window's screen, so
        /// the frameless window stops at the taskbar and does not cover it.
        /// </summary>
        private void bntMaximize_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                this.MaximizedBounds = new System.Drawing.Rectangle(0, 0,
                    Screen.FromHandle(Handle).WorkingArea.Width, Screen.FromHandle(Handle).WorkingArea.Height);
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Only the normal-state size and location are stored, so a window closed maximized or
        /// minimized keeps its last normal bounds for the next start. Then the cloud link, broker
        /// and USB connection are shut down.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Read back by MaximizeAfterSplash at the next start.
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.LastWindowSize = Size;
                Settings.Default.LastLocation = Location;
            }
            Settings.Default.Save();
            _liveMultiple.SaveColumnOrder();
            _mqtt.Disconnect();
            _broker.Stop();
            _usbProtocol.Close();
        }

        private void Form1_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Shows the active real-time view of the multi-device page in a maximized window on the
        /// screen that holds this form. An earlier full-screen window is closed first. The view is
        /// moved, not copied, into the new window, and ShowDialog blocks until that window closes.
        /// </summary>
        private void MaximizeChartBlocking()
        {
            if (_fullScreen != null && !_fullScreen.IsDisposed)
            {
                _fullScreen.Close();
                _fullScreen.Dispose();
            }

            Screen scn = Screen.FromControl(this);
            _fullScreen = new FullScreen();
            _fullScreen.Location = new Point(scn.Bounds.Left, scn.Bounds.Top);
            _fullScreen.WindowState = FormWindowState.Maximized;
            var control = _liveMultiple.GetActiveRealTimeView();
            _fullScreen.Controls.Add(control);
            control.Location = new Point(0, 0);

            _fullScreen.ShowDialog();

        }

        /// <summary>
        /// Moves the chart back to the multi-device page before the full-screen window is closed,
        /// because disposing the window would otherwise dispose the chart with it. With no
        /// full-screen window open it does nothing.
        /// </summary>
        private void MinimizeChart()
        {
            if (_fullScreen == null || _fullScreen.IsDisposed)
                return;
            _liveMultiple.ReturnActiveRealTimeView(_fullScreen.Controls[0]);
            if (_fullScreen != null && !_fullScreen.IsDisposed)
            {
                _fullScreen.Close();
                _fullScreen.Dispose();
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so F11 reaches the form even while a child control
        /// has focus.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            switch (key)
            {
                case Keys.F11:

                    MaximizeChartBlocking();
                    break;
            }
        }

        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {
            var key = e.KeyCode;
        }

        private void userButton1_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// When the layout is resized, the current page is re-shown so that it takes the new cell
        /// size.
        /// </summary>
        private void noFlickerTableLayout1_SizeChanged(object sender, EventArgs e)
        {
            ShowControl(null, true);
        }

        /// <summary>
        /// Makes the frameless window resizable. For WM_NCHITTEST and WM_MOUSEMOVE, the LParam
        /// point is changed to client coordinates and checked against eight 10 pixel bands along
        /// the edges and corners; a hit puts that band's hit-test code into m.Result and returns
        /// true. For a 1366 by 748 window, the south band is x 10 to 1355 and y 738 to 747. The
        /// bands do not overlap, so the order of the checks does not matter.
        /// </summary>
        private bool HandleResize(ref Message m)
        {
            bool result = false;
            const int WM_NCHITTEST = 0x0084;
            const int WM_MOUSEMOVE = 0x0200;

            if (m.Msg == WM_NCHITTEST || m.Msg == WM_MOUSEMOVE)
            {
                var windowSize = this.Size;
                // new Point(int) unpacks the low 16 bits as X and the high 16 bits as Y, the
                // packing LParam uses for hit-test coordinates.
                var formNcPointer = new Point(unchecked((int)m.LParam.ToInt64()));
                var formPointer = this.PointToClient(formNcPointer);
                var dic = new Dictionary<uint, Rectangle>
                {
                    {15, new Rectangle(10,                    windowSize.Height-10, windowSize.Width-20, 10)}, //s side
                    {17, new Rectangle(windowSize.Width-10,   windowSize.Height-10, 10, 10)},  //se corner
                    {11, new Rectangle(windowSize.Width-10,   10, 10, windowSize.Height-20)},  //e side
                    {14, new Rectangle(windowSize.Width-10,   0,  10, 10)},                    //ne corner
                    {12, new Rectangle(10,                    0,  windowSize.Width-20, 10)},   //n side
                    {13, new Rectangle(0,                     0,  10, 10)},                    //nw corner
                    {10, new Rectangle(0,                     10, 10, windowSize.Height-20)},   //w side
                    {16, new Rectangle(0,                     windowSize.Height-10, 10, 10)}    //sw corner
                };

                foreach (KeyValuePair<uint, Rectangle> hitTestArea in dic)
                    if (hitTestArea.Value.Contains(formPointer))
                    {
                        m.Result = (IntPtr)hitTestArea.Key;
                        result = true;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Draws a 1 pixel black frame around the borderless window; width and height are reduced
        /// by one because a 1 pixel pen draws a rectangle one pixel wider and higher than its size.
        /// </summary>
        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Color.Black, 1);
            e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            pen.Dispose();
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        private void sidemenu1_Load(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Exposes the multi-device live page, whose real-time view is also moved into and out of
        /// the full-screen window.
        /// </summary>
        public LiveMultiple GetLiveMultiple
        {
            get { return _liveMultiple; }
        }

    }
}
