using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The radio jobs through WirelessSocket, against the receiver stand-in and its example meters
    /// "Stage left" (address 1) and "Bar" (address 2) on channel 120, net 5. Each test starts with
    /// the receiver known, opened and on that net, as the program does when it arrives.
    /// </summary>
    public class WirelessTests : IDisposable
    {
        /// <summary>
        /// Unique id of "Stage left". It appears in the lines WaitFor expects, and Id converts it
        /// for requests that must carry it.
        /// </summary>
        private const string StageLeft = "2C0041-3436510B-36383133";
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets a fresh
        /// ReceiverStandIn and socket, which Dispose tears down.
        /// </summary>
        private readonly ReceiverStandIn _standIn = new ReceiverStandIn();
        private readonly WirelessSocket _socket = new WirelessSocket();
        /// <summary>
        /// The receiver sits at address 99 and the two meters at addresses 1 and 2. The meters'
        /// alarm settings are what the polling test expects to see sent.
        /// </summary>
        private readonly List<KnownDevice> _known = new List<KnownDevice>
        {
            new KnownDevice { UniqueId = "A10KXB7Q", Name = "Receiver", Variant = LevelMeter.MountingVariant.WirelessReceiver, WirelessChannel = 120, WirelessNet = 5, WirelessId = 99, WirelessDeviceType = WirelessDevices.WirelessType.f868MHz },
            new KnownDevice { UniqueId = StageLeft, Name = "Stage left", WirelessChannel = 120, WirelessNet = 5, WirelessId = 1, WirelessDeviceType = WirelessDevices.WirelessType.f868MHz, AlarmThreshold = 80, AlarmDelay = 30000, AlarmMeasurement = Common.Measurement.leq1min },
            new KnownDevice { UniqueId = "2C0041-3436510B-36383144", Name = "Bar", WirelessChannel = 120, WirelessNet = 5, WirelessId = 2, WirelessDeviceType = WirelessDevices.WirelessType.f868MHz, AlarmThreshold = 85, AlarmDelay = 60000, AlarmMeasurement = Common.Measurement.leq15min },
        };
        /// <summary>
        /// Keyed by wireless address, keeping only the latest value. The event handler writes here
        /// while the test thread polls.
        /// </summary>
        private readonly ConcurrentDictionary<int, Common.MeasurementFromWirelessV2> _measurements = new ConcurrentDictionary<int, Common.MeasurementFromWirelessV2>();
        private readonly ConcurrentDictionary<int, int> _rssi = new ConcurrentDictionary<int, int>();

        public WirelessTests()
        {
            // Dispose removes exactly these entries, matched by the list's Contains, so other
            // entries in the shared list are kept.
            Common.KnownDevices.AddRange(_known);
            // Single throws unless exactly one Amber device is found.
            WirelessDevices.Receiver = _socket.AmberProtocol.GetAmberDevices().Single();
            WirelessDevices.OnMeasurementReceived += Measured;
            // Blocking on both tasks means every test starts with the receiver opened and on the
            // site net.
            _socket.OpenDevice("A10KXB7Q").Wait();
            _socket.SetupOwnNet(120, 5, 99).Wait();
        }

        public void Dispose()
        {
            // Unsubscribing comes before polling stops, so no measurement handler runs during
            // teardown.
            WirelessDevices.OnMeasurementReceived -= Measured;
            _socket.StopGettingMeasurements();
            _socket.AmberProtocol.Close();
            _standIn.Dispose();
            WirelessDevices.Receiver = null;
            Common.KnownDevices.RemoveAll(_known.Contains);
        }

        private void Measured(int id, Common.MeasurementFromWirelessV2 meas, int rssi)
        {
            // A later measurement from the same address replaces the earlier one.
            _measurements[id] = meas;
            _rssi[id] = rssi;
        }

        /// <summary>
        /// Converts a unique-id string into the uint[] form that request methods take.
        /// </summary>
        private static uint[] Id(string uniqueId)
        {
            return Common.SimpleFwVersion.IdFromString(uniqueId);
        }

        [Fact]
        public void ReceiverIsFoundAndItsNetSetUp()
        {
            // TrySetResult keeps a second arrival from throwing, and only the first device is
            // checked.
            var arrived = new TaskCompletionSource<AmberProtocol.AmberDevice>();
            var finder = new WirelessSocket();
            finder.OnDeviceArrived += d => arrived.TrySetResult(d);
            finder.StartFindDevices();

            Assert.True(arrived.Task.Wait(5000));
            Assert.Equal(("A10KXB7Q", _standIn.Port), (arrived.Task.Result.SerialNumber, arrived.Task.Result.ComPort));
            // Finding the receiver also resets it and sets it on channel 120, net 5, address 99.
            _standIn.WaitFor("reset, channel 120 net 5 address 99");
        }

        [Fact]
        public void PollingSendsTheAlarmSettingsAndReceivesEachMetersMeasurement()
        {
            // Starting one second early allows for a measurement stamped slightly before this line
            // runs.
            DateTime start = DateTime.Now.AddSeconds(-1);
            Assert.True(_socket.StartGettingMeasurements());

            // Polling must first send each meter's alarm threshold and delay from the known
            // devices. Bar's line names only the last part of its id.
            _standIn.WaitFor(StageLeft + ": e-mail alarm 80 dB, 30000 ms, measurement 7");
            _standIn.WaitFor("36383144: e-mail alarm 85 dB, 60000 ms, measurement 4");
            Assert.True(SpinWait.SpinUntil(() => _measurements.Count == 2, 10000));
            // The third handler argument, the signal strength, is stored per address beside the
            // measurement.
            Assert.Equal((78.4f, 74.8f, 72.5f, -58), (_measurements[1].LAFmax, _measurements[1].LAeq1min, _measurements[1].LAeq60min, _rssi[1]));
            Assert.Equal((64.2f, -71), (_measurements[2].LAFmax, _rssi[2]));
            Assert.InRange(_measurements[1].MeasurementTime, start, DateTime.Now);
        }

        [Fact]
        public void NameIsSetAndReadBackOverTheRadio()
        {
            string name = null;
            // Keeps the name only when it comes from address 2. Answers from other meters leave it
            // unchanged.
            WirelessDevices.UnitNameReceived received = (id, n) => name = id == 2 ? n : name;
            WirelessDevices.OnUnitNameReceived += received;
            try
            {
                _socket.SetName(120, 5, 2, "Tap room");
                // Reading the name back requires the meter's unique id as well as its channel, net
                // and address.
                _socket.RequestName(120, 5, 2, Id("2C0041-3436510B-36383144"));
                Assert.True(SpinWait.SpinUntil(() => name != null, 2000));
                Assert.Equal("Tap room", name);
            }
            finally
            {
                WirelessDevices.OnUnitNameReceived -= received;
            }
        }

        [Fact]
        public void LightNightWindowDisplayAndAnalogSettingsAreSetAndReadBack()
        {
            var red = new Common.LedConfig { LowLevel = 88, HighLevel = 140, NoiseMeasurement = Common.Measurement.laeq1s, Intensity = 90, Flashing = 1 };
            var redNight = new Common.LedConfig { LowLevel = 72, HighLevel = 140, NoiseMeasurement = Common.Measurement.laeq1s, Intensity = 30, Flashing = 1 };
            var night = new Common.NightConfig { Start = new DateTime(2012, 1, 1, 23, 30, 0), End = new DateTime(2012, 1, 1, 7, 0, 0), TopEnabled = true };
            var analog = new AnalogOutput.Config { Out1 = Common.Measurement.leq1min, Out2 = Common.Measurement.LCpeak, outputType = AnalogOutput.OutputType.I4_20mA, minimumDB = 40, maximumDB = 120 };
            var got = new ConcurrentDictionary<string, object>();
            // Day and night LED settings arrive on separate events, so the keys record which event
            // answered.
            WirelessDevices.UnitLedConfigReceived day = (id, led, c) => got["day " + led] = c;
            WirelessDevices.UnitLedConfigReceived nightLed = (id, led, c) => got["night " + led] = c;
            WirelessDevices.NightConfigReceived window = (id, c) => got["window"] = c;
            WirelessDevices.DisplayConfigReceived display = (id, c) => got["display"] = c;
            WirelessDevices.AnalogConfigReceived output = (id, c) => got["analog"] = c;
            WirelessDevices.OnLedConfigReceived += day;
            WirelessDevices.OnLedConfig2Received += nightLed;
            WirelessDevices.OnNightConfigReceived += window;
            WirelessDevices.OnDisplayConfigReceived += display;
            WirelessDevices.OnAnalogConfigReceived += output;
            try
            {
                _socket.SetLedConfig(120, 5, 1, Common.LED.Red, red);
                _socket.SetLedConfig2(120, 5, 1, Common.LED.Red, redNight);
                _socket.SetNightConfig(120, 5, 1, night);
                _socket.SetDisplayConfig(120, 5, 1, 3);
                _socket.SetAnalogConfig(120, 5, 1, analog);
                _socket.RequestLedConfig(120, 5, 1, Common.LED.Red, Id(StageLeft));
                _socket.RequestLedConfig2(120, 5, 1, Common.LED.Red, Id(StageLeft));
                _socket.RequestNightConfig(120, 5, 1, Id(StageLeft));
                _socket.RequestDisplayConfig(120, 5, 1, Id(StageLeft));
                _socket.RequestAnalogConfig(120, 5, 1, Id(StageLeft));
                // An answer releases the request before it is passed on.
                Assert.True(SpinWait.SpinUntil(() => got.Count == 5, 2000));

                Assert.Equal(red, got["day Red"]);
                Assert.Equal(redNight, got["night Red"]);
                var window2 = (Common.NightConfig)got["window"];
                // BottomEnabled was never set, so it must come back false.
                Assert.Equal((night.Start, night.End, true, false), (window2.Start, window2.End, window2.TopEnabled, window2.BottomEnabled));
                // The display setting comes back as the byte that was sent.
                Assert.Equal((byte)3, got["display"]);
                Assert.Equal(analog, got["analog"]);
            }
            finally
            {
                WirelessDevices.OnLedConfigReceived -= day;
                WirelessDevices.OnLedConfig2Received -= nightLed;
                WirelessDevices.OnNightConfigReceived -= window;
                WirelessDevices.OnDisplayConfigReceived -= display;
                WirelessDevices.OnAnalogConfigReceived -= output;
            }
        }

        [Fact]
        public async Task AdvertisingMeterIsEnrolledAndThenAnswersOnTheSiteNet()
        {
            var advertised = new TaskCompletionSource<WirelessDevices.AdvertisedDevice>();
            WirelessDevices.AdvertisedDeviceReceived seen = d => advertised.TrySetResult(d);
            WirelessDevices.OnAdvertisedDeviceReceived += seen;
            try
            {
                // Listening is awaited before the meter is told to advertise.
                await _socket.ListenForNewDevices();
                _standIn.Command("advertise New meter");

                Assert.True(advertised.Task.Wait(6000));
                var d = advertised.Task.Result;
                // The advertisement carries the name, the firmware unique id, the mounting variant
                // and NetId 1.
                Assert.Equal(("New meter", "330022-41425367-31303237", LevelMeter.MountingVariant.AlnoTor320, 1), (d.Name, d.FwVersion.UniqueId(), d.Variant, d.NetId));
                // Sent on the advertise channel and net to address 1, addressed by the new meter's
                // unique id, moving it to channel 120, net 5, address 3.
                _socket.SetWirelessConfig(WirelessSocket.AdvertiseChannel, WirelessSocket.AdvertiseNet, 1, Id(d.FwVersion.UniqueId()), 120, 5, 3, 99, 1);
                _standIn.WaitFor("net: channel 120 net 5 address 3");

                // Sets the receiver on channel 120, net 5, address 99 again before the new address
                // 3 is asked for a measurement.
                await _socket.SetupOwnNet(120, 5, 99);
                _socket.RequestMeasurement(120, 5, 3);
                Assert.True(SpinWait.SpinUntil(() => _measurements.ContainsKey(3), 5000));
                Assert.Equal(55.0f, _measurements[3].LAFmax);
            }
            finally
            {
                WirelessDevices.OnAdvertisedDeviceReceived -= seen;
            }
        }

        [Fact]
        public void IdentifyReachesTheMeter()
        {
            _socket.Identify(120, 5, 1, Id(StageLeft));
            _standIn.WaitFor(StageLeft + ": identify");
        }

        [Fact]
        public void SilentMeterGivesNoAnswer()
        {
            _standIn.Command("silent Bar");
            _standIn.WaitFor("36383144: silent");
            // Both a request and a setting throw WirelessException when the meter does not answer.
            Assert.Throws<WirelessException>(() => _socket.RequestName(120, 5, 2, Id("2C0041-3436510B-36383144")));
            Assert.Throws<WirelessException>(() => _socket.SetLocation(120, 5, 2, "Cellar"));
        }

        [Fact]
        public void RepeatedTransactionIdIsDropped()
        {
            _socket.RequestMeasurement(120, 5, 1);
            Assert.True(SpinWait.SpinUntil(() => _measurements.ContainsKey(1), 5000));
            // Clearing the dictionary lets the next checks see only answers that arrive after this
            // point.
            _measurements.Clear();

            // The meter sends its last measurement again as it was, with the same transaction id.
            _socket.RequestRepeatMeasurement(120, 5, 1);
            // Nothing may arrive within 1500 ms, because the repeated transaction id is dropped.
            Assert.False(SpinWait.SpinUntil(() => _measurements.ContainsKey(1), 1500));

            // A new request gets a new transaction id, so its answer is passed on again.
            _socket.RequestMeasurement(120, 5, 1);
            Assert.True(SpinWait.SpinUntil(() => _measurements.ContainsKey(1), 5000));
        }
    }
}
