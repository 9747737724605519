using System;
using System.Collections.Generic;
using System.Data.SQLite;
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
    /// The main window started as Program starts it, with the stand-in meter plugged in from the
    /// start (its own bus; levels every 50 ms, so a leq frame every 3 s).
    /// </summary>
    public sealed class UsbWindowFixture : IDisposable
    {
        public readonly UsbMeterFixture Usb = new UsbMeterFixture(false);
        internal readonly MainWindow Main;

        public UsbWindowFixture()
        {
            // A preset in the program folder, as the update server hands it out; the window lists them as it starts.
            string preset = Directory.CreateDirectory(Common.CommonProgramDir + @"Presets\Restaurant").FullName;
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud", "updates", "Presets", "Restaurant", "config.bin"), Path.Combine(preset, "config.bin"), true);
            // The update and cloud servers on a port of this machine where nothing answers.
            Main = new MainWindow(Usb.Dir, new[] { "UpdateServerUrl=http://127.0.0.1:9/", "CloudApiUrl=http://127.0.0.1:9/" });
            Main.Window.Page("LiveMeasurement");
        }

        public WindowDriver Window
        {
            get { return Main.Window; }
        }

        public void Dispose()
        {
            // The meter leaves no device behind for other tests.
            Window.Do(f =>
            {
                MainWindowJobs.Forget();
                return true;
            });
            Main.Dispose();
            Usb.Dispose();
        }
    }

    /// <summary>
    /// Each job that runs over USB, from the program's start with the stand-in meter plugged in,
    /// through the main window's own handlers and pages (the side menu hides most of their items for
    /// a USB meter: they are run through the handler the item calls).
    /// </summary>
    public class UsbStartTests : IClassFixture<UsbWindowFixture>
    {
        private readonly UsbWindowFixture _fx;

        public UsbStartTests(UsbWindowFixture fx)
        {
            _fx = fx;
        }

        private WindowDriver Window
        {
            get { return _fx.Window; }
        }

        /// <summary>
        /// Waits, with the window running, until the meter holds this line (it saves its state after
        /// each change).
        /// </summary>
        private void UntilHeld(string line)
        {
            Assert.True(Window.Until((f, a) => MainWindowJobs.Holds(a[0], a[1]), new[] { Path.Combine(_fx.Usb.Dir, "now.state"), line }));
        }

        /// <summary>Waits, with the window running, for a line the meter prints from line number from on.</summary>
        private void UntilPrinted(int from, string text)
        {
            for (int i = 0; i < 300 && !_fx.Usb.Printed(text, from); i++)
                Window.Do(f => true);
            Assert.True(_fx.Usb.Printed(text, from), text);
        }

        /// <summary>Device Info, whose Configure writes the name and location to the meter.</summary>
        private void Rename(string nameAndLocation)
        {
            Window.Handle(Sidemenu.MenuItems.DeviceInfo);
            Assert.Equal("BoardInfo", Window.Page("BoardInfo"));
            Assert.True(Window.Until(f => RadioJobs.BoardInfo(f).StartsWith("AlnoTor300 3."), 30000));
            Window.Do((f, text) => MainWindowJobs.Rename(f, text), nameAndLocation);
            UntilHeld("file 1:/name.txt = " + nameAndLocation.Replace("|", @"\r\n"));
        }

        [Fact]
        public void DeviceInfoShowsTheMeterAndRenamesAndLocatesIt()
        {
            Window.Handle(Sidemenu.MenuItems.DeviceInfo);
            Assert.True(Window.Until(f => RadioJobs.BoardInfo(f).EndsWith("|Meter 1|Meeting room"), 30000));
            Rename("Meter 2|Hall 2");
            Rename("Meter 1|Meeting room");
        }

        [Fact]
        public void FirmwareIsUpdatedFromDeviceInfo()
        {
            string file = Path.Combine(_fx.Usb.Dir, "firmware.bin");
            File.WriteAllBytes(file, new byte[] { 0, 0, 3, 2, 0 }.Concat(System.Text.Encoding.ASCII.GetBytes("SE SLM300")).Concat(new byte[200]).ToArray());
            Window.Handle(Sidemenu.MenuItems.DeviceInfo);
            int from = _fx.Usb.Count;
            Window.Do((f, path) => MainWindowJobs.UpdateFirmware(f, path), file);

            Assert.True(Window.Until(f => MainWindowJobs.FirmwareStatus() == "The meter is updated. It restarts with the new firmware.", 60000));
            UntilHeld("firmware = 3.2.0");
            // It reboots with it.
            UntilPrinted(from, "meter: plugged in");
            Assert.True(Window.Until(f => LevelMeter.IsConnected, 30000));
            Window.Do(f => MainWindowJobs.FirmwareStatus(true) == "");
        }

        /// <summary>
        /// The Define Settings tabs of a USB meter (the page shows Wifi/LAN only; the others are run
        /// through their tab's handler): Configure writes the page's settings to the meter.
        /// </summary>
        [Theory]
        [InlineData("btnNoise", "DefineNoiseLevels", "meter: socket 12 write 2 (7 bytes)")]
        [InlineData("btnLight", "LightSettingsSimple", "meter: socket 12 write 2 (")]
        [InlineData("btnNight", "NightSettings", "meter: socket 12 write 2 (7 bytes)")]
        [InlineData("btnDisplay", "DisplayConfig", "meter: socket 12 write 2 (2 bytes)")]
        public void SettingsTabsAreWrittenToTheMeter(string tab, string page, string written)
        {
            Window.Click("Define Settings");
            Assert.Equal("DefineSettings", Window.Page("DefineSettings"));
            Window.Do((f, button) => RadioJobs.Tab(f, button), tab);
            int from = _fx.Usb.Count;
            Window.Do((f, part) => RadioJobs.Configure(f, part), page);
            UntilPrinted(from, written);
        }

        /// <summary>Wifi/LAN writes 1:/connect.bin; then the Modbus tab writes its part of what it read back.</summary>
        [Fact]
        public void WifiAndModbusAreWrittenToConnectBin()
        {
            SettingsTabsAreWrittenToTheMeter("btnWifi", "DefineConnectivity", "meter: socket 15 write 18");
            UntilHeld("file 1:/connect.bin = ");
            Window.Do(f => RadioJobs.Tab(f, "btnModbus"));
            Assert.True(Window.Until(f => MainWindowJobs.Field<ModbusConfig>(MainWindowJobs.All(f).OfType<DefineModbus>().Single(), "_modbusConfig").Config.Location != null));
            int from = _fx.Usb.Count;
            Window.Do(f => RadioJobs.Configure(f, "DefineModbus"));
            UntilPrinted(from, "meter: socket 15 write 18");
        }

        /// <summary>The meter's own pages of the side menu (hidden for a USB meter): shown, then Configure writes to the meter.</summary>
        [Theory]
        [InlineData(Sidemenu.MenuItems.AdvancedAnalog, "AnalogOutput", "meter: socket 14 write 2")]
        [InlineData(Sidemenu.MenuItems.AdvancedMicophone, "Microphone", "meter: socket 12 write 6")]
        [InlineData(Sidemenu.MenuItems.DeviceLog, "Logging", "meter: socket 12 write 2 (2 bytes)")]
        public void MeterPagesAreWrittenToTheMeter(Sidemenu.MenuItems item, string page, string written)
        {
            Window.Handle(item);
            Assert.Equal(page, Window.Page(page));
            int from = _fx.Usb.Count;
            Window.Do(f => RadioJobs.Configure(f));
            UntilPrinted(from, written);
        }

        /// <summary>Factory Setting, confirmed: the meter's drive is erased and it reboots, to be registered anew.</summary>
        [Fact]
        public void FactoryResetErasesTheMeterWhichComesBackUnknown()
        {
            int from = _fx.Usb.Count;
            Window.Answering(f => MainWindowJobs.Handle(f, Sidemenu.MenuItems.FactoryConfig), "Yes");
            UntilPrinted(from, "meter: unplugged");
            UntilPrinted(from, "meter: plugged in");
            Assert.DoesNotContain("file 1:/", _fx.Usb.HeldState());
            Assert.True(Window.Until(f => MainWindowJobs.Popup() != null && MainWindowJobs.Popup().Visible, 30000));
            Assert.True(Window.Until(f => MainWindowJobs.Status(f) == "OK", 30000));
            Window.Do(f =>
            {
                MainWindowJobs.Field<Button>(MainWindowJobs.Popup(), "btnClose").PerformClick();
                return true;
            });
            Rename("Meter 1|Meeting room");
        }

        /// <summary>The production test page (no menu item shows it): results folder, start, LEDs confirmed, the report saved there.</summary>
        [Fact]
        public void ProductionTestSavesItsReport()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fx.Usb.Dir, "reports")).FullName;
            Window.Handle(Sidemenu.MenuItems.ProdTester);
            Assert.Equal("Tester", Window.Page("Tester"));
            // The meter is plugged in, yet Start waits for the folder.
            Assert.False(Window.Do(f => MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<ConfigButton>().Single(b => b.Title == "Start Test").Enabled));
            Window.Answering(f => MainWindowJobs.Press(f, "Select Results Folder"), folder);
            Window.Do(f => MainWindowJobs.Press(f, "Start Test"));
            // The meter has not passed before (no test_passed file): no error.
            Assert.True(Window.Until(f => MainWindowJobs.Status(f) == "OK"));
            Assert.True(Window.Until(f => MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<TextBox>().Single().Text.Contains("Check the LEDs")));
            Window.Do(f => MainWindowJobs.Press(f, "Leds OK"));
            UntilHeld("file 1:/result.txt = ");
            // A folder gone meanwhile: the report is not saved, which the window says, and it can be got again.
            Directory.Delete(folder);
            Window.Do(f => MainWindowJobs.Press(f, "Get Test Report"));
            Assert.True(Window.Until(f => MainWindowJobs.Status(f) == "Error saving test report"));
            Assert.True(Window.Do(f => MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<ConfigButton>().Single(b => b.Title == "Get Test Report").Enabled));
            Directory.CreateDirectory(folder);
            Window.Do(f => MainWindowJobs.Press(f, "Get Test Report"));
            Assert.True(Window.Until((f, dir) => Directory.GetFiles(dir).Length == 1, folder));
            Assert.Contains("Test passed", File.ReadAllText(Directory.GetFiles(folder).Single()));
        }

        /// <summary>The meter's own copy to a USB stick, and its failure, as the window's status line shows them.</summary>
        [Fact]
        public void UsbStickCopyShowsItsProgressAndItsError()
        {
            _fx.Usb.Command("usbcopy");
            Assert.True(Window.Until(f => MainWindowJobs.Status(f) == "Copying log to USB flash drive..."));
            Assert.True(Window.Until(f => MainWindowJobs.Status(f) == "OK"));
            _fx.Usb.Command("usberror");
            Assert.True(Window.Until(f => MainWindowJobs.Status(f) == "Error using USB flash drive"));
        }

        /// <summary>Export settings to USB: config.bin in the folder chosen, with the meter's light limits.</summary>
        [Fact]
        public void SettingsAreExportedToConfigBin()
        {
            string folder = Directory.CreateDirectory(Path.Combine(_fx.Usb.Dir, "stick")).FullName;
            Window.Click("Define Settings");
            Assert.Equal("DefineSettings", Window.Page("DefineSettings"));
            Window.Do(f => RadioJobs.Tab(f, "btnExport"));
            Window.Answering(f => RadioJobs.Configure(f, "ExportToUsb"), folder);

            var saved = new QuickPredefined.PredefinedData();
            saved.InitFromBytes(File.ReadAllBytes(Path.Combine(folder, "config.bin")));
            Assert.Contains(string.Format("led.day.red = {0} {1} ", saved.PreLedConfigRed.LowLevel, saved.PreLedConfigRed.HighLevel), _fx.Usb.HeldState());
        }

        /// <summary>The quick setup page lists the presets of the program folder; the one chosen is written to the meter.</summary>
        [Fact]
        public void PredefinedSettingsAreWrittenToTheMeter()
        {
            Window.Handle(Sidemenu.MenuItems.QuickPredefined);
            Assert.Equal("QuickPredefined", Window.Page("QuickPredefined"));
            Assert.True(Window.Until(f => MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<RadioButton>().Any(r => r.Text == "Restaurant"), 30000));
            Window.Do(f =>
            {
                MainWindowJobs.All(MainWindowJobs.Page(f)).OfType<RadioButton>().Single(r => r.Text == "Restaurant").Checked = true;
                return RadioJobs.Configure(f);
            });
            // The preset's red light starts at 85 dB.
            UntilHeld("led.day.red = 85 140 ");
            Assert.True(Window.Until(f => MainWindowJobs.Status(f) == "OK"));
        }

        [Fact]
        public void MeterPresentAtTheStartIsReadAndShownLive()
        {
            Window.Handle(Sidemenu.MenuItems.FileLive);
            Assert.True(Window.Until(f => MainWindowJobs.Header(f) == "Meter 1, Meeting room" && MainWindowJobs.Value(f, "LAF") != "--.-"));

            Window.Click("Define Settings");
            Assert.Equal("DefineSettings", Window.Page("DefineSettings"));
            Assert.True(Window.Until(f => MainWindowJobs.Labels(f).Contains("Meter 1, Meeting room")));
            Assert.Equal("", Window.Errors());
        }

        [Fact]
        public void UnknownMeterIsRegisteredInTheConfigurationPopup()
        {
            // Forgotten, then plugged in again: the popup comes up with the meter's name and location.
            Window.Do(f => MainWindowJobs.Forget());
            string id = Window.Do(f => LevelMeter.Id);
            _fx.Usb.Command("unplug");
            Assert.True(Window.Until(f => !LevelMeter.IsConnected));
            // Unplugged unknown, it leaves the popup's pending list.
            Assert.True(Window.Until((f, i) => !MainWindowJobs.Field<List<KnownDevice>>(MainWindowJobs.Popup(), "_devices").Exists(d => d.UniqueId == i), id));
            _fx.Usb.Command("plug");
            Assert.True(Window.Until(f => MainWindowJobs.Popup() != null && MainWindowJobs.Popup().Visible
                && MainWindowJobs.Field<TextBox>(MainWindowJobs.Popup(), "txtLocation").Text == "Meeting room", 30000));
            // Dongle, then Cloud: the connectivity settings are shown; PC for the registration.
            Assert.True(Window.Do(f =>
            {
                var type = MainWindowJobs.Field<ConnectionType>(MainWindowJobs.Popup(), "connectionType1");
                ViewControlTests.Raise(MainWindowJobs.Field<Button>(type, "btnDongle"), "OnClick", EventArgs.Empty);
                ViewControlTests.Raise(MainWindowJobs.Field<Button>(type, "btnCloud"), "OnClick", EventArgs.Empty);
                var broker = MainWindowJobs.Field<ConnectivityConfig>(MainWindowJobs.Popup(), "_connectConfig");
                bool shown = broker.Parent == MainWindowJobs.Field<Control>(MainWindowJobs.Popup(), "noFlickerTableLayout1") && broker.Visible;
                ViewControlTests.Raise(MainWindowJobs.Field<Button>(type, "btnPC"), "OnClick", EventArgs.Empty);
                return shown;
            }));

            Window.Do(f =>
            {
                MainWindowJobs.Field<TextBox>(MainWindowJobs.Popup(), "txtLocation").Text = "Lab";
                MainWindowJobs.Field<Button>(MainWindowJobs.Popup(), "btnOk").PerformClick();
                return true;
            });

            UntilHeld(@"file 1:/name.txt = Meter 1\r\nLab");
            Assert.True(Window.Until(f => !MainWindowJobs.Popup().Visible));
            Assert.Equal("Meter 1 Lab", Window.Do(f => string.Join(" ", Common.KnownDevices.Where(d => d.UniqueId == LevelMeter.Id).Select(d => d.Name + " " + d.MeasPointName))));
            Assert.Equal("Meter 1", Window.Do(f => Common.MeasurementDatabase.GetDevices().Single(d => d.UniqueId == LevelMeter.Id).Name));
            Rename("Meter 1|Meeting room");
        }

        [Fact]
        public void MinuteRowsOfTheMeterAreStored()
        {
            // Not registered: its table is made with its first row.
            Window.Do(f => MainWindowJobs.Forget());
            Assert.True(Window.Until(f => MainWindowJobs.Rows(LevelMeter.Id) > 0, 30000));
        }
    }

    /// <summary>What the tests do in the main window's domain.</summary>
    static class MainWindowJobs
    {
        /// <summary>Device Info's Configure with "name|location".</summary>
        internal static bool Rename(Form1 f, string nameAndLocation)
        {
            var page = Page(f);
            Field<TextBox>(page, "txtName").Text = nameAndLocation.Split('|')[0];
            Field<TextBox>(page, "txtDescription").Text = nameAndLocation.Split('|')[1];
            Field<Button>(page, "configButton1").PerformClick();
            return true;
        }

        /// <summary>Device Info's firmware update window with this file chosen, and its Update pressed.</summary>
        internal static bool UpdateFirmware(Form1 f, string file)
        {
            Field<Button>(Page(f), "configButton2").PerformClick();
            var window = Application.OpenForms.OfType<FirmwareUpdate>().Single();
            window.GetType().GetMethod("LoadFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { file });
            All(window).OfType<Button>().Single(b => b.Text == "Update").PerformClick();
            return true;
        }

        /// <summary>The firmware update window's status; with close, the window is closed.</summary>
        internal static string FirmwareStatus(bool close = false)
        {
            var window = Application.OpenForms.OfType<FirmwareUpdate>().SingleOrDefault();
            if (window != null && close)
                window.Close();
            return window == null || close ? "" : Field<Label>(window, "_status").Text;
        }

        /// <summary>The side-menu item run through the main window's menu handler, as the item does.</summary>
        internal static bool Handle(Form1 f, Sidemenu.MenuItems item)
        {
            typeof(Form1).GetMethod("sidemenu1_OnMenuClicked", Any).Invoke(f, new object[] { item, null });
            return true;
        }

        /// <summary>Presses the button of the page shown that has this title.</summary>
        internal static bool Press(Form1 f, string title)
        {
            MeterPagesTests.Click(All(Page(f)).OfType<ConfigButton>().Single(b => b.Title == title));
            return true;
        }

        /// <summary>The window's status line.</summary>
        internal static string Status(Form1 f)
        {
            return Field<Label>(f, "lblCmdDesc").Text;
        }

        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        internal static ConfigurationPopup Popup()
        {
            return Application.OpenForms.OfType<ConfigurationPopup>().FirstOrDefault();
        }

        /// <summary>The page beside the side menu.</summary>
        internal static Control Page(Form1 f)
        {
            var cell = f.Controls.OfType<NoFlickerTableLayout>().Single().GetControlFromPosition(1, 1);
            return cell.Controls.Count > 0 ? cell.Controls[0] : null;
        }

        internal static IEnumerable<Control> All(Control root)
        {
            return new[] { root }.Concat(root.Controls.Cast<Control>().SelectMany(All));
        }

        internal static List<string> Labels(Form1 f)
        {
            return All(Page(f)).OfType<Label>().Select(l => l.Text).ToList();
        }

        internal static string Header(Form1 f)
        {
            return All(Page(f)).OfType<Label>().First().Text;
        }

        /// <summary>The value shown beside a live page's check box.</summary>
        internal static string Value(Form1 f, string measurement)
        {
            Control box = All(Page(f)).OfType<CheckBox>().First(c => c.Text == measurement);
            return box.Parent.Controls[box.Parent.Controls.IndexOf(box) + 1].Text;
        }

        /// <summary>The meter leaves the known devices and the database.</summary>
        internal static bool Forget()
        {
            Common.RemoveKnownDevice(LevelMeter.Id);
            if (int.TryParse(LevelMeter.Id, out int id))
                Common.MeasurementDatabase.RemoveDevice("Meter 1", id);
            return true;
        }

        internal static bool Holds(string state, string line)
        {
            try
            {
                return File.ReadAllText(state).Contains(line);
            }
            catch (IOException)
            {
                return false;
            }
        }

        internal static long Rows(string id)
        {
            try
            {
                using (var db = new SQLiteConnection("Data Source=" + Path.Combine(Common.DataDir, "measurements.db")))
                {
                    db.Open();
                    using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM Device_" + int.Parse(id) + "_Slow", db))
                    {
                        return (long)cmd.ExecuteScalar();
                    }
                }
            }
            catch (SQLiteException)
            {
                return 0;
            }
        }
    }

    public sealed partial class WindowDriver
    {
        /// <summary>
        /// Runs an action on the window in its domain and hands back its answer. The action crosses
        /// the domain by value: a lambda that captures nothing.
        /// </summary>
        public T Do<T>(Func<Form1, T> action)
        {
            T answer = action(_form);
            Wait(() => false, 100);
            return answer;
        }

        public T Do<TArg, T>(Func<Form1, TArg, T> action, TArg arg)
        {
            T answer = action(_form, arg);
            Wait(() => false, 100);
            return answer;
        }

        /// <summary>
        /// Runs an action on the window, answering the dialogs it opens in turn as a user does: a
        /// message box gets the button of the next answer pressed, a folder dialog gets the next
        /// answer as the folder chosen and OK pressed.
        /// </summary>
        public void Answering(Func<Form1, bool> action, params string[] answers)
        {
            var left = new Queue<string>(answers);
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(d => d.Visible && d.Modal);
                if (dialog == null || left.Count == 0)
                    return;
                string answer = left.Dequeue();
                // Mono's folder dialog is a form whose owner is the FolderBrowserDialog.
                var folders = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) as FolderBrowserDialog;
                if (folders != null)
                {
                    folders.SelectedPath = answer;
                    answer = "OK";
                }
                All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
            };
            timer.Start();
            try
            {
                action(_form);
                Wait(() => left.Count == 0, 30000);
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>Whether the condition on the window came true within the time, the window running.</summary>
        public bool Until(Func<Form1, bool> condition, int ms = 10000)
        {
            Wait(() => condition(_form), ms);
            return condition(_form);
        }

        public bool Until<TArg>(Func<Form1, TArg, bool> condition, TArg arg, int ms = 10000)
        {
            Wait(() => condition(_form, arg), ms);
            return condition(_form, arg);
        }
    }
}
