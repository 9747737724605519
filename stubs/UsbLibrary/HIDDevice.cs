// Stand-in for the HID part of the USB library the program was built with (not served): a "USB bus"
// of stand-in meters. Each running stand-in meter (stubs/meter) announces itself with one file in the
// folder that the environment variable USB_STANDIN_DIR names (default: <temp>/usb-standin). The file
// holds "VID PID port" (hex, hex, decimal); the device path is the file's path, and the meter's
// reports travel over a loopback TCP connection to that port, 64 bytes each way.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UsbLibrary
{
    public class HIDDevice
    {
        /// <summary>
        /// The folder where present devices announce themselves.
        /// </summary>
        public static string BusDirectory
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("USB_STANDIN_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "usb-standin") : dir;
            }
        }

        /// <summary>
        /// Device paths of the present devices with this vendor and product id, in name order.
        /// </summary>
        public static List<string> GetAllDevices(int vid, int pid)
        {
            return GetAllDevices().Where(path => Matches(path, vid, pid)).ToList();
        }

        internal static List<string> GetAllDevices(string bus = null)
        {
            try
            {
                return Directory.GetFiles(bus ?? BusDirectory, "*.dev").OrderBy(p => p, StringComparer.Ordinal).ToList();
            }
            catch (IOException)
            {
                return new List<string>();
            }
        }

        internal static bool Matches(string devicePath, int vid, int pid)
        {
            string[] fields = ReadAnnouncement(devicePath);
            return fields != null
                && int.Parse(fields[0], NumberStyles.HexNumber) == vid
                && int.Parse(fields[1], NumberStyles.HexNumber) == pid;
        }

        /// <summary>
        /// The loopback port the device listens on, or 0 when it is gone.
        /// </summary>
        internal static int PortOf(string devicePath)
        {
            string[] fields = ReadAnnouncement(devicePath);
            return fields == null ? 0 : int.Parse(fields[2], CultureInfo.InvariantCulture);
        }

        private static string[] ReadAnnouncement(string devicePath)
        {
            try
            {
                string[] fields = File.ReadAllText(devicePath).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                return fields.Length >= 3 ? fields : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
