using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElreTec;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's start: the main window built as Program.Main builds it, its side menu and
    /// pages, its header and its close.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartShowsTheSideMenuAndThenTheLivePage()
        {
            using (var main = new MainWindow())
            {
                Assert.Equal("LiveMeasurement", main.Window.Page("LiveMeasurement"));
                Assert.True(main.Window.SideMenuShows("Define Settings"));
                Assert.Equal("", main.Window.Errors());
            }
        }

        [Fact]
        public void EachSideMenuItemOpensItsPage()
        {
            using (var main = new MainWindow())
            {
                main.Window.Page("LiveMeasurement");
                main.Window.Click("Define Settings");
                Assert.Equal("DefineSettings", main.Window.Page("DefineSettings"));

                // A receiver (or MQTT link) brings the wireless menu and its overview.
                main.Window.WirelessUp();
                Assert.Equal("LiveMultiple", main.Window.Page("LiveMultiple"));
                var pages = new[]
                {
                    Tuple.Create(Sidemenu.MenuItems.FileOpenLib, "LibrarySelect"),
                    Tuple.Create(Sidemenu.MenuItems.MyDevices, "MyDevices"),
                    Tuple.Create(Sidemenu.MenuItems.FloorPlan, "FloorPlan"),
                    Tuple.Create(Sidemenu.MenuItems.WirelessConfig, "DefineWireless"),
                    Tuple.Create(Sidemenu.MenuItems.Reporting, "DefineReport"),
                    Tuple.Create(Sidemenu.MenuItems.FileLive, "LiveMultiple"),
                };
                foreach (var page in pages)
                {
                    main.Window.Choose(page.Item1);
                    Assert.Equal(page.Item2, main.Window.Page(page.Item2));
                }
                main.Window.Click("Define Settings");
                Assert.Equal("DefineSettings", main.Window.Page("DefineSettings"));

                // A device picked in the wireless menu brings its own menu and its live chart.
                main.Window.PickDevice();
                Assert.Equal("LiveSingle", main.Window.Page("LiveSingle"));
                main.Window.Choose(Sidemenu.MenuItems.DeviceInfo);
                Assert.Equal("BoardInfo", main.Window.Page("BoardInfo"));
                main.Window.Choose(Sidemenu.MenuItems.AdvancedAnalog);
                Assert.Equal("AnalogOutput", main.Window.Page("AnalogOutput"));
                Assert.Equal("", main.Window.Errors());
            }
        }

        /// <summary>
        /// A meter picked slides the wireless menu out to the left; with the receiver unplugged
        /// (the basic menu) and back, the wireless menu shows again in its place.
        /// </summary>
        [Fact]
        public void WirelessMenuShowsInPlaceWhenTheReceiverIsBackAfterAMeterWasPicked()
        {
            using (var main = new MainWindow())
            {
                main.Window.Page("LiveMeasurement");
                main.Window.WirelessUp();
                main.Window.PickDevice();
                Assert.True(main.Window.Until(f => !MainWindowJobs.All(f).OfType<SidemenuMultiple>().Single().Visible));
                main.Window.Do(f => WirelessDevices.F868MhzConnected = false);
                Assert.True(main.Window.Until(f => MainWindowJobs.All(f).OfType<SidemenuBasic>().Single().Visible));
                main.Window.WirelessUp();
                Assert.Equal("0 True", main.Window.Do(f => MainWindowJobs.All(f).OfType<SidemenuMultiple>().Select(m => m.Left + " " + m.Visible).Single()));
            }
        }

        [Fact]
        public void TheHeadersCloseKeepsTheWindowsPlaceAndTheSettings()
        {
            using (var main = new MainWindow())
            {
                main.Window.Page("LiveMeasurement");
                main.Window.Place(new System.Drawing.Rectangle(40, 30, 1400, 800));

                main.Window.Press(Header.ButtonClick.Close);

                Assert.True(main.Window.Closed);
                Assert.Equal("{X=40,Y=30,Width=1400,Height=800}", main.Window.SavedPlace());
                // Settings still at their defaults are saved as they are (Mono saves them empty).
                Assert.StartsWith("http", main.Window.SavedSetting("CloudApiUrl"));
            }
        }
    }

    /// <summary>
    /// The main window in an application domain of its own. The window and its pages subscribe to
    /// the program's static events and start threads that outlive the window; unloading the
    /// domain ends them, so that they reach no other test.
    /// </summary>
    sealed class MainWindow : IDisposable
    {
        readonly AppDomain _domain;
        readonly string _usbBus = Environment.GetEnvironmentVariable("USB_STANDIN_DIR");
        readonly string _receivers = Environment.GetEnvironmentVariable("FTD2XX_DEVICES");
        public readonly WindowDriver Window;

        /// <param name="usbBus">the USB stand-in bus to start with; by default an empty one</param>
        /// <param name="settings">"name=value": settings as a user.config that holds them gives them</param>
        public MainWindow(string usbBus = null, string[] settings = null)
        {
            // No meter and no receiver: empty stand-in buses of its own.
            string dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "usb"));
            Directory.CreateDirectory(Path.Combine(dir, "ftdi"));
            Environment.SetEnvironmentVariable("USB_STANDIN_DIR", usbBus ?? Path.Combine(dir, "usb"));
            Environment.SetEnvironmentVariable("FTD2XX_DEVICES", Path.Combine(dir, "ftdi"));
            _domain = AppDomain.CreateDomain("main window", null, AppDomain.CurrentDomain.SetupInformation);
            Window = (WindowDriver)_domain.CreateInstanceAndUnwrap(typeof(WindowDriver).Assembly.FullName, typeof(WindowDriver).FullName);
            // The tests' own data and program folders (ProgramFolders), which the window's domain
            // would not have: the module initializer does not run there.
            var folders = (ApplicationSettingsBase)typeof(Form1).Assembly.GetType("ElreTec.Properties.Settings").GetProperty("Default").GetValue(null);
            Window.Start(new[] { "DataDir=" + folders["DataDir"], "ProgramDataDir=" + folders["ProgramDataDir"] }.Concat(settings ?? new string[0]).ToArray());
        }

        /// <summary>An object of type T made in the window's domain, to act there beside the window.</summary>
        public T Beside<T>() where T : MarshalByRefObject
        {
            return (T)_domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        public void Dispose()
        {
            Window.Close();
            AppDomain.Unload(_domain);
            Environment.SetEnvironmentVariable("USB_STANDIN_DIR", _usbBus);
            Environment.SetEnvironmentVariable("FTD2XX_DEVICES", _receivers);
        }
    }

    /// <summary>Lives in the window's domain: starts the window and acts and answers for it.</summary>
    public sealed partial class WindowDriver : MarshalByRefObject
    {
        Form1 _form;
        bool _closed;
        string _log;

        public void Start(string[] settings)
        {
            // Given now and again at each load from the file (the window reloads its settings).
            var stored = (ApplicationSettingsBase)typeof(Form1).Assembly.GetType("ElreTec.Properties.Settings").GetProperty("Default").GetValue(null);
            SettingsLoadedEventHandler give = (sender, e) =>
            {
                foreach (string setting in settings)
                {
                    string name = setting.Split('=')[0];
                    stored[name] = Convert.ChangeType(setting.Substring(setting.IndexOf('=') + 1), stored.Properties[name].PropertyType);
                }
            };
            give(null, null);
            stored.SettingsLoaded += give;
            _log = new Common.Files().GetProgramLogFile();
            // As Program.Main, which then runs the message loop that Wait runs here.
            Application.EnableVisualStyles();
            _form = new Form1();
            typeof(Form1).Assembly.GetType("ElreTec.Program").GetProperty("MainForm").SetValue(null, _form);
            _form.FormClosed += (sender, e) => _closed = true;
            _form.Show();
        }

        internal static void Wait(Func<bool> done, int ms)
        {
            for (int i = 0; i < ms / 20 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
        }

        internal static System.Collections.Generic.IEnumerable<Control> All(Control root)
        {
            return new[] { root }.Concat(root.Controls.Cast<Control>().SelectMany(All));
        }

        internal static Control Find(Control root, Func<Control, bool> match)
        {
            return All(root).FirstOrDefault(match);
        }

        /// <summary>The type of the page beside the side menu, once it is the one expected (10 s at most).</summary>
        public string Page(string expected)
        {
            Func<string> shown = () =>
            {
                var cell = _form.Controls.OfType<NoFlickerTableLayout>().Single().GetControlFromPosition(1, 1);
                return cell != null && cell.Controls.Count > 0 ? cell.Controls[0].GetType().Name : "";
            };
            Wait(() => shown() == expected, 10000);
            return shown();
        }

        public bool SideMenuShows(string text)
        {
            var menu = Find(_form, c => c is Sidemenu);
            return Find(menu, c => c.Visible && c.Text == text) != null;
        }

        /// <summary>Clicks the visible side-menu button with this text.</summary>
        public void Click(string text)
        {
            ((Button)Find(Find(_form, c => c is Sidemenu), c => c is Button && c.Text == text && c.Visible)).PerformClick();
            Wait(() => false, 200);
        }

        /// <summary>Chooses the item in the visible side menu's drop-down that holds it, as a click does.</summary>
        public void Choose(Sidemenu.MenuItems item)
        {
            foreach (var mdd in All(Find(_form, c => c is Sidemenu)).OfType<MenuDropDown>().Where(c => c.Visible))
                mdd.JumpTo(item);
            Wait(() => false, 200);
        }

        public void WirelessUp()
        {
            WirelessDevices.F868MhzConnected = true;
        }

        /// <summary>A wireless meter picked, as a click on it in the wireless menu's device list does.</summary>
        public void PickDevice()
        {
            var device = new KnownDevice { UniqueId = "2C0041-3436510B-36383143", Name = "Hall", WirelessDeviceType = WirelessDevices.WirelessType.f868MHz, WirelessChannel = 120, WirelessNet = 5, WirelessId = 1 };
            typeof(Form1).Assembly.GetType("ElreTec.Model.Gui").GetMethod("RequestDeviceMenu").Invoke(null, new object[] { device });
        }

        /// <summary>Presses a header button: they are added in the order of Header.ButtonClick.</summary>
        public void Press(Header.ButtonClick button)
        {
            ((Button)Find(_form, c => c is Header).Controls[(int)button]).PerformClick();
            Wait(() => _closed, 500);
        }

        public void Place(System.Drawing.Rectangle place)
        {
            _form.Bounds = place;
            Wait(() => false, 200);
        }

        public bool Closed
        {
            get { return _closed; }
        }

        /// <summary>The program's settings as they are stored now.</summary>
        static ApplicationSettingsBase SavedSettings()
        {
            var settings = (ApplicationSettingsBase)typeof(Form1).Assembly.GetType("ElreTec.Properties.Settings").GetProperty("Default").GetValue(null);
            settings.Reload();
            return settings;
        }

        public string SavedPlace()
        {
            var settings = SavedSettings();
            return new System.Drawing.Rectangle((System.Drawing.Point)settings["LastLocation"], (System.Drawing.Size)settings["LastWindowSize"]).ToString();
        }

        public string SavedSetting(string name)
        {
            return (string)SavedSettings()[name];
        }

        /// <summary>The lines of the program log since this start that tell of a failure.</summary>
        public string Errors()
        {
            using (var log = new StreamReader(new FileStream(_log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                var lines = log.ReadToEnd().Split('\n');
                return string.Join("\n", lines.Skip(Array.FindLastIndex(lines, l => l.Contains("Starting ElreTec"))).Where(l => l.Contains("Exception") || l.Contains("ShowControl:")));
            }
        }

        public void Close()
        {
            if (!_closed)
                _form.Close();
            _form.Dispose();
        }
    }
}
