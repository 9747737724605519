/*
 * Runs the meter program as a child process on a bus folder of its own, then drives the program's
 * USB classes against it. The fixture starts the process, collects its printed lines and waits for
 * its device file. Unless told not to, it then wires USBProtocol, LevelMeter and Sockets together
 * and waits until the model reports a connection. One fixture serves every test in the class, so
 * what a test changes stays for the next. Tests observe the meter three ways: model events, the
 * printed lines, and the state file it saves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ElreTec.Controller.UsbProtocol;
using ElreTec.Controller.UsbSockets;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The stand-in meter (stubs/meter) with its example state, plugged into a bus folder of its own,
    /// and the program's USB classes joined as the main window joins them.
    /// </summary>
    public sealed class UsbMeterFixture : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "usbmeter-" + Guid.NewGuid().ToString("N"));
        public readonly Process Meter;
        public readonly USBProtocol Protocol;
        private readonly List<string> _printed = new List<string>();
        public readonly Sockets Sockets;

        public UsbMeterFixture() : this(true)
        {
        }

        /// <param name="host">whether the tests' own USB classes connect to it (not where a main window is its host)</param>
        internal UsbMeterFixture(bool host)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs parent folders from the binaries folder until one holds
            // stubs/meter/example.state.
            while (!File.Exists(Path.Combine(root, "stubs", "meter", "example.state")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            string examples = Path.Combine(root, "stubs", "meter");
            Directory.CreateDirectory(Dir);
            // Set before the process starts so the child inherits the bus folder in its
            // environment.
            Environment.SetEnvironmentVariable("USB_STANDIN_DIR", Dir);
            Meter = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --state \"{1}\" --levels \"{2}\" --save \"{3}\" --interval 50",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "meter.exe"), Path.Combine(examples, "example.state"),
                Path.Combine(examples, "example-levels.csv"), Path.Combine(Dir, "now.state")))
            {
                // Shell execution must be off for standard input and output to be redirected.
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // The handler runs on a pool thread, hence the lock; Data is null at end of stream and
            // is stored as an empty line.
            Meter.OutputDataReceived += (sender, e) => { lock (_printed) _printed.Add(e.Data ?? ""); };
            Meter.BeginOutputReadLine();
            // The meter is only usable once its device file appears in the bus folder.
            Until(() => File.Exists(Path.Combine(Dir, "meter.dev")));
            // Without a host, Protocol and Sockets stay null, which Dispose allows for.
            if (!host)
                return;

            // As Form1: the protocol with the meter's ids, its status into LevelMeter, the sockets,
            // then the handle registered and the connection opened.
            Protocol = new USBProtocol(0x0C17, 0x0901);
            // Subscribed before the connection opens so the first status change already reaches
            // LevelMeter.
            Protocol.evUsbStatus += LevelMeter.SetConnectionState;
            Sockets = new Sockets(Protocol);
            Protocol.RegisterHandle(IntPtr.Zero);
            Protocol.OpenUsbConnection();
            // Construction fails through the assertion if no connection is reported within about
            // 10 seconds.
            Until(() => LevelMeter.IsConnected);
        }

        /// <summary>The lines the meter printed so far.</summary>
        public int Count
        {
            // Taken before a step, this index lets Printed search only the lines printed after it.
            get { lock (_printed) return _printed.Count; }
        }

        /// <summary>Whether the meter printed a line holding text from line number from on.</summary>
        public bool Printed(string text, int from)
        {
            lock (_printed)
                return _printed.Skip(from).Any(l => l.Contains(text));
        }

        public void Command(string line)
        {
            Meter.StandardInput.WriteLine(line);
            // Flushed so the command reaches the meter at once rather than sitting in the buffer.
            Meter.StandardInput.Flush();
        }

        public string HeldState()
        {
            // The meter rewrites this file, named by its --save argument, with the state it holds.
            return File.ReadAllText(Path.Combine(Dir, "now.state"));
        }

        public static void Until(Func<bool> condition)
        {
            // Polls up to 200 times at 50 ms, about 10 seconds, then asserts one final check so a
            // late success still passes.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        public void Dispose()
        {
            // The protocol is closed before the meter so it does not talk to a finished process.
            Protocol?.Close();
            // Closing standard input ends the meter's input; it is killed if it has not exited
            // after 5 seconds.
            Meter.StandardInput.Close();
            if (!Meter.WaitForExit(5000))
            {
                Meter.Kill();
            }
            // Deletes the bus folder recursively, state file included.
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// xUnit builds one UsbMeterFixture for all tests here, so a test that unplugs the meter must
    /// plug it back in.
    /// </summary>
    public class UsbMeterTests : IClassFixture<UsbMeterFixture>
    {
        private readonly UsbMeterFixture _usb;

        public UsbMeterTests(UsbMeterFixture usb)
        {
            _usb = usb;
        }

        [Fact]
        public void DetectedMeterHandsItsWholeConfigurationToTheModel()
        {
            var leds = new Dictionary<string, Common.LedConfig>();
            string name = null, location = null;
            byte? log = null, display = null;
            float calibration = 0;
            AnalogOutput.Config? analog = null;
            // Day and night handlers write into one dictionary under prefixed keys, so the six
            // expected entries span both events.
            LevelMeter.dLedConfiguration day = (led, c) => leds["day " + led] = c;
            LevelMeter.dLedConfiguration night = (led, c) => leds["night " + led] = c;
            LevelMeter.dStringCallback onName = n => name = n, onLocation = l => location = l;
            LevelMeter.dLogConfiguration onLog = c => log = c.LogBitfield;
            LevelMeter.dDisplayConfiguration onDisplay = o => display = o;
            LevelMeter.dMicrophoneConfiguration onMic = (c, t, lot) => calibration = c;
            AnalogOutput.ConfigChange onAnalog = c => analog = c;
            LevelMeter.OnLedConfiguration += day;
            LevelMeter.OnLedConfiguration2 += night;
            LevelMeter.OnNameOnlyConfiguration += onName;
            LevelMeter.OnLocationOnlyConfiguration += onLocation;
            LevelMeter.OnLogConfiguration += onLog;
            LevelMeter.OnDisplayConfiguration += onDisplay;
            LevelMeter.OnMicrophoneConfiguration += onMic;
            AnalogOutput.OnConfigChange += onAnalog;
            // The events are static, so every handler is removed in finally to keep it from firing
            // during later tests.
            try
            {
                _usb.Sockets.RefreshModelWorker();
            }
            finally
            {
                LevelMeter.OnLedConfiguration -= day;
                LevelMeter.OnLedConfiguration2 -= night;
                LevelMeter.OnNameOnlyConfiguration -= onName;
                LevelMeter.OnLocationOnlyConfiguration -= onLocation;
                LevelMeter.OnLogConfiguration -= onLog;
                LevelMeter.OnDisplayConfiguration -= onDisplay;
                LevelMeter.OnMicrophoneConfiguration -= onMic;
                AnalogOutput.OnConfigChange -= onAnalog;
            }

            Assert.True(LevelMeter.IsConnected);
            Assert.Equal(LevelMeter.MountingVariant.AlnoTor300, LevelMeter.CurrentVariant);
            Assert.Equal("3.1.7", LevelMeter.FwVersion);
            Assert.Equal((0x120034 ^ 0x560078 ^ 0x9A00BC).ToString(), LevelMeter.Id);
            Assert.Equal("1.2.0", UsbDevice.FwVersion);
            Assert.Equal("120034-560078-9A00BD", UsbDevice.Id);
            Assert.Equal("Meter 1", name);
            Assert.Equal("Meeting room", location);
            Assert.Equal(6, leds.Count);
            Assert.Equal(65f, leds["day Green"].HighLevel);
            Assert.Equal(1, leds["day Red"].Flashing);
            Assert.Equal(30, leds["night Red"].Intensity);
            Assert.Equal((byte)2, log);
            Assert.Equal((byte)0, display);
            Assert.Equal(-26f, calibration);
            Assert.Equal(120f, analog.Value.maximumDB);

            // A request returns only once its answer has reached the model.
            LevelMeter.dStringCallback slow = l => { Thread.Sleep(300); location = l; };
            // Reset so the final assertion can only pass if the slow handler has already run.
            location = null;
            LevelMeter.OnLocationOnlyConfiguration += slow;
            // The handler sleeps 300 ms; had the request returned before the answer reached the
            // model, location would still be null.
            try { _usb.Sockets.SocketMeter.RequestLocation(); }
            finally { LevelMeter.OnLocationOnlyConfiguration -= slow; }
            Assert.Equal("Meeting room", location);
        }

        [Fact]
        public void SettingsWrittenToTheMeterAreHeldAndReadBack()
        {
            var written = new Common.LedConfig { LowLevel = 61, HighLevel = 71, DelayBeforeActivation = 3000, Intensity = 80, NoiseMeasurement = Common.Measurement.slowdBA };
            Common.LedConfig read = new Common.LedConfig();
            DateTime nightStart = DateTime.MinValue;
            bool top = true;
            LevelMeter.dLedConfiguration onLed = (led, c) => read = c;
            LevelMeter.dNightConfiguration onNight = (start, end, t, b) => { nightStart = start; top = t; };
            LevelMeter.OnLedConfiguration += onLed;
            LevelMeter.OnNightConfiguration += onNight;
            try
            {
                _usb.Sockets.SocketMeter.WriteLedConfig(Common.LED.Yellow, written);
                // The third argument, false, is what onNight receives as t and the test later
                // checks as top.
                _usb.Sockets.SocketMeter.WriteNightConfig(new DateTime(2020, 1, 1, 23, 30, 0), new DateTime(2020, 1, 1, 6, 0, 0), false, true);
                // Reading back after writing shows the meter held the values rather than the
                // client merely remembering them.
                _usb.Sockets.SocketMeter.RequestLedConfig(Common.LED.Yellow);
                _usb.Sockets.SocketMeter.RequestNightConfig();
            }
            finally
            {
                LevelMeter.OnLedConfiguration -= onLed;
                LevelMeter.OnNightConfiguration -= onNight;
            }

            Assert.Equal(written, read);
            Assert.Equal(new TimeSpan(23, 30, 0), nightStart.TimeOfDay);
            Assert.False(top);
            Assert.Contains("led.day.yellow = 61 71 3000 0 2 80 0 0 0", _usb.HeldState());
        }

        [Fact]
        public void FileWrittenToTheMeterIsReadBackWhole()
        {
            // Each byte is i * 7 truncated to a byte, so i = 40 gives 280, stored as 24; the
            // pattern repeats and mismatches show up.
            byte[] connect = Enumerable.Range(0, 718).Select(i => (byte)(i * 7)).ToArray();
            bool? wrote = null;
            byte[] read = null;
            _usb.Sockets.SocketFile.WriteAsync("1:/connect.bin", connect, p => { }, ok => wrote = ok);
            UsbMeterFixture.Until(() => wrote.HasValue);
            // A null result becomes an empty array so a failed read still ends the wait and then
            // fails the comparison.
            _usb.Sockets.SocketFile.ReaderAsync("1:/connect.bin", p => { }, (ok, data) => read = data ?? new byte[0]);
            UsbMeterFixture.Until(() => read != null);

            Assert.True(wrote);
            Assert.Equal(connect, read);
        }

        [Fact]
        public void ReadingAFileTheMeterLacksEndsInFailure()
        {
            bool? success = null;
            // The wait ends on the completion callback, so success ends up holding its result
            // whatever that is.
            _usb.Sockets.SocketFile.ReaderAsync("1:/missing.txt", p => { }, (ok, data) => success = ok);
            UsbMeterFixture.Until(() => success.HasValue);

            Assert.False(success);
        }

        [Fact]
        public void RemovedMeterIsReportedItsRequestsTimeOutAndItComesBack()
        {
            // The command goes to the meter's standard input and makes it leave the bus.
            _usb.Command("unplug");
            UsbMeterFixture.Until(() => !LevelMeter.IsConnected);

            // With the meter gone, a request throws once no answer comes, instead of returning.
            var e = Assert.Throws<ProtExceptions>(() => _usb.Sockets.SocketMeter.RequestRms());
            Assert.Equal("No answer from device", e.Message);
            // A file written to the removed meter is not reported as written.
            bool? wrote = null;
            _usb.Sockets.SocketFile.WriteAsync("1:/name.txt", new byte[60], p => { }, ok => wrote = ok);
            // Allows up to 20 seconds, longer than Until's roughly 10, for the write to report its
            // outcome.
            Assert.True(SpinWait.SpinUntil(() => wrote.HasValue, 20000));
            Assert.False(wrote);

            // Plugged back in so the tests after this one in the shared fixture find a connected
            // meter.
            _usb.Command("plug");
            UsbMeterFixture.Until(() => LevelMeter.IsConnected);
            // Completes only if the reconnected meter answers; otherwise it throws and the test
            // fails.
            _usb.Sockets.SocketMeter.RequestVersion();
        }
    }
}
