using System.Linq;
using System.Text;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// What the program knows of the meter on the USB cable.
    /// </summary>
    public class DeviceInformation
    {
        /// <summary>
        /// The host name a meter gets on a network by default: its own name (the configured USB
        /// device, else the known device with the meter's id) in the letters, digits and hyphens a
        /// host name may hold, cut to the 15 characters of the meter's host-name field. For
        /// example "Hall 2 (north)" gives "Hall2north". Empty while no meter name is known.
        /// </summary>
        public string GetName
        {
            get
            {
                KnownDevice device = LevelMeter.UsbDevice;
                if (device == null && Common.KnownDevices != null)
                {
                    device = Common.KnownDevices.FirstOrDefault(x => x.UniqueId == LevelMeter.Id);
                }
                StringBuilder name = new StringBuilder();
                foreach (char c in (device != null ? device.Name : null) ?? "")
                {
                    if (c < 128 && (char.IsLetterOrDigit(c) || c == '-'))
                    {
                        name.Append(c);
                    }
                }
                string host = name.ToString().Trim('-');
                return host.Length > 15 ? host.Substring(0, 15).TrimEnd('-') : host;
            }
        }
    }
}
