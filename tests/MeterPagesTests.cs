/*
 * Drives WinForms settings pages without showing them: controls are found by walking the control
 * tree, values are set on them, and the page's ConfigButton is clicked through its protected
 * OnClick. The test then polls until the meter's state holds the expected line. MeterPagesTests
 * shares one UsbMeterFixture across its tests, so meter state carries over and tests write the
 * state they start from. MeterPagesRadioTests builds a ReceiverStandIn and a WirelessSocket for
 * each test and registers a receiver and two meters. It checks the lines the ReceiverStandIn
 * reports and the devices kept in Common.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The meter settings pages against the stand-in USB meter, joined to the program's sockets as
    /// the main window joins them: what a page writes is what the meter holds, and what the meter
    /// holds comes back into a page.
    /// </summary>
    public class MeterPagesTests : IClassFixture<UsbMeterFixture>
    {
        /// <summary>
        /// xUnit creates one fixture for the class and passes it to every test instance, so the
        /// meter's settings persist between tests.
        /// </summary>
        private readonly UsbMeterFixture _usb;

        public MeterPagesTests(UsbMeterFixture usb)
        {
            _usb = usb;
        }

        /// <summary>
        /// Depth-first: a matching control is yielded before its descendants, in Controls order;
        /// tests rely on that order when they index boxes[0] and boxes[1].
        /// </summary>
        internal static IEnumerable<T> Find<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t)
                {
                    yield return t;
                }
                foreach (T inner in Find<T>(c))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>The field in the row of a settings page that has this label.</summary>
        internal static T Field<T>(Control page, string label) where T : Control
        {
            // First throws when no label has exactly this text; the label must sit directly in a
            // TableLayoutPanel with its field in column 1 of the same row, or the cast fails.
            Label l = Find<Label>(page).First(x => x.Text == label);
            TableLayoutPanel rows = (TableLayoutPanel)l.Parent;
            return (T)rows.GetControlFromPosition(1, rows.GetRow(l));
        }

        internal static void Click(Control c)
        {
            // Passes the name of the protected OnClick handler to ViewControlTests.Raise, so the
            // click runs without the control being shown.
            ViewControlTests.Raise(c, "OnClick", EventArgs.Empty);
        }

        private static void Configure(Control page)
        {
            // Single throws unless the page holds exactly one ConfigButton.
            Click(Find<ConfigButton>(page).Single());
        }

        private void UntilHeld(string line)
        {
            // Until keeps polling the fixture's HeldState text until it contains the line as a
            // substring.
            UsbMeterFixture.Until(() => _usb.HeldState().Contains(line));
        }

        [Fact]
        public void DisplayOptionIsWrittenToTheMeterAndReadBackIntoAnotherPage()
        {
            var page = new DisplayConfig();
            page.meterSocket(_usb.Sockets.SocketMeter);
            var boxes = Find<SEcheckBox>(page).ToList();
            boxes[0].Checked = false;
            boxes[1].Checked = true;
            // With the first box cleared and the second set, the raw config holds only ShowSmiley,
            // which the meter is then expected to report as display = 2.
            Assert.Equal(new[] { DisplayConfig.ShowSmiley }, page.GetRawConfig());

            Configure(page);
            UntilHeld("display = 2");

            var again = new DisplayConfig();
            again.meterSocket(_usb.Sockets.SocketMeter);
            var shown = Find<SEcheckBox>(again).ToList();
            // Checking the first box on purpose means the wait below only succeeds after
            // RefreshSettings has overwritten it with the meter's value.
            shown[0].Checked = true;
            again.RefreshSettings();
            UsbMeterFixture.Until(() => !shown[0].Checked && shown[1].Checked);
        }

        [Fact]
        public void LogBitsAreSetAndTheMetersOtherBitsKept()
        {
            // Writing 0x81 (bits 0 and 7) straight to the meter sets a known start, whatever
            // earlier tests left.
            _usb.Sockets.SocketMeter.WriteLogConfig(new Common.LogConfig { LogBitfield = 0x81 });
            var page = new Logging();
            page.Socket(_usb.Sockets.SocketMeter);
            var boxes = Find<SEcheckBox>(page).ToList();
            page.RefreshSettings();
            // After the refresh, box 0 reflects bit 0 (set) and box 1 reflects bit 1 (clear).
            UsbMeterFixture.Until(() => boxes[0].Checked && !boxes[1].Checked);

            boxes[0].Checked = false;
            boxes[1].Checked = true;
            // 0x81 with bit 0 cleared and bit 1 set gives 0x82, with bit 7 from the meter kept;
            // 0x82 is 130, the value awaited next.
            Assert.Equal(new byte[] { 0x82 }, page.GetRawConfig());
            Configure(page);
            UntilHeld("log = 130");
        }

        [Fact]
        public void OfficeLightsAreReadAsBandsAndWrittenBackFromTheSliders()
        {
            var page = new LightSettingsFenlario();
            page.meterSocket(_usb.Sockets.SocketMeter);
            page.RefreshSettings();
            // Each raw LED config is a run of 24-byte blocks, and index i takes block i; block 2
            // is the red one awaited below.
            Func<byte[], int, Common.LedConfig> led = (raw, i) => LevelMeter.LedConfigInitFromBytes(raw.Skip(24 * i).Take(24).ToArray());
            // The example meter: ears (day LEDs) yellow from 65, red from 75; line (night LEDs) 55 and 65.
            UsbMeterFixture.Until(() => led(page.GetRawConfig(), 2).LowLevel == 75 && led(page.GetRawConfig2(), 2).LowLevel == 65);
            // The first day block spans 0 to 65, the lower edge of yellow.
            Assert.Equal((0f, 65f), (led(page.GetRawConfig(), 0).LowLevel, led(page.GetRawConfig(), 0).HighLevel));
            Assert.Equal((55f, 65f), (led(page.GetRawConfig2(), 1).LowLevel, led(page.GetRawConfig2(), 1).HighLevel));
            // The first byte is hour 22 OR'd with 0xC0 and the fourth byte is 6, matching the
            // night line checked at the end.
            Assert.Equal(new byte[] { 0xC0 | 22, 0, 0, 6, 0, 0 }, page.GetNightInterval());

            // Moves the first slider to green 0–60, yellow 60–72 and red from 72, which the meter
            // then reports as red 72 to 120.
            Find<LimitSlider>(page).First().SetLimits(0, 60, 72);
            Find<SEcheckBox>(page).Single().Checked = false;
            Configure(page);
            // The wait is only on the red line; the other day lines and the unchanged night lines
            // are then checked in one snapshot.
            UntilHeld("led.day.red = 72 120");
            string held = _usb.HeldState();
            Assert.Contains("led.day.green = 0 60 ", held);
            Assert.Contains("led.day.yellow = 60 72 ", held);
            Assert.Contains("led.night.yellow = 55 65 ", held);
            Assert.Contains("night = 22:00:00 06:00:00" + Environment.NewLine, held);
        }

        [Fact]
        public void WifiSettingsAreWrittenToConnectBinKeepingItsModbusPart()
        {
            // The Modbus fields are seeded so the test can check that saving an SSID change
            // rewrites connect.bin without losing them.
            var stored = new Common.ConnectivityConfig
            {
                Wifi = true, SSID = "Office", MAC = new byte[6], HostName = "meter1", Password = new byte[0], Dhcp = true,
                Ip = new byte[4], Sub = new byte[4], Gw = new byte[4], SiteId = "site1", Url = "", User = "", Pass = "", APN = "", Location = "",
                Modbus_Use = true, Modbus_HostIp = new byte[] { 10, 0, 0, 9 }, Modbus_Port = 502, Modbus_UnitId = 7
            };
            bool? wrote = null;
            // Completion is reported through the last callback; wrote stays null until then, so
            // the wait is for true.
            _usb.Sockets.SocketFile.WriteAsync("1:/connect.bin", new Common.ConnectivityConfigTarget(stored).GetBytes(), p => { }, ok => wrote = ok);
            UsbMeterFixture.Until(() => wrote == true);

            var page = new DefineConnectivity();
            page.fileSocket(_usb.Sockets.SocketFile);
            page.RefreshSettings();
            var ssid = (TextBox)page.Controls.Find("txtSSID", true).Single();
            UsbMeterFixture.Until(() => ssid.Text == "Office");
            ssid.Text = "Lab";
            Configure(page);

            // Each poll re-reads connect.bin, because the page's write may not have landed yet; a
            // read that returns no data counts as an empty file.
            UsbMeterFixture.Until(() =>
            {
                byte[] read = null;
                _usb.Sockets.SocketFile.ReaderAsync("1:/connect.bin", p => { }, (ok, data) => read = data ?? new byte[0]);
                UsbMeterFixture.Until(() => read != null);
                var target = new Common.ConnectivityConfig(new Common.ConnectivityConfigTarget(read));
                return target.SSID == "Lab" && target.Modbus_Port == 502 && target.Modbus_UnitId == 7 && target.Modbus_Use;
            });
        }

        [Fact]
        public void CalibrationIsWrittenAndTheTestSignalsRmsShown()
        {
            var page = new Microphone();
            page.SetSocket(_usb.Sockets.SocketMeter);
            Field<NumericUpDown>(page, "Calibration (dB):").Value = -30.5M;
            Configure(page);
            UntilHeld("calibration = -30.5");

            Field<NumericUpDown>(page, "Test signal amplitude (V):").Value = 0.8M;
            var signal = Find<Button>(page).Single(b => b.Text == "Start test signal");
            var rms = Field<Label>(page, "Measured RMS (V):");
            Click(signal);
            try
            {
                // A sine of amplitude 0.8 V has an RMS of 0.8 / √2.
                UsbMeterFixture.Until(() => float.TryParse(rms.Text, out float v) && Math.Abs(v - 0.8 / Math.Sqrt(2)) < 0.01);
            }
            finally
            {
                // Clicked again in finally, so the test signal is switched off even when the wait
                // times out.
                Click(signal);
            }
        }

        [Fact]
        public void FirmwareFileIsOfferedOnlyWithAVersionAndIsWrittenToTheMeter()
        {
            string file = Path.GetTempFileName();
            // The file has bytes 1, 2, 3 followed by the ASCII text at offset 100. The form shows
            // this as version 1.2.3 with that text, while the all-zero file written first leaves
            // Update disabled.
            byte[] firmware = new byte[300];
            new byte[] { 1, 2, 3 }.Concat(Encoding.ASCII.GetBytes("SE meter")).ToArray().CopyTo(firmware, 100);
            var form = new FirmwareUpdate();
            form.fileSocket(_usb.Sockets.SocketFile);
            form.meterSocket(_usb.Sockets.SocketMeter);
            // LoadFile is private and is invoked by reflection with the temporary path.
            MethodInfo load = typeof(FirmwareUpdate).GetMethod("LoadFile", BindingFlags.NonPublic | BindingFlags.Instance);
            var update = Find<Button>(form).Single(b => b.Text == "Update");
            try
            {
                File.WriteAllBytes(file, new byte[300]);
                load.Invoke(form, new object[] { file });
                Assert.False(update.Enabled);

                File.WriteAllBytes(file, firmware);
                load.Invoke(form, new object[] { file });
                Assert.True(update.Enabled);
                Assert.Contains(Find<Label>(form), l => l.Text == "Version 1.2.3 (SE meter)");

                Click(update);
                // The held state lists a file line for FirmwareUpdate.MeterPath once the write
                // reaches the meter.
                UntilHeld("file " + FirmwareUpdate.MeterPath + " = ");
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LivePageShowsTheStreamedLevelsAndTheMeterComingAndGoing()
        {
            var page = new LiveMeasurement(true);
            page.MeterSocket(_usb.Sockets.SocketMeter);
            Label header = Find<Label>(page).First();
            Control laf = Find<CheckBox>(page).First(c => c.Text == "LAF");
            // The value label is the control right after the LAF checkbox in the same parent.
            Label lafValue = (Label)laf.Parent.Controls[laf.Parent.Controls.IndexOf(laf) + 1];
            // A value that parses in the current culture shows that a streamed level has arrived.
            UsbMeterFixture.Until(() => float.TryParse(lafValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out _));

            // After the unplug command, the header asks for a meter and the value falls back to
            // "--.-"; after plug, the header shows the meter's name and location again.
            _usb.Command("unplug");
            UsbMeterFixture.Until(() => header.Text.StartsWith("(Please attach") && lafValue.Text == "--.-");
            _usb.Command("plug");
            UsbMeterFixture.Until(() => header.Text == "Meter 1, Meeting room");
        }

        [Fact]
        public void ExportAsksTheMainWindowToSaveTheSettings()
        {
            var page = new ExportToUsb();
            var asked = new List<Sidemenu.MenuItems>();
            page.OnMenuClicked += (menu, data) => asked.Add(menu);
            Configure(page);
            // The export page writes nothing itself; its ConfigButton raises exactly one
            // OnMenuClicked with FileSaveConfig.
            Assert.Equal(Sidemenu.MenuItems.FileSaveConfig, Assert.Single(asked));
        }
    }

    /// <summary>
    /// The settings pages that also work over the radio, against the receiver stand-in and its
    /// example meters "Stage left" (address 1) and "Bar" (address 2) on channel 120, net 5.
    /// </summary>
    public class MeterPagesRadioTests : IDisposable
    {
        private readonly ReceiverStandIn _standIn = new ReceiverStandIn();
        private readonly WirelessSocket _socket = new WirelessSocket();
        /// <summary>
        /// Channel 120, net 5 and id 99 match the SetupOwnNet call in the constructor.
        /// </summary>
        private readonly KnownDevice _receiver = new KnownDevice { UniqueId = "A10KXB7Q", Name = "Receiver", Variant = LevelMeter.MountingVariant.WirelessReceiver, WirelessChannel = 120, WirelessNet = 5, WirelessId = 99, WirelessDeviceType = WirelessDevices.WirelessType.f868MHz };
        private readonly List<KnownDevice> _meters = new List<KnownDevice>
        {
            new KnownDevice { UniqueId = "2C0041-3436510B-36383133", Name = "Stage left", WirelessChannel = 120, WirelessNet = 5, WirelessId = 1, WirelessDeviceType = WirelessDevices.WirelessType.f868MHz },
            new KnownDevice { UniqueId = "2C0041-3436510B-36383144", Name = "Bar", WirelessChannel = 120, WirelessNet = 5, WirelessId = 2, WirelessDeviceType = WirelessDevices.WirelessType.f868MHz },
        };

        public MeterPagesRadioTests()
        {
            Common.AddKnownDevice(_receiver);
            _meters.ForEach(Common.AddKnownDevice);
            // Single requires the Amber protocol to find exactly one device; Wait blocks until the
            // device is opened and the own net is set up.
            WirelessDevices.Receiver = _socket.AmberProtocol.GetAmberDevices().Single();
            _socket.OpenDevice("A10KXB7Q").Wait();
            _socket.SetupOwnNet(120, 5, 99).Wait();
        }

        /// <summary>
        /// Undoes the constructor's setup in reverse order, ending with the known devices it
        /// registered.
        /// </summary>
        public void Dispose()
        {
            WirelessDevices.F868MhzConnected = false;
            _socket.AmberProtocol.Close();
            _standIn.Dispose();
            WirelessDevices.Receiver = null;
            _meters.ForEach(m => Common.RemoveKnownDevice(m.UniqueId));
            Common.RemoveKnownDevice(_receiver.UniqueId);
        }

        private T Page<T>(T page) where T : SettingsPage
        {
            page.WirelessSocket = _socket;
            page.SelectedDevices = new List<KnownDevice>(_meters);
            WirelessDevices.F868MhzConnected = true;
            return page;
        }

        [Fact]
        public void LocationGoesToEachSelectedMeterButANameOnlyToASingleOne()
        {
            var page = Page(new DefineLocation());
            var name = MeterPagesTests.Field<TextBox>(page, "Name:");
            // With two meters selected the name field is disabled, since a name goes to a single
            // meter only.
            Assert.False(name.Enabled);
            MeterPagesTests.Field<TextBox>(page, "Location:").Text = "Hall 3";
            MeterPagesTests.Click(MeterPagesTests.Find<ConfigButton>(page).Single());
            _standIn.WaitFor(_meters[0].UniqueId + ": location Hall 3");
            _standIn.WaitFor(_meters[1].UniqueId + ": location Hall 3");

            // Once a single meter is selected, the typed name is sent to it and kept in Common,
            // while the other meter keeps the location from the first save.
            page.SelectedDevices = new List<KnownDevice> { _meters[1] };
            name.Text = "Tap room";
            MeterPagesTests.Click(MeterPagesTests.Find<ConfigButton>(page).Single());
            _standIn.WaitFor(_meters[1].UniqueId + ": name Tap room");
            // The kept device is updated asynchronously, so the check polls for up to five
            // seconds.
            Assert.True(SpinWait.SpinUntil(() => Common.DeviceFromUniqueId(_meters[1].UniqueId)?.Name == "Tap room", 5000));
            Assert.Equal("Hall 3", Common.DeviceFromUniqueId(_meters[0].UniqueId).MeasPointName);
        }

        [Fact]
        public void AlarmIsKeptForEachSelectedMeterAndSentToIt()
        {
            var page = Page(new DefineAlarms());
            MeterPagesTests.Field<NumericUpDown>(page, "Alarm level (dB):").Value = 90;
            MeterPagesTests.Field<NumericUpDown>(page, "Above the level for (seconds):").Value = 5;
            MeterPagesTests.Field<TextBox>(page, "Send e-mail to:").Text = "ops@site.example; night@site.example";
            MeterPagesTests.Click(MeterPagesTests.Find<ConfigButton>(page).Single());

            foreach (KnownDevice m in _meters)
            {
                // The 5 seconds set on the page arrive as 5000 ms.
                _standIn.WaitFor(m.UniqueId + ": e-mail alarm 90 dB, 5000 ms, measurement 1");
            }
            KnownDevice kept = null;
            Assert.True(SpinWait.SpinUntil(() => (kept = Common.DeviceFromUniqueId(_meters[1].UniqueId))?.AlarmThreshold == 90, 5000));
            Assert.Equal((90f, 5000f), (kept.AlarmThreshold, kept.AlarmDelay));
            // The semicolon-separated text is kept as two separate addresses.
            Assert.Equal(new[] { "ops@site.example", "night@site.example" }, kept.AlarmEmail);
        }
    }
}
