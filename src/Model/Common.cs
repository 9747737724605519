/*
 * Holds the program's shared static state: config file paths, broker, alarm, email and login
 * settings, the known-device and report lists, and the byte layouts that device messages and
 * configs are parsed from and written to. Broker, alarm, report, known-device, login and
 * floor-plan data are read lazily from files under CommonProgramDir and cached. When only an
 * OldLocation copy exists, it is copied to the current path first. Edits to known devices and
 * reports rewrite the whole file and raise static events that other code subscribes to. Raw device
 * packets go through the InitFromBytes variants, and the NewHighResRecord/CachedHighResRecord
 * helpers raise an event only when parsing succeeded. File path fields are computed once, when the
 * class is first used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using ElreTec.Controller;
using ElreTec.Controller.Database;
using ElreTec.DebugTools;
using ElreTec.Properties;
using static ElreTec.Controller.Crypto;
using static ElreTec.Controller.Helpers;
using static ElreTec.Model.WirelessDevices;

namespace ElreTec.Model
{
    /// <summary>
    /// Used almost entirely through static members; IsJsonString is the only instance method, so it
    /// is the one member that needs a Common object.
    /// </summary>
    public class Common
    {
        #region Config file names

        /// <summary>
        /// Instance wrapper around the static path fields. Each getter returns the string computed
        /// during static initialisation, so a later change to CommonProgramDir is not seen here,
        /// except by FileDir, which reads it live.
        /// </summary>
        public class Files
        {

            public string FileDir()
            {
                return CommonProgramDir;
            }

            public string GetAlarmFile()
            {
                return _alarmSettingsWirelessFile;
            }

            public string GetBrokerFile()
            {
                return _brokerFile;
            }

            public string GetCloudFile()
            {
                return _loginFile;
            }

            public string GetColumnsFile()
            {
                return _columnIndexFile;
            }

            public string GetFloorPlanFile()
            {
                return _floorplanConfigFileName;
            }

            public string GetFloorPlanImgFile()
            {
                return _floorplanImageFileName;
            }

            public string GetKnownDevicesFile()
            {
                return _knownDeviceFile;
            }

            public string GetPeriodicReportsFile()
            {
                return _reportsFile;
            }

            public string GetProgramLogFile()
            {
                return _programLogFile;
            }

            public string GetEmailFile()
            {
                return _emailConfigFile;
            }
        }

        /// <summary>
        /// Built by plain concatenation, which relies on CommonProgramDir ending in a backslash;
        /// the default folder and the setter both append one.
        /// </summary>
        private static string _programLogFile = CommonProgramDir + "program.log";

        /// <summary>
        /// One shared web-service object. LoadKnownDevices asks it whether a cloud login is active,
        /// and LoadCloudKnownDevices fetches the device list through it.
        /// </summary>
        private static ElreTec.Controller.CloudWebService.NoiseWebService _noiseWebService = new ElreTec.Controller.CloudWebService.NoiseWebService();

        /// <summary>
        /// The setter replaces the shared instance, so every later call in this class goes to the
        /// new object.
        /// </summary>
        public static ElreTec.Controller.CloudWebService.NoiseWebService NoiseWebService
        {
            get { return _noiseWebService; }
            set { _noiseWebService = value; }
        }

        private static string _columnIndexFileOldLocation = DataDir + "columns.bin";
        /// <summary>
        /// ColumnIndices reads and writes only this path.
        /// </summary>
        private static string _columnIndexFile = CommonProgramDir + "columns.bin";

        /// <summary>
        /// One persisted pairing of an ID string with an integer index; Serializable because whole
        /// lists of these are written to the columns file.
        /// </summary>
        [Serializable]
        public class ColumnIndex
        {
            public string UniqueId { get; set; }
            public int Index { get; set; }
        }

        /// <summary>
        /// No caching: every get reads the file, and every set overwrites it, so editing the
        /// returned list changes nothing on disk until it is assigned back.
        /// </summary>
        public static List<ColumnIndex> ColumnIndices
        {
            get
            {
                // Starts empty, so a read that throws yields an empty list and not an exception.
                List<ColumnIndex> result = new List<ColumnIndex>();
                try
                {
                    result = (List<ColumnIndex>)DeserializeFromFile(_columnIndexFile);
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }

                return result;
            }
            set
            {
                try
                {
                    // Writes the whole list. A failure is only logged, so the caller gets no sign
                    // that the save did not happen.
                    SerializeToFile(_columnIndexFile, value);
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }
            }
        }


        /// <summary>
        /// -1 means the rate has not been read yet; the first get of WirelessRefreshRateSecs
        /// replaces it with the stored setting.
        /// </summary>
        private static int _refreshRate = -1;
        /// <summary>
        /// Backing field of GoBackToFloorPlan; starts false and is neither saved nor announced.
        /// </summary>
        private static bool _goBackToFloorPlan = false;

        /// <summary>
        /// True only for text that starts with '{', ends with '}' and then parses. For example,
        /// '[1,2]' and ' {}' with a leading space both return false before any parsing is tried.
        /// </summary>
        public bool IsJsonString(string str)
        {
            if (str == null) return false;
            if (!str.StartsWith("{")) return false;
            if (!str.EndsWith("}")) return false;
            
            try
            {
                // The parse result is thrown away; only whether it throws matters.
                Newtonsoft.Json.JsonConvert.DeserializeObject(str);
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
                return false;

            }

            return true;
        }

        

        #endregion Config file names

        #region Broker settings

        /// <summary>
        /// Connection settings for one MQTT broker; Serializable because Broker stores an instance
        /// in broker.bin. The fields are public and mutable, so any holder of one of the shared
        /// static instances below can change it for everyone.
        /// </summary>
        [Serializable]
        public class BrokerDetails
        {
            public string Url;
            public string User;
            public string Pass;
            public int Port;
        }

        /// <summary>
        /// URL and port are taken from the application settings during static initialisation, so a
        /// later change to those settings does not reach this object.
        /// </summary>
        private static BrokerDetails _mqttCloudHost = new BrokerDetails
        {
            Url = Settings.Default.MqttCloudUrl,
            Port = Settings.Default.MqttCloudPort,
            User = "YOUR_MQTT_USER",
            Pass = "YOUR_MQTT_PASSWORD"
        };

        /// <summary>
        /// Cloud broker reached over secure WebSockets on port 443.
        /// </summary>
        private static BrokerDetails _mqttCloudHostWs = new BrokerDetails
        {
            Url = "wss://mqtt.broker.example",
            Port = 443,
            User = "YOUR_MQTT_WS_USER",
            Pass = "YOUR_MQTT_WS_PASSWORD"
        };

        /// <summary>
        /// Address a device uses to reach this computer: the machine name with the .local suffix,
        /// on the standard unencrypted MQTT port 1883, with empty strings as credentials.
        /// </summary>
        private static BrokerDetails _mqttLocalHostForDevice = new BrokerDetails
        {
            Url = Environment.MachineName + ".local",
            Port = 1883,
            User = "",
            Pass = ""
        };

        /// <summary>
        /// Broker on this computer as the program itself sees it. Its credentials are null, not
        /// empty, which is the same shape the Broker getter falls back to.
        /// </summary>
        private static BrokerDetails _mqttLocalHost = new BrokerDetails
        {
            Url = "localhost",
            Port = 1883,
            User = null,
            Pass = null
        };

        

        public static BrokerDetails MqttCloudHost
        {
            get { return _mqttCloudHost; }
        }

        public static BrokerDetails MqttCloudHostWs
        {
            get { return _mqttCloudHostWs; }
        }

        public static BrokerDetails MqttLocalHostForDevice
        {
            get { return _mqttLocalHostForDevice; }
        }


        public static BrokerDetails MqttLocalHost
        {
            get { return _mqttLocalHost; }
        }

        /// <summary>
        /// Signature of OnSiteIdChanged, which the SiteId setter raises with the newly assigned
        /// value.
        /// </summary>
        public delegate void SiteIdChanged(string siteId);

        public static event SiteIdChanged OnSiteIdChanged;

        /// <summary>
        /// Plain text file whose whole content is the site ID.
        /// </summary>
        private static string _siteIdFile = $"{CommonProgramDir}SiteId.txt";

        /// <summary>
        /// Uses the string from GetMACAddress as a default. The file's full text replaces it
        /// whenever the file can be read, and any read error is swallowed.
        /// </summary>
        public static string SiteId
        {
            get
            {
                string result = GetMACAddress();
                try
                {
                    // Text is taken as is, without trimming, so a trailing newline in the file
                    // becomes part of the ID.
                    result = File.ReadAllText(_siteIdFile);
                }
                catch
                {

                }

                return result;
            }
            set
            {
                try
                {
                    // Write errors are swallowed, but OnSiteIdChanged still fires, so subscribers
                    // can hear of an ID that was never stored.
                    File.WriteAllText(_siteIdFile, value);
                }
                catch
                {
                }

                if (OnSiteIdChanged != null)
                    OnSiteIdChanged.Invoke(value);
            }
        }

        private static string _brokerFile = $"{CommonProgramDir}broker.bin";
        private static string _brokerFileOldLocation = $"{DataDir}broker.bin";

        /// <summary>
        /// Cached broker settings shared by every reader of Broker; null until the first load.
        /// </summary>
        private static BrokerDetails _broker;
        /// <summary>
        /// Set only after a complete, successful load; it stays false after a failure, so the next
        /// get tries the file again.
        /// </summary>
        private static bool _brokerLoaded = false;

        /// <summary>
        /// On first use, loads broker settings from broker.bin and creates the file with a
        /// localhost default when it is missing; later gets return the cached object.
        /// </summary>
        public static BrokerDetails Broker
        {
            get
            {
                try
                {
                    if (!_brokerLoaded)
                    {

                        // Copies from the old location only when the current file is missing, so
                        // an existing current file is never overwritten.
                        if (File.Exists(_brokerFileOldLocation) && !File.Exists(_brokerFile))
                        {
                            File.Copy(_brokerFileOldLocation, _brokerFile, true);
                        }

                        // First run: a localhost:1883 default is written, so the read below always
                        // has a file to work on.
                        if (!File.Exists(_brokerFile))
                        {
                            _broker = new BrokerDetails
                            {
                                Url = "localhost",
                                User = null,
                                Pass = null,
                                Port = 1883
                            };

                            SerializeToFile(_brokerFile, _broker);
                        }

                        // Even a default just written is read back, so the cached object always
                        // comes from the file.
                        _broker = (BrokerDetails)DeserializeFromFile(_brokerFile);
                        // A stored URL equal to this one host is replaced by the shared
                        // cloud-broker object, and the file is rewritten, so the swap happens only
                        // once.
                        if (_broker.Url == "m20.cloudmqtt.com")
                        {
                            _broker = _mqttCloudHost;
                            SerializeToFile(_brokerFile, _broker);


                        }

                        _brokerLoaded = true;
                    }
                }
                catch (Exception ex)
                {
                    DebugLog.Log("Failed to properly loader broker details: " + ex.Message);
                    // Keeps the existing object if there is one and overwrites its fields with
                    // localhost:1883, so callers never receive null.
                    if (_broker == null)
                        _broker = new BrokerDetails();
                    _broker.Url = "localhost";
                    _broker.User = null;
                    _broker.Pass = null;
                    _broker.Port = 1883;
                }

                return _broker;
            }
            set
            {
                try
                {
                    // The cache is replaced before saving, so the new value is in use even if the
                    // save fails. _brokerLoaded is not changed: if no get has run yet, the next
                    // get loads from the file just written.
                    _broker = value;
                    SerializeToFile(_brokerFile, _broker);
                }
                catch (Exception ex)
                {
                    DebugLog.Log("Failed to properly save broker details: " + ex.Message);
                }
            }
        }

        #endregion Broker settings

        #region Email alarms settings

        /// <summary>
        /// Email alarm settings: recipient addresses and OfflinePeriod. The constructor gives a new
        /// object an empty, non-null list.
        /// </summary>
        [Serializable]
        public class AlarmSettingsWireless
        {
            public AlarmSettingsWireless()
            {
                Emails = new List<string>();
            }

            public List<string> Emails { get; set; }

            public int OfflinePeriod { get; set; }
        }

        private static string _alarmSettingsWirelessFileOldLocation = $"{DataDir}alarmswl.bin";
        private static string _alarmSettingsWirelessFile = $"{CommonProgramDir}alarmswl.bin";

        /// <summary>
        /// Cached alarm settings, null until the first successful load or fallback.
        /// </summary>
        private static AlarmSettingsWireless _alarmSettingsWireless;
        private static bool _alarmSettingsLoaded = false;

        /// <summary>
        /// Uses the same load pattern as Broker: copy from the old location, create a default file
        /// (no emails, OfflinePeriod 10), read it back and mark it loaded. On failure it returns
        /// defaults and retries on the next get.
        /// </summary>
        public static AlarmSettingsWireless EmailAlarmSettingsWireless
        {
            get
            {
                try
                {
                    if (!_alarmSettingsLoaded)
                    {
                        if (File.Exists(_alarmSettingsWirelessFileOldLocation) && !File.Exists(_alarmSettingsWirelessFile))
                        {
                            File.Copy(_alarmSettingsWirelessFileOldLocation, _alarmSettingsWirelessFile, true);
                        }

                        if (!File.Exists(_alarmSettingsWirelessFile))
                        {
                            _alarmSettingsWireless = new AlarmSettingsWireless
                            {
                                Emails = new List<string>(),
                                OfflinePeriod = 10
                            };

                            SerializeToFile(_alarmSettingsWirelessFile, _alarmSettingsWireless);
                        }

                        _alarmSettingsWireless = (AlarmSettingsWireless)DeserializeFromFile(_alarmSettingsWirelessFile);
                        _alarmSettingsLoaded = true;
                    }
                }
                catch (Exception ex)
                {
                    DebugLog.Log("Failed to properly loader alarm setting details: " + ex.Message);
                    // The fallback reuses any existing object but replaces its list and period, so
                    // earlier recipients are dropped from memory; the file itself is untouched.
                    if (_alarmSettingsWireless == null)
                        _alarmSettingsWireless = new AlarmSettingsWireless();
                    _alarmSettingsWireless.Emails = new List<string>();
                    _alarmSettingsWireless.OfflinePeriod = 10;
                }

                return _alarmSettingsWireless;
            }
            set
            {
                try
                {
                    // Same order as the Broker setter: the cache changes first, so a failed save
                    // still leaves the new settings in use.
                    _alarmSettingsWireless = value;
                    SerializeToFile(_alarmSettingsWirelessFile, _alarmSettingsWireless);
                }
                catch (Exception ex)
                {
                    DebugLog.Log("Failed to properly save alarm settings details: " + ex.Message);
                }
            }
        }

        #endregion Email alarms settings

        #region Peak indicator mapping

        /// <summary>
        /// Plain data holder for peak statistics of one device over a date and a start–end time
        /// span; it has no logic, and all values are set by whoever builds it.
        /// </summary>
        public class PeakCounters
        {
            public int Above105 { get; set; }
            public int Above110 { get; set; }
            public int Above115 { get; set; }
            public int Above120 { get; set; }
            public float Max { get; set; }
            public DateTime Date { get; set; }
            public TimeSpan Start { get; set; }
            public TimeSpan End { get; set; }
            public string DeviceName { get; set; }
            public KnownDevice Device { get; set; }
        }

        /// <summary>
        /// Point with double-precision coordinates.
        /// </summary>
        public class PointD
        {
            public double X { get; set; }
            public double Y { get; set; }
        }

        /// <summary>
        /// One timestamped value of a named series.
        /// </summary>
        public class DeviceDataPoint : IEquatable<DeviceDataPoint>
        {
            public DateTime Time { get; set; }
            public double Value { get; set; }
            public string Name { get; set; }

            public bool Equals(DeviceDataPoint other)
            {
                if (other == null) return false;

                // Only the timestamp counts: two points at the same tick are equal even when Value
                // or Name differ. Equals(object) is not overridden, so this holds for users of
                // IEquatable, such as LINQ Distinct and HashSet, but not for object.Equals.
                return (this.Time.Ticks == other.Time.Ticks);
            }

            public override int GetHashCode()
            {
                // Hashes the same ticks that Equals compares, so equal points always land in the
                // same hash bucket.
                return Time.Ticks.GetHashCode();
            }
        }

        #endregion Peak indicator mapping

        #region FW version and product id structures

        /// <summary>
        /// Serializable description of a device: name, location, three-part ID and version bytes.
        /// </summary>
        [Serializable]
        public class DeviceVersion
        {
            private string _name;
            private string _location;

            private byte _major;
            private byte _minor;
            private byte _build;

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public string Location
            {
                get { return _location; }
                set { _location = value; }
            }

            /// <summary>
            /// Exposes the array itself, not a copy, so writing into it changes this object.
            /// </summary>
            public int[] Id
            {
                get { return _id; }
                set { _id = value; }
            }

            public byte Major
            {
                get { return _major; }
                set { _major = value; }
            }

            public byte Minor
            {
                get { return _minor; }
                set { _minor = value; }
            }

            public byte Build
            {
                get { return _build; }
                set { _build = value; }
            }

            /// <summary>
            /// Initialised with every new object even though it is declared last, so Id starts as
            /// three zeros and is null only if a caller assigns null.
            /// </summary>
            private int[] _id = new int[3];
        }

        /// <summary>
        /// Firmware version plus a three-part unique ID, built from a 15-byte block.
        /// </summary>
        public class SimpleFwVersion
        {
            public byte Major;
            public byte Minor;
            public byte Build;
            public uint[] Id = new uint[3];

            /// <summary>
            /// Size of the block the byte-array constructor reads: 3 version bytes plus three
            /// 4-byte IDs, 3 + 12 = 15.
            /// </summary>
            public static int InvariantLength
            {
                get { return 15; }
            }

            /// <summary>
            /// Major, Minor and Build come from bytes 0..2, and the IDs from offsets 3, 7 and 11 in
            /// the machine's byte order. An array shorter than 15 bytes throws.
            /// </summary>
            public SimpleFwVersion(byte[] data)
            {
                Major = data[0];
                Minor = data[1];
                Build = data[2];

                Id[0] = BitConverter.ToUInt32(data, 3);
                Id[1] = BitConverter.ToUInt32(data, 7);
                Id[2] = BitConverter.ToUInt32(data, 11);
            }

            /// <summary>
            /// Version 0.0.0 with an all-zero ID.
            /// </summary>
            public SimpleFwVersion()
            {
                Major = 0;
                Minor = 0;
                Build = 0;
            }

            /// <summary>
            /// Uppercase hex without padding, joined by dashes: IDs 26, 43 and 60 give '1A-2B-3C'.
            /// IdFromString turns this back into numbers, and CompactId folds it to one value.
            /// </summary>
            public string UniqueId()
            {
                return string.Format("{0:X}-{1:X}-{2:X}", Id[0], Id[1], Id[2]);
            }

            /// <summary>
            /// Parses up to three dash-separated hex parts into a new array. It stops silently at
            /// the first bad part, and a fourth part ends parsing when its index falls outside the
            /// array. Bad or null input therefore yields a partly filled or all-zero ID, never an
            /// exception.
            /// </summary>
            public static uint[] IdFromString(string id)
            {
                uint[] myId = new uint[3];

                try
                {
                    string[] splitted = id.Split('-');
                    int i = 0;
                    foreach (string part in splitted)
                    {
                        myId[i] = uint.Parse(part, System.Globalization.NumberStyles.HexNumber);
                        i++;
                    }
                }
                catch { }

                return myId;
            }

            /// <summary>
            /// Unlike UniqueId, this prints the IDs in decimal: version 1.2.3 with IDs 26, 43, 60
            /// gives '1.2.3 [26-43-60]'.
            /// </summary>
            public override string ToString()
            {
                return $"{Major}.{Minor}.{Build} [{Id[0]}-{Id[1]}-{Id[2]}]";
            }


            public string ToStringShort()
            {
                return string.Format("{0}.{1}.{2}",
                    Major,
                    Minor,
                    Build);
            }
        }

        /// <summary>
        /// Firmware version with a 20-byte product ID and a three-part ID, built from a 35-byte
        /// block.
        /// </summary>
        public class FwVersion
        {
            public byte Major;
            public byte Minor;
            public byte Build;

            /// <summary>
            /// Version bytes plus product ID, 3 + 20 = 23; FirmwareFile reads exactly this many
            /// bytes.
            /// </summary>
            public static int VersionAndProductLength
            {
                get { return 23; }
            }

            /// <summary>
            /// Whole block read by the byte-array constructor: 23 plus three 4-byte IDs, 23 + 12 =
            /// 35.
            /// </summary>
            public static int TotalLength
            {
                get { return 35; }
            }

            public byte[] ProductId = new byte[20];
            public uint[] Id = new uint[3];

            /// <summary>
            /// Layout: version at 0..2, product ID at 3..22, and IDs at 23, 27 and 31 in the
            /// machine's byte order. The array must hold at least 35 bytes.
            /// </summary>
            public FwVersion(byte[] data)
            {
                Major = data[0];
                Minor = data[1];
                Build = data[2];

                Array.Copy(data, 3, ProductId, 0, ProductId.Length);

                Id[0] = BitConverter.ToUInt32(data, 23);
                Id[1] = BitConverter.ToUInt32(data, 27);
                Id[2] = BitConverter.ToUInt32(data, 31);
            }

            /// <summary>
            /// Version 0.0.0 with a non-zero first product-ID byte; the other product bytes and the
            /// IDs stay zero.
            /// </summary>
            public FwVersion()
            {
                Major = 0;
                Minor = 0;
                Build = 0;
                ProductId[0] = 0x3F;
            }

            /// <summary>
            /// Version only, e.g. '1.2.3'; the product ID and IDs are left out.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}.{1}.{2}",
                    Major,
                    Minor,
                    Build);
            }
        }

        /// <summary>
        /// A firmware image file and the byte offset inside it (FwInfoLocation) where its version
        /// block starts.
        /// </summary>
        public class FirmwareFile
        {
            public string Filename { get; set; }
            public string DropboxLink { get; set; }
            public int FwInfoLocation { get; set; }
            public FwVersion FwFileVersion { get; set; }
            public bool IsValid { get; set; }

            /// <summary>
            /// Reads the whole file and decodes the 23-byte version-and-product block at
            /// FwInfoLocation. IDs are not read, so FwFileVersion.Id stays zero.
            /// </summary>
            public void VersionFromFile(string source)
            {
                try
                {
                    byte[] rawFileData = File.ReadAllBytes(source);
                    byte[] versionData = new byte[FwVersion.VersionAndProductLength];

                    // Throws when the file is shorter than FwInfoLocation + 23; the catch then
                    // resets the version.
                    Array.Copy(rawFileData, FwInfoLocation, versionData, 0, FwVersion.VersionAndProductLength);

                    FwFileVersion = new FwVersion();
                    FwFileVersion.Major = versionData[0];
                    FwFileVersion.Minor = versionData[1];
                    FwFileVersion.Build = versionData[2];

                    Array.Copy(versionData, 3, FwFileVersion.ProductId, 0, FwFileVersion.ProductId.Length);

                    // Valid only when every version part is a single digit (0..9) and the product
                    // ID, read as text in the system default encoding, begins with 'SE ' including
                    // the space. Version 1.4.12, for example, is rejected because Build is 12.
                    IsValid = ((FwFileVersion.Major < 10) &&
                              (FwFileVersion.Minor < 10) &&
                              (FwFileVersion.Build < 10) &&
                              (System.Text.Encoding.Default.GetString(FwFileVersion.ProductId).StartsWith("SE ")));
                }
                catch
                {
                    // IsValid is not assigned on this path, so it keeps its previous value (false
                    // for a new instance).
                    FwFileVersion = new FwVersion();
                }
            }

            public FirmwareFile()
            {
            }

            /// <summary>
            /// Stores where to find the file and its version block; the version itself is read only
            /// by VersionFromFile.
            /// </summary>
            public FirmwareFile(string filename, string dropboxLink, int fwInfoLocation)
            {
                Filename = filename;
                DropboxLink = dropboxLink;
                FwInfoLocation = fwInfoLocation;
                FwFileVersion = new FwVersion();
            }


        }

        #endregion

        public delegate void dFirmwareVersion(string version, string id, string longId);
        public delegate void dESP32Version(string version, string id, string longId);

        #region MQTT refresh rate and live page config

        public delegate void WirelessRefreshRateChange(int refreshRateSecs);
        public static event WirelessRefreshRateChange OnWirelessRefreshRateChange;
        /// <summary>
        /// Refresh interval in seconds, backed by the application settings and cached in
        /// _refreshRate.
        /// </summary>
        public static int WirelessRefreshRateSecs
        {
            get
            {
                // The first get reloads the settings from storage before reading RefreshRate.
                // Later gets return the cache, so an outside change to the setting is not seen.
                if (_refreshRate == -1)
                {
                    Settings.Default.Reload();
                    _refreshRate = Settings.Default.RefreshRate;
                    return _refreshRate;
                }
                else
                {
                    return _refreshRate;
                }
            }
            set
            {
                // Updates the cache, saves the setting, then notifies subscribers with the new
                // value. There is no range check, so 0 or negative values are passed on unchanged.
                _refreshRate = value;
                Settings.Default.RefreshRate = value;
                Settings.Default.Save();
                if (OnWirelessRefreshRateChange != null)
                    OnWirelessRefreshRateChange.Invoke(_refreshRate);
            }
        }

        /// <summary>
        /// Process-wide flag with no persistence and no event; readers only see whatever was last
        /// set.
        /// </summary>
        public static bool GoBackToFloorPlan
        {
            get { return _goBackToFloorPlan; }
            set { _goBackToFloorPlan = value; }
        }

        #endregion

        #region Periodic reports

        private static string _reportsFileOldLocation = $"{DataDir}reports.bin";
        private static string _reportsFile = $"{CommonProgramDir}reports.bin";

        /// <summary>
        /// Cached report list, null until LoadReports runs; LoadReports replaces it with a new list
        /// and never clears it in place.
        /// </summary>
        private static List<ReportGenerator> _reports;

        public static string ReportsFile
        {
            get { return _reportsFile; }
        }


        /// <summary>
        /// Loads on first access only; after that the cached list is returned even if the file
        /// changes.
        /// </summary>
        public static List<ReportGenerator> Reports
        {
            get
            {
                if (_reports == null)
                {
                    LoadReports();
                }

                return _reports;
            }
        }

        /// <summary>
        /// Reads the list with BinaryFormatter and sorts it by Name; a missing file gives an empty
        /// list. On any error the list becomes empty, and the error goes to
        /// ProgressIndicator.HandleError. The file is left as it was until the next save overwrites
        /// it.
        /// </summary>
        public static void LoadReports()
        {
            try
            {
                if (File.Exists(_reportsFileOldLocation) && !File.Exists(_reportsFile))
                {
                    File.Copy(_reportsFileOldLocation, _reportsFile, true);
                }

                if (File.Exists(_reportsFile))
                {
                    using (Stream stream = File.Open(_reportsFile, FileMode.Open))
                    {
                        BinaryFormatter bformatter = new BinaryFormatter();
                        _reports = (List<ReportGenerator>)bformatter.Deserialize(stream);

                        // The list is sorted only on load; AddReport appends at the end, so new
                        // reports stay last until the next load.
                        _reports = _reports.OrderBy(x => x.Name, new SemiNumericComparer()).ToList();
                    }
                }
                else
                {
                     _reports = new List<ReportGenerator>();
                }
            }
            catch (Exception ex)
            {
                _reports = new List<ReportGenerator>();
                ProgressIndicator.HandleError($"Error loading reports: {ex.Message}");
            }
        }

        /// <summary>
        /// Removes the report with k.Id, then adds k, rewriting the file at each step. AddReport
        /// gives every added report a new Guid, so k.Id changes during the update.
        /// </summary>
        public static void UpdateReport(ReportGenerator k)
        {
            if (_knownDevices == null)
            {
                LoadReports();
            }

            RemoveReport(k.Id, false);
            AddReport(k, false);
        }

        public static void AddReport(ReportGenerator k)
        {
            AddReport(k, true);
        }

        public static void RemoveReport(Guid guid)
        {
            RemoveReport(guid, true);
        }

        /// <summary>
        /// Adds a report and rewrites the whole file; errors are only logged.
        /// </summary>
        private static void AddReport(ReportGenerator k, bool notify)
        {
            try
            {
                if (_reports == null)
                {
                    LoadReports();
                }

                // Drops an existing report with the same Id first, so the list never holds two
                // entries with one Id.
                if (_reports.Exists(x => x.Id == k.Id))
                {
                    ReportGenerator rprt = _reports.First(x => x.Id == k.Id);
                    _reports.Remove(rprt);
                }

                // Every add gets a fresh Guid, so the Id a caller held before the call no longer
                // matches the stored report.
                k.Id = Guid.NewGuid();
                _reports.Add(k);

                #region Save

                // The folder is created if missing, and FileMode.Create truncates any existing
                // file, so the file always holds exactly the in-memory list.
                if (!Directory.Exists(Path.GetDirectoryName(_reportsFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_reportsFile));
                }

                using (Stream stream = File.Open(_reportsFile, FileMode.Create))
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    bformatter.Serialize(stream, _reports);
                }

                #endregion

            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Removes the first report with the given Guid. The file is rewritten even when nothing
        /// matched, and progress markers go to the console.
        /// </summary>
        private static void RemoveReport(Guid guid, bool notify)
        {
            DebugLog.Log("Removing " + guid.ToString());
            try
            {
                if (_reports == null)
                {
                    LoadReports();
                }

                if (_reports.Exists(x => x.Id == guid))
                {
                    ReportGenerator rprt = _reports.First(x => x.Id == guid);
                    _reports.Remove(rprt);
                    Console.Write(" | removed");
                }

                #region Save

                if (!Directory.Exists(Path.GetDirectoryName(_reportsFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_reportsFile));
                }

                using (Stream stream = File.Open(_reportsFile, FileMode.Create))
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    bformatter.Serialize(stream, _reports);
                    Console.Write(" | saved");
                }

                #endregion

            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Writes the cached list as it is and ignores every error, including a missing folder.
        /// Changes made to report objects in place are stored only when this or an add/remove runs.
        /// </summary>
        public static void SaveReports()
        {
            try
            {
                using (Stream stream = File.Open(_reportsFile, FileMode.Create))
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    bformatter.Serialize(stream, _reports);
                }
            }
            catch
            {
                // ignored
            }
        }

        #endregion Periodic reports

        #region Known devices

        public static string KnownDeviceFile
        {
            get { return _knownDeviceFile; }
        }

        public delegate void KnownDeviceEvent(KnownDevice newDev);

        /// <summary>
        /// OnKnownDeviceAdded and OnKnownDeviceRemoved fire only through the public Add and Remove
        /// methods; UpdateKnownDevice suppresses them and raises OnKnownDeviceUpdated once.
        /// </summary>
        public static event KnownDeviceEvent OnKnownDeviceAdded;
        public static event KnownDeviceEvent OnKnownDeviceRemoved;
        public static event KnownDeviceEvent OnKnownDeviceUpdated;

        private static string _knownDeviceFileOldLocation = $"{DataDir}knowndevices.bin";
        private static string _knownDeviceFile = $"{CommonProgramDir}knowndevices.bin";

        /// <summary>
        /// Shared device cache, null until the first load. Every load assigns a new list, so a list
        /// obtained earlier from KnownDevices can become stale.
        /// </summary>
        private static List<KnownDevice> _knownDevices;
        // Set while the stored file could not be read: the next add reads it again before saving.
        private static bool _knownDevicesUnread;
        /// <summary>
        /// Triggers a load on first access only; the source (cloud or local file) depends on the
        /// login state at that moment.
        /// </summary>
        public static List<KnownDevice> KnownDevices
        {
            get
            {
                if (_knownDevices == null)
                {
                    LoadKnownDevices();
                }

                return _knownDevices;
            }
        }

        /// <summary>
        /// Reads a device file from any path without touching the cache. Unlike
        /// LoadLocalKnownDevices, it lets errors reach the caller and does not convert
        /// WirelessType.None.
        /// </summary>
        public static List<KnownDevice> LoadKnownDevices(string path)
        {
            List<KnownDevice> result = new List<KnownDevice>();
            using (Stream stream = File.Open(path, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                result = (List<KnownDevice>)bformatter.Deserialize(stream);

                result = result.OrderBy(x => x.Name, new SemiNumericComparer()).ToList();
            }

            return result;
        }

        /// <summary>
        /// Reads the local device file into the cache, sorted by name, and copies it from the old
        /// location when only that copy exists.
        /// </summary>
        public static void LoadLocalKnownDevices()
        {
            // Cleared first, so a successful read removes the failure state left by an earlier
            // attempt.
            _knownDevicesUnread = false;
            try
            {
                if (File.Exists(_knownDeviceFile))
                {
                    using (Stream stream = File.Open(_knownDeviceFile, FileMode.Open))
                    {
                        BinaryFormatter bformatter = new BinaryFormatter();
                        _knownDevices = (List<KnownDevice>)bformatter.Deserialize(stream);

                        _knownDevices = _knownDevices.OrderBy(x => x.Name, new SemiNumericComparer()).ToList();

                        if (_knownDevices != null)
                        {
                            // Devices stored with WirelessType.None are treated as MQTT devices.
                            // The change is made only in memory and reaches the file with the next
                            // save.
                            if (_knownDevices.Where(x => x.WirelessDeviceType == WirelessType.None).Any())
                            {
                                _knownDevices.Where(x => x.WirelessDeviceType == WirelessType.None).ToList().ForEach(x =>
                                {
                                    x.WirelessDeviceType = WirelessType.Mqtt;
                                });
                            }
                        }
                    }
                }
                else
                {
                    // With no current file the list starts empty. If the old-location file exists,
                    // it is copied and this method runs again. The second run finds the copied
                    // file, so the recursion goes only one level deep.
                    _knownDevices = new List<KnownDevice>();
                    if (File.Exists(_knownDeviceFileOldLocation))
                    {
                        File.Copy(_knownDeviceFileOldLocation, _knownDeviceFile, true);
                        LoadLocalKnownDevices();
                    }
                }
            }
            catch
            {
                _knownDevicesUnread = true;
                // An empty list keeps readers from hitting null after a failed read.
                _knownDevices = new List<KnownDevice>();
            }
        }

        /// <summary>
        /// Replaces the cache with the service's list for the site ID held by
        /// Model.NoiseWebService.Login; _knownDevicesUnread is not changed.
        /// </summary>
        public static void LoadCloudKnownDevices()
        {
            _knownDevices = NoiseWebService.GetKnownDevices(Model.NoiseWebService.Login.SiteId);
        }

        /// <summary>
        /// Picks the source when called: the cloud list while logged in, otherwise the local file.
        /// AddKnownDevice and RemoveKnownDevice always save to the local file, whichever source was
        /// loaded.
        /// </summary>
        public static void LoadKnownDevices()
        {
            if (NoiseWebService.IsLoggedIn())
            {
                LoadCloudKnownDevices();
            }
            else
            {
                LoadLocalKnownDevices();
            }
        }

        /// <summary>
        /// Replaces a device in the list and the file and raises a single update event instead of
        /// remove/add events.
        /// </summary>
        public static void UpdateKnownDevice(KnownDevice k)
        {
            if (_knownDevices == null)
            {
                LoadKnownDevices();
            }

            // Both forms are removed, so an entry stored under the long ID or its compact form is
            // replaced: for '1A-2B-3C' that means '1A-2B-3C' and '13'.
            RemoveKnownDevice(k.UniqueId, false);
            RemoveKnownDevice(CompactId(k.UniqueId), false);
            AddKnownDevice(k, false);

            // Raised after the file has been rewritten, once per update.
            if (OnKnownDeviceUpdated != null)
                OnKnownDeviceUpdated.Invoke(k);
        }

        public static void AddKnownDevice(KnownDevice k)
        {
            AddKnownDevice(k, true);
        }

        public static void RemoveKnownDevice(string uniqueId)
        {
            RemoveKnownDevice(uniqueId, true);
        }

        /// <summary>
        /// Adds or replaces a device and rewrites the whole local file; errors are only logged.
        /// </summary>
        private static void AddKnownDevice(KnownDevice k, bool notify)
        {
            try
            {
                DebugLog.Log("Adding " + k.Name + " with id " + k.UniqueId);

                if (_knownDevices == null || _knownDevicesUnread)
                {
                    LoadKnownDevices();
                }

                // An empty or null measurement-point name falls back to Name. Because k itself is
                // stored, the caller's object changes too.
                if (k.MeasPointName == "")
                    k.MeasPointName = k.Name;

                if (k.MeasPointName == null)
                    k.MeasPointName = k.Name;

                // Entries with exactly the same UniqueId are dropped so k replaces them; one
                // stored under the compact form of the same ID is not matched here.
                if (_knownDevices.Exists(x => x.UniqueId == k.UniqueId))
                {
                    _knownDevices.RemoveAll(x => x.UniqueId == k.UniqueId);
                }

                // Appended at the end, because sorting by name happens only on load.
                _knownDevices.Add(k);

                #region Save

                if (!Directory.Exists(Path.GetDirectoryName(_knownDeviceFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_knownDeviceFile));
                }

                // FileMode.Create truncates the file, which then holds exactly the in-memory list.
                using (Stream stream = File.Open(_knownDeviceFile, FileMode.Create))
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    bformatter.Serialize(stream, _knownDevices);
                }

                #endregion

                // Non-short-circuit &: both sides are plain bools, so the result matches &&.
                if ((OnKnownDeviceAdded != null) & notify)
                    OnKnownDeviceAdded.Invoke(k);
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Removes every entry with this exact UniqueId and rewrites the file, optionally raising
        /// OnKnownDeviceRemoved per entry.
        /// </summary>
        private static void RemoveKnownDevice(string uniqueId, bool notify)
        {
            DebugLog.Log("Removing " + uniqueId);
            try
            {
                if (_knownDevices == null)
                {
                    LoadKnownDevices();
                }

                // Nothing is written when no entry matches, so removing an unknown ID leaves the
                // file untouched.
                if (_knownDevices.Exists(x => x.UniqueId == uniqueId))
                {

                    // The event fires for each match before removal, so handlers still find the
                    // device in the list. A throwing handler is logged, and the loop moves on to
                    // the next entry.
                    var items = _knownDevices.Where(x => x.UniqueId == uniqueId);
                    foreach (var item in items)
                    {
                        if ((OnKnownDeviceRemoved != null) & notify)

                            try
                            {
                                OnKnownDeviceRemoved.Invoke(item);
                            }
                            catch (Exception ex)
                            {
                                DebugLog.Log(ex.Message);
                            }
                    }

                    _knownDevices.RemoveAll(x => x.UniqueId == uniqueId);
                    Console.Write(" | removed");

                    #region Save

                    if (!Directory.Exists(Path.GetDirectoryName(_knownDeviceFile)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(_knownDeviceFile));
                    }

                    using (Stream stream = File.Open(_knownDeviceFile, FileMode.Create))
                    {
                        BinaryFormatter bformatter = new BinaryFormatter();
                        bformatter.Serialize(stream, _knownDevices);
                        Console.Write(" | saved");
                    }

                    #endregion
                }

            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }


        /// <summary>
        /// Writes any device list to any path in the known-device file format, without touching the
        /// cache; errors reach the caller.
        /// </summary>
        public static void SaveDeviceList(string path, List<KnownDevice> devices)
        {
            using (Stream stream = File.Open(path, FileMode.Create))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Serialize(stream, devices);
            }
        }

        /// <summary>
        /// XORs the three dash-separated hex parts into one decimal string: '1A-2B-3C' gives 26 ^
        /// 43 ^ 60 = 13, so '13'. Each part is read as a signed 32-bit value, so 'FFFFFFFF' counts
        /// as -1 and results can be negative. A string without exactly three parts, such as an
        /// already compact ID, comes back unchanged. A part that is not hex throws.
        /// </summary>
        public static string CompactId(string longId)
        {
            string result = longId;
            string[] splitted = longId.Split('-');
            if (splitted.Length == 3)
            {

                result = (Convert.ToInt32(splitted[0], 16) ^ Convert.ToInt32(splitted[1], 16) ^ Convert.ToInt32(splitted[2], 16)).ToString();
            }
            return result;
        }

        /// <summary>
        /// Expects the compact form, because each stored ID is compacted before the comparison.
        /// Returns false while the list is not loaded and does not trigger a load.
        /// </summary>
        public static bool IsDeviceKnown(string uniqueId)
        {
            if ((_knownDevices == null) || (_knownDevices.Count == 0))
            {
                return false;
            }

            return (_knownDevices.Exists(x => CompactId(x.UniqueId) == uniqueId));
        }

        /// <summary>
        /// Accepts either form, since it compacts first. Returns null for an unknown device. For a
        /// known device with an empty, non-null MeasPointName, it sets that name to Name on the
        /// cached object itself.
        /// </summary>
        public static KnownDevice DeviceFromUniqueId(string uniqueId)
        {
            KnownDevice knownDevice = new KnownDevice();

            uniqueId = CompactId(uniqueId);

            if (IsDeviceKnown(uniqueId))
            {
                knownDevice = _knownDevices.First(x => CompactId(x.UniqueId) == uniqueId);
            }
            else
            {
                return null;
            }

            if (knownDevice.MeasPointName == "")
                knownDevice.MeasPointName = knownDevice.Name;

            return knownDevice;
        }

        /// <summary>
        /// Throws when no device has this wireless ID and when the list was never loaded; there is
        /// no null result.
        /// </summary>
        public static KnownDevice DeviceFromNetId(int netId)
        {

            return _knownDevices.First(x => x.WirelessId == netId);
        }

        /// <summary>
        /// Exact, case-sensitive name match; returns the first match or null, and throws if the
        /// list was never loaded.
        /// </summary>
        public static KnownDevice FirstDeviceFromName(string name)
        {
            if (_knownDevices.Exists(x => x.Name == name))
            {
                return _knownDevices.First(x => x.Name == name);
            }

            return null;
        }

        #endregion Known devices

        #region User selected

        public static event KnownDeviceEvent OnUserSelectedDevice;

        /// <summary>
        /// Device last passed to UserSelectedDevice; null until then, and it may be set back to
        /// null.
        /// </summary>
        private static KnownDevice _userSelectedDevice = null;

        public static KnownDevice UserDevice
        {
            get { return _userSelectedDevice; }
        }

        /// <summary>
        /// Stores the selection before notifying, so handlers reading UserDevice see the new
        /// device.
        /// </summary>
        public static void UserSelectedDevice(KnownDevice device)
        {
            _userSelectedDevice = device;

            if (OnUserSelectedDevice != null)
                OnUserSelectedDevice.Invoke(device);
        }

        #endregion User selected

        #region Data reconstrution

        /// <summary>
        /// Returns the data folder of a device, or an empty string if none exists.
        /// </summary>
        public static string PathFromDevice(KnownDevice device)
        {
            string result = "";

            string deviceName = device.Name;
            string searchRoot = Common.DataDir + @"PC";

            // USB-connected devices are looked up under the PC subfolder of DataDir, and all
            // others under Wireless.
            if (device.ConnectedOnUsb)
            {
                searchRoot = Common.DataDir + @"PC";
            }
            else
            {
                searchRoot = Common.DataDir + @"Wireless";
            }

            if (Directory.Exists(searchRoot))
            {

                var directories = Directory.GetDirectories(searchRoot);
                foreach (string dir in directories)
                {
                    string nameOnly = Path.GetFileName(dir);
                    // Compares the folder's own name with the device Name using ordinary
                    // case-sensitive equality. The first match in the order the file system lists
                    // them wins.
                    if (nameOnly == deviceName)
                    {
                        result = dir;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the first file in the device folder whose full path contains the date as
        /// four-digit year, two-digit month and two-digit day joined by hyphens (day 7 becomes
        /// '07'). Any failure returns an empty string. Failures include an unknown folder, where
        /// the empty path makes GetFiles throw, and no matching file, where First throws.
        /// </summary>
        public static string PathFromDevice(KnownDevice device, DateTime date)
        {
            string result = "";

            try
            {
                string path = Common.PathFromDevice(device);

                string[] files = Directory.GetFiles(path);

                string search = ($"{date.Year:0000}-{date.Month:00}-{date.Day:00}");

                result = files.First(x => x.Contains(search));
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Same date search as the device overload, but in a folder given directly; all errors give
        /// an empty string.
        /// </summary>
        public static string PathFromDevice(string libraryPath, DateTime date)
        {
            string result = "";

            try
            {
                string[] files = Directory.GetFiles(libraryPath);

                string search = ($"{date.Year:0000}-{date.Month:00}-{date.Day:00}");

                result = files.First(x => x.Contains(search));
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Looks for the day's file in the Compact subfolder first, then in the library folder
        /// itself. Errors are logged, and an empty string means nothing was found.
        /// </summary>
        public static string PathFromDeviceForLCpeak(string libraryPath, DateTime date)
        {
            string result = "";

            try
            {
                string compactFolder = libraryPath + "\\Compact\\";
                if (Directory.Exists(compactFolder))
                {
                    string[] files = Directory.GetFiles(compactFolder);

                    string search = ($"{date.Year:0000}-{date.Month:00}-{date.Day:00}");

                    if ((files.Length > 0) && files.ToList().Exists(x => x.Contains(search)))
                    {
                        result = files.First(x => x.Contains(search));
                    }
                }

                // Second try: any file in the library folder whose path contains the date.
                if (result == "")
                {
                    string[] files = Directory.GetFiles(libraryPath);

                    string search = ($"{date.Year:0000}-{date.Month:00}-{date.Day:00}");

                    if ((files.Length > 0) && files.ToList().Exists(x => x.Contains(search)))
                    {
                        result = files.First(x => x.Contains(search));
                    }
                }

                if (result == "")
                {
                    string[] files = Directory.GetFiles(libraryPath);

                    string search = ($"-full-{date.Year:0000}-{date.Month:00}-{date.Day:00}");

                    if ((files.Length > 0) && files.ToList().Exists(x => x.Contains(search)))
                    {
                        result = files.First(x => x.Contains(search));
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }

            return result;
        }
        /// <summary>
        /// True when every entry is LCpeak or one of the four above-threshold counts; an empty list
        /// also gives true. The method works on a copy, and Remove drops one occurrence per type,
        /// so a duplicated LCpeak entry makes the result false.
        /// </summary>
        private static bool IsLcPeakOnly(List<Measurement> types)
        {
            List<Measurement> workItems = new List<Measurement>(types);

            List<Measurement> LCpeakRelated = new List<Measurement>()
            {
                Measurement.LCpeak,
                Measurement.peaksAbove105,
                Measurement.peaksAbove110,
                Measurement.peaksAbove115,
                Measurement.peaksAbove120
            };

            foreach (var item in LCpeakRelated)
            {
                workItems.Remove(item);
            }

            return (workItems.Count == 0);
        }

        /// <summary>
        /// True as soon as any of LAF, LAS or LAeq1s is requested.
        /// </summary>
        private static bool IsHighRes(List<Measurement> types)
        {
            return ((types.Contains(Measurement.fastdBA) || 
                types.Contains(Measurement.slowdBA) ||
                types.Contains(Measurement.laeq1s)));
        }

        /// <summary>
        /// Chooses between the Compact folder and the '-full-' daily file from the requested
        /// measurements, then falls back to any file carrying the date.
        /// </summary>
        public static string PathFromDevice(string libraryPath, DateTime date, List<Measurement> types)
        {
            string result = "";

            try
            {
                string compactFolder = libraryPath + "\\Compact\\";
                // Compact files serve only requests that are neither one-second values nor
                // LCpeak-only. {leq15min} goes to Compact; {LCpeak} and {laeq1s} go to the
                // '-full-' file; {leq15min, LCpeak} still goes to Compact, because that list is
                // not LCpeak-only. An empty list counts as LCpeak-only.
                if (!IsHighRes(types) && !IsLcPeakOnly(types))
                {
                    if (Directory.Exists(compactFolder))
                    {
                        string[] files = Directory.GetFiles(compactFolder);
                        string search = ($"{date.Year:0000}-{date.Month:00}-{date.Day:00}");

                        if ((files.Length > 0) && files.ToList().Exists(x => x.Contains(search)))
                        {
                            result = files.First(x => x.Contains(search));
                        }
                    }
                }

                else
                {
                    string[] files = Directory.GetFiles(libraryPath);

                    string search = $"-full-{date.Year:0000}-{date.Month:00}-{date.Day:00}";

                    if ((files.Length > 0) && files.ToList().Exists(x => x.Contains(search)))
                    {
                        result = files.First(x => x.Contains(search));
                    }
                }

                // Last resort: any file in the library folder whose path contains the date,
                // whatever its kind.
                if (result == "")
                {
                    string[] files = Directory.GetFiles(libraryPath);
                    string search = ($"{date.Year:0000}-{date.Month:00}-{date.Day:00}");

                    if ((files.Length > 0) && files.ToList().Exists(x => x.Contains(search)))
                    {
                        result = files.First(x => x.Contains(search));
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }

            return result;
        }
        #endregion Data reconstruction

        #region Email alarm generator

        public static event dEmailSent OnEmailSent;

        public delegate void dEmailSent(DateTime dt, KnownDevice dev, float value);

        /// <summary>
        /// Only relays to subscribers; it sends nothing itself.
        /// </summary>
        public static void AlarmEmailSent(DateTime dt, KnownDevice dev, float value)
        {
            if (OnEmailSent != null)
                OnEmailSent.Invoke(dt, dev, value);
        }

        #endregion Email alarm generator

        #region Directories

        /// <summary>
        /// The public documents folder. Mono has none (an empty path, which would make the folders
        /// below relative to the current one), so there the user's documents folder stands in.
        /// </summary>
        private static string CommonDocumentsDir
        {
            get
            {
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                return dir != "" ? dir : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
        }

        public delegate void DataDirChanged();

        private static string _dataDir = "";
        /// <summary>
        /// Root folder for measurement data, read from the settings.
        /// </summary>
        public static string DataDir
        {

            get
            {
                // The setting is read on every get, so the field is overwritten each time and only
                // holds the latest result.
                _dataDir = Settings.Default.DataDir;
                // A missing folder, including an unset setting, falls back to a folder under the
                // public documents folder, which is created if needed. The fallback is not written
                // back to the settings.
                if (!Directory.Exists(_dataDir))
                {
                    _dataDir = Path.Combine(CommonDocumentsDir, "AlnoTor3 data") + "\\";
                    Directory.CreateDirectory(_dataDir);
                }
                // Ensures a trailing backslash, because callers append file and folder names by
                // plain concatenation.
                if (!_dataDir.EndsWith("\\"))
                {
                    _dataDir += "\\";
                }

                return _dataDir;
            }

            set
            {
                // Only existing folders are accepted; any other value is ignored silently, with no
                // event. Subscribers are notified after the setting is saved. Paths already
                // computed from DataDir in static fields keep their old values.
                if (Directory.Exists(value))
                {
                    _dataDir = value + "\\";
                    Settings.Default.DataDir = _dataDir;
                    Settings.Default.Save();

                    if (OnDataDirChanged != null)
                        OnDataDirChanged.Invoke();

                }
            }
        }

        private static string _commonDir = "";
        /// <summary>
        /// Folder for every file this class stores. The static path fields read it once, so a new
        /// value applies only to code that asks for CommonProgramDir again.
        /// </summary>
        public static string CommonProgramDir
        {
            get
            {
                // The folder chosen last (ProgramDataDir, kept by the setter below), else the default.
                if (!Directory.Exists(_commonDir))
                    _commonDir = Settings.Default.ProgramDataDir;
                // Default under the common application-data folder, created on first use and not
                // saved to the settings.
                if (!Directory.Exists(_commonDir))
                {
                    _commonDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AlnoTor3") + "\\";
                    Directory.CreateDirectory(_commonDir);
                }

                return _commonDir;
            }

            set
            {
                // Only existing folders are accepted, and a backslash is appended. Unlike DataDir,
                // no event is raised.
                if (Directory.Exists(value))
                {
                    _commonDir = value + "\\";
                    Settings.Default.ProgramDataDir = _commonDir;
                    Settings.Default.Save();
                }
            }
        }

        private static string _commonReportTemplatesDir = "";
        /// <summary>
        /// Cached folder that is checked on every get and recreated if it was deleted.
        /// </summary>
        public static string CommonReportTemplatesDir
        {

            get
            {
                if (!Directory.Exists(_commonReportTemplatesDir))
                {
                    _commonReportTemplatesDir = Path.Combine(CommonDocumentsDir, "AlnoTor3 reporting") + "\\Report templates\\";
                    Directory.CreateDirectory(_commonReportTemplatesDir);
                }

                return _commonReportTemplatesDir;
            }


        }

        private static string _commonReportTestReportDir = "";
        /// <summary>
        /// Same check-and-recreate pattern as the template folder, for a sibling folder.
        /// </summary>
        public static string CommonTestReportsDir
        {

            get
            {
                if (!Directory.Exists(_commonReportTestReportDir))
                {
                    _commonReportTestReportDir = Path.Combine(CommonDocumentsDir, "AlnoTor3 reporting") + "\\Test reports\\";
                    Directory.CreateDirectory(_commonReportTestReportDir);
                }

                return _commonReportTestReportDir;
            }


        }

        private static string _commonReportGeneratedDir = "";
        /// <summary>
        /// Same check-and-recreate pattern, for the folder of generated reports.
        /// </summary>
        public static string CommonGeneratedReportsDir
        {

            get
            {
                if (!Directory.Exists(_commonReportGeneratedDir))
                {
                    _commonReportGeneratedDir = Path.Combine(CommonDocumentsDir, "AlnoTor3 reporting") + "\\Reports\\";
                    Directory.CreateDirectory(_commonReportGeneratedDir);
                }

                return _commonReportGeneratedDir;
            }


        }



        /// <summary>
        /// Raised only by the DataDir setter, after a valid folder has been saved.
        /// </summary>
        public static event DataDirChanged OnDataDirChanged;

        public static string TempDir
        {
            get
            {
                // System temporary folder, as given by Path.GetTempPath.
                return Path.GetTempPath();
            }
        }

        /// <summary>
        /// Fourteen column headers joined with the list separator of the culture from
        /// Helpers.GetCulture, a comma for en-US.
        /// </summary>
        public static string LogHeaderFast
        {
            get
            {
                string csep = Helpers.GetCulture().TextInfo.ListSeparator;
                return
                    ("Date" + csep + "Time" + csep + "Ms" + csep + "LAF" + csep +
                     "LAeq1s" + csep + "LAS" + csep + "LCpeak" + csep + "LAeq1min" + csep + "LAeq15min" + csep + "LAeq60min" + csep + "LCpeak above 105dB count" + csep + "LCpeak above 110dB count" + csep + "LCpeak above 115dB count" + csep + "LCpeak above 120dB count");
            }
        }

        /// <summary>
        /// Thirteen column headers, joined the same way as LogHeaderFast.
        /// </summary>
        public static string LogHeaderSlow
        {
            get
            {
                string csep = Helpers.GetCulture().TextInfo.ListSeparator;
                return
                    ("Date" + csep + "Time" + csep + "Ms" + csep + "LAFmax" + csep + "LAeq1min" +
                    csep + "LASmax" + csep + "LCpeak" + csep + "LAeq15min" + csep + "LAeq60min" + csep + "LCpeak above 105dB count" + csep + "LCpeak above 110dB count" + csep + "LCpeak above 115dB count" + csep + "LCpeak above 120dB count");

            }
        }

        /// <summary>
        /// Maps an interval in minutes, or a special code, to a Measurement. Any value not listed,
        /// such as 20, returns laeq1s.
        /// </summary>
        public static Measurement MeasurementFromInterval(int laeqMinutes)
        {
            Measurement measurement = Measurement.laeq1s;

            switch (laeqMinutes)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    {
                        // Relies on leq1min..leq10min being numbered 7..16 in order: 1 gives 11 +
                        // (1 - 5) = 7 (leq1min), and 10 gives 16 (leq10min).
                        measurement = (Measurement)((int)Measurement.leq5min + (laeqMinutes - 5));
                        break;
                    }

                case 15:
                    {
                        measurement = Measurement.leq15min;
                        break;
                    }

                case 30:
                    {
                        measurement = Measurement.leq30min;
                        break;
                    }

                case 60:
                    {
                        measurement = Measurement.leq60min;
                        break;
                    }

                // 8 * 60 = 480 minutes; 24 * 60 = 1440 below.
                case 8 * 60:
                    {
                        measurement = Measurement.leq8h;
                        break;
                    }

                case 24 * 60:
                    {
                        measurement = Measurement.leq24h;
                        break;
                    }

                // Negative codes select measurements that have no interval: the whole-period
                // value, the peak, and the fast and slow A- and C-weighted levels.
                case -1:
                    {
                        measurement = Measurement.leqall;
                        break;
                    }

                case -2:
                    {
                        measurement = Measurement.LCpeak;
                        break;
                    }

                case -3:
                    {
                        measurement = Measurement.fastdBA;
                        break;
                    }

                case -4:
                    {
                        measurement = Measurement.slowdBA;
                        break;
                    }

                case -5:
                    {
                        measurement = Measurement.fastdBC;
                        break;
                    }

                case -6:
                    {
                        measurement = Measurement.slowdBC;
                        break;
                    }

                // Codes from 100000 upward select the C-weighted equivalent levels.
                case 100000:
                    {
                        measurement = Measurement.lceq1s;
                        break;
                    }

                case 100001:
                    {
                        measurement = Measurement.lceq1min;
                        break;
                    }

                case 100010:
                    {
                        measurement = Measurement.lceq10min;
                        break;
                    }

                case 100015:
                    {
                        measurement = Measurement.lceq15min;
                        break;
                    }

                case 100060:
                    {
                        measurement = Measurement.lceq60min;
                        break;
                    }
            }

            return measurement;
        }

        #endregion Directories


        #region CheckRemote

        public delegate void TimeChangedFromGUI();
        public static event TimeChangedFromGUI OnTimeChangedFromGUI;

        /// <summary>
        /// Only relays to subscribers of OnTimeChangedFromGUI.
        /// </summary>
        public static void TimeChanged()
        {
            if (OnTimeChangedFromGUI != null)
            {
                OnTimeChangedFromGUI.Invoke();
            }
        }

        /// <summary>
        /// Distinct bits (1, 2, 4, 8, 16) that can be combined with |; FA_OPEN_EXISTING is 0, so it
        /// adds no bit.
        /// </summary>
        public const byte FA_READ = 1;
        public const byte FA_OPEN_EXISTING = 0;
        public const byte FA_WRITE = 2;
        public const byte FA_CREATE_NEW = 4;
        public const byte FA_CREATE_ALWAYS = 8;
        public const byte FA_OPEN_ALWAYS = 16;

        /// <summary>
        /// Date and time as separate byte fields plus a 16-bit millisecond; no conversion happens
        /// here.
        /// </summary>
        public struct BoardTime
        {
            public byte Year;
            public byte Month;
            public byte Day;
            public byte Hour;
            public byte Minute;
            public byte Second;
            public ushort Millisecond;
        }

        public enum ConfigType
        {
            eConfigGreen,
            eConfigYellow,
            eConfigRed,
            eConfigLog,
            eConfigDisplay,
            eConfigGreen2,
            eConfigYellow2,
            eConfigRed2,
            eConfigNight
        }

        public enum LED
        {
            Green,
            Yellow,
            Red
        }

        public enum OpenMode
        {
            CreateNew,
            CreateAlways,
            OpenAlways,
            Wr_OpenExisting,
            Rd_OpenExisting
        }

        /// <summary>
        /// Numbered from 0 in declaration order, as the trailing comments show, so a numeric result
        /// code casts straight to its member.
        /// </summary>
        public enum FResult
        {
            FR_OK = 0, /* 0 */
            FR_DISK_ERR, /* 1 */
            FR_INT_ERR, /* 2 */
            FR_NOT_READY, /* 3 */
            FR_NO_FILE, /* 4 */
            FR_NO_PATH, /* 5 */
            FR_INVALID_NAME, /* 6 */
            FR_DENIED, /* 7 */
            FR_EXIST, /* 8 */
            FR_INVALID_OBJECT, /* 9 */
            FR_WRITE_PROTECTED, /* 10 */
            FR_INVALID_DRIVE, /* 11 */
            FR_NOT_ENABLED, /* 12 */
            FR_NO_FILESYSTEM, /* 13 */
            FR_MKFS_ABORTED, /* 14 */
            FR_TIMEOUT, /* 15 */
            FR_LOCKED, /* 16 */
            FR_NOT_ENOUGH_CORE, /* 17 */
            FR_TOO_MANY_OPEN_FILES, /* 18 */
            FR_INVALID_PARAMETER /* 19 */
        }



        [Serializable]
        public struct LedConfig
        {
            public float LowLevel;
            public float HighLevel;
            public uint DelayBeforeActivation;
            public uint uiDelayAfterActivation;
            public Measurement NoiseMeasurement;
            public byte Intensity;
            public byte UseAmbientLight;
            public byte NightDisable;
            public byte Flashing;
        }

        public struct LogConfig
        {
            public byte LogBitfield;
        }

        public static LogConfig FenlarioDefaultLog = new LogConfig { LogBitfield = 2 };

        /// <summary>
        /// Start and end times held as separate hour, minute and second bytes.
        /// </summary>
        public struct NightConfigTarget
        {
            public byte StartHour;
            public byte StartMin;
            public byte StartSec;
            public byte EndHour;
            public byte EndMin;
            public byte EndSec;
        }

        /// <summary>
        /// Serializable start/end pair with two enable flags.
        /// </summary>
        [Serializable]
        public class NightConfig
        {
            public DateTime Start { get; set; }
            public DateTime End { get; set; }
            public bool TopEnabled { get; set; }
            public bool BottomEnabled { get; set; }
        }

        /// <summary>
        /// One block of per-second samples with one list per series. The lists run in parallel, so
        /// index i in each refers to the same second, and IntervalSecs is fixed at 1. The Init
        /// methods only append, so each instance is meant to be filled once.
        /// </summary>
        public class HighResRecordV2
        {
            private DateTime _starttime;
            public DateTime StartTime
            {
                get { return _starttime; }
            }

            public List<float> LAFmax
            {
                get { return _LAFmax; }
            }
            public List<float> LAS
            {
                get { return _LAS; }
            }
            public List<float> LAeq1s
            {
                get { return _LAeq1s; }
            }
            public List<float> LCpeakMax
            {
                get { return _LCpeakMax; }
            }
            public List<float> LCFmax
            {
                get { return _LCFmax; }
            }
            public List<float> LCS
            {
                get { return _LCS; }
            }

            public List<float> LCeq1s
            {
                get { return _LCeq1s; }
            }

            public int IntervalSecs
            {
                get { return 1; }
            }
            private List<float> _LAFmax = new List<float>();
            private List<float> _LAS = new List<float>();
            private List<float> _LAeq1s = new List<float>();
            private List<float> _LCpeakMax = new List<float>();
            private List<float> _LCFmax = new List<float>();
            private List<float> _LCS = new List<float>();

            private List<float> _LCeq1s = new List<float>();
            public HighResRecordV2()
            {

            }
            /// <summary>
            /// Builds a one-sample record; LCeq1s stays empty.
            /// </summary>
            public HighResRecordV2(DateTime dt, float LAFmax, float LAeq1s, float LAS, float LCPeakMax, float LCFmax, float LCS)
            {
                _starttime = dt;
                _LAFmax.Add(LAFmax);
                _LAS.Add(LAS);
                _LAeq1s.Add(LAeq1s);
                _LCpeakMax.Add(LCPeakMax);
                _LCFmax.Add(LCFmax);
                _LCS.Add(LCS);

            }
            /// <summary>
            /// Parses the oldest format: 4-byte floats for four series.
            /// </summary>
            public virtual bool InitFromBytesV1(byte[] raw)
            {
                bool result = false;
                try
                {
                    // The first six bytes are year since 2000, month, day, hour, minute and
                    // second. An impossible value, such as month 0, throws, and the method returns
                    // false.
                    _starttime = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5]);

                    int offset = 6;

                    int dataLength = raw.Length - offset;

                    // Four series of 4-byte floats: a 70-byte record has (70 - 6) / 16 = 4
                    // samples. Bytes beyond whole samples are ignored.
                    int nSamples = dataLength / 4 / 4;

                    // Series are stored one after another, not interleaved: all LAF values, then
                    // all LAS, then LAeq1s, then LCpeak.
                    for (int i = 0; i < nSamples; i++)
                    {
                        _LAFmax.Add(BitConverter.ToSingle(raw, offset));
                        offset += 4;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        _LAS.Add(BitConverter.ToSingle(raw, offset));
                        offset += 4;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        _LAeq1s.Add(BitConverter.ToSingle(raw, offset));
                        offset += 4;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        LCpeakMax.Add(BitConverter.ToSingle(raw, offset));
                        offset += 4;
                    }

                    // This format carries no C-weighted fast or slow data, so zeros keep those
                    // lists as long as the others; LCeq1s stays empty.
                    for (int i = 0; i < nSamples; i++)
                    {
                        _LCFmax.Add(0);
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        _LCS.Add(0);
                    }


                    result = true;
                }
                catch (Exception ex)
                {
                    // After a failure, the start time and any values already appended stay in the
                    // object; only the return value tells the caller.
                    DebugLog.Log(ex.Message);
                }

                return result;
            }

            /// <summary>
            /// Parses the format with six series of unsigned 16-bit values divided by 10, so a
            /// stored 653 becomes 65.3.
            /// </summary>
            public bool InitFromBytes(byte[] raw)
            {
                bool result = false;
                try
                {
                    _starttime = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5]);

                    int offset = 6;

                    int dataLength = raw.Length - offset;

                    int nSamples = dataLength / 6 / 2; // LAF, LAS, LAeq, LCpk, LCF and LCS	6	2 bytes each!!!!

                    // For example, a 30-byte record has (30 - 6) / 12 = 2 samples per series; as
                    // in V1, the series follow one another.
                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;

                        _LAFmax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LAS.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LAeq1s.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        LCpeakMax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LCFmax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LCS.Add(f);
                        offset += 2;
                    }


                    result = true;
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }

                return result;
            }

            /// <summary>
            /// Parses the format with seven 16-bit series, adding LCeq1s; null input returns false
            /// without touching the object.
            /// </summary>
            public bool InitFromBytesV3(byte[] raw)
            {
                if (raw == null)
                {
                    return false;
                }

                bool result = false;
                try
                {
                    _starttime = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5]);

                    int offset = 6;

                    int dataLength = raw.Length - offset;

                    int nSamples = dataLength / 7 / 2; // the six series and LCeq1s, 2 bytes each

                    // For example, a 34-byte record has (34 - 6) / 14 = 2 samples per series.
                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;

                        _LAFmax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LAS.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LAeq1s.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        LCpeakMax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LCFmax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LCS.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LCeq1s.Add(f);
                        offset += 2;
                    }

                    result = true;
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }

                return result;
            }

            /// <summary>
            /// Same layout as V3, but the header time is taken as UTC and converted to the
            /// computer's local time zone.
            /// </summary>
            public bool InitFromBytesV4(byte[] raw)
            {
                if (raw == null)
                {
                    return false;
                }

                bool result = false;
                try
                {
                    DateTime dt = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5], DateTimeKind.Utc);
                    // StartTime is therefore local time, unlike the other formats, which keep the
                    // header time as read.
                    _starttime = dt.ToLocalTime();

                    int offset = 6;

                    int dataLength = raw.Length - offset;

                    int nSamples = dataLength / 7 / 2; // the six series and LCeq1s, 2 bytes each

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;

                        _LAFmax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LAS.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LAeq1s.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        LCpeakMax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LCFmax.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LCS.Add(f);
                        offset += 2;
                    }

                    for (int i = 0; i < nSamples; i++)
                    {
                        float f = BitConverter.ToUInt16(raw, offset) / 10F;
                        _LCeq1s.Add(f);
                        offset += 2;
                    }

                    result = true;
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }

                return result;
            }
        }

        /// <summary>
        /// One summary message from a wireless device. Fields a format does not carry keep their
        /// previous value (0 for a new object).
        /// </summary>
        public class MeasurementFromWirelessV2
        {
            public DateTime MeasurementTime { get; set; }
            public float LAFmax { get; set; }
            public float LAeq1sMax { get; set; }
            public float LASmax { get; set; }
            public float LCpeak { get; set; }
            public float LCFmax { get; set; }
            public float LCSmax { get; set; }
            public float LAeq1min { get; set; }
            public float LAeq10min { get; set; }
            public float LAeq15min { get; set; }
            public float LAeq60min { get; set; }
            public float LCeq1sMax { get; set; }
            public float LCeq1min { get; set; }
            public float LCeq10min { get; set; }
            public float LCeq15min { get; set; }
            public float LCeq60min { get; set; }
            public byte LCpeakAbove105 { get; set; }
            public byte LCpeakAbove110 { get; set; }
            public byte LCpeakAbove115 { get; set; }
            public byte LCpeakAbove120 { get; set; }
            public byte EmailAlarmCounter { get; set; }
            /// <summary>
            /// Handles two layouts, chosen by message length.
            /// </summary>
            public void InitFromBytesV1(byte[] raw)
            {
                try
                {
                    // Up to 25 bytes: 16-bit values divided by 10, starting at byte 6. Longer:
                    // 4-byte floats starting at byte 8, with bytes 6 and 7 skipped, counters at
                    // 36..39 and the alarm counter at 40, so at least 41 bytes are needed.
                    if (raw.Length <= 25)
                    {
                        MeasurementTime = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5]);

                        LAFmax = BitConverter.ToUInt16(raw, 6) / 10F;
                        LAeq1sMax = BitConverter.ToUInt16(raw, 8) / 10F;
                        LASmax = BitConverter.ToUInt16(raw, 10) / 10F;
                        LCpeak = BitConverter.ToUInt16(raw, 12) / 10F;
                        LAeq1min = BitConverter.ToUInt16(raw, 14) / 10F;
                        LAeq15min = BitConverter.ToUInt16(raw, 16) / 10F;
                        LAeq60min = BitConverter.ToUInt16(raw, 18) / 10F;
                        LCpeakAbove105 = raw[20];
                        LCpeakAbove110 = raw[21];
                        LCpeakAbove115 = raw[22];
                        LCpeakAbove120 = raw[23];
                        // The alarm counter is read only for exactly 25 bytes; a 24-byte message
                        // leaves it unchanged, and anything shorter than 24 throws.
                        if (raw.Length == 25)
                            EmailAlarmCounter = raw[24];
                    }
                    else
                    {
                        MeasurementTime = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5]);

                        LAFmax = BitConverter.ToSingle(raw, 8);
                        LAeq1sMax = BitConverter.ToSingle(raw, 12);
                        LASmax = BitConverter.ToSingle(raw, 16);
                        LCpeak = BitConverter.ToSingle(raw, 20);
                        LAeq1min = BitConverter.ToSingle(raw, 24);
                        LAeq15min = BitConverter.ToSingle(raw, 28);
                        LAeq60min = BitConverter.ToSingle(raw, 32);
                        LCpeakAbove105 = raw[36];
                        LCpeakAbove110 = raw[37];
                        LCpeakAbove115 = raw[38];
                        LCpeakAbove120 = raw[39];
                        EmailAlarmCounter = raw[40];
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged; fields assigned before the failing read keep their
                    // new values.
                    DebugLog.Log("InitfromBytes: " + ex.Message);

                }

            }


            /// <summary>
            /// 16-bit layout with LCF and LCS added. Values start at byte 8 (bytes 6 and 7 are not
            /// read) and the four counters sit at 26..29. The alarm counter is read only when the
            /// message is exactly 31 bytes.
            /// </summary>
            public void InitFromBytes(byte[] raw)
            {
                try
                {
                    MeasurementTime = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5]);


                    LAFmax = BitConverter.ToUInt16(raw, 8) / 10F;
                    LAeq1sMax = BitConverter.ToUInt16(raw, 10) / 10F;
                    LASmax = BitConverter.ToUInt16(raw, 12) / 10F;
                    LCpeak = BitConverter.ToUInt16(raw, 14) / 10F;
                    LCFmax = BitConverter.ToUInt16(raw, 16) / 10F;
                    LCSmax = BitConverter.ToUInt16(raw, 18) / 10F;
                    LAeq1min = BitConverter.ToUInt16(raw, 20) / 10F;
                    LAeq15min = BitConverter.ToUInt16(raw, 22) / 10F;
                    LAeq60min = BitConverter.ToUInt16(raw, 24) / 10F;
                    LCpeakAbove105 = raw[26];
                    LCpeakAbove110 = raw[27];
                    LCpeakAbove115 = raw[28];
                    LCpeakAbove120 = raw[29];

                    if (raw.Length == 31)
                        EmailAlarmCounter = raw[30];
                }
                catch (Exception ex)
                {
                    DebugLog.Log("InitfromBytes: " + ex.Message);

                }

            }

            /// <summary>
            /// Adds the C-weighted equivalent levels and LAeq10min. The alarm counter at 42 is read
            /// unconditionally, so at least 43 bytes are needed.
            /// </summary>
            public void InitFromBytesV3(byte[] raw)
            {
                try
                {
                    MeasurementTime = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5]);


                    LAFmax = BitConverter.ToUInt16(raw, 8) / 10F;
                    LAeq1sMax = BitConverter.ToUInt16(raw, 10) / 10F;
                    LASmax = BitConverter.ToUInt16(raw, 12) / 10F;
                    LCpeak = BitConverter.ToUInt16(raw, 14) / 10F;
                    LCFmax = BitConverter.ToUInt16(raw, 16) / 10F;
                    LCSmax = BitConverter.ToUInt16(raw, 18) / 10F;
                    LCeq1sMax = BitConverter.ToUInt16(raw, 20) / 10F;
                    LAeq1min = BitConverter.ToUInt16(raw, 22) / 10F;
                    LAeq10min = BitConverter.ToUInt16(raw, 24) / 10F;
                    LAeq15min = BitConverter.ToUInt16(raw, 26) / 10F;
                    LAeq60min = BitConverter.ToUInt16(raw, 28) / 10F;
                    LCeq1min = BitConverter.ToUInt16(raw, 30) / 10F;
                    LCeq10min = BitConverter.ToUInt16(raw, 32) / 10F;
                    LCeq15min = BitConverter.ToUInt16(raw, 34) / 10F;
                    LCeq60min = BitConverter.ToUInt16(raw, 36) / 10F;
                    LCpeakAbove105 = raw[38];
                    LCpeakAbove110 = raw[39];
                    LCpeakAbove115 = raw[40];
                    LCpeakAbove120 = raw[41];
                    EmailAlarmCounter = raw[42];
                }
                catch (Exception ex)
                {
                    DebugLog.Log("InitfromBytes: " + ex.Message);

                }

            }



            /// <summary>
            /// V3 layout with the header time read as UTC and converted to local time.
            /// </summary>
            public void InitFromBytesV4(byte[] raw)
            {
                try
                {
                    DateTime dt = new DateTime(2000 + raw[0], raw[1], raw[2], raw[3], raw[4], raw[5], DateTimeKind.Utc);
                    MeasurementTime = dt.ToLocalTime();
                    LAFmax = BitConverter.ToUInt16(raw, 8) / 10F;
                    LAeq1sMax = BitConverter.ToUInt16(raw, 10) / 10F;
                    LASmax = BitConverter.ToUInt16(raw, 12) / 10F;
                    LCpeak = BitConverter.ToUInt16(raw, 14) / 10F;
                    LCFmax = BitConverter.ToUInt16(raw, 16) / 10F;
                    LCSmax = BitConverter.ToUInt16(raw, 18) / 10F;
                    LCeq1sMax = BitConverter.ToUInt16(raw, 20) / 10F;
                    LAeq1min = BitConverter.ToUInt16(raw, 22) / 10F;
                    LAeq10min = BitConverter.ToUInt16(raw, 24) / 10F;
                    LAeq15min = BitConverter.ToUInt16(raw, 26) / 10F;
                    LAeq60min = BitConverter.ToUInt16(raw, 28) / 10F;
                    LCeq1min = BitConverter.ToUInt16(raw, 30) / 10F;
                    LCeq10min = BitConverter.ToUInt16(raw, 32) / 10F;
                    LCeq15min = BitConverter.ToUInt16(raw, 34) / 10F;
                    LCeq60min = BitConverter.ToUInt16(raw, 36) / 10F;
                    LCpeakAbove105 = raw[38];
                    LCpeakAbove110 = raw[39];
                    LCpeakAbove115 = raw[40];
                    LCpeakAbove120 = raw[41];
                    EmailAlarmCounter = raw[42];
                }
                catch (Exception ex)
                {
                    DebugLog.Log("InitfromBytes: " + ex.Message);

                }

            }
        }

        public delegate void NewHighRes(int id, HighResRecordV2 record);

        /// <summary>
        /// The New… methods raise OnNewHighResRecord, and the Cached… methods raise
        /// OnCachedHighResRecord; otherwise the two paths are identical.
        /// </summary>
        public static event NewHighRes OnNewHighResRecord;
        public static event NewHighRes OnCachedHighResRecord;

        /// <summary>
        /// Parses with the float format (InitFromBytesV1) and raises the event only when parsing
        /// succeeded. A failed parse is dropped apart from its log entry.
        /// </summary>
        public static void NewHighResRecord(int id, byte[] raw)
        {
            HighResRecordV2 ret = new HighResRecordV2();
            if (ret.InitFromBytesV1(raw))
            {
                if (OnNewHighResRecord != null)
                {
                    OnNewHighResRecord.Invoke(id, ret);
                }
            }
        }

        public static void CachedHighResRecord(int id, byte[] raw)
        {
            HighResRecordV2 ret = new HighResRecordV2();
            if (ret.InitFromBytesV1(raw))
            {
                if (OnCachedHighResRecord != null)
                {
                    OnCachedHighResRecord.Invoke(id, ret);
                }
            }
        }



        /// <summary>
        /// The suffix picks the parser: no suffix means InitFromBytesV1, V2 means InitFromBytes,
        /// and V3 and V4 mean the methods of the same name.
        /// </summary>
        public static void NewHighResRecordV2(int id, byte[] raw)
        {
            HighResRecordV2 ret = new HighResRecordV2();
            if (ret.InitFromBytes(raw))
            {
                if (OnNewHighResRecord != null)
                {
                    OnNewHighResRecord.Invoke(id, ret);
                }
            }
        }

        public static void NewHighResRecordV3(int id, byte[] raw)
        {
            HighResRecordV2 ret = new HighResRecordV2();
            if (ret.InitFromBytesV3(raw))
            {
                if (OnNewHighResRecord != null)
                {
                    OnNewHighResRecord.Invoke(id, ret);
                }
            }
        }

        public static void NewHighResRecordV4(int id, byte[] raw)
        {
            HighResRecordV2 ret = new HighResRecordV2();
            if (ret.InitFromBytesV4(raw))
            {
                if (OnNewHighResRecord != null)
                {
                    OnNewHighResRecord.Invoke(id, ret);
                }
            }
        }

        public static void CachedHighResRecordV2(int id, byte[] raw)
        {
            HighResRecordV2 ret = new HighResRecordV2();
            if (ret.InitFromBytes(raw))
            {
                if (OnCachedHighResRecord != null)
                {
                    OnCachedHighResRecord.Invoke(id, ret);
                }
            }
        }

        public static void CachedHighResRecordV3(int id, byte[] raw)
        {
            HighResRecordV2 ret = new HighResRecordV2();
            if (ret.InitFromBytesV3(raw))
            {
                if (OnCachedHighResRecord != null)
                {
                    OnCachedHighResRecord.Invoke(id, ret);
                }
            }
        }

        public static void CachedHighResRecordV4(int id, byte[] raw)
        {
            HighResRecordV2 ret = new HighResRecordV2();
            if (ret.InitFromBytesV4(raw))
            {
                if (OnCachedHighResRecord != null)
                {
                    OnCachedHighResRecord.Invoke(id, ret);
                }
            }
        }







        /// <summary>
        /// Numeric values are explicit, and MeasurementFromInterval computes members by arithmetic,
        /// so renumbering changes its results. Each member's Description holds a text form such as
        /// 'LAeq,1/4h'.
        /// </summary>
        public enum Measurement
        {
            [Description("LAF")]
            fastdBA = 0,
            [Description("LAeq,1s")]
            laeq1s = 1,
            [Description("LAS")]
            slowdBA = 2,
            [Description("LC peak")]
            LCpeak = 3,
            [Description("LAeq,1/4h")]
            leq15min = 4,
            [Description("LAeq,1/2h")]
            leq30min = 5,
            [Description("LAeq,1h")]
            leq60min = 6,
            [Description("LAeq,1min")]
            leq1min = 7,
            [Description("LAeq,2min")]
            leq2min = 8,
            [Description("LAeq,3min")]
            leq3min = 9,
            [Description("LAeq,4min")]
            leq4min = 10,
            [Description("LAeq,5min")]
            leq5min = 11,
            [Description("LAeq,6min")]
            leq6min = 12,
            [Description("LAeq,7min")]
            leq7min = 13,
            [Description("LAeq,8min")]
            leq8min = 14,
            [Description("LAeq,9min")]
            leq9min = 15,
            [Description("LAeq,10min")]
            leq10min = 16,
            [Description("LAeq,8h")]
            leq8h = 17,
            [Description("LAeq,24h")]
            leq24h = 18,
            [Description("LAeq,all")]
            leqall = 19,
            [Description("LCpeak above 105dB count")]
            peaksAbove105 = 20,
            [Description("LCpeak above 110dB count")]
            peaksAbove110 = 21,
            [Description("LCpeak above 115dB count")]
            peaksAbove115 = 22,
            [Description("LCpeak above 120dB count")]
            peaksAbove120 = 23,
            [Description("LCF")]
            fastdBC = 24,
            [Description("LCS")]
            slowdBC = 25,
            [Description("LCeq,1s")]
            lceq1s = 26, 
            [Description("LCeq,1min")]
            lceq1min = 27,
            [Description("LCeq,10min")]
            lceq10min = 28,
            [Description("LCeq,15min")]
            lceq15min = 29,
            [Description("LCeq,60min")]
            lceq60min = 30,
            [Description("SoundMeterName")]
            soundMeterName = 90,
            [Description("SoundMeterID")]
            soundMeterID = 91,
            [Description("Unknown")]
            unknown = 99
        }

        #endregion CheckRemote

        #region Database

        /// <summary>
        /// One database object created during static initialisation and shared by every caller.
        /// </summary>
        private static MeasurementDatabase _measurementDatabase = new MeasurementDatabase();

        public static MeasurementDatabase MeasurementDatabase
        {
            get { return _measurementDatabase; }
        }

        #endregion Database


        /// <summary>
        /// Radio settings of a wireless device and their 8-byte form.
        /// </summary>
        public class WirelessConfig
        {
            public byte Channel { get; set; }
            public byte NetworkId { get; set; }
            public byte Address { get; set; }
            public byte Destination { get; set; }
            public UInt32 StreamInterval { get; set; }
            public static int InvariantLength
            {
                get { return 8; }
            }
            /// <summary>
            /// Channel, network ID, address and destination in bytes 0..3, then StreamInterval as 4
            /// bytes in the machine's byte order; InvariantLength matches this size.
            /// </summary>
            public byte[] GetBytes()
            {
                byte[] result = new byte[8];

                result[0] = Channel;
                result[1] = NetworkId;
                result[2] = Address;
                result[3] = Destination;

                Array.Copy(BitConverter.GetBytes(StreamInterval), 0, result, 4, 4);


                return result;
            }

        }

        public class LogMeasurement
        {
            /// <summary>
            /// Every level starts at 0, and PeakCounters has four zeroed entries.
            /// </summary>
            public LogMeasurement()
            {
                LAS = 0;
                LAF = 0;
                LCpeak = 0;
                LAeq = 0;
                LEQ15 = 0;
                LEQ60 = 0;
                this.PeakCounters = new int[4];

                LCF = 0;
                LCS = 0;

                LCeq = 0;
                LCEQ15 = 0;
                LCEQ60 = 0;

            }
            public DateTime Time { get; set; }
            public float LAF { get; set; }
            public float LAeq { get; set; }
            public float LAS { get; set; }
            public float LCpeak { get; set; }
            public float LEQ15 { get; set; }
            public float LEQ60 { get; set; }
            public int[] PeakCounters { get; set; }

            public float LCF { get; set; }
            public float LCS { get; set; }

            public float LCeq { get; set; }
            public float LCEQ15 { get; set; }
            public float LCEQ60 { get; set; }

        }

        /// <summary>
        /// Readable connectivity settings of a device; ConnectivityConfigTarget converts them to
        /// and from the fixed byte layout.
        /// </summary>
        public class ConnectivityConfig
        {
            public bool Wifi { get; set; }
            public string SSID { get; set; }
            public byte[] MAC { get; set; }
            public string HostName { get; set; }
            public byte UpdatePeriod { get; set; }
            public bool Modbus_Use { get; set; }
            public bool Modbus_IsClient { get; set; }
            public byte[] Modbus_HostIp { get; set; }
            public int Modbus_Port { get; set; }
            public int Modbus_UnitId { get; set; }
            public int Modbus_Offset_Fast { get; set; }
            public int Modbus_Offset_Slow { get; set; }
            public string Location { get; set; }
            public byte[] Password { get; set; }
            public bool Dhcp { get; set; }
            public byte[] Ip { get; set; }
            public byte[] Sub { get; set; }
            public byte[] Gw { get; set; }
            public string SiteId { get; set; }
            public string Url { get; set; }
            public string User { get; set; }
            public string Pass { get; set; }
            public int Port { get; set; }

            public string APN { get; set; }

            public ConnectivityConfig()
            {

            }

            /// <summary>
            /// Turns the fixed, zero-padded buffers of a target into strings, and copies the other
            /// values across.
            /// </summary>
            public ConnectivityConfig(ConnectivityConfigTarget cfg)
            {
                this.Wifi = cfg.Wifi;
                this.Dhcp = cfg.Dhcp;

                // Wi-Fi strings are kept only when Wifi is on; otherwise SSID is empty and
                // Password an empty array, whatever the buffers held. The password is stored
                // encrypted with Encrypt, and ConnectivityConfigTarget decrypts it again.
                if (this.Wifi)
                {
                    // Buffers are padded with zero bytes, and TrimEnd removes the padding.
                    this.SSID = System.Text.Encoding.ASCII.GetString(cfg.SSID).TrimEnd('\0');

                    string pass = System.Text.Encoding.ASCII.GetString(cfg.Password).TrimEnd('\0');
                    this.Password = Encrypt(pass);
                }
                else
                {
                    this.SSID = "";
                    this.Password = new byte[0];
                }

                // Byte arrays such as MAC, Modbus_HostIp, Ip, Sub and Gw are assigned by
                // reference, so this object and the target share them.
                this.MAC = cfg.MAC;
                this.HostName = System.Text.Encoding.ASCII.GetString(cfg.HostName).TrimEnd('\0');
                this.UpdatePeriod = cfg.UpdatePeriod;

                this.Modbus_Use = cfg.Modbus_Use;
                this.Modbus_IsClient = cfg.Modbus_IsClient;
                this.Modbus_HostIp = cfg.Modbus_HostIp;
                this.Modbus_Port = cfg.Modbus_Port;
                this.Modbus_UnitId = cfg.Modbus_UnitId;
                this.Modbus_Offset_Fast = cfg.Modbus_Offset_Fast;
                this.Modbus_Offset_Slow = cfg.Modbus_Offset_Slow;

                this.Location = System.Text.Encoding.ASCII.GetString(cfg.Location).TrimEnd('\0');

                this.Ip = cfg.Ip;
                this.Sub = cfg.Sub;
                this.Gw = cfg.Gw;

                this.SiteId = System.Text.Encoding.ASCII.GetString(cfg.SiteId).TrimEnd('\0');

                this.Url = System.Text.Encoding.ASCII.GetString(cfg.Url).TrimEnd('\0');
                this.User = System.Text.Encoding.ASCII.GetString(cfg.User).TrimEnd('\0');
                this.Pass = System.Text.Encoding.ASCII.GetString(cfg.Pass).TrimEnd('\0');
                this.Port = cfg.Port;

                this.APN = System.Text.Encoding.ASCII.GetString(cfg.APN).TrimEnd('\0');
            }
        }

        /// <summary>
        /// Fixed-size byte image of the connectivity settings. The byte-array constructor and
        /// GetBytes use the same 718-byte layout.
        /// </summary>
        public class ConnectivityConfigTarget
        {
            /// <summary>
            /// Size of the password, site ID, URL, user, pass and APN buffers.
            /// </summary>
            const int StringLength = 100;
            const int IpLength = 4;

            public bool Wifi;
            public byte[] SSID = new byte[32];
            public byte[] MAC = new byte[6];

            public byte[] HostName = new byte[15];

            public byte UpdatePeriod;

            public bool Modbus_Use;
            public bool Modbus_IsClient;

            public byte[] Modbus_HostIp = new byte[4];
            public int Modbus_Port;
            public int Modbus_UnitId;
            public int Modbus_Offset_Fast;
            public int Modbus_Offset_Slow;

            public byte[] Location = new byte[32];
            public byte[] Password = new byte[StringLength];

            public bool Dhcp;
            public byte[] Ip = new byte[4];
            public byte[] Sub = new byte[4];
            public byte[] Gw = new byte[4];

            public byte[] SiteId = new byte[StringLength];

            public byte[] Url = new byte[StringLength];
            public byte[] User = new byte[StringLength];
            public byte[] Pass = new byte[StringLength];
            public int Port { get; set; }

            public byte[] APN = new byte[StringLength];

            /// <summary>
            /// Copies a readable config into the fixed buffers; text is encoded as ASCII, so
            /// characters outside ASCII become '?'.
            /// </summary>
            public ConnectivityConfigTarget(ConnectivityConfig cfg)
            {
                this.Wifi = cfg.Wifi;

                // Shared by reference, and may be null.
                this.MAC = cfg.MAC;

                // Only HostName and Modbus_HostIp are checked for null. Location, SSID, Password,
                // Ip, Sub, Gw, SiteId, Url, User, Pass and APN must be set, or the constructor
                // throws.
                if (cfg.HostName != null)
                    Array.Copy(System.Text.Encoding.ASCII.GetBytes(cfg.HostName), this.HostName, System.Text.Encoding.ASCII.GetBytes(cfg.HostName).Length);

                this.UpdatePeriod = cfg.UpdatePeriod;

                this.Modbus_Use = cfg.Modbus_Use;
                this.Modbus_IsClient = cfg.Modbus_IsClient;

                if (cfg.Modbus_HostIp != null)
                    Array.Copy(cfg.Modbus_HostIp, this.Modbus_HostIp, cfg.Modbus_HostIp.Length);

                this.Modbus_Port = cfg.Modbus_Port;
                this.Modbus_UnitId = cfg.Modbus_UnitId;
                this.Modbus_Offset_Fast = cfg.Modbus_Offset_Fast;
                this.Modbus_Offset_Slow = cfg.Modbus_Offset_Slow;

                // Copying more bytes than a buffer holds throws, so each string must fit its
                // buffer: Location and SSID 32 bytes, HostName 15, the others 100. A 33-character
                // SSID, for example, throws.
                Array.Copy(System.Text.Encoding.ASCII.GetBytes(cfg.Location), this.Location, System.Text.Encoding.ASCII.GetBytes(cfg.Location).Length);

                this.Dhcp = cfg.Dhcp;

                Array.Copy(System.Text.Encoding.ASCII.GetBytes(cfg.SSID), this.SSID, System.Text.Encoding.ASCII.GetBytes(cfg.SSID).Length);

                // The stored password is decrypted back to plain text. As ASCII, its character
                // count equals its byte count, so pass.Length is the copy length.
                string pass = Crypto.Decrypt(cfg.Password);
                Array.Copy(System.Text.Encoding.ASCII.GetBytes(pass), this.Password, pass.Length);

                // Ip, Sub and Gw must hold at least 4 bytes each.
                Array.Copy(cfg.Ip, this.Ip, IpLength);
                Array.Copy(cfg.Sub, this.Sub, IpLength);
                Array.Copy(cfg.Gw, this.Gw, IpLength);

                Array.Copy(System.Text.Encoding.ASCII.GetBytes(cfg.SiteId), this.SiteId, System.Text.Encoding.ASCII.GetBytes(cfg.SiteId).Length);

                Array.Copy(System.Text.Encoding.ASCII.GetBytes(cfg.Url), this.Url, System.Text.Encoding.ASCII.GetBytes(cfg.Url).Length);
                Array.Copy(System.Text.Encoding.ASCII.GetBytes(cfg.User), this.User, System.Text.Encoding.ASCII.GetBytes(cfg.User).Length);
                Array.Copy(System.Text.Encoding.ASCII.GetBytes(cfg.Pass), this.Pass, System.Text.Encoding.ASCII.GetBytes(cfg.Pass).Length);

                this.Port = cfg.Port;

                Array.Copy(System.Text.Encoding.ASCII.GetBytes(cfg.APN), this.APN, System.Text.Encoding.ASCII.GetBytes(cfg.APN).Length);
            }

            /// <summary>
            /// Splits a raw image into the fields; an array shorter than 718 bytes throws.
            /// </summary>
            public ConnectivityConfigTarget(byte[] raw)
            {
                this.Wifi = (raw[0] > 0);
                int index = 1;

                // Layout: Wifi flag at 0, SSID 1..32, MAC 33..38, HostName 39..53, UpdatePeriod
                // 54, Modbus flags 55 and 56, Modbus host 57..60, Modbus port 61..62, unit ID 63,
                // fast and slow offsets 64..65 and 66..67, Location 68..99.
                Array.Copy(raw, index, this.SSID, 0, 32);
                index = 1 + 32;

                Array.Copy(raw, index, this.MAC, 0, 6);
                index += 6;

                Array.Copy(raw, index, this.HostName, 0, 15);
                index += 15;

                this.UpdatePeriod = raw[index];
                index += 1;

                this.Modbus_Use = (raw[index] > 0);
                index += 1;

                this.Modbus_IsClient = (raw[index] > 0);
                index += 1;

                Array.Copy(raw, index, this.Modbus_HostIp, 0, 4);
                index += 4;

                // 16-bit values are read in the machine's byte order and widened to int. GetBytes
                // writes them low byte first, which matches on little-endian machines.
                byte[] word = new byte[2];
                Array.Copy(raw, index, word, 0, 2);
                this.Modbus_Port = BitConverter.ToUInt16(word, 0);
                index += 2;

                // The unit ID is one byte here, so values above 255 cannot come back.
                this.Modbus_UnitId = raw[index];
                index += 1;

                byte[] word2 = new byte[2];
                Array.Copy(raw, index, word2, 0, 2);
                this.Modbus_Offset_Fast = BitConverter.ToUInt16(word2, 0);
                index += 2;

                byte[] word3 = new byte[2];
                Array.Copy(raw, index, word3, 0, 2);
                this.Modbus_Offset_Slow = BitConverter.ToUInt16(word3, 0);
                index += 2;

                Array.Copy(raw, index, this.Location, 0, 32);
                index += 32;

                // Byte 100 is skipped: after Location the index is 100, but the password block is
                // fixed at 101.
                index = 101;
                Array.Copy(raw, index, this.Password, 0, StringLength);
                index += StringLength;

                // Continues: Dhcp 201, Ip 202..205, Sub 206..209, Gw 210..213, SiteId 214..313,
                // Url 314..413, User 414..513, Pass 514..613, Port 614..617, APN 618..717, 718
                // bytes in all.
                this.Dhcp = (raw[index] > 0);
                index += 1;

                Array.Copy(raw, index, this.Ip, 0, 4);
                index += 4;

                Array.Copy(raw, index, this.Sub, 0, 4);
                index += 4;

                Array.Copy(raw, index, this.Gw, 0, 4);
                index += 4;

                Array.Copy(raw, index, this.SiteId, 0, StringLength);
                index += StringLength;

                Array.Copy(raw, index, this.Url, 0, StringLength);
                index += StringLength;

                Array.Copy(raw, index, this.User, 0, StringLength);
                index += StringLength;

                Array.Copy(raw, index, this.Pass, 0, StringLength);
                index += StringLength;

                byte[] r = new byte[4];
                Array.Copy(raw, index, r, 0, 4);
                this.Port = BitConverter.ToInt32(r, 0);
                index += 4;

                Array.Copy(raw, index, this.APN, 0, StringLength);
                index += StringLength;

                DebugLog.Log("Read Wifi : " + this.Wifi.ToString());
                DebugLog.Log("Read SSID : " + Encoding.Default.GetString(this.SSID));
                DebugLog.Log("Read MAC : " + this.MAC[0].ToString() + ":" + this.MAC[1].ToString() + ":" + this.MAC[2].ToString() + ":" + this.MAC[3].ToString() + ":" + this.MAC[4].ToString() + ":" + this.MAC[5].ToString());
                DebugLog.Log("Read HostName : " + Encoding.Default.GetString(this.HostName));
                DebugLog.Log("Read UpdatePeriod : " + this.UpdatePeriod.ToString());

                DebugLog.Log("Read Modbus_Use : " + this.Modbus_Use.ToString());
                DebugLog.Log("Read Modbus_IsClient : " + this.Modbus_IsClient.ToString());
                DebugLog.Log("Read Modbus_HostIp : " + this.Modbus_HostIp.ToString());
                DebugLog.Log("Read Modbus_Port : " + this.Modbus_Port.ToString());
                DebugLog.Log("Read Modbus_UnitId : " + this.Modbus_UnitId.ToString());
                DebugLog.Log("Read Modbus_Offset_Fast : " + this.Modbus_Offset_Fast.ToString());
                DebugLog.Log("Read Modbus_Offset_Slow : " + this.Modbus_Offset_Slow.ToString());

                DebugLog.Log("Read Location : " + Encoding.Default.GetString(this.Location));

                DebugLog.Log("Read Ip : " + this.Ip[0].ToString() + "." + this.Ip[1].ToString() + "." + this.Ip[2].ToString() + "." + this.Ip[3].ToString());
                DebugLog.Log("Read Sub : " + this.Sub[0].ToString() + "." + this.Sub[1].ToString() + "." + this.Sub[2].ToString() + "." + this.Sub[3].ToString());
                DebugLog.Log("Read Gw : " + this.Gw[0].ToString() + "." + this.Gw[1].ToString() + "." + this.Gw[2].ToString() + "." + this.Gw[3].ToString());
                DebugLog.Log("Read SiteId : " + Encoding.Default.GetString(this.SiteId));

                DebugLog.Log("Read Port : " + this.Port.ToString());
                DebugLog.Log("Read APN : " + this.APN.ToString());

            }


            /// <summary>
            /// Writes the same 718-byte layout the byte-array constructor reads. Bytes not written,
            /// such as byte 100, stay zero.
            /// </summary>
            public byte[] GetBytes()
            {
                byte[] result = new byte[718];

                if (this.Wifi)
                    result[0] = 1;
                else
                    result[0] = 0;

                int index = 1;
                Array.Copy(this.SSID, 0, result, index, 32);
                index = 1 + 32;

                // A null MAC leaves bytes 33..38 at zero.
                if (this.MAC != null) Array.Copy(this.MAC, 0, result, index, 6);
                index += 6;

                Array.Copy(this.HostName, 0, result, index, 15);
                index += 15;

                result[index] = this.UpdatePeriod;
                index += 1;

                if (this.Modbus_Use)
                    result[index] = 1;
                else
                    result[index] = 0;
                index += 1;

                if (this.Modbus_IsClient)
                    result[index] = 1;
                else
                    result[index] = 0;
                index += 1;

                Array.Copy(this.Modbus_HostIp, 0, result, index, 4);
                index += 4;

                // Port and offsets are written low byte first, and higher bits are dropped. Port
                // 502 gives F6 01, and an offset of 70000 keeps only 70000 - 65536 = 4464.
                result[index] = (byte)this.Modbus_Port;
                index += 1;
                result[index] = (byte)(this.Modbus_Port >> 8);
                index += 1;

                // Truncated to one byte: a unit ID of 300 is written as 44.
                result[index] = (byte)this.Modbus_UnitId;
                index += 1;

                result[index] = (byte)this.Modbus_Offset_Fast;
                index += 1;
                result[index] = (byte)(this.Modbus_Offset_Fast >> 8);
                index += 1;

                result[index] = (byte)this.Modbus_Offset_Slow;
                index += 1;
                result[index] = (byte)(this.Modbus_Offset_Slow >> 8);
                index += 1;

                Array.Copy(this.Location, 0, result, index, 32);
                index += 32;

                index = 101;
                Array.Copy(this.Password, 0, result, index, StringLength);
                index += StringLength;

                if (this.Dhcp)
                    result[index] = 1;
                else
                    result[index] = 0;
                index += 1;

                Array.Copy(this.Ip, 0, result, index, 4);
                index += 4;

                Array.Copy(this.Sub, 0, result, index, 4);
                index += 4;

                Array.Copy(this.Gw, 0, result, index, 4);
                index += 4;

                Array.Copy(this.SiteId, 0, result, index, StringLength);
                index += StringLength;

                Array.Copy(this.Url, 0, result, index, StringLength);
                index += StringLength;

                Array.Copy(this.User, 0, result, index, StringLength);
                index += StringLength;

                Array.Copy(this.Pass, 0, result, index, StringLength);
                index += StringLength;

                // Port takes 4 bytes in the machine's byte order.
                Array.Copy(BitConverter.GetBytes(this.Port), 0, result, index, 4);
                index += 4;

                Array.Copy(this.APN, 0, result, index, StringLength);
                index += StringLength;

                DebugLog.Log("Wrote Wifi : " + this.Wifi.ToString());
                DebugLog.Log("Wrote SSID : " + Encoding.Default.GetString(this.SSID));
                DebugLog.Log("Wrote MAC : " + this.MAC[0].ToString() + ":" + this.MAC[1].ToString() + ":" + this.MAC[2].ToString() + ":" + this.MAC[3].ToString() + ":" + this.MAC[4].ToString() + ":" + this.MAC[5].ToString());
                DebugLog.Log("Wrote HostName : " + Encoding.Default.GetString(this.HostName));
                DebugLog.Log("Wrote UpdatePeriod : " + this.UpdatePeriod.ToString());

                DebugLog.Log("Wrote Modbus : " + this.Modbus_Use.ToString());
                DebugLog.Log("Wrote Modbus : " + this.Modbus_IsClient.ToString());
                DebugLog.Log("Wrote Modbus : " + this.Modbus_HostIp[0].ToString() + "." + this.Modbus_HostIp[1] + "." + this.Modbus_HostIp[2] + "." + this.Modbus_HostIp[3]);
                DebugLog.Log("Wrote Modbus : " + this.Modbus_Port.ToString());
                DebugLog.Log("Wrote Modbus : " + this.Modbus_UnitId.ToString());
                DebugLog.Log("Wrote Modbus : " + this.Modbus_Offset_Fast.ToString());
                DebugLog.Log("Wrote Modbus : " + this.Modbus_Offset_Slow.ToString());

                DebugLog.Log("Wrote Location : " + Encoding.Default.GetString(this.Location));

                DebugLog.Log("Wrote Ip : " + this.Ip[0].ToString() + "." + this.Ip[1].ToString() + "." + this.Ip[2].ToString() + "." + this.Ip[3].ToString());
                DebugLog.Log("Wrote Sub : " + this.Sub[0].ToString() + "." + this.Sub[1].ToString() + "." + this.Sub[2].ToString() + "." + this.Sub[3].ToString());
                DebugLog.Log("Wrote Gw : " + this.Gw[0].ToString() + "." + this.Gw[1].ToString() + "." + this.Gw[2].ToString() + "." + this.Gw[3].ToString());
                DebugLog.Log("Wrote SiteId : " + Encoding.Default.GetString(this.SiteId));

                DebugLog.Log("Wrote Port : " + this.Port.ToString());
                DebugLog.Log("Wrote APN : " + this.APN.ToString());

                return result;
            }

        }

        /// <summary>
        /// SMTP settings; UseDefault tells SaveCustomEmailConfig whether to store the settings or
        /// drop the stored file.
        /// </summary>
        [Serializable]
        public class EmailConfig
        {
            public bool UseDefault { get; set; }
            public string Sender { get; set; }
            public string Password { get; set; }
            public string Host { get; set; }
            public int Port { get; set; }
            public bool UseSSL { get; set; }
        }

        /// <summary>
        /// Built-in configuration returned whenever no custom file exists.
        /// </summary>
        private static EmailConfig _defaultEmailConfig = new EmailConfig
        {
            UseDefault = true,
            Sender = "alarm@alarms.example",
            Password = "YOUR_SMTP_PASSWORD",
            Host = "smtp.office365.com",
            Port = 587,
            UseSSL = true
        };

        /// <summary>
        /// Decrypted custom config, filled by GetEmailConfig and cleared by SaveCustomEmailConfig.
        /// </summary>
        private static EmailConfig _customEmailConfig = null;

        public static EmailConfig DefaultEmailConfig
        {
            get
            {
                return _defaultEmailConfig;
            }
        }

        private static string _emailConfigFileOldLocation = $"{CommonProgramDir}ecfg.bin";
        private static string _emailConfigFile = $"{CommonProgramDir}ecfg.bin";

        /// <summary>
        /// Returns the stored custom config, or the built-in one when there is no file.
        /// </summary>
        public static EmailConfig GetEmailConfig()
        {
            if (File.Exists(_emailConfigFileOldLocation) && !File.Exists(_emailConfigFile))
            {
                File.Copy(_emailConfigFileOldLocation, _emailConfigFile, true);
            }

            if (!File.Exists(_emailConfigFile))
            {
                // Returns the same shared object every time, so changes to it affect every later
                // caller.
                return _defaultEmailConfig;
            }

            // Read and decrypted once, then cached. Read or decrypt errors are not caught here.
            if (_customEmailConfig == null)
            {
                byte[] raw = File.ReadAllBytes(_emailConfigFile);
                _customEmailConfig = DecryptAndDeserialize(typeof(EmailConfig), raw) as EmailConfig;
            }

            return _customEmailConfig;
        }

        public static void SaveCustomEmailConfig(EmailConfig cfg)
        {
            // The next GetEmailConfig reads the new file instead of the config cached before.
            _customEmailConfig = null;
            if (cfg.UseDefault)
            {
                // Deleting the file makes GetEmailConfig return the built-in object again.
                if (File.Exists(_emailConfigFile))
                    File.Delete(_emailConfigFile);
            }
            else
            {
                // Otherwise the config is encrypted and written; write errors reach the caller.
                byte[] raw = SerializeAndEncrypt(cfg, typeof(EmailConfig));
                File.WriteAllBytes(_emailConfigFile, raw);
            }
        }

        private static string _loginFileOldLocation = $"{DataDir}cloud.bin";
        private static string _loginFile = $"{CommonProgramDir}cloud.bin";

        /// <summary>
        /// Serializable cloud login; stored encrypted in cloud.bin.
        /// </summary>
        [Serializable]
        public class LoginDetails
        {
            public string Username { get; set; }
            public string Password { get; set; }
            public bool KeepSignedIn { get; set; }
        }

        /// <summary>
        /// Encrypted bytes of the login file, cached after the first successful read. The field is
        /// public and static, so any code can read or replace it.
        /// </summary>
        public static byte[] _creds = null;

        /// <summary>
        /// Decrypts the cached bytes on every call, giving a new object each time. Without a file
        /// it returns an empty username and password with KeepSignedIn false, and the file is
        /// looked for again on the next call.
        /// </summary>
        public static LoginDetails GetLoginDetails()
        {
            if (_creds == null)
            {
                if (File.Exists(_loginFileOldLocation) && !File.Exists(_loginFile))
                {
                    File.Copy(_loginFileOldLocation, _loginFile, true);
                }

                if (File.Exists(_loginFile))
                {
                    _creds = File.ReadAllBytes(_loginFile);
                }
            }

            if (_creds == null)
            {
                return new LoginDetails
                {
                    Username = "",
                    Password = "",
                    KeepSignedIn = false
                };
            }

            return DecryptAndDeserialize(typeof(LoginDetails), _creds) as LoginDetails;
        }

        public static void SaveLoginDetails(LoginDetails details)
        {
            // The cache is updated before the write, so even after a failed write GetLoginDetails
            // returns the new details.
            _creds = SerializeAndEncrypt(details, typeof(LoginDetails));
            File.WriteAllBytes(_loginFile, _creds);
        }


        /// <summary>
        /// A target archive path and the files to put into it.
        /// </summary>
        public class FilePackage
        {
            public string FilePath { get; set; }
            public IEnumerable<string> ContentFilePathList { get; set; }
        }

        /// <summary>
        /// Zips a list of files into one archive by copying them into a temporary folder next to
        /// the target first.
        /// </summary>
        public class FilePackageWriter
        {
            private readonly string _filepath;
            private readonly IEnumerable<string> _contentFilePathList;
            private string _tempDirectoryPath;

            public FilePackageWriter(FilePackage filePackage)
            {
                _filepath = filePackage.FilePath;
                _contentFilePathList = filePackage.ContentFilePathList;
            }

            /// <summary>
            /// Builds the archive at the target path, cleans up the temporary folder in every case,
            /// and optionally deletes the source files.
            /// </summary>
            public void GeneratePackage(bool deleteContents)
            {
                try
                {
                    // Check valid file information
                    string dirLocation = null;
                    string filename = null;

                    // An existing target is deleted first, because ZipFile.CreateFromDirectory
                    // throws when the archive file already exists.
                    var fileInformation = new FileInfo(_filepath);

                    if (fileInformation.Exists) // If file exists, grab information from the object
                    {
                        // Information to get working directory
                        filename = fileInformation.Name;

                        var dirInformation = fileInformation.Directory;

                        if (dirInformation != null)
                            dirLocation = dirInformation.FullName;
                        else
                            throw new NullReferenceException("Parent directory info was null!");

                        // Delete existing file from directory
                        File.Delete(_filepath);
                    }
                    else // Else extract information from the filepath string
                    {
                        // Check filepath is valid
                        var indexOfLastSlash = _filepath.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                        // Accepts either a backslash or the platform separator. Without one there
                        // is no folder for the temporary directory, so the path is rejected.
                        if (indexOfLastSlash != -1)
                        {
                            dirLocation = _filepath.Substring(0, indexOfLastSlash);
                            filename = _filepath.Substring(indexOfLastSlash + 1, (_filepath.Length - (indexOfLastSlash + 1)));
                        }
                        else
                        {
                            throw new Exception("The input file path '" + _filepath + "' does not contain any file seperators.");
                        }
                    }

                    // Generate temporary directory path
                    _tempDirectoryPath = dirLocation + "\\" + filename + "_temp";

                    // If temporary directory already exists, remove it
                    if (Directory.Exists(_tempDirectoryPath))
                    {
                        Directory.Delete(_tempDirectoryPath, true);
                    }

                    // Create temporary directory add files to it
                    Directory.CreateDirectory(_tempDirectoryPath);

                    foreach (string path in _contentFilePathList)
                    {
                        var fileInfo = new FileInfo(path);
                        if (fileInfo.Exists)
                        {
                            // Files are copied by name, without overwrite, so two content paths
                            // with the same file name make File.Copy throw; the archive holds them
                            // flat at its root.
                            File.Copy(fileInfo.FullName, _tempDirectoryPath + "\\" + fileInfo.Name);
                        }
                        else
                        {
                            throw new FileNotFoundException("File path " + path + " doesn't exist!");
                        }
                    }

                    // Create a zip file from the temporary directory
                    ZipFile.CreateFromDirectory(_tempDirectoryPath, _filepath);
                }
                catch (Exception ex)
                {
                    // Every failure is rethrown as a plain Exception carrying only this message,
                    // so the original exception type and stack trace are not passed on.
                    var mssgError = "An error occured while generating the package. " + ex.Message;
                    throw new Exception(mssgError);
                }
                finally
                {
                    // Cleanup

                    // If temporary directory exists, remove it
                    if (Directory.Exists(_tempDirectoryPath))
                    {
                        Directory.Delete(_tempDirectoryPath, true);
                    }

                    // If delete contents, remove config binary files
                    if (deleteContents)
                    {
                        // This runs in the finally block, so with deleteContents the sources are
                        // deleted whether or not the archive was written.
                        foreach (string filepath in _contentFilePathList)
                        {
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                            }
                        }
                    }

                }
            }


        }

        #region Floorplan
        /// <summary>
        /// Computed once; the floor-plan paths below keep this folder even if CommonProgramDir
        /// changes later.
        /// </summary>
        private static string _floorplanConfigPath = CommonProgramDir.ToString();

        private static string _floorplanConfigFileNameOldLocation = _floorplanConfigPath + "floorplan.bin";

        private static string _floorplanConfigFileName = _floorplanConfigPath + "floorplan.bin";
        private static string _floorplanImageFileName = _floorplanConfigPath + "floorplan.img";
        /// <summary>
        /// Cached config list, null until the first get of FloorPlanConfigList.
        /// </summary>
        private static List<FloorplanConfig> _floorPlanConfigList;

        /// <summary>
        /// Loads on first access only, and an empty list stands in for a missing file. Errors from
        /// GetFloorPlanConfigList reach the caller.
        /// </summary>
        public static List<FloorplanConfig> FloorPlanConfigList
        {
            get
            {
                if (_floorPlanConfigList == null)
                {
                    if (File.Exists(_floorplanConfigFileNameOldLocation) && !File.Exists(_floorplanConfigFileName))
                    {
                        File.Copy(_floorplanConfigFileNameOldLocation, _floorplanConfigFileName, true);
                    }

                    if (File.Exists(_floorplanConfigFileName))
                    {
                        _floorPlanConfigList = GetFloorPlanConfigList();
                    }
                    else
                    {
                        _floorPlanConfigList = new List<FloorplanConfig>();
                    }
                }

                return _floorPlanConfigList;
            }
        }

        /// <summary>
        /// Reads the config file directly, with no copy from the old location and no cache; a
        /// missing file or a rejected type throws to the caller.
        /// </summary>
        public static List<FloorplanConfig> GetFloorPlanConfigList()
        {
            List<FloorplanConfig> floorPlanConf = new List<FloorplanConfig>();
            using (Stream stream = File.Open(_floorplanConfigFileName, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                // The file may come from an imported floor plan: only the config types are read.
                bformatter.Binder = new FloorPlanConfigBinder();
                floorPlanConf = (List<FloorplanConfig>)bformatter.Deserialize(stream);
                stream.Close();
            }

            return floorPlanConf;
        }

        private sealed class FloorPlanConfigBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Resolves the named type and throws SerializationException for anything other than
            /// List&lt;FloorplanConfig&gt; or FloorplanConfig. An unknown name resolves to null and
            /// is rejected the same way.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != typeof(List<FloorplanConfig>) && type != typeof(FloorplanConfig))
                    throw new System.Runtime.Serialization.SerializationException("Unexpected type in floor plan config: " + typeName);
                return type;
            }
        }

        /// <summary>
        /// Overwrites the config file with the given list; the cached list is not changed.
        /// </summary>
        public static void SaveFloorPlanConfigList(List<FloorplanConfig> floorPlanConf)
        {
            using (Stream stream = File.Open(_floorplanConfigFileName, FileMode.Create))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Serialize(stream, floorPlanConf);
                stream.Close();
            }
        }

        /// <summary>
        /// Copies the chosen image over the stored one. Nothing is copied when the source already
        /// is the stored file, because copying a file onto itself throws.
        /// </summary>
        public static void SaveFloorPlanImage(string src_path)
        {
            if (src_path != _floorplanImageFileName)
            {
                File.Copy(src_path, _floorplanImageFileName, true);
            }
        }

        /// <summary>
        /// Zips the stored image and config into dest_path and keeps both originals;
        /// GeneratePackage throws if either file is missing.
        /// </summary>
        public static void SaveFloorPlan(string dest_path)
        {
            string floorPlanImagePath = _floorplanImageFileName;
            string floorPlanConfigPath = _floorplanConfigFileName;

            string floorPlanFile = dest_path;

            var package = new FilePackage
            {
                FilePath = floorPlanFile,
                ContentFilePathList = new List<string> { floorPlanImagePath, floorPlanConfigPath }
            };

            var packageWriter = new FilePackageWriter(package);

            packageWriter.GeneratePackage(false); // keep binary files
        }

        /// <summary>
        /// Removes the current config and image first, because ZipFile.ExtractToDirectory will not
        /// overwrite existing files, then extracts the archive into the program folder. Nothing
        /// happens when src_file does not exist.
        /// </summary>
        public static void LoadFloorPlan(string src_file)
        {
            if (File.Exists(src_file))
            {
                if (File.Exists(_floorplanConfigPath + "floorplan.bin"))
                {
                    File.Delete(_floorplanConfigPath + "floorplan.bin");
                }

                if (File.Exists(_floorplanConfigPath + "floorplan.img"))
                {
                    File.Delete(_floorplanConfigPath + "floorplan.img");
                }

                ZipFile.ExtractToDirectory(src_file, _floorplanConfigPath);
            }
        }

        public static string GetFloorPlanImageName()
        {
            return _floorplanImageFileName;
        }

        /// <summary>
        /// True only when both the image and the config file exist.
        /// </summary>
        public static bool FloorPlanConfigsExists()
        {
            if (File.Exists(_floorplanImageFileName) && File.Exists(_floorplanConfigFileName))
            {
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Date and time span, plus a device, chosen for viewing data.
        /// </summary>
        public class SelectedDateRange
        {
            public DateTime start { get; set; }
            public DateTime end { get; set; }
            public TimeSpan timeStart { get; set; }
            public TimeSpan timeEnd { get; set; }
            public Library.KnownLibraryDevice device { get; set; }
        }

        /// <summary>
        /// One shared selection; the setter swaps in a whole new object instead of copying values.
        /// </summary>
        private static Common.SelectedDateRange _selectedRange = new Common.SelectedDateRange();

        public static SelectedDateRange SelectedRange
        {
            get { return Common._selectedRange; }
            set { Common._selectedRange = value; }
        }

        #region Config from WL/WI

        /// <summary>
        /// Base that adds the property T.
        /// </summary>
        public class SimpleTimeExport
        {
            public string T { get; set; }

        }

        /// <summary>
        /// Short property names are kept as they stand. A JSON serializer matches properties by
        /// name by default, so renaming one changes the key it expects.
        /// </summary>
        public class DashboardWi
        {
            public int c { get; set; }
            public float m { get; set; }
            public string n { get; set; }
            public string u { get; set; }
            public string s { get; set; }
            public string f { get; set; }
            public General v { get; set; }
            public Configuration cf { get; set; }
            public Tag t { get; set; }
        }
        /// <summary>
        /// Inherits T from SimpleTimeExport and adds three properties of its own.
        /// </summary>
        public class Tag : SimpleTimeExport
        {
            public int c { get; set; }
            public string h { get; set; }
            public string n { get; set; }
        }

        public class General
        {
            public int c { get; set; }
            public string v { get; set; }
            public string h { get; set; }
            public string m { get; set; }
        }

        public class Configuration
        {
            public Connectivity cn { get; set; }
            public Modbus m { get; set; }
            public TargetServer ts { get; set; }
        }

        public class Connectivity
        {
            public int c { get; set; }
            public int r { get; set; }
            public Ethernet e { get; set; }
        }

        public class Ethernet
        {
            public bool dhcp { get; set; }
            public string ip { get; set; }
            public string mask { get; set; }
            public string gw { get; set; }
        }

        public class TargetServer
        {
            public int c { get; set; }
            public string u { get; set; }
            public string n { get; set; }
            public int port { get; set; }
            public string l { get; set; }
            public string i { get; set; }
        }

        public class Modbus
        {
            public int c { get; set; }
            public bool use { get; set; }
            public bool client { get; set; }
            public int port { get; set; }
            public int unit { get; set; }
            public int off_fast { get; set; }
            public int off_slow { get; set; }
        }


        #endregion
    }
} 
