using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElreTec;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main window started as Program starts it, the example's meters Stage left and Bar known
    /// (stubs/receiver/example-devices.se3, as set up over USB, and their names in the database),
    /// and the receiver stand-in plugged in: the receiver is not known yet, so the configuration
    /// popup registers it, on net 5, before the program sets up its net and polls the meters.
    /// </summary>
    public sealed class RadioWindowFixture : IDisposable
    {
        internal readonly MainWindow Main;
        internal readonly ReceiverStandIn StandIn;

        public RadioWindowFixture()
        {
            // A preset fetched earlier from the update server: the program lists the presets at its start.
            string preset = Path.Combine(Common.CommonProgramDir, "Presets", "Restaurant");
            Directory.CreateDirectory(preset);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud", "updates", "Presets", "Restaurant", "config.bin"), Path.Combine(preset, "config.bin"), true);
            Main = new MainWindow();
            Window.Do((f, list) => RadioJobs.Meters(list, true), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example-devices.se3"));
            Window.Do(f => RadioJobs.RegisterReceiverOnNet5(f));
            StandIn = new ReceiverStandIn();
            Until(() => StandIn.Printed("36383133: e-mail alarm") && StandIn.Printed("36383144: e-mail alarm"), 30);
        }

        public WindowDriver Window
        {
            get { return Main.Window; }
        }

        /// <summary>Waits with the window running until done comes true.</summary>
        public void Until(Func<bool> done, int seconds = 15)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++)
                Window.Do(f => true);
            Assert.True(done());
        }

        public void Dispose()
        {
            Window.Do((f, list) => RadioJobs.Meters(list, false), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example-devices.se3"));
            Main.Dispose();
            StandIn.Dispose();
        }
    }

    /// <summary>
    /// Each radio job from the program's start with the receiver stand-in plugged in, through the
    /// main window's own menus, pages and handlers.
    /// </summary>
    public class RadioStartTests : IClassFixture<RadioWindowFixture>
    {
        private const string StageLeft = "35807353";
        private const string Bar = "35807246";
        private readonly RadioWindowFixture _fx;

        public RadioStartTests(RadioWindowFixture fx)
        {
            _fx = fx;
        }

        private WindowDriver Window
        {
            get { return _fx.Window; }
        }

        private ReceiverStandIn StandIn
        {
            get { return _fx.StandIn; }
        }

        /// <summary>Waits for a stand-in line from line number from on.</summary>
        private void UntilPrinted(int from, string text, int seconds = 15)
        {
            for (int i = 0; i < seconds * 10 && !StandIn.Printed(text, from); i++)
                Window.Do(f => true);
            Assert.True(StandIn.Printed(text, from), $"the stand-in did not print \"{text}\":\n{StandIn}");
        }

        private void PickDevice(string uniqueId)
        {
            Window.Do((f, id) => RadioJobs.Pick(id), uniqueId);
            Assert.Equal("LiveSingle", Window.Page("LiveSingle"));
        }

        [Fact]
        public void ReceiverIsRegisteredAndItsNetSetUp()
        {
            Assert.Equal("A10KXB7Q 120 5 99", Window.Do(f => string.Join(";", Common.KnownDevices.Where(d => d.Variant == LevelMeter.MountingVariant.WirelessReceiver)
                .Select(d => d.UniqueId + " " + d.WirelessChannel + " " + d.WirelessNet + " " + d.WirelessId))));
            Assert.True(StandIn.Printed("reset, channel 120 net 5 address 99"));
            // The wireless menu of all meters.
            Assert.True(Window.Until(f => RadioJobs.AllDevicesMenu(f)));
            Assert.True(Window.SideMenuShows("Disconnect cloud..."));
        }

        [Fact]
        public void PolledMeasurementsAreStored()
        {
            _fx.Until(() => MainWindowJobs.Rows(StageLeft) > 0 && MainWindowJobs.Rows(Bar) > 0);
            // The first poll takes each meter's first levels.
            Assert.Equal("78.4 74.8", Window.Do((f, id) => RadioJobs.FirstRow(id), StageLeft));
            Assert.Equal("64.2 60.7", Window.Do((f, id) => RadioJobs.FirstRow(id), Bar));
        }

        [Fact]
        public void OverviewShowsEachMetersLevelAndFillsTheScreen()
        {
            Assert.True(Window.Until(f => RadioJobs.AllDevicesMenu(f)));
            Window.Choose(Sidemenu.MenuItems.FileLive);
            Assert.Equal("LiveMultiple", Window.Page("LiveMultiple"));
            // The statistics of all meters on LAeq,1s (cleared by a change of a known device until the
            // next minute): the highest is one of Main hall's levels.
            Assert.True(Window.Until(f => new[] { "All 75.2", "All 80.6", "All 66.3" }.Contains(RadioJobs.Statistics(f)), 90000), Window.Do(f => RadioJobs.Statistics(f)));
            // LAeq,1min on the slider: the columns show each meter's last minute.
            Assert.Equal("Foyer 60.7|62.9 Main hall 74.8|79.9|66", Window.Do(f => RadioJobs.Columns(f)));
            Assert.Equal("RealtimeMultiple", Window.Do(f => RadioJobs.FullScreen()));
            Assert.Equal("LiveMultiple", Window.Page("LiveMultiple"));
        }

        [Fact]
        public void OneMetersChartShowsItsStoredMinutes()
        {
            _fx.Until(() => MainWindowJobs.Rows(Bar) > 0);
            PickDevice(Bar);
            Assert.True(Window.Until(f => RadioJobs.ChartPoints(f) >= 1));
        }

        [Fact]
        public void IdentifyMakesTheMeterShowItself()
        {
            PickDevice(StageLeft);
            int from = StandIn.Count;
            Window.Click("Identify me...");
            UntilPrinted(from, "2C0041-3436510B-36383133: identify");
        }

        [Fact]
        public void DeviceInfoIsReadAndTheMeterRenamedOverTheRadio()
        {
            PickDevice(Bar);
            Window.Choose(Sidemenu.MenuItems.DeviceInfo);
            Assert.Equal("BoardInfo", Window.Page("BoardInfo"));
            Window.Until(f => RadioJobs.BoardInfo(f) == "AlnoTor310 3.2.1|Bar|Foyer");
            Assert.Equal("AlnoTor310 3.2.1|Bar|Foyer", Window.Do(f => RadioJobs.BoardInfo(f)));

            int from = StandIn.Count;
            // Each rename ends with the meter stored again (removed and added) under its new name.
            Window.Do(f => RadioJobs.WatchStored(true));
            Window.Do(f => RadioJobs.Rename(f, "Tap room"));
            UntilPrinted(from, "36383144: location Foyer");
            Assert.True(StandIn.Printed("36383144: name Tap room"));
            Assert.True(Window.Until(f => RadioJobs.Stored() == "Tap room"));
            Assert.True(Window.Until((f, id) => Common.KnownDevices.Exists(d => d.UniqueId == id && d.Name == "Tap room"), Bar));
            from = StandIn.Count;
            Window.Do(f => RadioJobs.WatchStored(true));
            Window.Do(f => RadioJobs.Rename(f, "Bar"));
            UntilPrinted(from, "36383144: location Foyer");
            Assert.True(Window.Until(f => RadioJobs.Stored() == "Bar"));
            Window.Do(f => RadioJobs.WatchStored(false));

            // A meter that does not answer: the page shows what is stored.
            StandIn.Command("silent Bar");
            try
            {
                Window.Do(f => RadioJobs.BoardInfo(f, "-"));
                Window.Choose(Sidemenu.MenuItems.DeviceInfo);
                Window.Until(f => RadioJobs.BoardInfo(f) == "-|Bar|Foyer", 5000);
                Assert.Equal("-|Bar|Foyer", Window.Do(f => RadioJobs.BoardInfo(f)));
            }
            finally
            {
                StandIn.Command("wake Bar");
            }
        }

        /// <summary>
        /// Define Settings of the menu of all meters: the tab's page written to every meter. For
        /// meters of mixed kinds the page shows the Noise Levels and Alarm tabs only; the others
        /// are run through their tab's handler.
        /// </summary>
        [Theory]
        [InlineData("btnNoise", "DefineNoiseLevels", "night window 140000080000")]
        [InlineData("btnLight", "LightSettingsSimple", "day LED 2 ")]
        [InlineData("btnNight", "NightSettings", "night window ")]
        [InlineData("btnDisplay", "DisplayConfig", "display ")]
        [InlineData("btnAlarm", "DefineAlarms", "e-mail alarm ")]
        public void SettingsGoToEveryMeterOverTheRadio(string tab, string page, string written)
        {
            Assert.True(Window.Until(f => RadioJobs.AllDevicesMenu(f)));
            Window.Click("Define Settings");
            Assert.Equal("DefineSettings", Window.Page("DefineSettings"));
            Window.Do((f, button) => RadioJobs.Tab(f, button), tab);
            int from = StandIn.Count;
            // The write ends with each meter stored again (but for the night page, which stores
            // nothing), which the next job's list waits for.
            Window.Do(f => RadioJobs.WatchStored(true));
            try
            {
                Window.Do((f, part) => RadioJobs.Configure(f, part), page);

                UntilPrinted(from, "36383133: " + written, 30);
                UntilPrinted(from, "36383144: " + written, 30);
                Assert.True(page == "NightSettings" || Window.Until(f => RadioJobs.Stored() == "Bar Stage left"));
            }
            finally
            {
                Window.Do(f => RadioJobs.WatchStored(false));
            }
        }

        [Fact]
        public void AnalogOutputIsReadAndWrittenOverTheRadio()
        {
            PickDevice(StageLeft);
            Window.Choose(Sidemenu.MenuItems.AdvancedAnalog);
            Assert.Equal("AnalogOutput", Window.Page("AnalogOutput"));
            // The stand-in's output: 4-20 mA from 30 to 130 dB.
            Window.Until(f => RadioJobs.Numbers(f) == "30 130");
            Assert.Equal("30 130", Window.Do(f => RadioJobs.Numbers(f)));
            int from = StandIn.Count;
            Window.Do(f => RadioJobs.Configure(f));
            UntilPrinted(from, "36383133: analog 0100000003000000000000000000F04100000243");
        }

        [Fact]
        public void PredefinedSettingsGoToTheMeterOverTheRadio()
        {
            PickDevice(Bar);
            Window.Do(f => RadioJobs.QuickSetup(f));
            Assert.Equal("QuickPredefined", Window.Page("QuickPredefined"));
            Assert.True(Window.Until(f => RadioJobs.ChoosePreset(f, "Restaurant")));
            int from = StandIn.Count;
            Window.Do(f => RadioJobs.Configure(f));
            UntilPrinted(from, "36383144: night window", 30);
            Assert.True(StandIn.Printed("36383144: day LED 2"));
        }

        /// <summary>
        /// The e-mail page's account on the mail stand-in and its shortest offline period: a meter
        /// that stays silent for it is mailed.
        /// </summary>
        [Fact]
        public void SilentMeterIsMailedOffline()
        {
            using (var sink = new MailSink())
            {
                Window.ChooseHidden(Sidemenu.MenuItems.Email);
                Assert.Equal("DefineEmailConfiguration", Window.Page("DefineEmailConfiguration"));
                Window.Do(f => PageTests.Find<NumericUpDown>(MainWindowJobs.Page(f), "numOfflinePeriod").Value = 1);
                Window.SaveEmailAccount(sink.Port, "ops@example.org");
                Func<int> mails = () => sink.Mails.Count(m => m.Contains("Subject: Device Bar is not sending measurements"));
                int before = mails();
                StandIn.Command("silent Bar");
                try
                {
                    _fx.Until(() => mails() > before, 150);
                }
                finally
                {
                    StandIn.Command("wake Bar");
                    Window.Do(f => RadioJobs.DefaultEmail());
                }
            }
        }

        [Fact]
        public void AdvertisingMeterIsEnrolledOnTheSiteNet()
        {
            Window.Choose(Sidemenu.MenuItems.WirelessConfig);
            Assert.Equal("DefineWireless", Window.Page("DefineWireless"));
            int from = StandIn.Count;
            Window.Do(f => RadioJobs.Search(f));
            UntilPrinted(from, "reset, channel 112 net 17 address 99");
            StandIn.Command("advertise New meter");

            // The popup lists it with the next free address on the receiver's net; OK enrols it.
            Assert.True(Window.Until(f => RadioJobs.Enrol() == "AlnoTor320 120 5 3", 10000));
            UntilPrinted(from, "31303237: net: channel 120 net 5 address 3");
            UntilPrinted(from, "31303237: name New meter", 20);
            Assert.True(StandIn.Printed("reset, channel 120 net 5 address 99", from));
            // Then the meters are polled again, the new one with them.
            UntilPrinted(from, "31303237: e-mail alarm", 20);
            Assert.True(Window.Until(f => Common.KnownDevices.Exists(d => d.Name == "New meter" && d.WirelessId == 3), 10000));
            Assert.Equal("New meter", Window.Do(f => Common.MeasurementDatabase.GetDevices().Single(d => d.UniqueId == "1").Name));
        }
        /// <summary>
        /// The wireless page, opened through the menu (its first opening), shows the receiver
        /// and its net; Configure moves the receiver to the net entered (and back to the meters').
        /// </summary>
        [Fact]
        public void WirelessPageShowsTheReceiversNetAndMovesItToTheNetEntered()
        {
            Assert.True(Window.Until(f => RadioJobs.AllDevicesMenu(f)));
            Window.Choose(Sidemenu.MenuItems.WirelessConfig);
            Assert.Equal("DefineWireless", Window.Page("DefineWireless"));
            Assert.Equal("Receiver: AlnoTor Receiver (A10KXB7Q) 120 5 99", Window.Do((f, net) => RadioJobs.Net(f, net), ""));
            int from = StandIn.Count;
            try
            {
                Window.Do((f, net) => RadioJobs.Net(f, net), "121 6 98");
                Window.Do((f, title) => MainWindowJobs.Press(f, title), "Configure");
                UntilPrinted(from, "reset, channel 121 net 6 address 98");
                Assert.True(Window.Until(f => Common.KnownDevices.Exists(d => d.UniqueId == "A10KXB7Q" && d.WirelessChannel == 121 && d.WirelessNet == 6 && d.WirelessId == 98)));
            }
            finally
            {
                from = StandIn.Count;
                Window.Do((f, net) => RadioJobs.Net(f, net), "120 5 99");
                Window.Do((f, title) => MainWindowJobs.Press(f, title), "Configure");
                UntilPrinted(from, "reset, channel 120 net 5 address 99");
            }
        }

        /// <summary>About, chosen in the wireless menu: owned by the main window, so above it, with the receiver's line; OK closes it.</summary>
        [Fact]
        public void AboutShowsTheReceiverAboveTheMainWindow()
        {
            Assert.True(Window.Until(f => RadioJobs.AllDevicesMenu(f)));
            Window.Choose(Sidemenu.MenuItems.FileAbout);
            Assert.Equal("True True Wireless receiver: AMB8465-M, serial number A10KXB7Q", Window.Do(f => RadioJobs.About(f)));
            // The side menu goes back to the item before after 500 ms.
            Window.Until(f => false, 1000);
        }

        /// <summary>User manual, chosen in the wireless menu: its address reaches the desktop's opener.</summary>
        [Fact]
        public void UserManualHandsItsAddressToTheDesktopsOpener()
        {
            using (var opener = new DesktopOpener())
            {
                Assert.True(Window.Until(f => RadioJobs.AllDevicesMenu(f)));
                Window.Choose(Sidemenu.MenuItems.UserManual);
                _fx.Until(() => opener.Opened != null);
                Assert.Equal("https://www.alnotor.example/wp-content/uploads/2017/08/AlnoTor3_manual.pdf", opener.Opened);
                // The side menu goes back to the item before after 500 ms.
                Window.Until(f => false, 1000);
            }
        }
    }

    /// <summary>What the radio tests do in the main window's domain.</summary>
    static class RadioJobs
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        /// <summary>The meters of the device list become known, with their names in the database, or are forgotten again with what the radio jobs added.</summary>
        internal static bool Meters(string list, bool known)
        {
            if (known)
            {
                foreach (KnownDevice d in Common.LoadKnownDevices(list))
                {
                    Common.AddKnownDevice(d);
                    Common.MeasurementDatabase.AddDevice(d.Name, int.Parse(d.UniqueId));
                }
                return true;
            }
            foreach (KnownDevice d in Common.KnownDevices.Where(x => x.WirelessDeviceType == WirelessDevices.WirelessType.f868MHz).ToList())
            {
                Common.RemoveKnownDevice(d.UniqueId);
                if (int.TryParse(d.UniqueId, out int id))
                {
                    Common.MeasurementDatabase.RemoveDevice(d.Name, id);
                    Common.MeasurementDatabase.DropAllTables(id);
                }
            }
            Common.MeasurementDatabase.DropAllTables(2);
            return true;
        }

        static readonly HashSet<string> StoredNames = new HashSet<string>();

        /// <summary>Notes the names of the meters stored again from now on, or stops.</summary>
        internal static bool WatchStored(bool on)
        {
            lock (StoredNames)
                StoredNames.Clear();
            Common.OnKnownDeviceUpdated -= NoteStored;
            if (on)
                Common.OnKnownDeviceUpdated += NoteStored;
            return true;
        }

        static void NoteStored(KnownDevice d)
        {
            lock (StoredNames)
                StoredNames.Add(d.Name);
        }

        internal static string Stored()
        {
            lock (StoredNames)
                return string.Join(" ", StoredNames.OrderBy(n => n));
        }

        /// <summary>The receiver's registration popup, when it comes up, is answered with net 5 and OK.</summary>
        internal static bool RegisterReceiverOnNet5(Form1 f)
        {
            var popup = Get<ConfigurationPopup>(f, "_cfgPopup");
            EventHandler answer = null;
            answer = (s, e) =>
            {
                if (!popup.Visible || Get<KnownDevice>(popup, "_selected").Variant != LevelMeter.MountingVariant.WirelessReceiver)
                    return;
                popup.VisibleChanged -= answer;
                popup.BeginInvoke((MethodInvoker)(() =>
                {
                    Get<WirelessConfig>(popup, "wirelessConfig1").Net.Value = 5;
                    Get<Button>(popup, "btnOk").PerformClick();
                }));
            };
            popup.VisibleChanged += answer;
            return true;
        }

        internal static string FirstRow(string id)
        {
            using (var db = new System.Data.SQLite.SQLiteConnection("Data Source=" + Path.Combine(Common.DataDir, "measurements.db")))
            {
                db.Open();
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT LAFmax, LAeq1min FROM Device_" + int.Parse(id) + "_Slow ORDER BY Date LIMIT 1", db))
                using (var row = cmd.ExecuteReader())
                {
                    row.Read();
                    return Math.Round(row.GetDouble(0), 1) + " " + Math.Round(row.GetDouble(1), 1);
                }
            }
        }

        /// <summary>A meter picked, as a click on it in the wireless menu's device list does.</summary>
        internal static bool Pick(string uniqueId)
        {
            typeof(Form1).Assembly.GetType("ElreTec.Model.Gui").GetMethod("RequestDeviceMenu").Invoke(null, new object[] { Common.DeviceFromUniqueId(uniqueId) });
            return true;
        }

        /// <summary>Back to the menu of all meters, as the device menu's "All devices" does; true once it is shown.</summary>
        internal static bool AllDevicesMenu(Form1 f)
        {
            var menu = MainWindowJobs.All(f).OfType<SidemenuWirelessDevice>().Single();
            if (menu.Visible && Common.UserDevice != null)
                menu.GetType().GetMethod("mddDevice_OnMenuDropDownChange", Any).Invoke(menu, new object[] { null, null });
            return !menu.Visible && MainWindowJobs.All(f).OfType<SidemenuMultiple>().Single().Visible;
        }

        /// <summary>The overview's columns on LAeq,1min: each meter's name and the level shown, which is one of the meter's LAeq,1min levels.</summary>
        internal static string Columns(Form1 f)
        {
            var page = (LiveMultiple)MainWindowJobs.Page(f);
            Get<LaeqSlider>(page, "_laeqSlider").SetValue(1, true);
            var levels = new Dictionary<string, string> { { "Foyer", "60.7|62.9" }, { "Main hall", "74.8|79.9|66" } };
            return string.Join(" ", MainWindowJobs.All(page.realtimeMultiple1).OfType<StackedColumn>().Where(c => !(c is AlarmColumn))
                .OrderBy(c => c.Device.MeasPointName)
                .Select(c => c.Device.MeasPointName + " " + (levels[c.Device.MeasPointName].Split('|').Contains(Math.Round(c.CurrentValue, 1).ToString()) ? levels[c.Device.MeasPointName] : c.CurrentValue.ToString())));
        }

        /// <summary>The chart's maximise button: the chart fills a window of its own until pressed again.</summary>
        internal static string FullScreen()
        {
            string shown = "";
            var gui = typeof(Form1).Assembly.GetType("ElreTec.Model.Gui").GetMethod("RequestMaximizeToggle");
            var timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                var window = Application.OpenForms.OfType<FullScreen>().Single();
                shown = window.Visible ? window.Controls[0].GetType().Name : "";
                gui.Invoke(null, null);
            };
            timer.Start();
            gui.Invoke(null, null);
            return shown;
        }

        /// <summary>The overview's statistics: the tab shown and its highest level.</summary>
        internal static string Statistics(Form1 f)
        {
            var peaks = Get<Peaks>(MainWindowJobs.Page(f), "_peaks");
            return Get<Label>(peaks, "lblDevice2").Text + " " + Get<TextBox>(peaks, "txtMax").Text;
        }

        /// <summary>The program's own mail account and offline alarm again.</summary>
        internal static bool DefaultEmail()
        {
            Common.SaveCustomEmailConfig(new Common.EmailConfig { UseDefault = true });
            Common.EmailAlarmSettingsWireless = new Common.AlarmSettingsWireless { OfflinePeriod = 10 };
            return true;
        }

        internal static int ChartPoints(Form1 f)
        {
            return MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<LiveCharts.WinForms.CartesianChart>().Sum(c => c.Series.Sum(s => s.Values == null ? 0 : s.Values.Count));
        }

        /// <summary>Device Info's version, name and location; with text, they are all set to it first.</summary>
        internal static string BoardInfo(Form1 f, string text = null)
        {
            var page = MainWindowJobs.Page(f);
            foreach (string box in text == null ? new string[0] : new[] { "txtVersion", "txtName", "txtDescription" })
                Get<TextBox>(page, box).Text = text;
            return string.Join("|", new[] { "txtVersion", "txtName", "txtDescription" }.Select(x => Get<TextBox>(page, x).Text));
        }

        internal static bool Rename(Form1 f, string name)
        {
            var page = MainWindowJobs.Page(f);
            Get<TextBox>(page, "txtName").Text = name;
            Get<Button>(page, "configButton1").PerformClick();
            return true;
        }

        /// <summary>A tab of Define Settings, through the handler of its button (shown or hidden).</summary>
        internal static bool Tab(Form1 f, string tab)
        {
            var page = MainWindowJobs.Page(f);
            page.GetType().GetMethod("btn_Click", Any).Invoke(page, new object[] { Get<Button>(page, tab), EventArgs.Empty });
            return true;
        }

        /// <summary>Presses the Configure button of the page shown, or of its part of type within.</summary>
        internal static bool Configure(Form1 f, string within = null)
        {
            var page = MainWindowJobs.All(MainWindowJobs.Page(f)).First(c => within == null || c.GetType().Name == within);
            var button = MainWindowJobs.All(page).Where(c => c.Visible && (c is ConfigButton || c.Text == "Configure")).Last();
            MeterPagesTests.Click(button);
            return true;
        }

        internal static string Numbers(Form1 f)
        {
            return string.Join(" ", MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<NumericUpDown>().Select(n => n.Value).OrderBy(n => n).Select(n => n.ToString("0")));
        }

        /// <summary>The device menu's quick setup (its button is not on the menu).</summary>
        internal static bool QuickSetup(Form1 f)
        {
            var menu = MainWindowJobs.All(f).OfType<SidemenuWirelessDevice>().Single();
            menu.GetType().GetMethod("btnQuickSetup_Click", Any).Invoke(menu, new object[] { null, EventArgs.Empty });
            return true;
        }

        internal static bool ChoosePreset(Form1 f, string name)
        {
            var choice = MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<RadioButton>().FirstOrDefault(r => r.Text == name);
            if (choice != null)
                choice.Checked = true;
            return choice != null;
        }

        /// <summary>The wireless page's receiver line, channel, net and address; "channel net address" given are entered first.</summary>
        internal static string Net(Form1 f, string net)
        {
            var page = MainWindowJobs.Page(f);
            var boxes = new[] { "numChannel", "numNet", "numAddress" }.Select(n => PageTests.Find<NumericUpDown>(page, n)).ToArray();
            for (int i = 0; net != "" && i < 3; i++)
                boxes[i].Value = int.Parse(net.Split(' ')[i]);
            return Get<Label>(page, "_receiver").Text + " " + string.Join(" ", boxes.Select(b => b.Value));
        }

        /// <summary>
        /// The About box: whether the main window owns it and the X server stacks it above the
        /// main window, and its last line; then its OK.
        /// </summary>
        internal static string About(Form1 f)
        {
            var about = Application.OpenForms.OfType<About>().Single(a => a.Visible);
            string shown = (about.Owner == f) + " " + Above(about, f) + " " + about.Message.Split('\n').Last();
            ((Button)about.AcceptButton).PerformClick();
            return shown;
        }

        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        static extern IntPtr XOpenDisplay(IntPtr name);
        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        static extern int XCloseDisplay(IntPtr display);
        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        static extern int XFree(IntPtr data);

        /// <summary>Whether the X server stacks the upper form's top-level window above the lower one's.</summary>
        static bool Above(Form upper, Form lower)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            try
            {
                IntPtr root = IntPtr.Zero;
                Func<IntPtr, IntPtr[]> children = w =>
                {
                    XQueryTree(display, w, out root, out IntPtr parent, out IntPtr list, out int count);
                    var all = new IntPtr[count + 1];
                    all[count] = parent;
                    if (count > 0)
                        System.Runtime.InteropServices.Marshal.Copy(list, all, 0, count);
                    XFree(list);
                    return all;
                };
                Func<IntPtr, IntPtr> topLevel = w =>
                {
                    for (IntPtr parent = children(w).Last(); parent != root; parent = children(w).Last())
                        w = parent;
                    return w;
                };
                IntPtr upperWindow = topLevel(upper.Handle), lowerWindow = topLevel(lower.Handle);
                var stack = children(root).ToList();
                return stack.IndexOf(upperWindow) > stack.IndexOf(lowerWindow);
            }
            finally
            {
                XCloseDisplay(display);
            }
        }

        internal static bool Search(Form1 f)
        {
            MeterPagesTests.Click(MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<ConfigButton>().Single(b => b.Name == "btnSearch"));
            return true;
        }

        /// <summary>The enrolment popup's meter (variant, channel, net, address), enrolled with OK once listed.</summary>
        internal static string Enrol()
        {
            var popup = MainWindowJobs.Popup();
            if (popup == null || !popup.Visible)
                return "";
            var meter = Get<KnownDevice>(popup, "_selected");
            var net = Get<WirelessConfig>(popup, "wirelessConfig1");
            string shown = meter.Variant + " " + net.Channel.Value + " " + net.Net.Value + " " + net.Addr.Value;
            Get<Button>(popup, "btnOk").PerformClick();
            return shown;
        }
    }
}
