/*
 * Static holder for a USB device's firmware version and id, which read as dash placeholders until
 * SetFwVersion is called. SetFwVersion stores both values and raises OnFirmwareVersion with them
 * and an empty third argument.
 */
using static ElreTec.Model.Common;

namespace ElreTec.Model
{
    public static class UsbDevice
    {
        private static string _firmwareVersion = "---";
        private static string _id = "-";

        public static event dFirmwareVersion OnFirmwareVersion;

        public static void SetFwVersion(string version, string id)
        {
            _firmwareVersion = version;
            _id = id;
            if (OnFirmwareVersion != null) { OnFirmwareVersion.Invoke(_firmwareVersion, _id, ""); }
        }

        public static string FwVersion {
            get {
                return _firmwareVersion;
            }
        }

        public static string Id {
            get {
                return _id;
            }
        }
    }
}
