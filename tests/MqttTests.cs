/*
 * Starts a mosquitto broker as a shared fixture and runs the program's MQTT client (Se3Mqtt)
 * against it. The fixture plays meter payloads through a shell script and listens on topics with
 * mosquitto_sub. Each MQTT test registers handlers on the program's static events and checks what
 * they receive, what lands in the database and what the client publishes back. The last tests feed
 * the same example payload files straight to the parsers. Known devices, database tables, handlers
 * and the site id file are static, shared state, so each test removes what it added in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ElreTec.Controller.Mqtt;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Debian's mosquitto on a free loopback port; meters are played with stubs/MqttMeter/play.sh
    /// and its example payload files.
    /// </summary>
    public sealed class Mosquitto : IDisposable
    {
        /// <summary>
        /// Resolved four levels up from the test binaries' folder. Play runs play.sh from this
        /// folder, and the parser tests read the example payload files from it.
        /// </summary>
        public static readonly string MeterFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/MqttMeter"));
        private readonly Process _process;

        public int Port { get; }

        public Mosquitto()
        {
            // Port 0 makes the OS pick a free loopback port; the listener is stopped again so that
            // mosquitto can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _process = Process.Start(new ProcessStartInfo("/usr/sbin/mosquitto", "-p " + Port) { UseShellExecute = false, RedirectStandardError = true });
            // Polls up to 50 times at 100 ms, about 5 s, until the broker accepts connections. If
            // it never does, the constructor still returns and the tests fail when they try to
            // connect.
            for (int i = 0; i < 50 && !Accepts(Port); i++)
                Thread.Sleep(100);
        }

        /// <summary>Whether a server listens on this port of this machine.</summary>
        internal static bool Accepts(int port)
        {
            // A refused connection raises SocketException and gives false; the probe connection is
            // closed at once, so nothing stays open.
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs play.sh with the site, the meter id and the subject as arguments, and passes the
        /// broker port in the PORT environment variable. The call blocks until the script exits, so
        /// messages arrive in the order of the calls; the test fails if the script runs longer than
        /// 30 s.
        /// </summary>
        public void Play(string site, int id, string subject)
        {
            var start = new ProcessStartInfo("bash", $"\"{MeterFolder}/play.sh\" {site} {id} {subject}") { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = Port.ToString();
            using (var play = Process.Start(start))
                Assert.True(play.WaitForExit(30000), "play.sh " + subject);
        }

        /// <summary>
        /// Waits for one message on the topic and prints its payload in hex.
        /// </summary>
        public Process Subscribe(string topic)
        {
            // -C 1 exits after one message, -W 10 gives up after 10 s, and -F %x prints the
            // payload as hex, which the caller reads from standard output.
            var sub = Process.Start(new ProcessStartInfo("mosquitto_sub", $"-p {Port} -t {topic} -C 1 -W 10 -F %x")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Gives mosquitto_sub time to subscribe before the caller goes on and makes the
            // program publish.
            Thread.Sleep(300);
            return sub;
        }

        /// <summary>
        /// xUnit shares one fixture instance across all tests of a class and disposes it after the
        /// last one, so the broker lives exactly that long.
        /// </summary>
        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
        }
    }

    /// <summary>
    /// The MQTT jobs through Se3Mqtt and the program's own handlers against a real broker, and the
    /// payload parsers they rest on.
    /// </summary>
    public class MqttTests : IClassFixture<Mosquitto>
    {
        private readonly Mosquitto _broker;

        public MqttTests(Mosquitto broker)
        {
            _broker = broker;
            // The program reads the refresh interval once through a settings reload, which drops
            // the tests' data folder: read it here, then set the folder again.
            _ = Common.WirelessRefreshRateSecs;
            ProgramFolders.UseTestDataFolder();
        }

        static byte[] Payload(string file)
        {
            return File.ReadAllBytes(Path.Combine(Mosquitto.MeterFolder, file));
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms, about 10 s, and then asserts once more. A condition
        /// first met on the last check passes; one never met fails the test.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        // The meter the tests make known, and one that is not.
        const int Known = 9107, Unknown = 9108;

        /// <summary>
        /// Connects Se3Mqtt to the site on the test broker with meter Known known, runs the test,
        /// and disconnects.
        /// </summary>
        void WithSite(string site, Action<Se3Mqtt> test)
        {
            // The meter is made known before connecting, so its messages are accepted from the
            // first one. The finally block disconnects and removes the device, its rows and its
            // tables even when the test throws, so the next test starts without them.
            Common.AddKnownDevice(new KnownDevice { Name = "MQTT meter", UniqueId = Known.ToString() });
            var mqtt = new Se3Mqtt();
            try
            {
                mqtt.Connect(site, "localhost", null, null, _broker.Port);
                WaitFor(() => WirelessDevices.MqttConnected);
                test(mqtt);
            }
            finally
            {
                mqtt.Disconnect();
                Common.RemoveKnownDevice(Known.ToString());
                Common.MeasurementDatabase.RemoveDevice("MQTT meter", Known);
                Common.MeasurementDatabase.DropAllTables(Known);
            }
        }

        [Fact]
        public void SiteDeliversAKnownMetersDeviceLevelsAndHighResRecordsGetsTheIntervalAndDisconnects()
        {
            // Handlers run on the client's thread, so both lists are only touched under their
            // locks.
            var levels = new List<(int id, Common.MeasurementFromWirelessV2 meas)>();
            var records = new List<(int id, Common.HighResRecordV2 record)>();
            WirelessDevices.MeasurementReceived onLevels = (id, meas, rssi) => { lock (levels) levels.Add((id, meas)); };
            Common.NewHighRes onRecord = (id, record) => { lock (records) records.Add((id, record)); };
            WirelessDevices.OnMeasurementReceived += onLevels;
            Common.OnNewHighResRecord += onRecord;
            // Subscribed before connecting, so the interval the client publishes for the known
            // meter on connect is not missed.
            var interval = _broker.Subscribe($"se3/live/{Known}/res");
            try
            {
                WithSite("live", mqtt =>
                {
                    // The 868 MHz link going down leaves the MQTT link up.
                    WirelessDevices.F868MhzConnected = false;
                    Assert.True(WirelessDevices.MqttConnected && WirelessDevices.AnyWirelessConnected);
                    // The unknown meter plays first; levels.Single below then shows that its
                    // levels never reach the handler.
                    _broker.Play("live", Unknown, "ns_v4");
                    _broker.Play("live", Known, "device");
                    _broker.Play("live", Known, "ns_v4");
                    _broker.Play("live", Known, "highres_v4");
                    WaitFor(() => levels.Count > 0 && records.Count > 0);
                    // A short pause lets any late or duplicate message arrive, so the Single calls
                    // below also catch a second delivery.
                    Thread.Sleep(300);

                    var (id, meas) = levels.Single();
                    Assert.Equal(Known, id);
                    Assert.Equal((72.3f, 68.0f), (meas.LAFmax, meas.LCeq60min));
                    Assert.InRange(meas.MeasurementTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
                    var record = records.Single().record;
                    Assert.Equal(10, record.LCeq1s.Count);
                    Assert.Equal(75.9f, record.LCeq1s[9]);

                    interval.WaitForExit();
                    // The expected text is the setting's bytes in hex. For example, an int of 10
                    // on a little-endian machine gives 0a000000, which is what mosquitto_sub
                    // prints for the same bytes.
                    Assert.Equal(BitConverter.ToString(BitConverter.GetBytes(Common.WirelessRefreshRateSecs)).Replace("-", "").ToLower(),
                        interval.StandardOutput.ReadToEnd().Trim());
                    var device = Common.DeviceFromUniqueId(Known.ToString());
                    // The device message played earlier sets the meter's wireless type, its
                    // measuring point and its firmware name.
                    Assert.Equal((WirelessDevices.WirelessType.Mqtt, "Workshop", "Meter 7"), (device.WirelessDeviceType, device.MeasPointName, device.FwVersions[0].Name));
                });
                // Disconnect was called in WithSite's finally block; the flag goes down
                // asynchronously.
                WaitFor(() => !WirelessDevices.MqttConnected);
            }
            finally
            {
                WirelessDevices.OnMeasurementReceived -= onLevels;
                Common.OnNewHighResRecord -= onRecord;
            }
        }

        [Fact]
        public void NewSiteIdReconnectsToThatSiteAlone()
        {
            // The site id file is saved and put back afterwards, because the test changes the site
            // id.
            string file = Common.CommonProgramDir + "SiteId.txt";
            string saved = File.Exists(file) ? File.ReadAllText(file) : null;
            int count = 0;
            // Counted with Interlocked, since the handler runs on the client's thread.
            WirelessDevices.MeasurementReceived onLevels = (id, meas, rssi) => { if (id == Known) Interlocked.Increment(ref count); };
            WirelessDevices.OnMeasurementReceived += onLevels;
            try
            {
                WithSite("old", mqtt =>
                {
                    Common.SiteId = "new";
                    // Setting Common.SiteId makes the client reconnect; the pause after this wait
                    // lets the new subscription settle before playing.
                    WaitFor(() => WirelessDevices.MqttConnected);
                    Thread.Sleep(300);
                    _broker.Play("old", Known, "ns_v4");
                    _broker.Play("new", Known, "ns_v4");
                    WaitFor(() => count > 0);
                    Thread.Sleep(500);
                    // Exactly one level arrives, and it is the one played on the new site. The old
                    // site is no longer subscribed.
                    Assert.Equal(1, count);
                });
            }
            finally
            {
                WirelessDevices.OnMeasurementReceived -= onLevels;
                if (saved == null)
                    File.Delete(file);
                else
                    File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void CacheTopicOfAKnownMeterIsStoredInTheDatabase()
        {
            var db = Common.MeasurementDatabase;
            // Tables are dropped first, so only rows from this run are loaded.
            db.DropAllTables(Known);
            var records = new List<Common.HighResRecordV2>();
            Common.NewHighRes onRecord = (id, record) => { lock (records) records.Add(record); };
            Common.OnCachedHighResRecord += onRecord;
            try
            {
                WithSite("stored", mqtt =>
                {
                    _broker.Play("stored", Unknown, "cache");
                    _broker.Play("stored", Known, "cache");
                    var v2Time = new DateTime(2024, 5, 1, 11, 0, 0);
                    // The v4 cache record's time is read as UTC and converted to local time, while
                    // the v2 record's time is local as given. Both fall on the same date, so one
                    // day's query returns both rows.
                    var v4Time = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc).ToLocalTime();
                    WaitFor(() => records.Count > 0);
                    Thread.Sleep(300);

                    var device = new Library.KnownLibraryDevice { UniqueId = Known.ToString(), Name = "MQTT meter", MeasPointName = "" };
                    var loaded = db.LoadMeasurements(new List<Library.KnownLibraryDevice> { device }, v2Time.Date, v2Time.Date.AddDays(1),
                        TimeSpan.Zero, new TimeSpan(23, 59, 59), new List<Common.Measurement> { Common.Measurement.leq60min, Common.Measurement.lceq60min });
                    var laeq60 = loaded.Single().MeasurementsFromType(Common.Measurement.leq60min);
                    var lceq60 = loaded.Single().MeasurementsFromType(Common.Measurement.lceq60min);
                    Assert.Equal(new[] { v2Time, v4Time }.Select(t => t.ToOADate()).OrderBy(x => x), laeq60.Xvalues.Take(laeq60.Count));
                    Assert.Equal(new[] { 57.9, 57.9 }, laeq60.Yvalues.Take(2).Select(y => Math.Round(y, 1)));
                    // The index picks whichever of the two sorted rows is the v4 one; only that
                    // row is checked for an LCeq 60 min of 68.0.
                    Assert.Equal(68.0, lceq60.Yvalues[laeq60.Xvalues[0] == v4Time.ToOADate() ? 0 : 1], 3);
                    Assert.Equal(10, records.Single().LCeq1s.Count);
                    // The unknown meter's cache message left no dates in the database.
                    Assert.Empty(db.GetAvailableDates(Unknown));
                });
            }
            finally
            {
                Common.OnCachedHighResRecord -= onRecord;
            }
        }

        [Fact]
        public void LevelPayloadsOfEachTopicVersionAndLength()
        {
            var ns = new Common.MeasurementFromWirelessV2();
            ns.InitFromBytesV1(Payload("ns.bin"));
            Assert.Equal((new DateTime(2024, 5, 1, 12, 0, 0), 72.3f, 57.9f, (byte)4, (byte)5),
                (ns.MeasurementTime, ns.LAFmax, ns.LAeq60min, ns.LCpeakAbove120, ns.EmailAlarmCounter));
            ns = new Common.MeasurementFromWirelessV2();
            // A payload cut to 24 bytes still yields the fields inside those bytes; the email
            // alarm counter beyond them stays 0.
            ns.InitFromBytesV1(Payload("ns.bin").Take(24).ToArray());
            Assert.Equal((57.9f, (byte)4, (byte)0), (ns.LAeq60min, ns.LCpeakAbove120, ns.EmailAlarmCounter));

            var nsFloat = new Common.MeasurementFromWirelessV2();
            nsFloat.InitFromBytesV1(Payload("ns-float.bin"));
            Assert.Equal((72.3f, 98.7f, 57.9f, (byte)1, (byte)5),
                (nsFloat.LAFmax, nsFloat.LCpeak, nsFloat.LAeq60min, nsFloat.LCpeakAbove105, nsFloat.EmailAlarmCounter));

            var v2 = new Common.MeasurementFromWirelessV2();
            v2.InitFromBytes(Payload("ns_v2.bin"));
            Assert.Equal((80.1f, 78.5f, 57.9f, (byte)4, (byte)5), (v2.LCFmax, v2.LCSmax, v2.LAeq60min, v2.LCpeakAbove120, v2.EmailAlarmCounter));
            v2 = new Common.MeasurementFromWirelessV2();
            // The same holds for v2 cut to 30 bytes: the LCpeak count is read and the alarm
            // counter stays 0.
            v2.InitFromBytes(Payload("ns_v2.bin").Take(30).ToArray());
            Assert.Equal(((byte)4, (byte)0), (v2.LCpeakAbove120, v2.EmailAlarmCounter));

            var v3 = new Common.MeasurementFromWirelessV2();
            v3.InitFromBytesV3(Payload("ns_v3.bin"));
            var v4 = new Common.MeasurementFromWirelessV2();
            // The V4 parser is given the v3 file: every level matches, and only the time differs,
            // read as UTC and converted to local time instead of taken as local.
            v4.InitFromBytesV4(Payload("ns_v3.bin"));
            foreach (var m in new[] { v3, v4 })
            {
                Assert.Equal((76.0f, 59.0f, 57.9f, 70.0f, 68.0f, (byte)4, (byte)5),
                    (m.LCeq1sMax, m.LAeq10min, m.LAeq60min, m.LCeq1min, m.LCeq60min, m.LCpeakAbove120, m.EmailAlarmCounter));
            }
            Assert.Equal(new DateTime(2024, 5, 1, 12, 0, 0), v3.MeasurementTime);
            Assert.Equal(new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc).ToLocalTime(), v4.MeasurementTime);
        }

        [Fact]
        public void HighResPayloadsOfEachTopicVersion()
        {
            var v1 = new Common.HighResRecordV2();
            Assert.True(v1.InitFromBytesV1(Payload("highres.bin")));
            // The v1 record leaves LCS at 0.
            Assert.Equal((10, 70.9f, 90.9f, 0f), (v1.LAFmax.Count, v1.LAFmax[9], v1.LCpeakMax[9], v1.LCS[9]));

            var v2 = new Common.HighResRecordV2();
            Assert.True(v2.InitFromBytes(Payload("highres_v2.bin")));
            // The v2 record carries no LCeq 1 s values.
            Assert.Equal((10, 66.9f, 78.9f, 0), (v2.LAeq1s.Count, v2.LAeq1s[9], v2.LCS[9], v2.LCeq1s.Count));

            var v3 = new Common.HighResRecordV2();
            Assert.True(v3.InitFromBytesV3(Payload("highres_v3.bin")));
            var v4 = new Common.HighResRecordV2();
            // As with the levels, the V4 parser reads the v3 file and differs only in the start
            // time, which it takes as UTC.
            Assert.True(v4.InitFromBytesV4(Payload("highres_v3.bin")));
            foreach (var r in new[] { v3, v4 })
                Assert.Equal((10, 10, 78.9f, 75.9f), (r.LAFmax.Count, r.LCeq1s.Count, r.LCS[9], r.LCeq1s[9]));
            Assert.Equal(new DateTime(2024, 5, 1, 12, 0, 0), v3.StartTime);
            Assert.Equal(new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc).ToLocalTime(), v4.StartTime);
        }

        /// <summary>
        /// One device message in four forms: JSON, plain text, key and value text with unquoted
        /// values, and binary.
        /// </summary>
        [Fact]
        public void DeviceMessageAsJsonGatewayTextOrBinary()
        {
            var json = new WirelessDevices.GatewayDevice(Payload("device.json"));
            Assert.Equal(("Meter 7", "Workshop"), (json.DeviceVersion.Name, json.DeviceVersion.Location));

            var text = new WirelessDevices.GatewayDevice(Encoding.ASCII.GetBytes("Bridge 1.2.3 device 4.5.6 name Meter7"));
            // In "1.2.3" the third number is the build, so 3 for the gateway and 6 for the device.
            Assert.Equal(("Bridge", 3, "Meter7", 6), (text.GatewayVersion.Name, (int)text.GatewayVersion.Build, text.DeviceVersion.Name, (int)text.DeviceVersion.Build));

            var quoted = new WirelessDevices.GatewayDevice(Encoding.ASCII.GetBytes("{\"Bridge\":1.2.3,\"Device\":4.5.6,\"Name\":Meter7}"));
            Assert.Equal(("Bridge", 1, 4, "Meter7"), (quoted.GatewayVersion.Name, (int)quoted.GatewayVersion.Major, (int)quoted.DeviceVersion.Major, quoted.DeviceVersion.Name));

            // Binary layout: six version bytes (gateway major, minor, build, then device major,
            // minor, build), three ints as the device id, then "-" and the name. Build is byte 3
            // for the gateway and byte 6 for the device, and Id[1] is the second int, 22.
            var raw = new byte[] { 1, 2, 3, 4, 5, 6 }.Concat(BitConverter.GetBytes(11)).Concat(BitConverter.GetBytes(22))
                .Concat(BitConverter.GetBytes(33)).Concat(Encoding.ASCII.GetBytes("-Meter7")).ToArray();
            var binary = new WirelessDevices.GatewayDevice(raw);
            Assert.Equal((3, 6, 22, "Meter7"), ((int)binary.GatewayVersion.Build, (int)binary.DeviceVersion.Build, binary.DeviceVersion.Id[1], binary.DeviceVersion.Name));
            // 18 bytes is the six version bytes plus the three ints with no name part, and the
            // constructor throws ArgumentException.
            Assert.Throws<ArgumentException>(() => new WirelessDevices.GatewayDevice(raw.Take(18).ToArray()));
        }
    }
}
