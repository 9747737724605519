/*
 * Holds the stored settings and last reading of one sound-level meter: identity, measuring point,
 * alarm rule, day and night LED bands, night window, display and analog output settings, wireless
 * addressing and firmware versions. The parameterless constructor fills most fields with defaults,
 * so a new instance starts with working alarm, LED and night settings before any device data is
 * applied. LevelMeter.SetRealTimeData writes each live LAeq 1 s value into actualLevel of the
 * instance held as its UsbDevice. Most members are plain get/set wrappers. The logic lies in the
 * measuring point name fallback, the parsing of LongId and the firmware list that never reads as
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElreTec.Model
{
    [Serializable]
    public class KnownDevice
    {
        public KnownDevice()
        {
            Variant = LevelMeter.MountingVariant.Unknown;

            Name = "";
            UniqueId = "";
            MeasPointId = "";
            MeasPointName = "";
            //Only require > 94 dBA because the LCD display circuit makes
            // the reading NOT accurate.  This does somewhat mitigate this
            // effect of inaccurate reading when the display is on and without
            // forceing people to have to have their Unit in night mode to
            // get the correct SE.
            AlarmThreshold = 94;
            AlarmDelay = 2;
            AlarmMeasurement = Common.Measurement.laeq1s;
            AlarmEmail = new List<string>();
            WirelessId = -1;
            WirelessNet = -1;
            WirelessChannel = -1;
            ShowEmailSendOnChart = false;
            ConnectedOnUsb = true;

            // LED bands start at 55 for green, 65 for yellow and 85 for red, each capped at 120
            // and measured on LAeq 1 s. The night bands copy the day bands until they are changed.
            _ledConfigGreen.LowLevel = 55;
            _ledConfigGreen.HighLevel = 120;
            _ledConfigGreen.NoiseMeasurement = Common.Measurement.laeq1s;
            _ledConfigYellow.LowLevel = 65; 
            _ledConfigYellow.HighLevel = 120;
            _ledConfigYellow.NoiseMeasurement = Common.Measurement.laeq1s;
            _ledConfigRed.LowLevel = 85;
            _ledConfigRed.HighLevel = 120;
            _ledConfigRed.NoiseMeasurement = Common.Measurement.laeq1s;
            _ledConfigGreenNight.LowLevel = 55;
            _ledConfigGreenNight.HighLevel = 120;
            _ledConfigGreenNight.NoiseMeasurement = Common.Measurement.laeq1s;
            _ledConfigYellowNight.LowLevel = 65; 
            _ledConfigYellowNight.HighLevel = 120;
            _ledConfigYellowNight.NoiseMeasurement = Common.Measurement.laeq1s;
            _ledConfigRedNight.LowLevel = 85;
            _ledConfigRedNight.HighLevel = 120;
            _ledConfigRedNight.NoiseMeasurement = Common.Measurement.laeq1s;

            // Night mode starts with top and bottom disabled and a window from 20:00 to 08:00. End
            // is placed on the next day so that it lies after Start. LevelMeter.NightConfigToBytes
            // sends only the hour, minute and second of each.
            _nightConfig.BottomEnabled = false;
            _nightConfig.TopEnabled = false;
            _nightConfig.Start = new DateTime(2016, 1, 1, 20, 0, 0);
            _nightConfig.End = new DateTime(2016, 1, 2, 8, 0, 0);
            _actualLevel = 0f;
        }

        /// <summary> The mounting variant this device is part of </summary>
        public LevelMeter.MountingVariant Variant { get; set; }

        /// <summary> Name of the device</summary>
        public string Name { get; set; }

        /// <summary> The unique ID of this device on the network </summary>
        public string UniqueId { get; set; }

        /// <summary> The measuring point ID of this device on the network </summary>
        public string MeasPointId { get; set; }

        /// <summary> The measuring point name of this device on the network </summary>
        private string _measPointName = "";
        /// <summary>
        /// Reading returns Name whenever the stored value is the empty string, so the constructor's
        /// empty assignment and any later empty set restore the fallback. For example, Name "Hall
        /// A" with no point name reads "Hall A". A null set reads back as null, since only the
        /// empty string triggers the fallback.
        /// </summary>
        public string MeasPointName 
        { 
            get
            {
                // default to same as name if no measuring point name defined
                if (_measPointName =="")
                {
                    return Name;
                }
                else
                {
                    return _measPointName;
                }
            }
            set
            {
                _measPointName = value;
            }
        }

        public string LongId { get; set; }

        private Common.LedConfig _ledConfigGreen;
        private Common.LedConfig _ledConfigYellow;
        private Common.LedConfig _ledConfigRed;

        private Common.LedConfig _ledConfigGreenNight;
        private Common.LedConfig _ledConfigYellowNight;
        private Common.LedConfig _ledConfigRedNight;

        public float AlarmThreshold { get; set; }
        public float AlarmDelay { get; set; }
        public Common.Measurement AlarmMeasurement { get; set; }
        /// <summary>
        /// Starts at 0. When this object is LevelMeter.UsbDevice, it is overwritten with every
        /// real-time LAeq 1 s reading.
        /// </summary>
        private float _actualLevel;
        /// <summary> Last data read from this device (if online) </summary>
        public float actualLevel 
        { 
            get 
            {
                return this._actualLevel;
            } 
            set
            {
                this._actualLevel = value;
            } 
        }

        private Common.NightConfig _nightConfig = new Common.NightConfig();
        private byte _displayConfig = 0x01;
        private AnalogOutput.Config _analogConfig;

        public Common.NightConfig NightConfig { get {return _nightConfig;} set {_nightConfig = value;}}
        public byte DisplayConfig {get {return _displayConfig;} set {_displayConfig = value;}}
        public AnalogOutput.Config AnalogConfig { get { return _analogConfig; } set { _analogConfig = value; } }

        public Common.LedConfig LedConfigGreen { get { return _ledConfigGreen; } set { _ledConfigGreen = value; } }
        public Common.LedConfig LedConfigYellow { get { return _ledConfigYellow; } set { _ledConfigYellow = value; } }
        public Common.LedConfig LedConfigRed { get { return _ledConfigRed; } set { _ledConfigRed = value; } }
        public Common.LedConfig LedConfigGreenNight { get { return _ledConfigGreenNight; } set { _ledConfigGreenNight = value; } }
        public Common.LedConfig LedConfigYellowNight { get { return _ledConfigYellowNight; } set { _ledConfigYellowNight = value; } }
        public Common.LedConfig LedConfigRedNight { get { return _ledConfigRedNight; } set { _ledConfigRedNight = value; } }

        private WirelessDevices.WirelessType _wirelessType = WirelessDevices.WirelessType.None;
        public WirelessDevices.WirelessType WirelessDeviceType { get { return _wirelessType; } set { _wirelessType = value; } }

        public List<string> AlarmEmail { get; set; }

        public int WirelessId { get; set; }

        public int WirelessNet { get; set; }

        public int WirelessChannel { get; set; }

        public bool ConnectedOnUsb { get; set; }

        public bool ShowEmailSendOnChart { get; set; }
        
        /// <summary>
        /// Parses LongId as up to three hyphen-separated hex words. For example, "1A-FF-10" gives
        /// {0x1A, 0xFF, 0x10}, and "1A" gives {0x1A, 0, 0}. A null LongId, a non-hex part or more
        /// than three parts throws inside the try and yields an empty array. Callers must therefore
        /// check Length before indexing.
        /// </summary>
        public uint[] LongIdFromString()
        {
            uint[] longId = new uint[] { };
            try
            {
                string[] parts = LongId.Split('-');
                int i = 0;
                longId = new uint[] { 0, 0, 0 };
                foreach(string part in parts)
                {
                    longId[i] = UInt32.Parse(part, System.Globalization.NumberStyles.HexNumber);
                    i++;
                }
            }
            catch
            {
                longId = new uint[] { };
            }
            return longId;
        }

        private List<Common.DeviceVersion> _fwVersions = new List<Common.DeviceVersion>();
        /// <summary>
        /// The getter replaces a null list with a new empty one. Callers never receive null, even
        /// after null was assigned through the setter.
        /// </summary>
        public List<Common.DeviceVersion> FwVersions
        {
            get
            {
                if (_fwVersions == null)
                {
                    _fwVersions = new List<Common.DeviceVersion>();
                }
                return _fwVersions;
            }
            set
            {
                _fwVersions = value;
            }
        }
    }
}
