/*
 * Turns raw wireless payloads into typed objects and raises static events so other parts of the
 * program can react to receivers, devices, measurements and configuration replies. Two pieces of
 * state are shared: the list of active transport types, which decides the receiver connection
 * flag, and the list of device ids seen online, each changed under its own lock. Measurement
 * handlers parse on a new background thread, add the device id to the online list, then raise a
 * measurement event; the cached variants wait for that thread before returning. Configuration,
 * name, version and advertisement handlers decode on the calling thread. GatewayDevice reads
 * gateway version messages in JSON, two text layouts or a binary layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElreTec.Controller;
using static ElreTec.Controller.WirelessProtocol.AmberProtocol;
using ElreTec.DebugTools;
using System.IO;
using System.Threading;
using Newtonsoft.Json;

namespace ElreTec.Model
{
    public static class WirelessDevices
    {
        /// <summary>
        /// The F868MhzConnected and MqttConnected setters below add only f868MHz and Mqtt to
        /// _types; NewDevice copies whichever value its caller passes into AdvertisedDevice.Type.
        /// </summary>
        public enum WirelessType
        {
            f868MHz,
            Mqtt,
            None,
            EarWl,
            LevelMeter,
            soundPROnRF
        }

        /// <summary>
        /// Filled from an advertisement payload by InitFromBytes; Type is not part of the payload
        /// and is set afterwards by NewDevice.
        /// </summary>
        public class AdvertisedDevice
        {
            public int NetId { get; set; }
            public Common.SimpleFwVersion FwVersion { get; set; }
            public LevelMeter.MountingVariant Variant { get; set; }
            public string Name { get;  set; }

            /// <summary>
            /// Payload layout: a SimpleFwVersion first, then at index InvariantLength one
            /// mounting-variant byte, then an ASCII name in all remaining bytes. With
            /// InvariantLength called L, a payload of exactly L+1 bytes gives an empty name, and a
            /// shorter one throws IndexOutOfRangeException at raw[i].
            /// </summary>
            public void InitFromBytes(int id, byte[] raw)
            {
                FwVersion = new Common.SimpleFwVersion(raw);

                int i = Common.SimpleFwVersion.InvariantLength;

                Variant = (LevelMeter.MountingVariant)raw[i];
                i += 1;
                Name = Encoding.ASCII.GetString(raw, i, raw.Length - i);

                // NetId is assigned last, so if an earlier step throws it keeps its default of 0.
                NetId = id;
            }

            public WirelessType Type { get; set; }
        }

        /// <summary>
        /// The constructor tests formats in a fixed order and stops at the first match: JSON text,
        /// a three-byte marker at offset 2, the same marker at offset 0, and otherwise a binary
        /// record.
        /// </summary>
        public class GatewayDevice
        {
            public GatewayDevice(byte[] rawMsg)
            {
                string jsonRaw = System.Text.Encoding.UTF8.GetString(rawMsg);
                Common tc = new Common();
                // The JSON branch reads only Name and Location; both versions keep their numeric
                // defaults, and the gateway gets the same name as the device.
                if(tc.IsJsonString(jsonRaw))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    using (MemoryStream ms = new MemoryStream(rawMsg))
                    using (StreamReader sr = new StreamReader(ms, Encoding.UTF8))
                    using (JsonTextReader reader = new JsonTextReader(sr))
                    {
                        dynamic versionData = serializer.Deserialize<dynamic>(reader);
                        
                        _gatewayVersion.Name = versionData.Name;
                        _deviceVersion.Name = versionData.Name;
                        _deviceVersion.Location = versionData.Location;
                    }
                    // Each branch returns so that a matched message is not also parsed by the
                    // branches below it.
                    return;
                }
                // This branch must come before the offset-0 check. The length test keeps the index
                // checks inside the array. Because quotes and braces are separators too, adjacent
                // separators produce empty tokens, and the fixed indexes below count them; index
                // 16 is the highest one read, hence the minimum of 17 tokens.
                if (rawMsg.Length >= 5 && rawMsg[2] == 0x42 && rawMsg[3] == 0x72 && rawMsg[4] == 0x69)
                {
                    string customInfoJson = System.Text.Encoding.Default.GetString(rawMsg);
                    string[] parsed = customInfoJson.Split(new char[] { ' ', '.', ',', ':', '}', '"', '{' });
                    if (parsed.Length < 17)
                        throw new ArgumentException("Gateway version message is incomplete.", "rawMsg");

                    // Convert.ToByte throws FormatException on a non-numeric token and
                    // OverflowException above 255; neither is caught here, so the constructor
                    // throws.
                    _gatewayVersion.Major = System.Convert.ToByte(parsed[4]);
                    _gatewayVersion.Minor = System.Convert.ToByte(parsed[5]);
                    _gatewayVersion.Build = System.Convert.ToByte(parsed[6]);
                    _gatewayVersion.Name = parsed[2];

                    _deviceVersion.Major = System.Convert.ToByte(parsed[10]);
                    _deviceVersion.Minor = System.Convert.ToByte(parsed[11]);
                    _deviceVersion.Build = System.Convert.ToByte(parsed[12]);
                    _deviceVersion.Name = parsed[16];
                    // Text formats carry no device id, so the three id slots are zeroed and
                    // Location is left empty.
                    _deviceVersion.Id[0] = 0;
                    _deviceVersion.Id[1] = 0;
                    _deviceVersion.Id[2] = 0;
                    _deviceVersion.Location = "";
                    return;
                }
                // Splits on space, period, comma and colon. For text shaped like "<name> 1.2.3 <x>
                // 4.5.6 <y> <dev>" the tokens are name, 1, 2, 3, x, 4, 5, 6, y, dev: gateway
                // version 1.2.3, device version 4.5.6, device name at index 9, ten tokens in all.
                if (rawMsg.Length >= 3 && rawMsg[0] == 0x42 && rawMsg[1] == 0x72 && rawMsg[2] == 0x69)
                {
                    // Encoding.Default depends on the platform and system settings, so non-ASCII
                    // bytes may decode differently from machine to machine.
                    string customInfoJson = System.Text.Encoding.Default.GetString(rawMsg);
                    string[] parsed = customInfoJson.Split(new char[] { ' ', '.', ',', ':' });
                    if (parsed.Length < 10)
                        throw new ArgumentException("Gateway version message is incomplete.", "rawMsg");

                    _gatewayVersion.Major = System.Convert.ToByte(parsed[1]);
                    _gatewayVersion.Minor  = System.Convert.ToByte(parsed[2]);
                    _gatewayVersion.Build = System.Convert.ToByte(parsed[3]);
                    _gatewayVersion.Name = parsed[0];
                    _deviceVersion.Major  = System.Convert.ToByte(parsed[5]);
                    _deviceVersion.Minor  = System.Convert.ToByte(parsed[6]);
                    _deviceVersion.Build = System.Convert.ToByte(parsed[7]);
                    _deviceVersion.Name = parsed[9];
                    _deviceVersion.Id[0] = 0;
                    _deviceVersion.Id[1] = 0;
                    _deviceVersion.Id[2] = 0;
                    _deviceVersion.Location = "";
                    return;
                }
                // Binary layout: bytes 0–2 gateway version, 3–5 device version, 6–17 three Int32
                // ids, byte 18 not read, name from byte 19 on. A message of exactly 19 bytes gives
                // an empty device name.
                if (rawMsg.Length < 19)
                    throw new ArgumentException("Gateway version message is incomplete.", "rawMsg");
                _gatewayVersion.Major = rawMsg[0];
                _gatewayVersion.Minor = rawMsg[1];
                _gatewayVersion.Build = rawMsg[2];
                // The binary format carries no gateway name, so a fixed one is used.
                _gatewayVersion.Name = "SE3 gateway";

                _deviceVersion.Major = rawMsg[3];
                _deviceVersion.Minor = rawMsg[4];
                _deviceVersion.Build = rawMsg[5];
                _deviceVersion.Name = Encoding.ASCII.GetString(rawMsg, 19, rawMsg.Length - 19);
                // BitConverter reads in the host byte order, so ids are taken as little-endian on
                // common x86 and ARM hosts.
                _deviceVersion.Id[0] = BitConverter.ToInt32(rawMsg, 6);
                _deviceVersion.Id[1] = BitConverter.ToInt32(rawMsg, 10);
                _deviceVersion.Id[2] = BitConverter.ToInt32(rawMsg, 14);
                _deviceVersion.Location = "";
            }

            public Common.DeviceVersion GatewayVersion
            {
                get
                {
                    return _gatewayVersion;
                }
            }

            public Common.DeviceVersion DeviceVersion
            {
                get
                {
                    return _deviceVersion;
                }
            }

            public int[] Id
            {
                get { return _id; }
            }

            Common.DeviceVersion _gatewayVersion = new Common.DeviceVersion();
            Common.DeviceVersion _deviceVersion = new Common.DeviceVersion();

            int[] _id = new int[3];
        }

        /// <summary>
        /// Holds the radio settings sent to an 868 MHz device and packs them into the eight-byte
        /// form built by GetBytes.
        /// </summary>
        public class Wireless868Config
        {
            public Wireless868Config(byte channel, byte networkId, byte address, byte destination)
            {
                _channel = channel;
                _networkId = networkId;
                _address = address;
                _destination = destination;
                _streamInterval = 1; //!< default stream configuration is 1 second
            }

            /// <summary>
            /// Bytes 0–3 hold channel, network id, address and destination in that order, and bytes
            /// 4–7 the stream interval as a uint in host byte order. With the default interval of
            /// 1, a little-endian host writes 01 00 00 00 at bytes 4–7.
            /// </summary>
            public byte[] GetBytes()
            {
                byte[] data = new byte[8];
                data[0] = _channel;
                data[1] = _networkId;
                data[2] = _address;
                data[3] = _destination;
                Array.Copy(BitConverter.GetBytes(_streamInterval),0,data,4,4);

                return data;
            }

            byte _channel;
            byte _networkId;
            byte _address;
            byte _destination;
            uint _streamInterval;
        }

        #region Receiver functionality

        /// <summary>
        /// Derived value: the setters below set it to true exactly when _types is non-empty, and
        /// only while holding _wlTypesLock. Reads do not take the lock.
        /// </summary>
        static bool _receiverConnected = false;
        static AmberDevice _receiver = null;
        /// <summary>
        /// Changed by DeviceConnected under _onlineLock. The OnlineDevices setter swaps in another
        /// list instance, and later additions go to whichever list is current.
        /// </summary>
        static List<int> _onlineDevices = new List<int>();
        static object _wlTypesLock = new object();
        static object _onlineLock = new object();

        static List<WirelessType> _types = new List<WirelessType>();

        /// <summary>
        /// Live measurements and cached ones use separate events, so subscribers can treat replayed
        /// data differently from new data.
        /// </summary>
        public static event MeasurementReceived OnMeasurementReceived;
        public static event MeasurementReceived OnCachedMeasurementReceived;

        public static event dWirelessConnectionChange ReceiverConnectionChange;

        public static bool AnyWirelessConnected
        {
            get { return _receiverConnected; }
        }

        /// <summary>
        /// The getter needs both the overall flag and membership in _types. The setter adds the
        /// type at most once, removes every copy on false, recomputes the flag and raises
        /// ReceiverConnectionChange every time, even when nothing changed. Example: with only Mqtt
        /// active, setting this to false leaves _types as [Mqtt], the flag stays true, and handlers
        /// get (false, [Mqtt]).
        /// </summary>
        public static bool F868MhzConnected
        {
            get { return _receiverConnected && _types.Contains(WirelessType.f868MHz); }
            set 
            {
                lock (_wlTypesLock)
                {
                    if (value)
                    {
                        if (!_types.Contains(WirelessType.f868MHz))
                            _types.Add(WirelessType.f868MHz);
                    }
                    else
                    {
                        _types.RemoveAll(x => x == WirelessType.f868MHz);
                    }
                    _receiverConnected = _types.Count > 0;

                    // Handlers run while _wlTypesLock is held and receive the live _types list, so
                    // another thread calling either setter waits until they return.
                    if (ReceiverConnectionChange != null)
                        ReceiverConnectionChange(value, _types);
                }
            }
        }

        /// <summary>
        /// Same rules as F868MhzConnected, applied to the Mqtt entry; both setters share
        /// _wlTypesLock and _types.
        /// </summary>
        public static bool MqttConnected
        {
            get { return _receiverConnected && _types.Contains(WirelessType.Mqtt); }
            set
            {
                lock (_wlTypesLock)
                {
                    if (value)
                    {
                        if (!_types.Contains(WirelessType.Mqtt))
                            _types.Add(WirelessType.Mqtt);
                    }
                    else
                    {
                        _types.RemoveAll(x => x == WirelessType.Mqtt);
                    }
                    _receiverConnected = _types.Count > 0;

                    if (ReceiverConnectionChange != null)
                        ReceiverConnectionChange(value, _types);
                }
            }
        }

        public static AmberDevice Receiver
        {
            get { return _receiver; }
            set { _receiver = value; }
        }

        /// <summary>
        /// Looks up the known-device record from the active receiver's serial number, and gives
        /// null when no receiver is set.
        /// </summary>
        public static KnownDevice CurrentReceiver
        {
            get
            {
                if (_receiver != null)
                {
                    return Common.DeviceFromUniqueId(_receiver.SerialNumber);
                }
                else
                {
                    return null;
                }
            }
        }

        public static List<int> OnlineDevices
        {
            get
            {
                return _onlineDevices;
            }

            set
            {
                _onlineDevices = value;
            }
        }

        /// <summary>
        /// OnDeviceConnectionChange fires only the first time an id is added, so repeated
        /// measurements from the same device raise it once. It runs inside _onlineLock, so other
        /// threads calling DeviceConnected wait for its handlers.
        /// </summary>
        public static void DeviceConnected(int id)
        {
            lock (_onlineLock)
            {
                if (!_onlineDevices.Contains(id))
                {
                    _onlineDevices.Add(id);
                    if (OnDeviceConnectionChange != null)
                        OnDeviceConnectionChange(id, true);
                }
            }
        }

        /// <summary>
        /// Returns at once. Parsing with InitFromBytesV1, marking the device online and raising
        /// OnMeasurementReceived happen on a new background thread per message, so handlers for
        /// back-to-back messages can run in any order or at the same time. Unlike V3 and V4, a null
        /// payload is not rejected here.
        /// </summary>
        public static void NewMeasurement(int id, byte[] raw, int rssi)
        {
            Thread t = new Thread(() =>
            {
                Common.MeasurementFromWirelessV2 meas = new Common.MeasurementFromWirelessV2();
                meas.InitFromBytesV1(raw);

                DeviceConnected(id);
                if (OnMeasurementReceived != null)
                    OnMeasurementReceived(id, meas, rssi);
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Same flow as NewMeasurement but parses with InitFromBytes; a null payload is not
        /// rejected here either.
        /// </summary>
        public static void NewMeasurementV2(int id, byte[] raw, int rssi)
        {
            Thread t = new Thread(() =>
            {
                Common.MeasurementFromWirelessV2 meas = new Common.MeasurementFromWirelessV2();
                meas.InitFromBytes(raw);

                DeviceConnected(id);
                if (OnMeasurementReceived != null)
                    OnMeasurementReceived(id, meas, rssi);
            });
            t.IsBackground = true;
            t.Start();
            
        }

        /// <summary>
        /// A null payload is dropped before any thread starts, so no event fires and the device is
        /// not marked online.
        /// </summary>
        public static void NewMeasurementV3(int id, byte[] raw, int rssi)
        {
            if (raw == null)
                return;
            Thread t = new Thread(() =>
            {
                Common.MeasurementFromWirelessV2 meas = new Common.MeasurementFromWirelessV2();
                meas.InitFromBytesV3(raw);

                DeviceConnected(id);
                if (OnMeasurementReceived != null)
                    OnMeasurementReceived(id, meas, rssi);
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Same flow as NewMeasurementV3, with InitFromBytesV4 as the parser.
        /// </summary>
        public static void NewMeasurementV4(int id, byte[] raw, int rssi)
        {
            if (raw == null)
                return;
            Thread t = new Thread(() =>
            {
                Common.MeasurementFromWirelessV2 meas = new Common.MeasurementFromWirelessV2();
                meas.InitFromBytesV4(raw);

                DeviceConnected(id);
                if (OnMeasurementReceived != null)
                    OnMeasurementReceived(id, meas, rssi);
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Same parsing as NewMeasurement but raises OnCachedMeasurementReceived, and the caller is
        /// blocked until the background thread has finished.
        /// </summary>
        public static void CachedMeasurement(int id, byte[] raw, int rssi)
        {
            Thread t = new Thread(() =>
            {
                Common.MeasurementFromWirelessV2 meas = new Common.MeasurementFromWirelessV2();
                meas.InitFromBytesV1(raw);

                DeviceConnected(id);
                if (OnCachedMeasurementReceived != null)
                    OnCachedMeasurementReceived(id, meas, rssi);
            });
            t.IsBackground = true;
            t.Start();
            // The rows join the caller's open cache transaction, so they are in before it commits.
            t.Join();
        }

        /// <summary>
        /// Cached counterpart of NewMeasurementV2. A null payload returns before any thread starts,
        /// and Join blocks the caller until handlers finish.
        /// </summary>
        public static void CachedMeasurementV2(int id, byte[] raw, int rssi)
        {
            if (raw == null)
                return;

            Thread t = new Thread(() =>
            {
                Common.MeasurementFromWirelessV2 meas = new Common.MeasurementFromWirelessV2();
                meas.InitFromBytes(raw);

                DeviceConnected(id);
                if (OnCachedMeasurementReceived != null)
                    OnCachedMeasurementReceived(id, meas, rssi);
            });
            t.IsBackground = true;
            t.Start();
            t.Join();
        }

        /// <summary>
        /// Cached counterpart of NewMeasurementV3; it drops null and blocks until handlers finish.
        /// </summary>
        public static void CachedMeasurementV3(int id, byte[] raw, int rssi)
        {
            if (raw == null)
                return;

            Thread t = new Thread(() =>
            {
                Common.MeasurementFromWirelessV2 meas = new Common.MeasurementFromWirelessV2();
                meas.InitFromBytesV3(raw);

                DeviceConnected(id);
                if (OnCachedMeasurementReceived != null)
                    OnCachedMeasurementReceived(id, meas, rssi);
            });
            t.IsBackground = true;
            t.Start();
            t.Join();
        }

        /// <summary>
        /// Cached counterpart of NewMeasurementV4; it drops null and blocks until handlers finish.
        /// </summary>
        public static void CachedMeasurementV4(int id, byte[] raw, int rssi)
        {
            if (raw == null)
                return;

            Thread t = new Thread(() =>
            {
                Common.MeasurementFromWirelessV2 meas = new Common.MeasurementFromWirelessV2();
                meas.InitFromBytesV4(raw);

                DeviceConnected(id);
                if (OnCachedMeasurementReceived != null)
                    OnCachedMeasurementReceived(id, meas, rssi);
            });
            t.IsBackground = true;
            t.Start();
            t.Join();
        }

        public delegate void dConnectionChange(int id, bool isConnected);
        public static event dConnectionChange OnDeviceConnectionChange;

        public delegate void dWirelessConnectionChange(bool connected, List<WirelessType> types);

        public delegate void MeasurementReceived(int id, Common.MeasurementFromWirelessV2 meas, int rssi);

        #endregion

        public delegate void UnitNameReceived(int id, string name);
        public static event UnitNameReceived OnUnitNameReceived;
        /// <summary>
        /// The whole payload is decoded as ASCII, so the name has no length prefix or terminator
        /// and any bytes above 127 are replaced.
        /// </summary>
        public static void NewName(int id, byte[] raw)
        {
            string name = Encoding.ASCII.GetString(raw);
            if (OnUnitNameReceived != null)
                OnUnitNameReceived(id, name);
        }

        public static event UnitNameReceived OnUnitLocationReceived;
        /// <summary>
        /// Same decoding as NewName; it reuses the UnitNameReceived delegate shape but raises a
        /// separate event.
        /// </summary>
        public static void NewLocation(int id, byte[] raw)
        {
            string name = Encoding.ASCII.GetString(raw);
            if (OnUnitLocationReceived != null)
                OnUnitLocationReceived(id, name);
        }

        public delegate void UnitLedConfigReceived(int id, Common.LED led, Common.LedConfig ledconfig);
        public static event UnitLedConfigReceived OnLedConfigReceived;
        public static event UnitLedConfigReceived OnLedConfig2Received;
        /// <summary>
        /// Byte 0 selects the LED and bytes 1 onward go to LevelMeter.LedConfigInitFromBytes. An
        /// empty payload makes rawSocketData[0] throw, and the exception is not caught here.
        /// </summary>
        public static void NewLedConfig(int id, byte[] rawSocketData)
        {
            Common.LED led = (Common.LED)rawSocketData[0];
            Common.LedConfig ledConfig = new Common.LedConfig();
            byte[] tt = new byte[rawSocketData.Length - 1];
            Array.Copy(rawSocketData, 1, tt, 0, tt.Length);
            ledConfig = LevelMeter.LedConfigInitFromBytes(tt);

            if (OnLedConfigReceived != null)
                OnLedConfigReceived(id, led, ledConfig);
        }

        /// <summary>
        /// Same decoding as NewLedConfig; the only difference is that it raises
        /// OnLedConfig2Received.
        /// </summary>
        public static void NewLedConfig2(int id, byte[] rawSocketData)
        {
            Common.LED led = (Common.LED)rawSocketData[0];
            Common.LedConfig ledConfig = new Common.LedConfig();
            byte[] tt = new byte[rawSocketData.Length - 1];
            Array.Copy(rawSocketData, 1, tt, 0, tt.Length);
            ledConfig = LevelMeter.LedConfigInitFromBytes(tt);

            if (OnLedConfig2Received != null)
                OnLedConfig2Received(id, led, ledConfig);
        }

        public delegate void UnitVersionReceived(int id, Common.FwVersion versionF401, Common.SimpleFwVersion versionL151, int rssi);
        public static event UnitVersionReceived OnUnitVersionReceived;
        /// <summary>
        /// The payload starts with a FwVersion of TotalLength bytes, which may be followed by a
        /// SimpleFwVersion of InvariantLength bytes. If the payload is shorter than both together,
        /// handlers get version 1.0.0 with zero ids for the second part. Otherwise that part is cut
        /// from the bytes right after TotalLength, and any extra bytes are ignored.
        /// </summary>
        public static void NewVersion(int id, byte[] rawSocketData, int rssi)
        {
            Common.FwVersion F401version = new Common.FwVersion(rawSocketData);
            if (rawSocketData.Length < Common.FwVersion.TotalLength+Common.SimpleFwVersion.InvariantLength)
            {
                if (OnUnitVersionReceived != null)
                    OnUnitVersionReceived(id, F401version, new Common.SimpleFwVersion()
                    {
                        Major = 1,
                        Minor = 0,
                        Build = 0,
                        Id = new uint[]{0,0,0 }
                    }, rssi);
            }
            else
            {
                Common.SimpleFwVersion L151Version = new Common.SimpleFwVersion(rawSocketData.Skip(Common.FwVersion.TotalLength).Take(Common.SimpleFwVersion.InvariantLength).ToArray());

                if (OnUnitVersionReceived != null)
                    OnUnitVersionReceived(id,F401version,L151Version, rssi); 
            }
        }

        public delegate void AdvertisedDeviceReceived(AdvertisedDevice device);
        public static event AdvertisedDeviceReceived OnAdvertisedDeviceReceived;
        /// <summary>
        /// Any exception during parsing, logging or a handler is swallowed. The device is still
        /// returned, then possibly with only some fields set, and if the exception came before the
        /// event was raised, no event fires.
        /// </summary>
        public static AdvertisedDevice NewDevice(int id, byte[] raw,  WirelessType type)
        {
            AdvertisedDevice device = new AdvertisedDevice();
            try
            {
                device.InitFromBytes(id, raw);
                device.Type = type;

                ElreTec.DebugTools.DebugLog.Log("New device: " + device.Name + " " + device.FwVersion.ToString());

                if (OnAdvertisedDeviceReceived != null)
                    OnAdvertisedDeviceReceived(device);
            }
            catch { }

            return device;
        }

        public delegate void AnalogConfigReceived(int id, AnalogOutput.Config config);
        public static event AnalogConfigReceived OnAnalogConfigReceived;
        /// <summary>
        /// A decode failure or a handler exception is logged with the "AOUT: " prefix and not
        /// rethrown; in the decode case no event is raised.
        /// </summary>
        public static void NewAnalogConfig(int id, byte[] data)
        {
            try
            {
                AnalogOutput.Config iconfig = AnalogOutput.AnalogInitFromBytes(data);
                if (OnAnalogConfigReceived != null)
                    OnAnalogConfigReceived(id, iconfig);
            }
            catch (Exception e)
            {
                DebugTools.DebugLog.Log("AOUT: " + e.Message);
            }
        }

        public delegate void DisplayConfigReceived(int id, byte config);
        public static event DisplayConfigReceived OnDisplayConfigReceived;
        /// <summary>
        /// Only the first payload byte is used, and an empty payload throws, uncaught, before any
        /// event.
        /// </summary>
        public static void NewDisplayConfiguration(int id, byte[] rawSocketData)
        {
            byte dispConfig = LevelMeter.DisplayConfigInitFromBytes(rawSocketData[0]);

            if (OnDisplayConfigReceived != null)
                OnDisplayConfigReceived(id, dispConfig);
        }

        public delegate void NightConfigReceived(int id, Common.NightConfig config);
        public static event NightConfigReceived OnNightConfigReceived;
        /// <summary>
        /// The whole payload goes to LevelMeter.NightConfigInitFromBytes, and OnNightConfigReceived
        /// is raised on the calling thread.
        /// </summary>
        public static void NewNightConfiguration(int id, byte[] rawSocketData)
        {
            Common.NightConfig config = LevelMeter.NightConfigInitFromBytes(rawSocketData);

            if (OnNightConfigReceived != null)
                OnNightConfigReceived(id, config);
        }
    }
}
