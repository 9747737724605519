/*
 * Static hub that holds the state of the meter attached over USB and turns its raw reply payloads
 * into typed values and events. Each Set method receives the bytes of one reply, decodes them,
 * often caches the result in a static field, and raises its event only if a handler is attached. A
 * subscriber registered after a reply arrives misses that reply. Real-time readings also update
 * actualLevel on UsbDevice, linking the live stream to the KnownDevice model. The NightConfig
 * helpers read and write the same six-byte layout in both directions.
 */
using ElreTec.Controller;
using ElreTec.DebugTools;
using System;
using System.Linq;
using System.Text;

namespace ElreTec.Model
{
    public static class LevelMeter
    {
        public delegate void dConnectionChange(bool isConnected);
        public static event dConnectionChange OnConnectionChange;
        /// <summary>
        /// The flag is stored before the event is raised, so handlers reading IsConnected already
        /// see the new state.
        /// </summary>
        public static void SetConnectionState(bool isConnected)
        {
            _isConnected = isConnected;
            if (OnConnectionChange != null)
            {
                OnConnectionChange(isConnected);
            }
        }

        private static bool _isConnected = false;
        /// <summary> Meter connected via USB </summary>
        public static bool IsConnected { get { return _isConnected; } }

        /// <summary> Device and version number reported in response to Version Request </summary>
        public static event Common.dFirmwareVersion OnFirmwareVersion;
        /// <summary>
        /// Version and id are stored for FwVersion and Id and logged. longId is only forwarded to
        /// listeners and leaves the LongId property unchanged.
        /// </summary>
        public static void SetFwVersion(string version, string id, string longId)
        {
            _firmwareVersion = version;
            _id = id;
            DebugLog.Log("Got meter version: " + _firmwareVersion + " " + _id);
            if (OnFirmwareVersion != null)
            {
                OnFirmwareVersion(_firmwareVersion, _id, longId);
            }
        }

        private static string _firmwareVersion = "---";
        public static string FwVersion { get { return _firmwareVersion; } }

        private static string _esp32Version = "---";
        public static string ESP32Version { get { return _esp32Version; } }

        private static string _id = "-";
        private static string _longId = "-";
        public static string Id { get { return _id; } }
        public static string LongId { get { return _longId; } }

        /// <summary> Realtime data reported by device in response to RT Request- this is what we get during normal operation </summary>
        public delegate void dRealTimeData(DateTime dt, float dBAfast, float laeq1s, float dBAslow, float LCpeak, float dbCfast, float dbCslow, float lceq1s);
        public static event dRealTimeData OnRealTimeDataBasic;


        private static int _countMeasure = 0;

        private static float _dBAfast = 0;
        private static float _laeq1s = 0;
        private static float _dBAslow = 0;
        private static float _LCpeak = 0;

        private static KnownDevice _usbDevice;
        public static KnownDevice UsbDevice
        {
            get { return _usbDevice; }
            set
            {
                _usbDevice = value;
            }
        }

        /// <summary>
        /// Caches the A-weighted values and LCpeak, then raises OnRealTimeDataBasic with them plus
        /// the C-weighted values, which pass through without being stored. UsbDevice.actualLevel is
        /// updated after the event, so a handler reading it during the event still sees the
        /// previous LAeq 1 s value.
        /// </summary>
        public static void SetRealTimeData(DateTime dt, float dBAfast, float laeq1s, float dBAslow, float LCpeak, float dbCfast, float dbCslow, float lceq1s)
        {
            _dBAfast = dBAfast;
            _dBAslow = dBAslow;
            _laeq1s = laeq1s;
            _LCpeak = LCpeak;

            _countMeasure++;
            if (OnRealTimeDataBasic != null)
            {
                OnRealTimeDataBasic(dt, _dBAfast, _laeq1s, _dBAslow, _LCpeak, dbCfast, dbCslow, lceq1s);
            }

            if (_usbDevice != null)
            {
                _usbDevice.actualLevel = _laeq1s;
            }
        }

        public delegate void dRms(float rms);
        public static event dRms OnRms;
        static float _rms = 0;

        public static void SetRms(float rms)
        {
            _rms = rms;

            if (OnRms != null)
            {
                OnRms(_rms);
            }
        }

        /// <summary> LEQ 60 min data read from device in response to LEQ request </summary>
        public delegate void dLEQData(float laeq1min, float laeq10min, float laeq15min, float laeq60min, float lceq1min, float lceq10min, float lceq15min, float lceq60min, byte[] peakCounters);
        public static event dLEQData OnLEQDataBasic;


        /// <summary>
        /// Pure pass-through: the minute averages and peak counters are not cached, so a handler
        /// attached later cannot recover the last reply.
        /// </summary>
        public static void SetLeqs(float laeq1min, float laeq10min, float laeq15min, float laeq60min, float lceq1min, float lceq10min, float lceq15min, float lceq60min, byte[] peakCounters)
        {
            if (OnLEQDataBasic != null)
            {
                OnLEQDataBasic(laeq1min, laeq10min, laeq15min, laeq60min,lceq1min, lceq10min, lceq15min, lceq60min, peakCounters);
            }
        }

        public delegate void dLedConfiguration(Common.LED led, Common.LedConfig ledConfig);
        public static event dLedConfiguration OnLedConfiguration;
        public static event dLedConfiguration OnLedConfiguration2;

        private static Common.LedConfig GreenLedConfig = new Common.LedConfig();
        private static Common.LedConfig YellowLedConfig = new Common.LedConfig();
        private static Common.LedConfig RedLedConfig = new Common.LedConfig();

        public delegate void dLogConfiguration(Common.LogConfig logConfig);
        public static event dLogConfiguration OnLogConfiguration;
        private static Common.LogConfig LogConfig = new Common.LogConfig();

        public delegate void dNightConfiguration(DateTime dtstart, DateTime dtEnd, bool topEnabled, bool bottomEnabled);
        public static event dNightConfiguration OnNightConfiguration;
        private static Common.NightConfig NightConfig = new Common.NightConfig();

        private static byte _option = 0x00;

        /// <summary>
        /// Decodes six bytes. Byte 0 holds the top flag in bit 7, the bottom flag in bit 6 and the
        /// start hour in bits 0-5. Bytes 1-5 are start minute, start second, end hour, end minute
        /// and end second. For example, 0x94 gives top on, bottom off and hour 20. The date is
        /// fixed, so only the time of day matters.
        /// </summary>
        public static Common.NightConfig NightConfigInitFromBytes(byte[] rawSocketData)
        {
            Common.NightConfig nightConfig = new Common.NightConfig();

            try
            {
                nightConfig.TopEnabled = (rawSocketData[0] & 0x80) > 0 ;
                nightConfig.BottomEnabled = (rawSocketData[0] & 0x40) > 0;
                nightConfig.Start = new DateTime(2012, 1, 1, (int)(rawSocketData[0] & 0x3F), (int)rawSocketData[1], (int)rawSocketData[2]);
                nightConfig.End = new DateTime(2012, 1, 1, (int)rawSocketData[3], (int)rawSocketData[4], (int)rawSocketData[5]);
            }
            catch
            {
                // Fewer than six bytes or an impossible time, such as hour 30, ends here. Both
                // flags are cleared, and any time not yet assigned keeps the default of the new
                // NightConfig.
                nightConfig.TopEnabled = false;
                nightConfig.BottomEnabled = false;
            }

            return nightConfig;
        }

        /// <summary>
        /// Copies the six bytes as they are, so StartHour keeps the flag bits of byte 0 (0x94 stays
        /// 0x94). There is no try here, so fewer than six bytes throws to the caller.
        /// </summary>
        public static Common.NightConfigTarget NightConfigTargetInitFromBytes(byte[] rawSocketData)
        {
            Common.NightConfigTarget target = new Common.NightConfigTarget();
            target.StartHour = rawSocketData[0];
            target.StartMin = rawSocketData[1];
            target.StartSec = rawSocketData[2];
            target.EndHour = rawSocketData[3];
            target.EndMin = rawSocketData[4];
            target.EndSec = rawSocketData[5];
            return target;
        }

        public static void SetNightConfiguration(byte[] rawSocketData)
        {
            // The first byte of the reply is skipped; the six-byte night layout starts at index 1.
            NightConfig = NightConfigInitFromBytes(rawSocketData.Skip(1).ToArray());
            if (OnNightConfiguration != null)
            {
                OnNightConfiguration(NightConfig.Start, NightConfig.End, NightConfig.TopEnabled, NightConfig.BottomEnabled);
            }
        }

        /// <summary>
        /// Inverse of NightConfigInitFromBytes: hour 20 with top enabled gives 0x14 | 0x80 = 0x94
        /// in byte 0. Any valid hour fits below bit 6, so it never collides with the flags.
        /// </summary>
        public static byte[] NightConfigToBytes(Common.NightConfig config)
        {
            byte[] payload = new byte[6];
            payload[0] = (byte)config.Start.Hour;

            if(config.TopEnabled)
                payload[0] |= 0x80;
                
            if(config.BottomEnabled)
                payload[0] |= 0x40;

            payload[1] = (byte)config.Start.Minute;
            payload[2] = (byte)config.Start.Second;
            payload[3] = (byte)config.End.Hour;
            payload[4] = (byte)config.End.Minute;
            payload[5] = (byte)config.End.Second;
            
            return payload;
        }


        /// <summary>
        /// The byte layout is whatever Helpers.DeserializeMsg expects for Common.LedConfig.
        /// </summary>
        public static Common.LedConfig LedConfigInitFromBytes(byte[] rawSocketData)
        {
            return Helpers.DeserializeMsg<Common.LedConfig>(rawSocketData);
        }

        /// <summary>
        /// Byte 0 names the LED and the remaining bytes are its configuration. A value that matches
        /// none of the three cases is dropped without caching or raising anything. An empty array
        /// throws on the first read.
        /// </summary>
        public static void SetLedConfiguration(byte[] rawSocketData)
        {
            Common.LED led = (Common.LED)rawSocketData[0];
            byte[] ledPayload = new byte[rawSocketData.Length - 1];
            Array.Copy(rawSocketData, 1, ledPayload, 0, ledPayload.Length);

            switch (led)
            {
                case Common.LED.Green:
                    GreenLedConfig = LedConfigInitFromBytes(ledPayload);
                    if (OnLedConfiguration != null)
                    {
                        OnLedConfiguration(led, GreenLedConfig);
                    }
                    break;
                case Common.LED.Yellow:
                    YellowLedConfig = LedConfigInitFromBytes(ledPayload);
                    if (OnLedConfiguration != null)
                    {
                        OnLedConfiguration(led, YellowLedConfig);
                    }
                    break;
                case Common.LED.Red:
                    RedLedConfig = LedConfigInitFromBytes(ledPayload);
                    if (OnLedConfiguration != null)
                    {
                        OnLedConfiguration(led, RedLedConfig);
                    }
                    break;
            }
        }


        public static Common.LogConfig LogConfigInitFromBytes(byte[] rawSocketData)
        {
            return Helpers.DeserializeMsg<Common.LogConfig>(rawSocketData);
        }

        /// <summary>
        /// Byte 0 is skipped, and the rest is deserialized into the cached LogConfig before the
        /// event fires.
        /// </summary>
        public static void SetLogConfiguration(byte[] rawSocketData)
        {
            byte[] payload = new byte[rawSocketData.Length - 1];
            Array.Copy(rawSocketData, 1, payload, 0, payload.Length);
            LogConfig = LogConfigInitFromBytes(payload);
            if (OnLogConfiguration != null)
            {
                OnLogConfiguration(LogConfig);
            }
        }

        /// <summary>
        /// Same layout as SetLedConfiguration, but byte 0 is a ConfigType. Matching entries
        /// overwrite the same three cached configs and raise OnLedConfiguration2 with the
        /// corresponding LED. The two paths share state but notify different subscribers.
        /// </summary>
        public static void SetLedConfiguration2(byte[] rawSocketData)
        {
            Common.ConfigType cfgType = (Common.ConfigType)rawSocketData[0];
                        byte[] payload = new byte[rawSocketData.Length - 1];
            Array.Copy(rawSocketData, 1, payload, 0, payload.Length);
            switch (cfgType)
            {
                case Common.ConfigType.eConfigGreen2:
                    GreenLedConfig = LedConfigInitFromBytes(payload);
                    if (OnLedConfiguration2 != null)
                    {
                        OnLedConfiguration2(Common.LED.Green, GreenLedConfig);
                    }
                    break;
                case Common.ConfigType.eConfigYellow2:
                    YellowLedConfig = LedConfigInitFromBytes(payload);
                    if (OnLedConfiguration2 != null)
                    {
                        OnLedConfiguration2(Common.LED.Yellow, YellowLedConfig);
                    }
                    break;
                case Common.ConfigType.eConfigRed2:
                    RedLedConfig = LedConfigInitFromBytes(payload);
                    if (OnLedConfiguration2 != null)
                    {
                        OnLedConfiguration2(Common.LED.Red, RedLedConfig);
                    }
                    break;
            }
        }

        public delegate void dDisplayConfiguration(byte option);
        public static event dDisplayConfiguration OnDisplayConfiguration;

        public static byte DisplayConfigInitFromBytes(byte rawSocketData)
        {
            return rawSocketData;
        }

        public static void SetDisplayConfiguration(byte[] rawSocketData)
        {
            // The option sits in byte 1; byte 0 is ignored, and a one-byte array throws.
            _option = DisplayConfigInitFromBytes(rawSocketData[1]);
            if (OnDisplayConfiguration != null)
            {
                OnDisplayConfiguration(_option);
            }
        }

        public delegate void dMicrophoneConfiguration(float calibValue, DateTime calibTime, string id);
        public static event dMicrophoneConfiguration OnMicrophoneConfiguration;

        /// <summary>
        /// Bytes 0-3 hold the calibration float, and byte 4 the year offset from 2000, where 0
        /// means no date. Bytes 5-9 are month, day, hour, minute and second, and bytes 12-19 the
        /// lot number. For example, byte 4 = 21 gives 2021. BitConverter.ToString renders the lot
        /// bytes as hyphen-separated hex pairs.
        /// </summary>
        public static void SetMicrophoneConfiguration(byte[] rawSocketData)
        {
            string dnaLotNumber = "";
            float calibration = 0f;
            DateTime calibTime = DateTime.MinValue;
            try
            {
                calibration = BitConverter.ToSingle(rawSocketData, 0);
                calibTime = DateTime.MinValue;
                if(rawSocketData[4] != 0)
                {
                    try
                    {
                        // An impossible date, such as month 13, falls back to MinValue without
                        // abandoning the lot number.
                        calibTime = new DateTime(rawSocketData[4] + 2000, (int)rawSocketData[5], (int)rawSocketData[6], (int)rawSocketData[7], (int)rawSocketData[8], (int)rawSocketData[9]);
                    }
                    catch
                    {
                        calibTime = DateTime.MinValue;
                    }
                    //index 10 is verified yes/no value, we no longer care

                    dnaLotNumber = BitConverter.ToString(rawSocketData,12,8);
                }
            }
            catch
            {

            }
            // A reply too short for some field ends the outer try early. Fields already decoded
            // keep their values, the rest keep their defaults, and the event is still raised. For
            // example, with only bytes 0-9 the lot number stays empty.
            if (OnMicrophoneConfiguration != null)
            {
                OnMicrophoneConfiguration(calibration, calibTime, dnaLotNumber);
            }
        }

        public delegate void dLatLongConfiguration(float lat, float lng);
        public static event dLatLongConfiguration OnLatLongConfiguration;

        public static void SetLatLongConfiguration(byte[] rawSocketData)
        {
            float lat = 0f;
            float lng = 0f;
            if (OnLatLongConfiguration != null)
            {
                OnLatLongConfiguration(lat, lng);
            }
        }

        private static byte[] _ip = new byte[4];
        private static byte[] _sub = new byte[4];
        private static byte[] _gw = new byte[4];

        /// <summary>
        /// Needs at least 12 bytes: address, subnet mask and gateway, four each in that order. The
        /// getters hand out these same arrays, so a caller writing into one changes the stored
        /// value.
        /// </summary>
        public static void SetIPInfo(byte[] ipInfo)
        {
            _ip[0] = ipInfo[0];
            _ip[1] = ipInfo[1];
            _ip[2] = ipInfo[2];
            _ip[3] = ipInfo[3];

            _sub[0] = ipInfo[4];
            _sub[1] = ipInfo[5]; 
            _sub[2] = ipInfo[6];
            _sub[3] = ipInfo[7];

            _gw[0] = ipInfo[8];
            _gw[1] = ipInfo[9]; 
            _gw[2] = ipInfo[10];
            _gw[3] = ipInfo[11];
        }

        public static byte[] GetIPInfo_IP() { return _ip; }
        public static byte[] GetIPInfo_Sub() { return _sub; }
        public static byte[] GetIPInfo_GW() { return _gw; }

        public delegate void dNameConfiguration(string Name, string description);
        public static event dNameConfiguration OnNameConfiguration;

        public static string DefaultName = "Unknown";
        /// <summary>
        /// Null or empty input reports the literal "Unknown" rather than DefaultName. Otherwise the
        /// text is decoded with the system default code page and split on carriage returns. The
        /// first two parts become name and description, extra parts are ignored, and a single part
        /// raises nothing.
        /// </summary>
        public static void SetNameConfiguration(byte[] rawSocketData)
        {
            if (rawSocketData == null || rawSocketData.Length == 0)
            {
                if (OnNameConfiguration != null)
                {
                    OnNameConfiguration("Unknown", "");
                }
            }
            else
            {
                string[] names = Encoding.Default.GetString(rawSocketData, 0, rawSocketData.Length).Split('\r');

                if (OnNameConfiguration != null && names.Length >= 2)
                {
                    OnNameConfiguration(names[0], names[1]);
                }
            }
        }

        public delegate void dStringCallback(string description);
        public static event dStringCallback OnNameOnlyConfiguration;
        public static event dStringCallback OnLocationOnlyConfiguration;

        /// <summary>
        /// Decodes only the first length bytes, so the buffer may be larger than the message. Null
        /// input or zero length reports DefaultName.
        /// </summary>
        public static void SetNameOnlyConfiguration(byte[] rawSocketData, int length)
        {
            if (rawSocketData == null || length == 0)
            {
                if (OnNameOnlyConfiguration != null)
                {
                    OnNameOnlyConfiguration(DefaultName);
                }
            }
            else
            {
                string name = Encoding.Default.GetString(rawSocketData, 0, length);

                if (OnNameOnlyConfiguration != null)
                {
                    OnNameOnlyConfiguration(name);
                }
            }
        }

        /// <summary>
        /// Same rules as SetNameOnlyConfiguration, including the DefaultName fallback, but it
        /// raises OnLocationOnlyConfiguration.
        /// </summary>
        public static void SetLocationOnlyConfiguration(byte[] rawSocketData, int length)
        {
            if (rawSocketData == null || length == 0)
            {
                if (OnLocationOnlyConfiguration != null)
                {
                    OnLocationOnlyConfiguration(DefaultName);
                }
            }
            else
            {
                string name = Encoding.Default.GetString(rawSocketData, 0, length);

                if (OnLocationOnlyConfiguration != null)
                {
                    OnLocationOnlyConfiguration(name);
                }
            }
        }

        public delegate void dMountingVariant(MountingVariant variant);
        public static event dMountingVariant OnMountingVariant;
        public enum MountingVariant
        {
            Unknown = 0,
            AlnoTor300 = 1,
            Fenlario = 2,
            AlnoTor320 = 3,
            AlnoTor310 = 4,
            WirelessReceiver = 5,
            AlnoTor420 = 6,
            AlnoTor410 = 7,

        }

        private static MountingVariant _mountingVariant = MountingVariant.Unknown;

        /// <summary>
        /// Accepts exactly four bytes as an Int32 in the machine's byte order; null or any other
        /// length resets to Unknown. Numbers outside the enum are cast through unchanged. The event
        /// fires on every call, resets included.
        /// </summary>
        public static void SetMountingVariant(byte[] rawSocketData, int length)
        {
            if (rawSocketData == null || length != 4)
            {
                _mountingVariant = MountingVariant.Unknown;
            }
            else
            {
                _mountingVariant = (MountingVariant)BitConverter.ToInt32(rawSocketData, 0);
            }

            if (OnMountingVariant != null)
            {
                OnMountingVariant(_mountingVariant);
            }

            DebugLog.Log("MOunting Variant set to "+_mountingVariant);
        }

        /// <summary>
        /// Assigning this bypasses SetMountingVariant, so it raises no OnMountingVariant event.
        /// </summary>
        public static MountingVariant CurrentVariant { get { return _mountingVariant; } set { _mountingVariant = value; } }

        public enum UsbStates
        {
            Unknown = -1,
            Error = 0,
            Insert = 1,
            Fw1Copy = 2,
            Fw2Copy = 3,
            ConfigCopy = 4,
            LogCopy = 5,
            CopyProgress = 6,
            CopyDone = 7,
        }

        public delegate void dUsbHostState(UsbStates state, int percent);
        public static event dUsbHostState OnUsbHostState;
        /// <summary>
        /// Byte 0 is the state and byte 1 the percentage, passed on as read (0-255). Nothing is
        /// stored, and the bytes are read only when a handler is attached.
        /// </summary>
        public static void SetUsbState(byte[] rawSocketData, int length)
        {
            if (OnUsbHostState != null)
            {
                OnUsbHostState((UsbStates)rawSocketData[0], rawSocketData[1]);
            }
        }
    }
}
