// Replacement of the FTDI D2XX .NET wrapper (namespace FTD2XX_NET), with only the members the
// program calls. Instead of USB devices it lists the stand-in receivers that are present
// (stubs/AmberReceiver): each one keeps a file in the folder named by the environment variable
// FTD2XX_DEVICES (default: "ftd2xx-devices" in the temp folder). The file is named by the
// device's serial number; its first line is the description, its second the COM port path. A
// device is present while its COM port is there.
using System;
using System.IO;
using System.Linq;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
            public string Description;
        }

        private string _opened;

        /// <summary>
        /// The folder where the present devices are listed.
        /// </summary>
        public static string DeviceFolder
        {
            get { return Environment.GetEnvironmentVariable("FTD2XX_DEVICES") ?? Path.Combine(Path.GetTempPath(), "ftd2xx-devices"); }
        }

        private static string[] Listed()
        {
            if (!Directory.Exists(DeviceFolder))
                return new string[0];
            return Directory.GetFiles(DeviceFolder).Where(x => File.Exists(File.ReadAllLines(x)[1])).OrderBy(x => x).ToArray();
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)Listed().Length;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Fills as many entries as the list holds and devices are present.
        /// </summary>
        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            string[] files = Listed();
            for (int i = 0; i < devicelist.Length && i < files.Length; i++)
            {
                devicelist[i] = new FT_DEVICE_INFO_NODE();
                devicelist[i].SerialNumber = Path.GetFileName(files[i]);
                devicelist[i].Description = File.ReadAllLines(files[i])[0];
            }
            return files.Length > 0 ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            _opened = Path.Combine(DeviceFolder, serialnumber);
            if (File.Exists(_opened))
                return FT_STATUS.FT_OK;
            _opened = null;
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS GetCOMPort(out string ComPortName)
        {
            ComPortName = "";
            if (_opened == null)
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            ComPortName = File.ReadAllLines(_opened)[1];
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            _opened = null;
            return FT_STATUS.FT_OK;
        }
    }
}
