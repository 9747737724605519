/*
 * Shows and edits the meter's log bit field through two tick boxes. Each LogConfig the meter
 * reports goes to Show, which keeps the whole byte and ticks the boxes from its two low bits.
 * Config rebuilds the byte from that kept value with only those two bits taken from the boxes, and
 * Write and GetRawConfig both use it. Socket must be set before RefreshSettings or a Configure
 * click uses _socket.
 */
using ElreTec.Controller;
using ElreTec.Controller.UsbSockets;
using ElreTec.Model;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    /// <summary>
    /// What the USB meter logs, its LogConfig bit field: EverySecond (the high-resolution log,
    /// a line a second) and EveryMinute (the minute values). Other bits are kept as the meter
    /// reported them.
    /// </summary>
    public class Logging : SettingsPage
    {
        public const byte EverySecond = 0x01;
        public const byte EveryMinute = 0x02;

        private MeterSocket _socket;
        /// <summary>
        /// Holds every bit last shown, so that bits the page has no box for survive a write.
        /// </summary>
        private byte _bits = FenlarioDefaultLog.LogBitfield;
        private readonly SEcheckBox _second = CheckBox();
        private readonly SEcheckBox _minute = CheckBox();

        public Logging() : base("Log settings", false)
        {
            AddRow("Log every second:", _second);
            AddRow("Log every minute:", _minute);
            Note.Text = "The meter keeps its log on its own drive and copies it to a USB stick put into it.";
            Configure.Click += (s, e) => Write();
            LevelMeter.OnLogConfiguration += Show;
            // Ticks the boxes from the default bits until the meter reports its own.
            Show(new LogConfig { LogBitfield = _bits });
        }

        public void Socket(MeterSocket socket)
        {
            _socket = socket;
        }

        public void RefreshSettings()
        {
            ReadSettings(() => _socket.RequestLogConfig(), null, null);
        }

        /// <summary>The log config as set on the page, its part of config.bin.</summary>
        public byte[] GetRawConfig()
        {
            return Helpers.SerializeMessage(Config());
        }

        private LogConfig Config()
        {
            // Keeps all other bits; for example, _bits 0x07 with only the second box ticked gives
            // 0x04 | 0x01 = 0x05.
            int bits = _bits & ~(EverySecond | EveryMinute);
            return new LogConfig { LogBitfield = (byte)(bits | (_second.Checked ? EverySecond : 0) | (_minute.Checked ? EveryMinute : 0)) };
        }

        private void Write()
        {
            LogConfig config = Config();
            WriteSettings("Error setting log configuration", () =>
            {
                _socket.WriteLogConfig(config);
                // Reading the config back after the write brings the meter's answer to Show, so
                // the boxes follow what the meter kept.
                _socket.RequestLogConfig();
            }, null, null);
        }

        private void Show(LogConfig config)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dLogConfiguration(Show), config);
                return;
            }
            _bits = config.LogBitfield;
            _second.Checked = (_bits & EverySecond) != 0;
            _minute.Checked = (_bits & EveryMinute) != 0;
        }
    }
}
