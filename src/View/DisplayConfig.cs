using System.Windows.Forms;
using ElreTec.Controller.UsbSockets;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// The meter's display option, one byte of flags: ShowLevel (the sound level) and ShowSmiley
    /// (a smiley). Written to the USB meter (WriteDisplayConfig) or over the radio to the
    /// selected devices (SetDisplayConfig), and kept in each device's DisplayConfig.
    /// </summary>
    public class DisplayConfig : SettingsPage
    {
        public const byte ShowLevel = 0x01;
        public const byte ShowSmiley = 0x02;

        private MeterSocket _socket;
        private readonly SEcheckBox _level = CheckBox();
        private readonly SEcheckBox _smiley = CheckBox();

        public event Sidemenu.MenuClicked OnMenuClicked;

        public DisplayConfig() : base("Display", true)
        {
            AddRow("Show the sound level:", _level);
            AddRow("Show a smiley:", _smiley);
            Note.Text = "The display shows what is checked here.";
            Configure.Click += (s, e) => Write();
            LevelMeter.OnDisplayConfiguration += ShowOption;
            WirelessDevices.OnDisplayConfigReceived += (id, option) =>
            {
                if (FromFirstDevice(id))
                {
                    ShowOption(option);
                }
            };
        }

        public void meterSocket(MeterSocket socket)
        {
            _socket = socket;
        }

        public void RefreshSettings()
        {
            ReadSettings(() => _socket.RequestDisplayConfig(),
                (d, longId) => WirelessSocket.RequestDisplayConfig((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, longId),
                d => ShowOption(d.DisplayConfig));
        }

        /// <summary>
        /// The option byte as set on the page, the display part of config.bin.
        /// </summary>
        public byte[] GetRawConfig()
        {
            return new byte[] { Option };
        }

        private byte Option
        {
            get { return (byte)((_level.Checked ? ShowLevel : 0) | (_smiley.Checked ? ShowSmiley : 0)); }
        }

        private void Write()
        {
            byte option = Option;
            WriteSettings("Error setting display configuration",
                () =>
                {
                    _socket.WriteDisplayConfig(option);
                    _socket.RequestDisplayConfig();
                },
                d => WirelessSocket.SetDisplayConfig((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, option),
                d => d.DisplayConfig = option);
        }

        private void ShowOption(byte option)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dDisplayConfiguration(ShowOption), option);
                return;
            }
            _level.Checked = (option & ShowLevel) != 0;
            _smiley.Checked = (option & ShowSmiley) != 0;
        }
    }
}
