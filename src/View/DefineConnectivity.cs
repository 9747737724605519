using System;
using System.Threading;
using ElreTec.Controller.UsbSockets;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// The network connection of the USB meter (Wi-Fi or cable, DHCP or fixed address, modem, the
    /// broker and site id) in the hosted ConnectivityConfig: read from and written to the meter's
    /// 1:/connect.bin, which also holds the Modbus part that DefineModbus sets and that this page
    /// writes back as it was read.
    /// </summary>
    public class DefineConnectivity : SettingsPage
    {
        public const string ConnectFile = "1:/connect.bin";

        private FileSocket _fileSocket;
        private readonly ConnectivityConfig _connectConfig = new ConnectivityConfig { AutoScroll = true, Size = new System.Drawing.Size(1009, 323) };

        public DefineConnectivity() : base("Wifi/LAN", false)
        {
            AddContent(_connectConfig);
            Note.Text = "Note: WIFI settings can only be transferred to your device when it is directly connected to your PC via a USB cable.";
            Configure.Click += (s, e) => Write();
        }

        public void fileSocket(FileSocket socket)
        {
            _fileSocket = socket;
        }

        /// <summary>
        /// Clears the fields, then fills them from the meter's connect.bin.
        /// </summary>
        public void RefreshSettings()
        {
            _connectConfig.ClearFields();
            ReadSettings(() =>
            {
                byte[] data = null;
                ManualResetEvent done = new ManualResetEvent(false);
                _fileSocket.ReaderAsync(ConnectFile, null, (ok, read) => { data = ok ? read : null; done.Set(); });
                done.WaitOne();
                if (data == null)
                {
                    throw new Exception("No connectivity settings on the device");
                }
                _connectConfig.Config = new Common.ConnectivityConfig(new Common.ConnectivityConfigTarget(data));
            }, null, null);
        }

        private void Write()
        {
            byte[] data = new Common.ConnectivityConfigTarget(_connectConfig.Config).GetBytes();
            WriteSettings("Failed transferring LAN/WLAN configuration to device",
                () => WriteFile(_fileSocket, ConnectFile, data, percent => ProgressIndicator.HandleProgress((int)percent)),
                null, null);
        }
    }
}
