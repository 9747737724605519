using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ElreTec;
using CloudStandIn;
using ElreTec.Controller;
using ElreTec.Controller.CloudWebService;
using ElreTec.Model;
using ElreTec.View;
using Xunit;
using static ElreTec.Model.Library;

namespace Tests
{
    /// <summary>
    /// The cloud jobs through NoiseWebService and RemoteServer against the stand-in in stubs/cloud.
    /// </summary>
    public class CloudTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cloudtests-" + Guid.NewGuid().ToString("N"));
        private CloudServer _server;
        private string _url;

        public void Dispose()
        {
            _server?.Stop();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Starts a stand-in on a free port with a copy of the example input and points both
        /// settings at it.
        /// </summary>
        private void StartServer(int tokenSeconds = 3600)
        {
            Directory.CreateDirectory(_dir);
            string data = Path.Combine(_dir, "cloud.json");
            File.Copy(Path.Combine(ExampleDir, "example.json"), data);
            _server = new CloudServer(data, Path.Combine(ExampleDir, "updates"), tokenSeconds);
            _url = "http://127.0.0.1:" + FreePort() + "/";
            _server.Start(_url);
            PointAt(_url);
        }

        private static string ExampleDir => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud");

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void PointAt(string url)
        {
            var settings = (ApplicationSettingsBase)typeof(NoiseWebService).Assembly.GetType("ElreTec.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["CloudApiUrl"] = url;
            settings["UpdateServerUrl"] = url;
        }

        private static NoiseWebService SignedIn()
        {
            var service = new NoiseWebService();
            Assert.True(service.Login("demo@example.com", "demo123"));
            return service;
        }

        [Fact]
        public async Task SignInListsSitesDevicesAndDates()
        {
            StartServer();
            var service = new NoiseWebService();

            Assert.True(await service.LoginAsync("demo@example.com", "demo123"));
            Assert.True(service.IsLoggedIn());
            Assert.Equal(new[] { "Ringvejen", "Workshop" }, (await service.GetSitesAsync()).Select(x => x.SiteName));
            var devices = service.GetDevices("112343");
            Assert.Equal(new[] { "Stage left", "Stage right" }, devices.Select(x => x.Name));
            Assert.Equal(new[] { "501", "502" }, devices.Select(x => x.MeasPointId));
            Assert.Equal(devices.Select(x => x.UniqueId), service.GetKnownDevices("112343").Select(x => x.UniqueId));
            Assert.Equal(new[] { new DateTime(2024, 5, 1), new DateTime(2024, 5, 2) }, await service.GetAvailableDates("501"));
        }

        [Fact]
        public void LoadsTheSlowMeasurementsOfTheChosenDatesAndHours()
        {
            StartServer();
            var service = SignedIn();
            var device = service.GetDevices("112343").First(x => x.MeasPointId == "501");
            DeviceMeasurements loaded = null;
            DeviceMeasurementsChanged handler = (id, d) => { if (id == 4711) loaded = d; };
            ElreTec.Model.Library.OnDeviceMeasurementsAdded += handler;
            try
            {
                service.LoadMeasurements(4711, device, new List<DateTime> { new DateTime(2024, 5, 1), new DateTime(2024, 5, 2) },
                    TimeSpan.FromHours(9), TimeSpan.FromHours(20), new List<Common.Measurement> { Common.Measurement.laeq1s, Common.Measurement.peaksAbove105 });
            }
            finally
            {
                ElreTec.Model.Library.OnDeviceMeasurementsAdded -= handler;
            }

            // 08:00 and 22:15 fall outside the hours; levels come in tenths of a dB.
            var laeq = loaded.MeasurementsFromType(Common.Measurement.laeq1s);
            Assert.Equal(new[] { new DateTime(2024, 5, 1, 12, 30, 0), new DateTime(2024, 5, 2, 9, 0, 0), new DateTime(2024, 5, 2, 13, 0, 0) },
                laeq.Xvalues.Take(laeq.Count).Select(DateTime.FromOADate));
            Assert.Equal(new[] { 72.6, 68.9, 74.5 }, laeq.Yvalues.Take(laeq.Count).Select(x => Math.Round(x, 3)));
            var peaks = loaded.MeasurementsFromType(Common.Measurement.peaksAbove105);
            Assert.Equal(new double[] { 3, 0, 6 }, peaks.Yvalues.Take(peaks.Count));
        }

        [Fact]
        public void CreatesADeviceAndDeletesItsLocation()
        {
            StartServer();
            var service = SignedIn();

            Assert.True(service.CreateDevice("112343", "1003", "Back door"));
            Assert.Contains("Back door", service.GetDevices("112343").Select(x => x.MeasPointName));
            Assert.True(service.DeleteMeasLocationName("112343", "Back door"));
            Assert.DoesNotContain("Back door", service.GetDevices("112343").Select(x => x.MeasPointName));
        }

        [Fact]
        public void ListsAndDownloadsPresetsAndReadsTheLatestVersion()
        {
            StartServer();
            var server = new RemoteServer();

            var preset = server.ListFolder("/Presets").Result.Single(x => x.IsFolder);
            Assert.Equal(File.ReadAllBytes(Path.Combine(ExampleDir, "updates", "Presets", preset.Name, "config.bin")), server.Download(preset.Path, "config.bin"));
            Assert.Equal("3.0.0\n", server.LatestVersion("software").Result);
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            StartServer();
            var service = new NoiseWebService();

            var e = Assert.Throws<Exception>(() => service.Login("demo@example.com", "wrong"));
            Assert.Equal("Failed to login: Wrong e-mail or password", e.Message);
            Assert.False(service.IsLoggedIn());
        }

        [Fact]
        public void AnExpiredTokenIsRefreshedOnce()
        {
            StartServer(tokenSeconds: 1);
            var service = SignedIn();
            var device = service.GetDevices("112343")[0];

            Thread.Sleep(1500);
            Assert.Equal(2, service.GetDevices("112343").Count);
            Thread.Sleep(1500);
            var data = service.LoadMeasurements(new List<KnownLibraryDevice> { device }, new DateTime(2024, 5, 1), new DateTime(2024, 5, 1),
                TimeSpan.Zero, new TimeSpan(23, 59, 59), new List<Common.Measurement> { Common.Measurement.leq1min }, "", true);
            Assert.Equal(3, data[0].MeasurementsFromType(Common.Measurement.leq1min).Count);
        }

        [Fact]
        public void AServerThatStopsAnsweringGivesNothing()
        {
            StartServer();
            var service = SignedIn();
            var server = new RemoteServer();
            _server.Stop();
            _server = null;

            Assert.Empty(service.GetDevices("112343"));
            Assert.ThrowsAny<Exception>(() => new NoiseWebService().Login("demo@example.com", "demo123"));
            Assert.Equal("Error getting version...", server.LatestVersion("software").Result);
            Assert.Empty(server.ListFolder("/Presets").Result);
            Assert.Empty(server.Download("Presets/Restaurant/", "config.bin"));
        }
    
        /// <summary>
        /// The main window with both settings pointing at the stand-in (started first), and a
        /// data folder and program folder of the test's own.
        /// </summary>
        private MainWindow StartWindow(string usbBus = null, params string[] settings)
        {
            if (_server == null)
                StartServer();
            string data = Path.Combine(_dir, "data"), program = Path.Combine(_dir, "program");
            Directory.CreateDirectory(data);
            Directory.CreateDirectory(program);
            var main = new MainWindow(usbBus, new[] { "CloudApiUrl=" + _url, "UpdateServerUrl=" + _url, "DataDir=" + data + "\\", "ProgramDataDir=" + program + "\\" }.Concat(settings).ToArray());
            main.Window.Page("LiveMeasurement");
            return main;
        }

        /// <summary>The devices and their locations the stand-in holds now.</summary>
        private List<CloudDevice> HeldDevices()
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CloudData>(File.ReadAllText(Path.Combine(_dir, "cloud.json"))).Devices;
        }

        /// <summary>
        /// Sign-in through the side menu's (hidden) sign-in button: the login dialog, then the
        /// site; the device lists come from the site in the cloud until the sign-out. The login
        /// is kept in the program folder: the next start fills the dialog with it, and a wrong
        /// password then signs nobody in.
        /// </summary>
        [Fact]
        public void SignInLoadsTheSitesDevicesSignOutTheLocalOnesAndTheLoginIsKept()
        {
            using (var main = StartWindow())
            {
                var cloud = main.Beside<CloudPages>();

                Assert.Equal("", cloud.SignIn("demo@example.com", "demo123", true, "Ringvejen"));
                Assert.Equal("Sign out from: Ringvejen", cloud.SignInText());
                Assert.Equal(new[] { "Stage left", "Stage right" }, cloud.KnownDevices());
                Assert.Equal(new[] { "Stage left", "Stage right" }, cloud.LibraryDevices());

                cloud.SignIn(null, null, false, null);
                Assert.Equal("Sign in..", cloud.SignInText());
                Assert.Empty(cloud.KnownDevices());
                Assert.Equal("", main.Window.Errors());
            }
            using (var main = StartWindow())
            {
                var cloud = main.Beside<CloudPages>();

                Assert.Equal("demo123", cloud.SignIn("demo@example.com", "wrong", true, "Ringvejen"));
                Assert.Equal("Failed to login: Wrong e-mail or password", cloud.LastError());
                Assert.Equal("Sign in...", cloud.SignInText());
                Assert.Empty(cloud.KnownDevices());
            }
        }

        /// <summary>
        /// Signed in, the library lists the site's devices, takes a device's days from the cloud
        /// and loads the chosen hours of them into its chart; its report reads them from there too.
        /// </summary>
        [Fact]
        public void TheLibraryLoadsItsChartAndReportFromTheCloud()
        {
            using (var main = StartWindow())
            {
                var cloud = main.Beside<CloudPages>();
                cloud.SignIn("demo@example.com", "demo123", false, "Ringvejen");

                Assert.Equal(new[] { 70.1, 66.4, 72.0 }, cloud.LoadLibrary("Stage left", new[] { new DateTime(2024, 5, 1), new DateTime(2024, 5, 2) }, 9, 20));
                string report = cloud.LibraryReport();
                Assert.Contains("Device Stage left at 2024-05-02, 72.0", report);
                Assert.Equal("", main.Window.Errors());
            }
        }

        /// <summary>
        /// After the sign-in the program connects to the cloud's MQTT host, a WebSocket server
        /// (here websockify in front of mosquitto), with the site's name: a meter of the site that
        /// reports there is answered with its refresh interval.
        /// </summary>
        [Fact]
        public void SignedInTheProgramTakesTheSitesMetersFromTheCloudsMqttHost()
        {
            using (var broker = new Mosquitto())
            using (var bridge = new WebSocketBridge(broker.Port))
            using (var main = StartWindow(null, "MqttCloudUrl=ws://127.0.0.1", "MqttCloudPort=" + bridge.Port))
            {
                var cloud = main.Beside<CloudPages>();
                try
                {
                    cloud.SignIn("demo@example.com", "demo123", false, "Ringvejen");
                    Assert.True(cloud.MqttConnected());

                    var interval = broker.Subscribe("se3/Ringvejen/1001/res").StandardOutput.ReadToEndAsync();
                    broker.Play("Ringvejen", 1001, "ns");
                    for (int i = 0; i < 100 && !interval.IsCompleted; i++)
                        cloud.Run(100);
                    Assert.Equal("3c000000", interval.Result.Trim());
                }
                finally
                {
                    cloud.Disconnect();
                }
            }
        }

        /// <summary>Signed in, removing a device in My devices deletes its location in the cloud.</summary>
        [Fact]
        public void RemovingADeviceInMyDevicesDeletesItsLocationInTheCloud()
        {
            using (var main = StartWindow())
            {
                var cloud = main.Beside<CloudPages>();
                cloud.SignIn("demo@example.com", "demo123", false, "Ringvejen");

                Assert.Equal(new[] { "Stage left" }, cloud.RemoveInMyDevices("Stage right"));
                Assert.DoesNotContain(HeldDevices(), d => d.MeasurementLocationName == "Stage right");
                Assert.Contains(HeldDevices(), d => d.MeasurementLocationName == "Stage left");
                Assert.Equal(new[] { "Stage left" }, cloud.KnownDevices());
            }
        }

        /// <summary>
        /// Signed in, a meter plugged in is registered in the configuration popup as a cloud
        /// device: it is created in the site with its location.
        /// </summary>
        [Fact]
        public void RegisteringAMeterCreatesItInTheCloud()
        {
            using (var usb = new UsbMeterFixture(false))
            {
                usb.Command("unplug");
                using (var main = StartWindow(usb.Dir))
                {
                    var cloud = main.Beside<CloudPages>();
                    cloud.SignIn("demo@example.com", "demo123", false, "Ringvejen");
                    usb.Command("plug");

                    string id = cloud.RegisterInPopup("Bar");

                    Assert.Contains(HeldDevices(), d => d.SoundMeterID.ToString() == id && d.MeasurementLocationName == "Bar" && d.SiteID == 112343);
                    Assert.Equal(new[] { "Bar", "Stage left", "Stage right" }, cloud.KnownDevices());
                }
            }
        }

        /// <summary>
        /// Device Info's check for firmware updates: the latest version on the update server beside
        /// the meter's; Download fetches it as the file to update the meter with. A server that does
        /// not answer is told.
        /// </summary>
        [Fact]
        public void DeviceInfoFindsTheLatestFirmwareOnTheUpdateServer()
        {
            using (var usb = new UsbMeterFixture(false))
            using (var main = StartWindow(usb.Dir))
            {
                var cloud = main.Beside<CloudPages>();

                Assert.Equal("Latest: 3.2.0, meter: 3.1.7", cloud.CheckFirmware());
                Assert.Equal("Version 3.2.0 (SE SLM300)", cloud.DownloadFirmware());
                _server.Stop();
                _server = null;
                Assert.Equal("No answer from the update server.", cloud.CheckFirmware());
            }
        }

        /// <summary>
        /// The predefined settings page lists the presets of the update server, fetched into the
        /// program folder.
        /// </summary>
        [Fact]
        public void PredefinedSettingsListThePresetsOfTheUpdateServer()
        {
            using (var main = StartWindow())
            {
                var cloud = main.Beside<CloudPages>();

                Assert.Equal(new[] { "Restaurant" }, cloud.Presets());
                Assert.Equal(File.ReadAllBytes(Path.Combine(ExampleDir, "updates", "Presets", "Restaurant", "config.bin")),
                    File.ReadAllBytes(Path.Combine(_dir, "program", "Presets", "Restaurant", "config.bin")));
            }
        }
    }

    /// <summary>
    /// Debian's websockify on a free loopback port: a WebSocket server that hands the bytes on to
    /// a TCP port (the cloud's MQTT host in front of mosquitto). Left behind by a test run that was
    /// ended, it ends itself after a minute without connections.
    /// </summary>
    public sealed class WebSocketBridge : IDisposable
    {
        private readonly System.Diagnostics.Process _process;

        public int Port { get; }

        public WebSocketBridge(int target)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("websockify", "--idle-timeout=60 127.0.0.1:" + Port + " 127.0.0.1:" + target) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            _process.OutputDataReceived += (s, e) => { };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            for (int i = 0; i < 50 && !Mosquitto.Accepts(Port); i++)
                Thread.Sleep(100);
        }

        /// <summary>Ends websockify and the process it forked for each connection.</summary>
        public void Dispose()
        {
            System.Diagnostics.Process.Start("pkill", "-P " + _process.Id).WaitForExit();
            _process.Kill();
            _process.WaitForExit();
        }
    }

    /// <summary>Lives in the window's domain: runs the cloud jobs through the pages the window shows.</summary>
    public sealed class CloudPages : MarshalByRefObject
    {
        static Form1 Form => (Form1)typeof(Form1).Assembly.GetType("ElreTec.Program").GetProperty("MainForm").GetValue(null);

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static SidemenuBasic BasicMenu => (SidemenuBasic)WindowDriver.Find(Form, c => c is SidemenuBasic);

        readonly List<string> _error = new List<string>();
        int _ended;

        /// <summary>Follows the program's command line: its errors and each end of a job.</summary>
        public CloudPages()
        {
            ProgressIndicator.OnErrorCallback += e => _error.Add(e);
            ProgressIndicator.OnProgressCallback += p => _ended += p == 100 ? 1 : 0;
        }

        /// <summary>Shows a side-menu item's page, as the side menu does.</summary>
        static T Show<T>(Sidemenu.MenuItems item, string page, object data = null)
        {
            typeof(Form1).GetMethod("sidemenu1_OnMenuClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new[] { item, data });
            return Field<T>(Form, page);
        }

        /// <summary>Waits (pumping the window's messages) until done, 20 s at most.</summary>
        void Until(Func<bool> done)
        {
            WindowDriver.Wait(done, 20000);
            if (!done())
                throw new TimeoutException("Not done; the program's errors: " + string.Join(" | ", _error));
        }

        /// <summary>
        /// Runs act, answering each dialog of type T that opens meanwhile with the next answer, and
        /// waits until done.
        /// </summary>
        void Answering<T>(Action act, Func<bool> done, params Action<T>[] answers) where T : Form
        {
            var left = new Queue<Action<T>>(answers);
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
                if (dialog != null && left.Count > 0)
                    left.Dequeue()(dialog);
            };
            try
            {
                timer.Start();
                act();
                Until(() => left.Count == 0 && done());
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// Presses the sign-in button (its handler: the designer hides it) and answers the login
        /// dialog and the site list as a user does; null user answers nothing (a sign-out). Waits
        /// until the sign-in's work has ended, and gives the password the login dialog came with.
        /// </summary>
        public string SignIn(string user, string password, bool keep, string site)
        {
            string given = null;
            int ended = _ended, errors = _error.Count;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var login = Application.OpenForms.OfType<LoginDialog>().FirstOrDefault(f => f.Visible);
                if (login != null)
                {
                    var name = login.Controls.OfType<TextBox>().Single(b => !b.UseSystemPasswordChar);
                    var pass = login.Controls.OfType<TextBox>().Single(b => b.UseSystemPasswordChar);
                    given = pass.Text;
                    name.Text = user;
                    pass.Text = password;
                    login.Controls.OfType<CheckBox>().Single().Checked = keep;
                    login.DialogResult = DialogResult.OK;
                }
                var sites = Application.OpenForms.OfType<SEdialogWithList>().FirstOrDefault(f => f.Visible);
                if (sites != null)
                {
                    sites.Controls.OfType<ListBox>().Single().SelectedItem = site;
                    sites.DialogResult = DialogResult.OK;
                }
            };
            try
            {
                timer.Start();
                typeof(SidemenuBasic).GetMethod("btnSignIn_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(BasicMenu, new object[] { null, EventArgs.Empty });
                Until(() => _ended > ended || _error.Count > errors);
            }
            finally
            {
                timer.Dispose();
            }
            return given;
        }

        public string SignInText()
        {
            return Field<Button>(BasicMenu, "btnSignIn").Text;
        }

        public string[] KnownDevices()
        {
            return Common.KnownDevices.Select(x => x.Name).ToArray();
        }

        public string[] LibraryDevices()
        {
            return ElreTec.Model.Library.LibraryDevices.Select(x => x.Name).ToArray();
        }

        /// <summary>Lets the window run for a while (the MQTT client's events wait for it).</summary>
        public void Run(int ms)
        {
            WindowDriver.Wait(() => false, ms);
        }

        /// <summary>Ends the MQTT link, with the window running until it is down.</summary>
        public void Disconnect()
        {
            ((Sidemenu)WindowDriver.Find(Form, c => c is Sidemenu)).CloudProvider.Disconnect();
            WindowDriver.Wait(() => !WirelessDevices.MqttConnected, 10000);
        }

        /// <summary>Whether the MQTT link is up, once the connection had its time.</summary>
        public bool MqttConnected()
        {
            WindowDriver.Wait(() => WirelessDevices.MqttConnected, 10000);
            return WirelessDevices.MqttConnected;
        }

        public string LastError()
        {
            return _error.LastOrDefault();
        }

        /// <summary>
        /// The library page: the device ticked, the days picked, the hours set, "Show..." pressed;
        /// gives the levels loaded into the chart.
        /// </summary>
        public double[] LoadLibrary(string device, DateTime[] days, int fromHour, int toHour)
        {
            var page = Show<LibrarySelect>(Sidemenu.MenuItems.FileOpenLib, "_lib");
            var dates = Field<DateSelect>(page, "_selectStartDate");
            Field<FlowLayoutPanel>(Field<SelectDevices>(page, "_selectDevices"), "flowLayoutPanel1").Controls.OfType<CheckBox>()
                .Single(c => ((ElreTec.Model.Library.KnownLibraryDevice)c.Tag).Name == device).Checked = true;
            Until(() => dates.AvailableDates.Count > 0);
            foreach (var day in days)
                ViewControlTests.Raise(dates.Controls.OfType<Button>().Single(b => b.Tag is DateTime d && d == day), "OnClick", EventArgs.Empty);
            var times = Field<TimeSelect>(page, "_selectTime").Controls.OfType<DateTimePicker>().ToList();
            times[0].Value = DateTime.Today.AddHours(fromHour);
            times[1].Value = DateTime.Today.AddHours(toHour);
            ViewControlTests.Raise(Field<Button>(page, "btnLoad"), "OnClick", EventArgs.Empty);
            Until(() => Field<LibraryChart>(page, "libraryChart1").AreAnySeriesLoaded());
            var levels = ElreTec.Model.Library.DevicesMeasurements.Single(d => d.Name == device).MeasurementsFromType(Common.Measurement.leq1min);
            return levels.Yvalues.Take(levels.Count).Select(y => Math.Round(y, 3)).ToArray();
        }

        /// <summary>The library's report of what it shows: the text of the PDF it writes.</summary>
        public string LibraryReport()
        {
            string folder = Common.CommonProgramDir;
            int ended = _ended;
            Answering<ReportGeneratorSimple>(() => ViewControlTests.Raise(Field<Button>(Field<LibrarySelect>(Form, "_lib"), "btnReport"), "OnClick", EventArgs.Empty),
                () => _ended > ended, d => d.DialogResult = DialogResult.OK);
            return ReportingTests.PdfText(File.ReadAllBytes(Directory.GetFiles(folder, "*.pdf").Single()));
        }

        /// <summary>My devices: a row's delete pressed, the removal confirmed, the measurements kept; gives the rows then.</summary>
        public string[] RemoveInMyDevices(string name)
        {
            var page = Show<MyDevices>(Sidemenu.MenuItems.MyDevices, "_myDevices");
            Func<string[]> rows = () => WindowDriver.All(page).OfType<RemovableListItem>().Select(r => r.ItemText).ToArray();
            var row = WindowDriver.All(page).OfType<RemovableListItem>().Single(r => r.ItemText == name);
            Answering<SEdialog>(() => ViewControlTests.Raise(WindowDriver.All(row).OfType<Button>().Single(b => !(b is DoubleClickButton)), "OnClick", EventArgs.Empty),
                () => !rows().Contains(name), d => d.DialogResult = DialogResult.OK, d => d.DialogResult = DialogResult.Cancel);
            return rows();
        }

        /// <summary>
        /// The configuration popup that a meter not known yet brings up: its location typed and OK
        /// pressed, as a cloud device (chosen for it when signed in); gives the meter's id once it
        /// is known.
        /// </summary>
        public string RegisterInPopup(string location)
        {
            Func<ConfigurationPopup> popup = () => Application.OpenForms.OfType<ConfigurationPopup>().FirstOrDefault(f => f.Visible);
            Until(() => popup() != null && Field<TextBox>(popup(), "txtLocation").Text != ""
                && Field<ConnectionType>(popup(), "connectionType1").GetSelectedType() == ConnectionType.ConnectType.Cloud);
            Field<TextBox>(popup(), "txtLocation").Text = location;
            Field<Button>(popup(), "btnOk").PerformClick();
            Until(() => popup() == null && Common.IsDeviceKnown(LevelMeter.Id));
            return LevelMeter.Id;
        }

        static FirmwareUpdate Firmware => Application.OpenForms.OfType<FirmwareUpdate>().Single();

        /// <summary>Device Info's "Check for firmware updates...": what the window found on the update server.</summary>
        public string CheckFirmware()
        {
            var check = Field<Button>(Show<BoardInfo>(Sidemenu.MenuItems.DeviceInfo, "_boardInfo"), "configButton2");
            Until(() => check.Enabled);
            check.PerformClick();
            Until(() => Application.OpenForms.OfType<FirmwareUpdate>().Any() && Field<Label>(Firmware, "_server").Text != "Checking for updates...");
            return Field<Label>(Firmware, "_server").Text;
        }

        /// <summary>The firmware window's Download: the version of the file it then holds.</summary>
        public string DownloadFirmware()
        {
            Field<Button>(Firmware, "_download").PerformClick();
            Until(() => Field<Button>(Firmware, "_start").Enabled);
            string version = Field<Label>(Firmware, "_version").Text;
            Firmware.Close();
            return version;
        }

        /// <summary>The predefined settings page: the presets it lists once it has fetched them.</summary>
        public string[] Presets()
        {
            var page = Show<QuickPredefined>(Sidemenu.MenuItems.QuickPredefined, "_quickPredefined");
            Func<string[]> listed = () => WindowDriver.All(page).OfType<RadioButton>().Select(r => r.Text).ToArray();
            Until(() => listed().Length > 0);
            return listed();
        }
    }
}
